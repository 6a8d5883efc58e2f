/*
 * Exposes a range-range offset control's required-field setting and undo label as editable
 * properties, and checks its configuration. RefreshProperties sets HideTableAttribute, runs the
 * base list, and adds two definitions after the shared ones. ProcessSetValue and ProcessGetValue
 * send those two property names to the wrapped control. Every call then passes on to the base
 * class, so shared properties keep working. Validate starts from the base result with
 * ValidateRecordSource turned off. It adds a message for an empty undo label. For each assigned
 * table it then checks that the bound attribute has the Integer8 type, looking in a different
 * place for each record source.
 */
using System;
using FenraVio;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using GARRALIA.DataInterchange;
using System.Collections.Generic;
using GARRALIA.GeoDb;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
    /// <summary>
    /// Range-Range Offset control specific version of the ControlWrapper class.  
    /// </summary>
    class IRROffsetControlWrapper : ControlWrapper, 
        IRequiredFieldValidation
    {
        /// <summary>
        /// These names are the keys matched in ProcessSetValue and ProcessGetValue and also the
        /// field named in validation messages, so renaming one changes all three uses.
        /// </summary>
        private const string REQUIRED = "Required";
        private const string UNDO_LABEL = "Undo Label";

        /// <summary>
        /// Same object as the base control, kept with its specific type so its settings can be read
        /// and written without casting.
        /// </summary>
        private IRROffsetControl _rroffsetControl;

        public IRROffsetControlWrapper(IControlContainer container, IRROffsetControl control)
            : base(container, control)
        {
            _rroffsetControl = control;
        }

        /// <summary>
        /// HideTableAttribute is set before base.RefreshProperties fills the shared definitions;
        /// the view is refreshed only after the two extra definitions are added.
        /// </summary>
        protected override void RefreshProperties()
        {
            HideTableAttribute = true;
            base.RefreshProperties();

            // The last PropertyDef argument is NotRequired here and "Undo Range-Range Offset" for
            // the undo label.
            Properties.Add(new PropertyDef(REQUIRED, typeof(REQUIRED_FIELD_TYPE_WRAPPER), "Validation",
                "Specifies if and when the field must be filled out.", REQUIRED_FIELD_TYPE_WRAPPER.NotRequired));
            Properties.Add(new PropertyDef(UNDO_LABEL, typeof(string), "Display",
                "Specifies the Undo Label that will be displayed after a Range-Range Offset was successfully calculated.", "Undo Range-Range Offset"));

            RaiseRefreshPropertyView();
        }

        protected override void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            // Any write to the two names handled here counts as a change, even if the value is the
            // same; other names leave this false and are handled by the base alone.
            bool dataChanged = false;

            switch (e.Property.Name)
            {
                case REQUIRED: 
                    this._rroffsetControl.RequiredField = (REQUIRED_FIELD) e.Value;
                    dataChanged = true;
                    break;
                case UNDO_LABEL:
                    this._rroffsetControl.UndoLabel = (string)e.Value;
                    dataChanged = true;
                    break;
            }

            if (dataChanged)
            {
                RaiseDataChanged();
            }
            // The base runs for every property name, including the two handled above.
            base.ProcessSetValue(sender, e);
        }

        protected override void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case REQUIRED: 
                    e.Value = this._rroffsetControl.RequiredField;
                    break;
                case UNDO_LABEL:
                    e.Value = this._rroffsetControl.UndoLabel;
                    break;
            }
 
            base.ProcessGetValue(sender, e);
        }

        // IRequiredFieldValidation Members
        public REQUIRED_FIELD RequiredValidation 
        {
            // Reads and writes the same control field as the Required property, so the grid and
            // this interface always agree.
            get { return this._rroffsetControl.RequiredField; }
            set { this._rroffsetControl.RequiredField = value; }
        }

        public override ValidationResult Validate(IEnumerable<ITable> assignedTables)
        {
            // The flag is cleared before the base call, and the result that call returns collects
            // every later message.
            ValidateRecordSource = false;
            ValidationResult res = base.Validate(assignedTables);

            // An empty undo label fails and is reported against the Undo Label property.
            if (_rroffsetControl.UndoLabel.Length == 0)
            {
                res.AddFailedMessage("Invalid Undo Label.  Please enter a Undo Label.", UNDO_LABEL, this);
            }


            // Validate temporary attribute
            foreach (ITable table in assignedTables)
            {
                // Each assigned table is checked on its own, so one bad setting can add the same
                // message once per table; with three tables and a non-Integer8 attribute, three
                // identical messages result.
                switch (RecordSourceType)
                {
                    case RECORD_SOURCE.CURRENT_RECORD:
                        {
                            // An attribute not found in the table returns null and passes; only a
                            // found attribute of another type fails.
                            IAttribute att = table.ExportAttributes.FindFirst(TableAttribute);
                            if (att != null && !att.MidaLiaDataType.Equals(GeoDbAttributeType.Integer8))
                            {
                                res.AddFailedMessage("Invalid attribute for checkbox field.  Apply a type conversion or select a different attribute.", TABLE_ATTRIBUTE, this);
                            }
                        }
                        break;
                    case RECORD_SOURCE.QUERIED_RECORD:
                        {
                            // If the record-source query has no table for this qualified name,
                            // nothing is checked for this table.
                            ITable qTable = QueryHelper.FindTable(RecordSourceQuery, table.QualifiedCPName);
                            if (qTable != null)
                            {
                                IAttribute att = qTable.ExportAttributes.FindFirst(TableAttribute);
                                if (att != null && !att.MidaLiaDataType.Equals(GeoDbAttributeType.Integer8))
                                {
                                    res.AddFailedMessage("Invalid attribute for checkbox field.  Apply a type conversion or select a different attribute.", TABLE_ATTRIBUTE, this);
                                }
                            }
                        }
                        break;
                    case RECORD_SOURCE.UNBOUND_RECORD:
                        {
                            // Unbound attributes are matched by name ignoring case. A match whose
                            // type is not Integer8 adds one message; no match at all adds another.
                            // This check does not use the table, so with two assigned tables and
                            // no match the message appears twice.
                            bool foundAttribute = false;
                            for (short i = 0; i < FormFormat.Form.Unbounds.Count; i++)
                            {
                                if (FormFormat.Form.Unbounds[i].Name.Equals(TableAttribute, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    foundAttribute = true;
                                    if (FormFormat.Form.Unbounds[i].Type != (short)GeoDbAttributeType.Integer8)
                                    {
                                        res.AddFailedMessage("A checkbox requires an unbound attribute type of 'Logical'.", TABLE_ATTRIBUTE, this);
                                    }
                                }
                            }
                            if (!foundAttribute)
                            {
                                res.AddFailedMessage("You must specify the type of the temporary attribute to use with a checkbox.", TABLE_ATTRIBUTE, this);
                            }
                        }
                        break;
                }
            }

            return res;
        }
    }
}
