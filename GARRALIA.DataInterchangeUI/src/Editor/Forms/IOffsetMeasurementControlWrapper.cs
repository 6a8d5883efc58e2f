/*
 * Exposes an offset measurement control's edit permission, measurement type, required-field rule
 * and distance units as named property definitions, and copies property edits onto the control.
 * Reads and writes are routed by property name string; every call is then passed on to the base
 * class, which handles the names not matched here. Only real changes to AllowEdit and Units raise
 * DataChanged.
 */
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using FenraVio;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
    internal class IOffsetMeasurementControlWrapper : ControlWrapper, IRequiredFieldValidation
    {
        /// <summary>
        /// These strings serve both as the property labels and as the switch keys in
        /// ProcessSetValue and ProcessGetValue, so they must stay identical in both.
        /// </summary>
        private const string ALLOW_EDIT = "Allow edit";
        private const string MSRMT_TYPE = "Measurement Type";
        private const string REQUIRED = "Required";
        private const string UNITS = "Units";

        private IOffsetMeasurementControl _offsetControl;

        #region Constructor

        /// <summary>
        /// Casting to IInputControl is checked at run time; a control without that interface makes
        /// construction throw.
        /// </summary>
        public IOffsetMeasurementControlWrapper(IControlContainer container, IOffsetMeasurementControl control)
            : base(container, (IInputControl)control)
        {
            _offsetControl = control;
        }

        #endregion

        #region Properties

        protected override void RefreshProperties()
        {
            base.RefreshProperties();
            Properties.Add(new PropertyDef(ALLOW_EDIT, typeof (bool), "Data", string.Empty, false));
            // Defaults are editing off, CF_OM_2S_MISSING_LINE, not required and meters;
            // measurement type and units share the Behavior category.
            Properties.Add(new PropertyDef(MSRMT_TYPE, typeof(OFFSET_MEASUREMENT_TYPE_WRAPPER), "Behavior", string.Empty, CF_OFFSET_MEASUREMENT_TYPE.CF_OM_2S_MISSING_LINE));
            Properties.Add(new PropertyDef(REQUIRED, typeof (REQUIRED_FIELD_TYPE_WRAPPER), "Validation", "Specifies if and when the field must be filled out.", REQUIRED_FIELD_TYPE_WRAPPER.NotRequired));
            Properties.Add(new PropertyDef(UNITS, typeof (FORMS_DISTANCE_UNITS_WRAPPER), "Behavior", string.Empty, FORMS_DISTANCE_UNITS.FORMS_DISTANCE_METERS));
            RaiseRefreshPropertyView();
        }

        #endregion

        #region Getting and Setting Data

        protected override void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            // Set only when AllowEdit or Units actually changes: switching Units away from meters
            // raises DataChanged once, while setting MeasurementType or Required never does.
            bool hasChanged = false;

            switch (e.Property.Name)
            {
                case ALLOW_EDIT:
                {
                    hasChanged = _offsetControl.AllowEdit != (bool)e.Value;
                    _offsetControl.AllowEdit = (bool)e.Value;
                    break;
                }
                case MSRMT_TYPE:
                    _offsetControl.MeasurementType = (CF_OFFSET_MEASUREMENT_TYPE)e.Value;
                    break;
                case REQUIRED:
                    _offsetControl.RequiredField = (REQUIRED_FIELD)e.Value;
                    break;
                case UNITS:
                {
                    hasChanged = _offsetControl.Units != (FORMS_DISTANCE_UNITS)e.Value;
                    _offsetControl.Units = (FORMS_DISTANCE_UNITS)e.Value;
                    break;
                }
            }
            if (hasChanged)
            {
                RaiseDataChanged();
            }
            // Runs for every name so base-class properties are still applied.
            base.ProcessSetValue(sender, e);
        }

        protected override void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case ALLOW_EDIT:
                    e.Value = _offsetControl.AllowEdit;
                    break;
                case MSRMT_TYPE:
                    e.Value = _offsetControl.MeasurementType;
                    break;
                case REQUIRED:
                    e.Value = _offsetControl.RequiredField;
                    break;
                case UNITS:
                    e.Value = _offsetControl.Units;
                    break;
            }
            // Unmatched names keep e.Value for the base class to supply.
            base.ProcessGetValue(sender, e);
        }

        #endregion

        #region Validation Implementation

        /// <summary>
        /// Shares RequiredField with the Required property, so a change made through either path is
        /// seen by the other.
        /// </summary>
        public REQUIRED_FIELD RequiredValidation
        {
            get { return _offsetControl.RequiredField; }
            set { _offsetControl.RequiredField = value; }
        }

        #endregion
    }
}
