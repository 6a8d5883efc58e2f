/*
 * Wraps a borehole control for the form editor, exposing its required-field setting as a property
 * and checking that its bound attribute holds a logical value. The property definition, the get
 * and set handlers and the RequiredValidation accessor all route a "Required" entry to the
 * control's RequiredField. Validate extends the base result with a check for each assigned table.
 * Depending on RecordSourceType, it resolves TableAttribute in the table's export attributes, in
 * the table found through the record source query, or among the form's unbound attributes.
 */
using System.Collections.Generic;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors;
using GARRALIA.DataInterchange;
using FenraVio;
using System;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
    class IBoreholeControlWrapper : ControlWrapper, IRequiredFieldValidation
    {
        private const string REQUIRED = "Required";

        /// <summary>
        /// This is the same object handed to the base constructor, kept with its specific type for
        /// RequiredField access.
        /// </summary>
        private FenraVio.IBoreholeControl _boreholeControl;

        public IBoreholeControlWrapper (IControlContainer container, FenraVio.IBoreholeControl control)
          : base (container, control)
        {
          _boreholeControl = control;
        }

        protected override void RefreshProperties ()
        {
            base.RefreshProperties();
            // This is appended after the base entries, and NotRequired is the default the grid
            // shows.
            Properties.Add(new PropertyDef(REQUIRED, typeof(REQUIRED_FIELD_TYPE_WRAPPER), "Validation", "Specifies if and when the field must be filled out.", REQUIRED_FIELD_TYPE_WRAPPER.NotRequired));
            RaiseRefreshPropertyView();
        }

        protected override void ProcessSetValue (object sender, PropertyDefEventArgs e)
        {
            bool dataChanged = false;
            switch (e.Property.Name)
            {
                case REQUIRED:
                    _boreholeControl.RequiredField = (REQUIRED_FIELD)e.Value;
                    dataChanged = true;
                    break;
                default:
                    break;
            }

            // Only a change to Required raises DataChanged, and it does so before the base handler
            // runs.
            if (dataChanged)
              RaiseDataChanged();
            
            base.ProcessSetValue (sender, e);
        }

        protected override void ProcessGetValue (object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case REQUIRED:
                    e.Value = _boreholeControl.RequiredField;
                    break;
                default:
                    break;
            }
            // The base handler runs after the switch for Required as well as for any other
            // property name.
            base .ProcessGetValue (sender, e);
        }

        /// <summary>
        /// This gives direct access to the control's setting, and assigning through it raises no
        /// DataChanged.
        /// </summary>
        public REQUIRED_FIELD RequiredValidation
        {
            get
            {
                return (_boreholeControl .RequiredField);
            }
            set
            {
                _boreholeControl .RequiredField = value;
            }
        }

        public override ValidationResult Validate(IEnumerable<ITable> assignedTables)
        {
            // The method starts from the base result so the base messages are kept. With no
            // assigned tables the loop adds nothing.
            ValidationResult result = base.Validate(assignedTables);
            foreach (GARRALIA.DataInterchange.ITable table in assignedTables)
            {
                GARRALIA.DataInterchange.IAttribute attr;
                switch (RecordSourceType)
                {
                    case RECORD_SOURCE.CURRENT_RECORD:
                        // If TableAttribute names an attribute this table does not export,
                        // FindFirst returns null and the not-exported message is added. If the
                        // attribute is exported with any type other than Logical, the
                        // invalid-attribute message is added instead.
                        attr = table.ExportAttributes.FindFirst(TableAttribute);
                        if (attr != null)
                        {
                            if (attr.MidaLiaDataType != GARRALIA.GeoDb.GeoDbAttributeType.Logical)
                                result.AddFailedMessage(GARRALIA.DataInterchangeUI.Resources.Messages.CheckBoxCont_InvalidAttributeMessage, TABLE_ATTRIBUTE, this);
                        }
                        else
                            result.AddFailedMessage(GARRALIA.DataInterchangeUI.Resources.Messages.NotExportedMessage, TABLE_ATTRIBUTE, this);
                        break;
                    case RECORD_SOURCE.QUERIED_RECORD:
                        // This finds the table reached through the record source query for this
                        // table's QualifiedCPName. When none is found, no message is added for
                        // this table.
                        GARRALIA.DataInterchange.ITable queriedTable = QueryHelper.FindTable(RecordSourceQuery, table.QualifiedCPName);
                        if (queriedTable != null)
                        {
                            attr = queriedTable.ExportAttributes.FindFirst(TableAttribute);
                            if (attr != null)
                            {
                                if (attr.MidaLiaDataType != GARRALIA.GeoDb.GeoDbAttributeType.Logical)
                                    result.AddFailedMessage(GARRALIA.DataInterchangeUI.Resources.Messages.CheckBoxCont_InvalidAttributeMessage, TABLE_ATTRIBUTE, this);
                            }
                            else
                                result.AddFailedMessage(GARRALIA.DataInterchangeUI.Resources.Messages.NotExportedMessage, TABLE_ATTRIBUTE, this);
                        }
                        break;
                    case RECORD_SOURCE.UNBOUND_RECORD:
                        // The unbound scan does not use the current table, so it runs again, with
                        // the same outcome, for each assigned table.
                        bool attributeFound = false;
                        for (short i = 0; i < FormFormat.Form.Unbounds.Count; i++)
                        {
                            // Names are compared ignoring case, and every matching unbound is
                            // checked, so each duplicate name with an unsuitable type adds its own
                            // message.
                            if (string.Compare(FormFormat.Form.Unbounds[i].Name, TableAttribute, true) == 0)
                            {
                                attributeFound = true;
                                // The unbound's Type is compared with a fixed code, and any other
                                // value adds the type message.
                                if (FormFormat.Form.Unbounds[i].Type != 76)
                                    result.AddFailedMessage(GARRALIA.DataInterchangeUI.Resources.Messages.TempAttrMessage3, TABLE_ATTRIBUTE, this);
                            }
                        }
                        // A name that matches no unbound anywhere on the form gets the
                        // missing-attribute message.
                        if (!attributeFound)
                            result.AddFailedMessage(GARRALIA.DataInterchangeUI.Resources.Messages.TempAttrMessage, TABLE_ATTRIBUTE, this);
                        break;
                }
            }
            return (result);
        }
    }
}
