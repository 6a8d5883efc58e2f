/*
 * Exposes the settings of a summary (relationship) control as named properties in a property grid
 * and checks those settings for errors. The constructor tries to fill in a missing source key
 * field from the assigned tables. RefreshProperties rebuilds the property list from the control's
 * current mode and flags, so several setters in ProcessSetValue call it again after changing a
 * value that decides which properties are shown or read-only. ProcessGetValue and ProcessSetValue
 * route each grid read or write to the wrapped ISummaryControl by property name. GetList and
 * AllowTextEntry supply the drop-down choices. Validate reports failures and warnings for the
 * related table, the displayed attributes, the forms list, the logical query and key type
 * compatibility, with a separate early-return path for self-reference mode.
 */
using System;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using GARRALIA.Util;
using FenraVio;
using System.Collections.Generic;
using GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors;
using GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors;
using GARRALIA.DataInterchange;
using System.Linq;
using GARRALIA.Util.Validation;
using MidaLia.Licensing;
using GARRALIA.GeoDb;
using Attribute = System.Attribute;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
    /// <summary>
    /// Holds no state of its own beyond the cached control reference; every property value is read
    /// from or written straight to the wrapped ISummaryControl.
    /// </summary>
    internal class ISummaryControlWrapper : ControlWrapper, IRequiredFieldValidation, PropertyEditors.IRequiredFields
    {
        /// <summary>
        /// Each constant is both the name shown in the grid and the key matched by the switch
        /// statements below, so each value must stay unique among the property names, and changing
        /// one changes what the user sees.
        /// </summary>
        public const string ALLOW_CREATE = "Allow Create";
        public const string ALLOW_OFFSET_CREATE = "Allow Offset Create";
        public const string ALLOW_DELETE = "Allow Delete";
        public const string ENABLE_RFID_READER_MODE = "Enable RFID Reader Mode";
        public const string ENABLE_BARCODE_READER_MODE = "Enable Barcode Reader Mode";
        public const string ENABLE_CABLELOC_MODE = "Enable Cable Locator Mode";
        public const string SUMMARY_MODE_TEXT = "Mode";
        public const string ENABLE_CREATE_LABEL = "Enable Different 'Add' Label";
        public const string CREATE_LABEL = "'Add' Button Label";
        public const string REMOVE_LABEL = "'Remove' Button Label";
        public const string OFFSET_ADD_LABEL = "'Offset Add' Button Label";
        public const string LABEL_BUTTONS = "Label Buttons";
        public const string MULTILINE_LABEL = "Multiline Label";
        public const string ADD_LOGICAL_TYPE = "'Add' Button Logic Type";
        public const string ADD_LOGICAL_QUERY = "'Add' Button Logical Query";
        public const string USE_FORMS_LIST = "Override layer forms";
        public const string DEFAULT_FORM = "Default Form";
        /// <summary>
        /// FORMS is used both as a property name and as the category that groups the forms-list
        /// properties.
        /// </summary>
        public const string FORMS = "Forms";
        public const string FOREIGN_KEY_FIELD = "Source Table Key Field";
        public const string REQUIRED = "Required";
        /// <summary>
        /// RELATED_TABLE is also the category name under which the related-table key and the four
        /// displayed-attribute properties are grouped.
        /// </summary>
        public const string RELATED_TABLE = "Related Table";
        public const string RELATED_TABLE_KEY = "Related Table Key Field";
        public const string DISPLAYED_ATTRIBUTE_1 = "Displayed Attribute 1";
        public const string DISPLAYED_ATTRIBUTE_2 = "Displayed Attribute 2";
        public const string DISPLAYED_ATTRIBUTE_3 = "Displayed Attribute 3";
        public const string DISPLAYED_ATTRIBUTE_4 = "Displayed Attribute 4";
        public const string VALIDATION_ATTRIBUTES = "Required Attributes";

        /// <summary>
        /// Typed view of the same object the base class holds as _control; it is cast back from
        /// _control wherever it may still be unset.
        /// </summary>
        internal ISummaryControl _summaryControl;

        /// <summary>
        /// After the base setup, fills in ForeignKeyField only when it is null or empty, so a value
        /// that was set earlier is never overwritten.
        /// </summary>
        public ISummaryControlWrapper(IControlContainer container, ISummaryControl control)
            : base(container, control)
        {
            _summaryControl = control;
            var assignedTables = AssignedTables;
            if (string.IsNullOrEmpty(_summaryControl.ForeignKeyField))
            {
                string foreignKey = null;
                // Looks for one key name that all keyed tables share. Tables without a
                // KeyAttribute are skipped. The first key found becomes the candidate. Any later
                // key whose CPName differs, ignoring case under the current culture, clears the
                // candidate and ends the search. For example, keys "ID" and "id" give "ID", keys
                // "ID" and "GUID" give null, and no keyed tables at all also give null.
                foreach (ITable table in AssignedTables)
                {
                    if (table.KeyAttribute == null)
                        continue;

                    if (foreignKey == null)
                        foreignKey = table.KeyAttribute.CPName;

                    if (!foreignKey.Equals(table.KeyAttribute.CPName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        foreignKey = null;
                        break;
                    }
                }
                _summaryControl.ForeignKeyField = foreignKey;
            }
        }

        /// <summary>
        /// Runs after the base list is built and adds this control's entries, so the set of
        /// properties and their read-only flags always reflect the control's state at the moment of
        /// the call.
        /// </summary>
        protected override void RefreshProperties()
        {
            base.RefreshProperties();

            // If the field is still unset, the control the base class holds is cast and cached so
            // the mode checks below can use it.
            if (_summaryControl == null)
                _summaryControl = (ISummaryControl)_control;

            // In self-reference mode the create, offset-create and delete switches are shown
            // read-only, because the ReadOnlyAttribute is built from that mode test.
            int index = this.Properties.Add(new PropertyDef(ALLOW_CREATE, typeof(bool), "Behavior", "Specifies whether the user can create new records in the related table", true));
            this.Properties[index].Attributes = new Attribute[] { new System.ComponentModel.ReadOnlyAttribute(_summaryControl.SummaryMode == SUMMARY_MODE.SM_SELF_REFERENCE) };
            index = this.Properties.Add(new PropertyDef(ALLOW_OFFSET_CREATE, typeof(bool), "Behavior", "Specifies whether the user can create new spatial records using an offset measurment in the related table", true));
            this.Properties[index].Attributes = new Attribute[] { new System.ComponentModel.ReadOnlyAttribute(_summaryControl.SummaryMode == SUMMARY_MODE.SM_SELF_REFERENCE) };
            index = this.Properties.Add(new PropertyDef(ALLOW_DELETE, typeof(bool), "Behavior", "Specifies whether the user can delete and reference to records in the related table.  This option requires that either \"Allow Create\" or \"Allow Offset Create\" be enabled.", true));
            this.Properties[index].Attributes = new Attribute[] { new System.ComponentModel.ReadOnlyAttribute(_summaryControl.SummaryMode == SUMMARY_MODE.SM_SELF_REFERENCE) };

            if (_summaryControl.SummaryMode != SUMMARY_MODE.SM_SELF_REFERENCE)
            {
                // The logic type can be edited only while AllowCreate is true. The ALLOW_CREATE
                // setter calls RefreshProperties so this flag updates as soon as AllowCreate
                // changes.
                index = this.Properties.Add(new PropertyDef(ADD_LOGICAL_TYPE, typeof(LOGICAL_CONTROL_TYPE_WRAPPER), "Logical Control", "Specifies whether the ability to create new spatial records in the related table is under logical control", LOGICAL_CONTROL_TYPE.LOGICAL_CONTROL_DISABLED));
                this.Properties[index].Attributes = new Attribute[] { new System.ComponentModel.ReadOnlyAttribute(!_summaryControl.AllowCreate) };
                // The reader-mode switches and the logic type are added only outside
                // self-reference mode.
                this.Properties.Add(new PropertyDef(ENABLE_RFID_READER_MODE, typeof(bool), "Behavior", "Enables listening for RFID Reader data", false));
                this.Properties.Add(new PropertyDef(ENABLE_BARCODE_READER_MODE, typeof(bool), "Behavior", "Enables listening for Barcode Reader data", false));
                this.Properties.Add(new PropertyDef(ENABLE_CABLELOC_MODE, typeof(bool), "Behavior", "Enables listening for Cable Locator data", false));
            }

            this.Properties.Add(new PropertyDef(LABEL_BUTTONS, typeof(bool), "Display", "If true specifies that the label should appear on the appropriate button and not at the top of the control", false));

            // The three button-label properties appear only while LabelButtons is on and the mode
            // is not self-reference. The LABEL_BUTTONS setter refreshes the list so they appear or
            // vanish at once.
            if (_summaryControl.LabelButtons && _summaryControl.SummaryMode != SUMMARY_MODE.SM_SELF_REFERENCE)
            {
                index = this.Properties.Add(new PropertyDef(CREATE_LABEL, typeof(string), "Display", "Specifies the create label if the reference to the related table is undefined", "Add..."));
                this.Properties[index].Attributes = new Attribute[] { new System.ComponentModel.ReadOnlyAttribute(_summaryControl.SummaryMode == SUMMARY_MODE.SM_SELF_REFERENCE) };
                index = this.Properties.Add(new PropertyDef(OFFSET_ADD_LABEL, typeof(string), "Display", "Specifies the offset add button label", "Offset +"));
                this.Properties[index].Attributes = new Attribute[] { new System.ComponentModel.ReadOnlyAttribute(_summaryControl.SummaryMode == SUMMARY_MODE.SM_SELF_REFERENCE) };
                index = this.Properties.Add(new PropertyDef(REMOVE_LABEL, typeof(string), "Display", "Specifies the remove button label", "Remove"));
                this.Properties[index].Attributes = new Attribute[] { new System.ComponentModel.ReadOnlyAttribute(_summaryControl.SummaryMode == SUMMARY_MODE.SM_SELF_REFERENCE) };
            }

            // The related table and its key are read-only in self-reference mode. ObjectConverter
            // lets the grid show them as editable strings backed by the lists from GetList.
            index = this.Properties.Add(new PropertyDef(RELATED_TABLE, typeof(string), RELATED_TABLE, "The table the summary control links to", "", "", typeof(ObjectConverter)));
            this.Properties[index].Attributes = new Attribute[] { new System.ComponentModel.ReadOnlyAttribute(_summaryControl.SummaryMode == SUMMARY_MODE.SM_SELF_REFERENCE) };
            index = this.Properties.Add(new PropertyDef(RELATED_TABLE_KEY, typeof(string), RELATED_TABLE, "The attribute in the related table used to define the relationship.", "", "", typeof(ObjectConverter)));
            this.Properties[index].Attributes = new Attribute[] { new System.ComponentModel.ReadOnlyAttribute(_summaryControl.SummaryMode == SUMMARY_MODE.SM_SELF_REFERENCE) };
            // The four displayed-attribute columns are editable only in one-to-many mode. In the
            // other modes they are listed but read-only.
            index = this.Properties.Add(new PropertyDef(DISPLAYED_ATTRIBUTE_1, typeof(string), RELATED_TABLE, "The attribute to display in the first column of the summary control.", "", "", typeof(ObjectConverter)));
            this.Properties[index].Attributes = new Attribute[] { new System.ComponentModel.ReadOnlyAttribute(_summaryControl.SummaryMode != SUMMARY_MODE.SM_ONE_TO_MANY) };
            index = this.Properties.Add(new PropertyDef(DISPLAYED_ATTRIBUTE_2, typeof(string), RELATED_TABLE, "The optional attribute to display in the second column of the summary control.  If the attribute is blank only one column will be displayed.", "", "", typeof(ObjectConverter)));
            this.Properties[index].Attributes = new Attribute[] { new System.ComponentModel.ReadOnlyAttribute(_summaryControl.SummaryMode != SUMMARY_MODE.SM_ONE_TO_MANY) };
            index = this.Properties.Add(new PropertyDef(DISPLAYED_ATTRIBUTE_3, typeof(string), RELATED_TABLE, "The optional attribute to display in the third column of the summary control.  If the attribute is blank at most two columns will be displayed.", "", "", typeof(ObjectConverter)));
            this.Properties[index].Attributes = new Attribute[] { new System.ComponentModel.ReadOnlyAttribute(_summaryControl.SummaryMode != SUMMARY_MODE.SM_ONE_TO_MANY) };
            index = this.Properties.Add(new PropertyDef(DISPLAYED_ATTRIBUTE_4, typeof(string), RELATED_TABLE, "The optional attribute to display in the forth column of the summary control.  If the attribute is blank at most three columns will be displayed.", "", "", typeof(ObjectConverter)));
            this.Properties[index].Attributes = new Attribute[] { new System.ComponentModel.ReadOnlyAttribute(_summaryControl.SummaryMode != SUMMARY_MODE.SM_ONE_TO_MANY) };

            this.Properties.Add(new PropertyDef(SUMMARY_MODE_TEXT, typeof(SUMMARY_MODE_WRAPPER), "Behavior", "Specifies if the summary control should support one-to-many, one-to-one or self referenced capabilities", SUMMARY_MODE.SM_ONE_TO_MANY));
            this.Properties.Add(new PropertyDef(MULTILINE_LABEL, typeof(bool), "Display", "If true specifies that multiple lines should be allocated for top labels and multiline layout should be enabled for button labels", false));

            this.Properties.Add(new PropertyDef(USE_FORMS_LIST, typeof(bool), FORMS, "Specifies if the custom forms list should override default forms settings for the layer.", false));
            // The forms list editor is added only while UseFormsList is true. Its grid text is the
            // "(forms)" or "(none)" summary produced in ProcessGetValue, not the list itself.
            if (_summaryControl.UseFormsList)
                index = this.Properties.Add(new PropertyDef(FORMS, typeof(string), FORMS, "The list of forms to enable for the related table", "(none)", typeof(GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors.SummaryTypeEditor), ""));

            this.Properties.Add(new PropertyDef(REQUIRED, typeof(REQUIRED_FIELD_TYPE_WRAPPER), "Validation", "Specifies if and when the field must be filled out.", REQUIRED_FIELD_TYPE_WRAPPER.NotRequired));
            // The required-attributes editor appears only in self-reference mode. Its grid text is
            // a count such as "3 attribute(s)".
            if (_summaryControl.SummaryMode == SUMMARY_MODE.SM_SELF_REFERENCE)
                this.Properties.Add(new PropertyDef(VALIDATION_ATTRIBUTES, typeof(string), "Validation", "Attributes that must be filled out in order to meet the 'required' criteria for this control.", "0 attribute(s)", typeof(GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors.RequiredFieldsTypeEditor), ""));

            // Any property named TABLE_ATTRIBUTE is renamed to FOREIGN_KEY_FIELD, so reads and
            // writes of it reach the FOREIGN_KEY_FIELD cases below and it matches
            // BoundAttributePropertyName.
            foreach (PropertyDef property in this.Properties)
                if (property.Name == TABLE_ATTRIBUTE)
                    property.Name = FOREIGN_KEY_FIELD;

            // Raised last, after every property has been added and renamed, so the grid redraws
            // from the finished list.
            RaiseRefreshPropertyView();
        }

        /// <summary>
        /// True only in self-reference mode, where the record source is not user-editable. The same
        /// lazy cast as in RefreshProperties covers the case where the field has not been set yet.
        /// </summary>
        public override bool RecordSourceReadOnly
        {
            get
            {
                if (_summaryControl == null)
                    _summaryControl = (ISummaryControl)_control;
                return _summaryControl.SummaryMode == SUMMARY_MODE.SM_SELF_REFERENCE;
            }
        }

        /// <summary>
        /// Writes one grid edit into the control. Most cases compare the new value before assigning
        /// it, so RaiseDataChanged fires once at the end only when something actually changed.
        /// Cases that alter which properties are shown or read-only call RefreshProperties
        /// themselves. The base handler runs after every case, including unknown names.
        /// </summary>
        protected override void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            bool HasChanged = false;
            switch (e.Property.Name)
            {
                case ALLOW_CREATE:
                    HasChanged = _summaryControl.AllowCreate != (bool)e.Value;
                    _summaryControl.AllowCreate = (bool)e.Value;
                    // Refreshed because ADD_LOGICAL_TYPE's read-only flag depends on AllowCreate.
                    RefreshProperties();
                    break;
                case ALLOW_OFFSET_CREATE:
                    HasChanged = _summaryControl.AllowOffsetCreate != (bool)e.Value;
                    _summaryControl.AllowOffsetCreate = (bool)e.Value;
                    break;
                case ALLOW_DELETE:
                    HasChanged = _summaryControl.AllowDelete != (bool)e.Value;
                    _summaryControl.AllowDelete = (bool)e.Value;
                    break;
                case ENABLE_RFID_READER_MODE:
                    HasChanged = _summaryControl.EnableRFIDReaderMode != (bool)e.Value;
                    _summaryControl.EnableRFIDReaderMode = (bool)e.Value;
                    break;
                case ENABLE_BARCODE_READER_MODE:
                    HasChanged = _summaryControl.EnableBCRMode != (bool)e.Value;
                    _summaryControl.EnableBCRMode = (bool)e.Value;
                    break;
                case ENABLE_CABLELOC_MODE:
                    HasChanged = _summaryControl.EnableCableLocMode != (bool)e.Value;
                    _summaryControl.EnableCableLocMode = (bool)e.Value;
                    break;
                case ENABLE_CREATE_LABEL:
                    HasChanged = _summaryControl.EnableCreateLabel != (bool)e.Value;
                    _summaryControl.EnableCreateLabel = (bool)e.Value;
                    RefreshProperties();
                    break;
                case CREATE_LABEL:
                    HasChanged = _summaryControl.CreateLabel != (string)e.Value;
                    // A non-empty label turns the custom label on and an empty or null label turns
                    // it off, keeping EnableCreateLabel in step with the text that Validate
                    // checks.
                    _summaryControl.EnableCreateLabel = !string.IsNullOrEmpty((string)e.Value);
                    _summaryControl.CreateLabel = (string)e.Value;
                    RefreshProperties();
                    break;
                case OFFSET_ADD_LABEL:
                    HasChanged = _summaryControl.OffsetAddLabel != (string)e.Value;
                    _summaryControl.OffsetAddLabel = (string)e.Value;
                    break;
                case REMOVE_LABEL:
                    HasChanged = _summaryControl.RemoveLabel != (string)e.Value;
                    _summaryControl.RemoveLabel = (string)e.Value;
                    break;
                case ADD_LOGICAL_TYPE:
                    HasChanged = _summaryControl.AddLogicalControlType != (LOGICAL_CONTROL_TYPE)e.Value;
                    _summaryControl.AddLogicalControlType = (LOGICAL_CONTROL_TYPE)e.Value;
                    break;
                case ADD_LOGICAL_QUERY:
                    HasChanged = _summaryControl.AddLogicalQuery != (string)e.Value;
                    _summaryControl.AddLogicalQuery = (string)e.Value;
                    break;
                case SUMMARY_MODE_TEXT:
                    // Nothing happens when the same mode is chosen again, so no height change,
                    // refresh or change event fires.
                    if (_summaryControl.SummaryMode != (SUMMARY_MODE)e.Value)
                    {
                        _summaryControl.SummaryMode = (SUMMARY_MODE)e.Value;
                        // Switching to one-to-one or self-reference always snaps the height to
                        // MinHeight. Switching to one-to-many changes the height only if it is
                        // below the minimum. For example, at height 80 with MinHeight 50,
                        // one-to-many keeps 80 but one-to-one sets 50.
                        if (_control.Height < _control.MinHeight || _summaryControl.SummaryMode == SUMMARY_MODE.SM_ONE_TO_ONE || _summaryControl.SummaryMode == SUMMARY_MODE.SM_SELF_REFERENCE)
                            this.Height = _control.MinHeight;
                        // Refreshed because the mode decides which properties exist and which are
                        // read-only; data change is raised here directly because HasChanged is not
                        // set in this case.
                        RefreshProperties();
                        RaiseDataChanged();
                    }
                    break;
                case LABEL_BUTTONS:
                    {
                        HasChanged = _summaryControl.LabelButtons != (bool)e.Value;
                        // The old minimum is read before LabelButtons changes, so the control can
                        // grow or shrink by exactly the change in MinHeight. For example, a
                        // minimum going from 40 to 60 takes a height of 100 to 120, and turning
                        // the option back off returns it to 100.
                        short oldMinHeight = _control.MinHeight;
                        _summaryControl.LabelButtons = (bool)e.Value;
                        _control.Height += (short)(_control.MinHeight - oldMinHeight);
                        // Turning label buttons on or off always resets the create label to its
                        // default text, and the refresh shows or hides the label properties.
                        _summaryControl.CreateLabel = "Add...";
                        RefreshProperties();
                    }
                    break;
                case MULTILINE_LABEL:
                    HasChanged = _summaryControl.MultilineLabel != (bool)e.Value;
                    _summaryControl.MultilineLabel = (bool)e.Value;
                    break;
                // The cases from here on assign without a HasChanged comparison; those that need a
                // change event raise it themselves.
                case FOREIGN_KEY_FIELD:
                    _summaryControl.ForeignKeyField = (string)e.Value;
                    break;
                case REQUIRED:
                    _summaryControl.RequiredField = (REQUIRED_FIELD)e.Value;
                    break;
                case RELATED_TABLE:
                    _summaryControl.TableAttributes.DBaseTableName = (string)e.Value;
                    break;
                case RELATED_TABLE_KEY:
                    // The related key and the four displayed columns are stored in TableAttributes
                    // at slot indexes the control supplies, not at fixed positions.
                    _summaryControl.TableAttributes[_summaryControl.KeyValueAttributeIndex] = (string)e.Value;
                    break;
                case DISPLAYED_ATTRIBUTE_1:
                    _summaryControl.TableAttributes[_summaryControl.DisplayedAttribute1Index] = (string)e.Value;
                    RaiseDataChanged();
                    break;
                case DISPLAYED_ATTRIBUTE_2:
                    _summaryControl.TableAttributes[_summaryControl.DisplayedAttribute2Index] = (string)e.Value;
                    RaiseDataChanged();
                    break;
                case DISPLAYED_ATTRIBUTE_3:
                    _summaryControl.TableAttributes[_summaryControl.DisplayedAttribute3Index] = (string)e.Value;
                    RaiseDataChanged();
                    break;
                case DISPLAYED_ATTRIBUTE_4:
                    _summaryControl.TableAttributes[_summaryControl.DisplayedAttribute4Index] = (string)e.Value;
                    RaiseDataChanged();
                    break;
                case USE_FORMS_LIST:
                    // Refreshed so the FORMS editor appears or disappears with this flag.
                    _summaryControl.UseFormsList = (bool)e.Value;
                    RefreshProperties();
                    RaiseDataChanged();
                    break;
                case DEFAULT_FORM:
                    _summaryControl.DefaultForm = (string)e.Value;
                    RaiseDataChanged();
                    break;
                default:
                    break;
            }
            if (HasChanged) RaiseDataChanged();
            base.ProcessSetValue(sender, e);
        }

        /// <summary>
        /// Reads one grid value from the control by property name, then lets the base handler run
        /// for every name, including ones not matched here.
        /// </summary>
        protected override void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case ALLOW_CREATE:
                    e.Value = _summaryControl.AllowCreate;
                    break;
                case ALLOW_OFFSET_CREATE:
                    e.Value = _summaryControl.AllowOffsetCreate;
                    break;
                case ALLOW_DELETE:
                    e.Value = _summaryControl.AllowDelete;
                    break;
                case ENABLE_RFID_READER_MODE:
                    e.Value = _summaryControl.EnableRFIDReaderMode;
                    break;
                case ENABLE_BARCODE_READER_MODE:
                    e.Value = _summaryControl.EnableBCRMode;
                    break;
                case ENABLE_CABLELOC_MODE:
                    e.Value = _summaryControl.EnableCableLocMode;
                    break;
                case ENABLE_CREATE_LABEL:
                    e.Value = _summaryControl.EnableCreateLabel;
                    break;
                case CREATE_LABEL:
                    e.Value = _summaryControl.CreateLabel;
                    break;
                case OFFSET_ADD_LABEL:
                    e.Value = _summaryControl.OffsetAddLabel;
                    break;
                case REMOVE_LABEL:
                    e.Value = _summaryControl.RemoveLabel;
                    break;
                case LABEL_BUTTONS:
                    e.Value = _summaryControl.LabelButtons;
                    break;
                case MULTILINE_LABEL:
                    e.Value = _summaryControl.MultilineLabel;
                    break;
                case SUMMARY_MODE_TEXT:
                    e.Value = _summaryControl.SummaryMode;
                    break;
                case FOREIGN_KEY_FIELD:
                    e.Value = _summaryControl.ForeignKeyField;
                    break;
                case REQUIRED:
                    e.Value = _summaryControl.RequiredField;
                    break;
                case ADD_LOGICAL_TYPE:
                    e.Value = _summaryControl.AddLogicalControlType;
                    break;
                case ADD_LOGICAL_QUERY:
                    e.Value = _summaryControl.AddLogicalQuery;
                    break;
                case RELATED_TABLE:
                    e.Value = _summaryControl.TableAttributes.DBaseTableName;
                    break;
                case RELATED_TABLE_KEY:
                    e.Value = _summaryControl.TableAttributes[_summaryControl.KeyValueAttributeIndex];
                    break;
                case DISPLAYED_ATTRIBUTE_1:
                    e.Value = _summaryControl.TableAttributes[_summaryControl.DisplayedAttribute1Index];
                    break;
                case DISPLAYED_ATTRIBUTE_2:
                    e.Value = _summaryControl.TableAttributes[_summaryControl.DisplayedAttribute2Index];
                    break;
                case DISPLAYED_ATTRIBUTE_3:
                    e.Value = _summaryControl.TableAttributes[_summaryControl.DisplayedAttribute3Index];
                    break;
                case DISPLAYED_ATTRIBUTE_4:
                    e.Value = _summaryControl.TableAttributes[_summaryControl.DisplayedAttribute4Index];
                    break;
                case USE_FORMS_LIST:
                    e.Value = _summaryControl.UseFormsList;
                    break;
                case DEFAULT_FORM:
                    e.Value = _summaryControl.DefaultForm;
                    break;
                case FORMS:
                    // The grid shows only whether any forms are assigned; the names themselves are
                    // edited through SummaryTypeEditor.
                    e.Value = _summaryControl.Forms.Count > 0 ? "(forms)" : "(none)";
                    break;
                case VALIDATION_ATTRIBUTES:
                    e.Value = _summaryControl.ValidationAttributes.Count + " attribute(s)";
                    break;
                default:
                    break;
            }
            base.ProcessGetValue(sender, e);
        }

        /// <summary>
        /// Supplies the drop-down choices for the related-table properties; other names go to the
        /// base class.
        /// </summary>
        public override object[] GetList(string propertyName)
        {
            switch (propertyName)
            {
                case RELATED_TABLE:
                    List<object> toRet = new List<object>();
                    // The table choices come from QueryHelper's relative-table lookup over the
                    // tables assigned to this form.
                    foreach (string name in QueryHelper.FindRelativeTableNames(this.AssignedTables))
                        toRet.Add(name);
                    return toRet.ToArray();
                case RELATED_TABLE_KEY:
                case DISPLAYED_ATTRIBUTE_1:
                case DISPLAYED_ATTRIBUTE_2:
                case DISPLAYED_ATTRIBUTE_3:
                case DISPLAYED_ATTRIBUTE_4:
                    // Without a related table name there is nothing to list attributes from, so
                    // the list is empty.
                    if (string.IsNullOrEmpty(_summaryControl.TableAttributes.DBaseTableName))
                        return new object[0];
                    try
                    {
                        // Lists the attribute names common to every table that matches the trimmed
                        // related name among the assigned tables. Any exception during lookup
                        // yields an empty list instead of an error.
                        List<string> attributes = QueryHelper.FindCommonAttributeNames(QueryHelper.FindTables(_summaryControl.TableAttributes.DBaseTableName.Trim(), AssignedTables));
                        List<object> attributeNames = new List<object>();
                        foreach (string name in attributes)
                            attributeNames.Add(name);
                        return attributeNames.ToArray();
                    }
                    catch
                    {
                        return new object[0];
                    }
                default:
                    return base.GetList(propertyName);
            }
        }

        /// <summary>
        /// These properties accept typed values as well as drop-down picks; all other names defer
        /// to the base class.
        /// </summary>
        public override bool AllowTextEntry(string propertyName)
        {
            switch (propertyName)
            {
                case RELATED_TABLE:
                case RELATED_TABLE_KEY:
                case DISPLAYED_ATTRIBUTE_1:
                case DISPLAYED_ATTRIBUTE_2:
                case DISPLAYED_ATTRIBUTE_3:
                case DISPLAYED_ATTRIBUTE_4:
                case FOREIGN_KEY_FIELD:
                    return true;
                default:
                    return base.AllowTextEntry(propertyName);
            }
        }

        /// <summary>
        /// The accessors below read and write the same TableAttributes slots as the matching grid
        /// properties, without raising change events or refreshing the grid.
        /// </summary>
        public string RelatedTable
        {
            get { return _summaryControl.TableAttributes.DBaseTableName; }
            set { _summaryControl.TableAttributes.DBaseTableName = value; }
        }

        public string DisplayAttribute1
        {
            get { return _summaryControl.TableAttributes[_summaryControl.DisplayedAttribute1Index]; }
            set { _summaryControl.TableAttributes[_summaryControl.DisplayedAttribute1Index] = value; }
        }

        public string DisplayAttribute2
        {
            get { return _summaryControl.TableAttributes[_summaryControl.DisplayedAttribute2Index]; }
            set { _summaryControl.TableAttributes[_summaryControl.DisplayedAttribute2Index] = value; }
        }

        public string DisplayAttribute3
        {
            get { return _summaryControl.TableAttributes[_summaryControl.DisplayedAttribute3Index]; }
            set { _summaryControl.TableAttributes[_summaryControl.DisplayedAttribute3Index] = value; }
        }

        public string DisplayAttribute4
        {
            get { return _summaryControl.TableAttributes[_summaryControl.DisplayedAttribute4Index]; }
            set { _summaryControl.TableAttributes[_summaryControl.DisplayedAttribute4Index] = value; }
        }

        public string RelatedAttribute
        {
            get { return _summaryControl.TableAttributes[_summaryControl.KeyValueAttributeIndex]; }
            set { _summaryControl.TableAttributes[_summaryControl.KeyValueAttributeIndex] = value; }
        }

        /// <summary>
        /// Label used for the inherited bound-attribute property, which for this control is the key
        /// field in the source table.
        /// </summary>
        protected override string BoundAttributeDescription
        {
            get
            {
                return "Source Table Key";
            }
        }

        /// <summary>
        /// Points the base class at FOREIGN_KEY_FIELD, the name RefreshProperties gives the renamed
        /// TABLE_ATTRIBUTE property.
        /// </summary>
        protected override string BoundAttributePropertyName
        {
            get
            {
                return FOREIGN_KEY_FIELD;
            }
        }

        /// <summary>
        /// Collects failures and warnings for the current settings. Self-reference mode validates
        /// its forms list and returns early. The other modes go on to check the logical query, the
        /// related table name, each assigned table's related table, the displayed columns and key
        /// compatibility. This method also writes DefaultForm when it is unset.
        /// </summary>
        public override ValidationResult Validate(IEnumerable<ITable> assignedTables)
        {
            ValidationResult result = new ValidationResult();
            // Assigned before base.Validate is called so the record-source setting matches the
            // current mode for that call; self-reference mode turns it off.
            ValidateRecordSource = _summaryControl.SummaryMode != SUMMARY_MODE.SM_SELF_REFERENCE;

            result.AddChild(base.Validate(assignedTables));

            // The offset and remove label checks below apply whenever the mode is not
            // self-reference, whether or not label buttons are on.
            if (_summaryControl.EnableCreateLabel && _summaryControl.CreateLabel.Length == 0)
                result.AddFailedMessage("Add Button Label Required", CREATE_LABEL, this);
            if (_summaryControl.SummaryMode != SUMMARY_MODE.SM_SELF_REFERENCE && _summaryControl.OffsetAddLabel.Length == 0)
                result.AddFailedMessage("Offset Add Button Label Required", CREATE_LABEL, this);
            if (_summaryControl.SummaryMode != SUMMARY_MODE.SM_SELF_REFERENCE && _summaryControl.RemoveLabel.Length == 0)
                result.AddFailedMessage("Remove Button Label Required", CREATE_LABEL, this);
            if (_summaryControl.Forms.Count > 0 && !_summaryControl.UseFormsList)
                result.AddWarning("Relationship control has a forms list but is not set to override layer forms.  Assigned forms will not be used.", USE_FORMS_LIST, this);
            // Only a warning, since delete without any way to create is allowed but likely
            // unintended.
            if (_summaryControl.AllowDelete && (!_summaryControl.AllowCreate && !_summaryControl.AllowOffsetCreate))
                result.AddWarning("Relationship control has record creation disabled but deleting records is still enabled.  If neither \"Allow Create\" or \"Allow Offset Create\" are enabled please disable \"Allow Delete\".", ALLOW_DELETE, this);
            if (_summaryControl.UseFormsList && _summaryControl.Forms.Count == 0)
                result.AddFailedMessage("Relationship control set to override forms but no forms are assigned.", USE_FORMS_LIST, this);
            // Validation has a side effect here: with an override list but no default form, the
            // first listed form becomes the default.
            if (_summaryControl.UseFormsList && _summaryControl.DefaultForm == null && _summaryControl.Forms.Count > 0)
                _summaryControl.DefaultForm = _summaryControl.Forms[0];

            if (_summaryControl.SummaryMode == SUMMARY_MODE.SM_SELF_REFERENCE)
            {
                // Each listed form is looked up by name in the forms library. A missing name is a
                // failure. The form that contains this control is skipped, so it is not validated
                // from inside itself. Every other form is validated against the same assigned
                // tables, with its messages prefixed so they can be traced back to this control.
                if (_summaryControl.UseFormsList)
                    for (short i = 0; i < _summaryControl.Forms.Count; i++)
                    {
                        string formName = _summaryControl.Forms[i];
                        FormWrapper form = Container.Form.FormsLibraryWrapper.Forms.Where(f => f.FormName == formName).FirstOrDefault();
                        if (form == null)
                        {
                            result.AddFailedMessage("Referenced form not found: " + formName, FORMS, this);
                            continue;
                        }
                        if (form == FormFormat.Form)
                            continue;
                        ValidationResult formResult = form.Validate(assignedTables);
                        foreach (ValidationStepResult step in formResult.ValidationStepResults)
                            step.Message = "Relationship control form validation: " + step.Message;
                        result.AddChild(formResult);
                    }
                else
                    result.AddFailedMessage("Self-reference relationship used but no alternate forms defined.  Results in circular form reference", USE_FORMS_LIST, this);

                if (OverlapsAnotherControl())
                    result.AddWarning("Control overlaps another control", ControlWrapper.TOP, this);

                // The self-reference path ends here, so the logical query, related table and
                // column checks below never run in that mode.
                FinalizeValidation(result);

                return result;
            }

            // Both enable/disable and show/hide logic need create to be allowed and a non-empty
            // query. A query that fails IsValidQuery adds one failure for each error ValidateQuery
            // reports.
            switch (_summaryControl.AddLogicalControlType)
            {
                case LOGICAL_CONTROL_TYPE.LOGICAL_ENABLE_DISABLE:
                case LOGICAL_CONTROL_TYPE.LOGICAL_SHOW_HIDE:
                    if (!_summaryControl.AllowCreate)
                        result.AddFailedMessage("Control must allow create if the 'add' logical control is enabled.", ADD_LOGICAL_TYPE, this);
                    if (string.IsNullOrEmpty(_summaryControl.AddLogicalQuery))
                    {
                        result.AddFailedMessage("Control must have a 'add' button logical query if the 'add' logical control is enabled.", ADD_LOGICAL_QUERY, this);
                    }
                    else
                    {
                        if (!QueryHelper.IsValidQuery(_summaryControl.AddLogicalQuery, assignedTables, GARRALIA.DataInterchange.QueryClass.Logical))
                        {
                            foreach (QueryHelper.QueryError error in QueryHelper.ValidateQuery(_summaryControl.AddLogicalQuery, assignedTables, QueryClass.Logical))
                                result.AddFailedMessage("Add Logical query error: " + error.Error, ADD_LOGICAL_QUERY, this);
                        }
                    }
                    break;
                case LOGICAL_CONTROL_TYPE.LOGICAL_CONTROL_DISABLED:
                default:
                    break;
            }

            // The related name must split on '.' into exactly two parts. "Db.Table" passes, while
            // "Table" or "Db.Schema.Table" fails with the formatting message.
            if (string.IsNullOrEmpty(_summaryControl.TableAttributes.DBaseTableName))
                result.AddFailedMessage("Database/table name is required.", RELATED_TABLE, this);
            else if (_summaryControl.TableAttributes.DBaseTableName.Split('.').Length != 2)
                result.AddFailedMessage("Improperly formatted database/table name. (Property requires fully qualified DB.Table)", RELATED_TABLE, this);
            else
                foreach (ITable table in assignedTables)
                {
                    ITable relatedTable = QueryHelper.FindTable(_summaryControl.TableAttributes.DBaseTableName, table.QualifiedCPName);
                    if (relatedTable == null)
                        result.AddFailedMessage("Could not find related table: " + _summaryControl.TableAttributes.DBaseTableName, RELATED_TABLE, this);
                    else
                    {
                        // Unlike the self-reference path, every listed form is validated here,
                        // including the one holding this control, and only against the related
                        // table. Its messages name the parent form.
                        if (_summaryControl.UseFormsList)
                            for (short i = 0; i < _summaryControl.Forms.Count; i++)
                            {
                                string formName = _summaryControl.Forms[i];
                                FormWrapper form = Container.Form.FormsLibraryWrapper.Forms.Where(f => f.FormName == formName).FirstOrDefault();
                                if (form == null)
                                {
                                    result.AddFailedMessage("Referenced form not found: " + formName, FORMS, this);
                                    continue;
                                }

                                ValidationResult formResult = form.Validate(new ITable[1] { relatedTable });
                                foreach (ValidationStepResult step in formResult.ValidationStepResults)
                                    step.Message = "Relationship control form validation (from parent form: " + FormFormat.Form.FormName + "): " + step.Message;
                                result.AddChild(formResult);
                            }
                        int addIndex = -1;
                        int offsetIndex = -1;
                        int delIndex = -1;
                        int plotIndex = -1;
                        // In one-to-many mode the slots labelled "Displayed Attribute 1:" to
                        // "Displayed Attribute 4:" are located by name, into addIndex,
                        // offsetIndex, delIndex and plotIndex in that order. Slots not found stay
                        // at -1.
                        switch (_summaryControl.SummaryMode)
                        {
                            case SUMMARY_MODE.SM_ONE_TO_MANY:
                                for (int i = 0; i < _summaryControl.TableAttributes.Count; i++)
                                    if (_summaryControl.TableAttributes.get_AttributeName(i) == DISPLAYED_ATTRIBUTE_1 + ":")
                                        addIndex = i;
                                    else if (_summaryControl.TableAttributes.get_AttributeName(i) == DISPLAYED_ATTRIBUTE_2 + ":")
                                        offsetIndex = i;
                                    else if (_summaryControl.TableAttributes.get_AttributeName(i) == DISPLAYED_ATTRIBUTE_3 + ":")
                                        delIndex = i;
                                    else if (_summaryControl.TableAttributes.get_AttributeName(i) == DISPLAYED_ATTRIBUTE_4 + ":")
                                        plotIndex = i;
                                break;
                        }

                        // Checks each TableAttributes slot that is in use against the related
                        // table's exported attributes. Which slots are checked depends on the
                        // mode.
                        for (int i = 0; i < _summaryControl.TableAttributes.Count; i++)
                        {
                            switch (_summaryControl.SummaryMode)
                            {
                                case SUMMARY_MODE.SM_SELF_REFERENCE:
                                    continue;
                                case SUMMARY_MODE.SM_ONE_TO_MANY:
                                    {
                                        // In one-to-many mode the displayed columns must be filled
                                        // from the first one onward with no gaps. Column 1 must be
                                        // set. Column 3 set with column 2 empty reports column 2
                                        // as required, and column 4 set with column 3 empty
                                        // reports column 3. For example, "NAME", "", "TYPE" yields
                                        // "Displayed Attribute 2 is required."
                                        int shouldBeThis = -1;
                                        if (addIndex == i)
                                        {
                                            if (string.IsNullOrEmpty(_summaryControl.TableAttributes[i]))
                                                shouldBeThis = addIndex;
                                        }
                                        else if (delIndex == i)
                                        {
                                            if (string.IsNullOrEmpty(_summaryControl.TableAttributes[offsetIndex]) && !string.IsNullOrEmpty(_summaryControl.TableAttributes[i]))
                                                shouldBeThis = offsetIndex;
                                        }
                                        else if (plotIndex == i)
                                        {
                                            if (string.IsNullOrEmpty(_summaryControl.TableAttributes[delIndex]) && !string.IsNullOrEmpty(_summaryControl.TableAttributes[i]))
                                                shouldBeThis = delIndex;
                                        }
                                        // After a "required" failure the slot still goes on to the
                                        // lookup below; other empty slots are skipped.
                                        if (shouldBeThis >= 0)
                                            result.AddFailedMessage(_summaryControl.TableAttributes.get_AttributeName(shouldBeThis).Trim(':') + " is required.", RELATED_TABLE, this);
                                        else if (string.IsNullOrEmpty(_summaryControl.TableAttributes[i]))
                                            continue;
                                        break;
                                    }
                                case SUMMARY_MODE.SM_ONE_TO_ONE:
                                    // In one-to-one mode slots whose name starts with "Display"
                                    // are not checked, so only the other slots, such as the key,
                                    // must exist in the related table.
                                    if (_summaryControl.TableAttributes.get_AttributeName(i).StartsWith("Display", StringComparison.CurrentCultureIgnoreCase))
                                        continue;
                                    break;
                                default:
                                    break;
                            }

                            bool found = false;
                            // A slot counts as found only if a matching attribute in the related
                            // table is marked for export. The failure message shows the slot name
                            // without its trailing colon and the value that was looked up.
                            foreach (IAttribute attribute in relatedTable.Attributes.Find(_summaryControl.TableAttributes[i]))
                                if (attribute.Export) { found = true; break; }

                            if (!found)
                                result.AddFailedMessage(_summaryControl.TableAttributes.get_AttributeName(i).Trim(':') + " '" + _summaryControl.TableAttributes[i] + "' is not found.", RELATED_TABLE, this);
                        }

                        // The related key comes from the related table's export attributes and the
                        // source key from this table's export attributes via the record source. A
                        // missing related key is a failure. A missing source key skips the type
                        // check without a message.
                        IAttribute relatedKeyAttribute = relatedTable.ExportAttributes.FindFirst(_summaryControl.TableAttributes[_summaryControl.KeyValueAttributeIndex]);
                        IAttribute keyAttribute = table.ExportAttributes.FindFirst(_recordSource.TableAttribute);

                        if (relatedKeyAttribute == null)
                            result.AddFailedMessage("Could not find Related Table Key Field", RELATED_TABLE_KEY, this);
                        else if (keyAttribute != null)
                        {
                            // Compares data type, length and decimal length of both keys. A result
                            // equal to zero passes; every other result, the two named ones
                            // included, is reported by name under FOREIGN_KEY_FIELD along with the
                            // table it was checked against.
                            KeyCompatability compatability = GARRALIA.GeoDb.Util.KeyTypesAreCompatible(keyAttribute.MidaLiaDataType, keyAttribute.MidaLiaLength, keyAttribute.MidaLiaDecimalLength,
                                                                                         relatedKeyAttribute.MidaLiaDataType, relatedKeyAttribute.MidaLiaLength, relatedKeyAttribute.MidaLiaDecimalLength);
                            switch (compatability)
                            {
                                case 0:
                                    break;
                                case KeyCompatability.IncompatibleFieldLengths:
                                case KeyCompatability.IncompatibleFieldType:
                                default:
                                    result.AddFailedMessage("Key types are incompatible when assigned to table: " + table.QualifiedQueryName + ". Error: " + compatability.ToString(), FOREIGN_KEY_FIELD, this);
                                    break;
                            }
                        }
                    }
                }

            // Overlap is only a warning and is checked in both paths of this method.
            if (OverlapsAnotherControl())
                result.AddWarning("Control overlaps another control", ControlWrapper.TOP, this);

            // Called just before returning on both paths.
            FinalizeValidation(result);

            return result;
        }
        #region IRequiredField Members

        /// <summary>
        /// Pass-through to the control so the required-field rule and its attribute list are shared
        /// with IRequiredFieldValidation and IRequiredFields consumers.
        /// </summary>
        public REQUIRED_FIELD RequiredValidation
        {
            get { return _summaryControl.RequiredField; }
            set { _summaryControl.RequiredField = value; }
        }

        public ValidationAttributes ValidationAttributes
        {
            get { return _summaryControl.ValidationAttributes; }
        }

        #endregion
        /// <summary>
        /// Returns the wrapper itself as the drop-down provider, so the table and attribute editors
        /// use this class's lists and text-entry rules.
        /// </summary>
        public GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors.IDropDownListProvider TableAttributesProvider
        {
            get
            {
                return this;
            }
        }
    }
}
