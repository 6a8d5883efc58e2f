/*
 * Adapts a coordinate control to the editor's named-property model, with four properties: storage
 * mode, coordinate system, averaging mechanism and text wrap. ProcessGetValue and ProcessSetValue
 * map those names onto the wrapped ICoordinateControl and pass every event on to the base. The
 * storage mode drives the rest: only database storage makes the record source editable and
 * validated, so changing the mode rebuilds the property list.
 */
using System.Collections.Generic;
using System.Linq;
using GARRALIA.DataInterchange;
using GARRALIA.Util.Validation;
using FenraVio;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
    class ICoordinateControlWrapper : ControlWrapper
    {
        /// <summary>
        /// Typed view of the control given to the base. It is filled from _control if a call
        /// arrives while it is still null.
        /// </summary>
        private ICoordinateControl _coordiateControl;

        #region Property Names
        private const string DATA_TARGET = "Storage Mode";
        private const string DISPLAY = "Coordinate System";
        private const string LOCATION = "Poly-feature averaging mechanism";
        private const string NO_WRAP = "Disable text wrap";
        #endregion

        public ICoordinateControlWrapper(IControlContainer container, ICoordinateControl control)
            : base(container, control)
        {
            _coordiateControl = control;
        }

        /// <summary>
        /// Adds the coordinate properties after the base ones. The null fallback covers a call made
        /// before the constructor body assigns the field.
        /// </summary>
        protected override void RefreshProperties()
        {
            base.RefreshProperties();

            if (_coordiateControl == null) _coordiateControl = (ICoordinateControl)_control;
            Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(
                DATA_TARGET, typeof(INPUT_CONTROL_DATA_TARGET_WRAPPER), "Behavior", "",
                INPUT_CONTROL_DATA_TARGET.DATA_TARGET_STATIC));
            Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(
                DISPLAY, typeof(COORDINATE_DISPLAY_WRAPPER), "Behavior", "",
                COORDINATE_DISPLAY.COORDINATE_APPLICATION));
            Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(
                LOCATION, typeof(COORDINATE_LOCATION_WRAPPER), "Behavior", "",
                COORDINATE_LOCATION.EXTENT_UL));
            Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(
                NO_WRAP, typeof(bool), "Display",
                "Indicates whether the text in the label should be prevented from wrapping to " +
                "the next line", false));

            RaiseRefreshPropertyView();
        }
		
        /// <summary>
        /// The record source can be edited only when the control stores into the database. Every
        /// other storage mode keeps it read-only.
        /// </summary>
        public override bool RecordSourceReadOnly
        {
            get
            {
                if (_coordiateControl == null)
                    _coordiateControl = (ICoordinateControl)_control;  
                if (_coordiateControl.DataTarget == 
                    INPUT_CONTROL_DATA_TARGET.DATA_TARGET_DATABASE)
                    return false;
                return true;
            }
        }

        protected override void ProcessSetValue(object sender, 
            GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDefEventArgs e)
        {
            bool fireDataChanged = false;
            switch (e.Property.Name)
            {
                case DATA_TARGET:
                    _coordiateControl.DataTarget = (INPUT_CONTROL_DATA_TARGET)e.Value;
                    // Rebuilds the view because the storage mode decides whether the record source
                    // is read-only.
                    RefreshProperties();
                    break;
                case DISPLAY:
                    // Only changes to the display and to text wrap raise DataChanged, and only
                    // when the new value differs from the old one.
                    fireDataChanged = (_coordiateControl.Display !=
                        (COORDINATE_DISPLAY)e.Value);
                    _coordiateControl.Display = (COORDINATE_DISPLAY)e.Value;
                    break;
                case LOCATION:
                    _coordiateControl.Location = (COORDINATE_LOCATION)e.Value;
                    break;
                case NO_WRAP:
                    fireDataChanged = (_coordiateControl.NoWrap != (bool)e.Value);
                    _coordiateControl.NoWrap = (bool)e.Value;
                    break;
                default: break;
            }
            if (fireDataChanged) RaiseDataChanged();
            base.ProcessSetValue(sender, e);
        }

        protected override void ProcessGetValue(object sender, 
            GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case DATA_TARGET:
                    e.Value = _coordiateControl.DataTarget;
                    break;
                case DISPLAY:
                    e.Value = _coordiateControl.Display;
                    break;
                case LOCATION:
                    e.Value = _coordiateControl.Location;
                    break;
                case NO_WRAP:
                    e.Value = _coordiateControl.NoWrap;
                    break;
                default: break;
            }
            base.ProcessGetValue(sender, e);
        }

        /// <summary>
        /// The flag is set before base.Validate runs, so the record-source checks happen only in
        /// database storage mode.
        /// </summary>
        public override ValidationResult Validate(IEnumerable<ITable> assignedTables)
        {
            ValidationResult result = new ValidationResult();

            if (_coordiateControl.DataTarget == INPUT_CONTROL_DATA_TARGET.DATA_TARGET_DATABASE)
                ValidateRecordSource = true;
            else ValidateRecordSource = false;
        	
            result.AddChild(base.Validate(assignedTables));
            FinalizeValidation(result);

            return result;
        }
    }
}
