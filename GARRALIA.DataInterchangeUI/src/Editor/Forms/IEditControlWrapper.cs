/*
 * Presents an edit control's validation, display and units settings as named, categorized property
 * definitions for a property editor, and copies edits back onto the control. RefreshProperties
 * registers these definitions after the base ones. ProcessSetValue and ProcessGetValue route each
 * property by its name string to the matching control member, then hand the call on to the base
 * class. Validate extends the base result: when min or max validation is on, it checks that each
 * assigned table's bound attribute has a data type that fits the chosen min/max kind. The
 * required-field setting is shared between the Required property and the RequiredValidation
 * member.
 */
using System.Collections.Generic;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using FenraVio;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
    internal class IEditControlWrapper : ControlWrapper, IRequiredFieldValidation
    {
        /// <summary>
        /// Each constant is both the label of a property definition and the key the get and set
        /// switches match on, so renaming one changes the shown label and the routing together.
        /// </summary>
        private const string MAX_VALUE = "Max Value";
        private const string MIN_VALUE = "Min Value";
        /// <summary>
        /// Inside this class the name MIN_MAX_TYPE means this string, which is why the enum of the
        /// same name is always written fully qualified as FenraVio.MIN_MAX_TYPE.
        /// </summary>
        private const string MIN_MAX_TYPE = "Min / Max Type";
        private const string MULTILINE = "Multiline";
        private const string REQUIRED = "Required";
        private const string VALIDATE_MIN = "Validate Minimum";
        private const string VALIDATE_MAX = "Validate Maximum";
        private const string UNITS = "Units";

        /// <summary>
        /// The same object passed to the base as an input control, kept here under its edit-control
        /// type for the members only that interface has.
        /// </summary>
        private IEditControl _editControl;

        #region Constructor

        /// <summary>
        /// The explicit cast is checked at run time, so a control that does not also implement
        /// IInputControl makes construction throw.
        /// </summary>
        public IEditControlWrapper(IControlContainer container, IEditControl control)
            : base(container, (IInputControl)control)
        {
            _editControl = control;
        }

        #endregion

        #region Properties

        protected override void RefreshProperties()
        {
            // Base definitions are added first, so these appear after the common ones in
            // Properties.
            base.RefreshProperties();

            // Defaults are bounds of 0.0, double comparison, both checks off and not required;
            // Units is declared with no description or default.
            Properties.Add(new PropertyDef(MAX_VALUE, typeof (double), "Validation", string.Empty, 0.0));
            Properties.Add(new PropertyDef(MIN_VALUE, typeof (double), "Validation", string.Empty, 0.0));
            Properties.Add(new PropertyDef(MIN_MAX_TYPE, typeof (MIN_MAX_TYPE_WRAPPER), "Validation", string.Empty, FenraVio.MIN_MAX_TYPE.MIN_MAX_IS_DOUBLE));
            Properties.Add(new PropertyDef(VALIDATE_MAX, typeof (bool), "Validation", string.Empty, false));
            Properties.Add(new PropertyDef(VALIDATE_MIN, typeof(bool), "Validation", string.Empty, false));
            Properties.Add(new PropertyDef(REQUIRED, typeof(REQUIRED_FIELD_TYPE_WRAPPER), "Validation", "Specifies if and when the field must be filled out.", REQUIRED_FIELD_TYPE_WRAPPER.NotRequired));
            Properties.Add(new PropertyDef(MULTILINE, typeof (bool), "Display", string.Empty, false));
            Properties.Add(new PropertyDef(UNITS, typeof(string), "Data"));

            // Raised once after all additions so the view is rebuilt from the complete list.
            RaiseRefreshPropertyView();
        }

        #endregion

        #region Getting and Setting Data

        protected override void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            // Only Multiline and Units set this flag, and only when the new value differs: setting
            // Units from "m" to "m" raises nothing, while "m" to "ft" raises DataChanged once. The
            // other properties update the control without raising it.
            bool hasChanged = false;
            switch (e.Property.Name)
            {
                case MAX_VALUE:
                    _editControl.MaxValue = (double)e.Value;
                    break;
                case MIN_VALUE:
                    _editControl.MinValue = (double)e.Value;
                    break;
                case MIN_MAX_TYPE:
                    _editControl.MinMaxType = (FenraVio.MIN_MAX_TYPE)e.Value;
                    break;
                case VALIDATE_MAX:
                    _editControl.ValidateMax = (bool)e.Value;
                    break;
                case VALIDATE_MIN:
                    _editControl.ValidateMin = (bool)e.Value;
                    break;
                case REQUIRED:
                    _editControl.RequiredField = (REQUIRED_FIELD)e.Value;
                    break;
                case MULTILINE:
                {
                    hasChanged = _editControl.Multiline != (bool) e.Value;
                    _editControl.Multiline = (bool)e.Value;
                    break;
                }
                case UNITS:
                {
                    hasChanged = _editControl.Units != (string)e.Value;
                    _editControl.Units = (string) e.Value;
                    break;
                }
            }

            if (hasChanged)
            {
                RaiseDataChanged();
            }
            // Called for every property name, including ones not matched above, so base-class
            // properties are still applied.
            base.ProcessSetValue(sender, e);
        }

        protected override void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case MAX_VALUE:
                    e.Value = _editControl.MaxValue;
                    break;
                case MIN_VALUE:
                    e.Value = _editControl.MinValue;
                    break;
                case MIN_MAX_TYPE:
                    e.Value = _editControl.MinMaxType;
                    break;
                case VALIDATE_MAX:
                    e.Value = _editControl.ValidateMax;
                    break;
                case VALIDATE_MIN:
                    e.Value = _editControl.ValidateMin;
                    break;
                case REQUIRED:
                    e.Value = _editControl.RequiredField;
                    break;
                case MULTILINE:
                    e.Value = _editControl.Multiline;
                    break;
                case UNITS:
                    e.Value = _editControl.Units;
                    break;
            }
            // Names not handled here leave e.Value untouched for the base class to fill.
            base.ProcessGetValue(sender, e);
        }

        #endregion

        #region Validation

        public override ValidationResult Validate(IEnumerable<ITable> assignedTables)
        {
            ValidationResult result = base.Validate(assignedTables);
            // Without a bound table attribute there is nothing to compare types against, so only
            // the base result is returned.
            if (string.IsNullOrEmpty(_editControl.TableAttribute))
                return result;

            if (_editControl.ValidateMax || _editControl.ValidateMin)
            {
                foreach (ITable table in assignedTables)
                {
                    // Tables that lack the bound attribute are skipped without a message.
                    IAttribute attribute = table.ExportAttributes.FindFirst(_editControl.TableAttribute);
                    if (attribute != null)
                    {
                        switch (_editControl.MinMaxType)
                        {
                            case FenraVio.MIN_MAX_TYPE.MIN_MAX_IS_DATETIME:
                                if (attribute.MidaLiaDataType == GARRALIA.GeoDb.GeoDbAttributeType.Date || attribute.MidaLiaDataType == GARRALIA.GeoDb.GeoDbAttributeType.Timestamp)
                                {
                                    // Date and Timestamp attributes pass; continue moves on to the
                                    // next table rather than only leaving the switch.
                                    continue;
                                }
                                // One message is added per mismatched table, so two non-date
                                // tables give two failures, each tagged with the min/max property
                                // name.
                                result.AddFailedMessage("Cannot validate min/max - bound attribute is not a date/time field", MIN_MAX_TYPE, this);
                                break;
                            case FenraVio.MIN_MAX_TYPE.MIN_MAX_IS_DOUBLE:
                                // Any of these seven numeric types passes; for example a Date
                                // attribute under a double min/max type fails here. MinMaxType
                                // values other than these two cases add no message.
                                if (
                                    attribute.MidaLiaDataType != GARRALIA.GeoDb.GeoDbAttributeType.Double &&
                                    attribute.MidaLiaDataType != GARRALIA.GeoDb.GeoDbAttributeType.Int16 &&
                                    attribute.MidaLiaDataType != GARRALIA.GeoDb.GeoDbAttributeType.UInt16 &&
                                    attribute.MidaLiaDataType != GARRALIA.GeoDb.GeoDbAttributeType.Int32 &&
                                    attribute.MidaLiaDataType != GARRALIA.GeoDb.GeoDbAttributeType.Int64 &&
                                    attribute.MidaLiaDataType != GARRALIA.GeoDb.GeoDbAttributeType.Single &&
                                    attribute.MidaLiaDataType != GARRALIA.GeoDb.GeoDbAttributeType.UInt64)
                                {
                                    result.AddFailedMessage("Cannot validate min/max - bound attribute is not a numeric field", MIN_MAX_TYPE, this);
                                }
                                break;
                        }
                    }
                }
            }
            return result;
        }

        #endregion

        #region Validation Implementation

        /// <summary>
        /// Reads and writes the same RequiredField as the Required property, so a change through
        /// either is seen by the other; neither path raises DataChanged.
        /// </summary>
        public REQUIRED_FIELD RequiredValidation
        {
            get { return _editControl.RequiredField; }
            set { _editControl.RequiredField = value; }
        }

        #endregion
    }
}
