/*
 * Shows a calculated-length form control in the editor's property grid, adding Auto-Calculate,
 * Required and Units after the base properties. Its Units use the distance-units enum, with meters
 * as the default. Reads and writes go through ProcessGetValue and ProcessSetValue, which match
 * each property name to a member of the wrapped control and then forward the event to the base
 * class. RequiredValidation exposes the required-field setting to validation code through
 * IRequiredFieldValidation.
 */
using GARRALIA.DataInterchange;
using FenraVio;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
	internal class ICalculatedLengthControlWrapper : ControlWrapper, IRequiredFieldValidation
	{
		private const string AUTO_CALUCULATE = "Auto-Calculate";
		private const string REQUIRED = "Required";
		private const string UNITS = "Units";

		/// <summary>
		/// The wrapped control, held with its length-specific type so that Units can be read and
		/// written as FORMS_DISTANCE_UNITS.
		/// </summary>
		FenraVio.ICalculatedLengthControl _calculatedLengthControl;

		public ICalculatedLengthControlWrapper(GARRALIA.DataInterchangeUI.Editor.Forms.IControlContainer container, FenraVio.ICalculatedLengthControl control)
			: base(container, control)
		{
			_calculatedLengthControl = control;
		}

		protected override void RefreshProperties()
		{
			base.RefreshProperties ();
			
			this.Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(AUTO_CALUCULATE, typeof(bool), "Behavior", "", false));
			this.Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(REQUIRED, typeof(REQUIRED_FIELD_TYPE_WRAPPER), "Validation", "Specifies if and when the field must be filled out.", REQUIRED_FIELD_TYPE_WRAPPER.NotRequired));
			this.Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(UNITS, typeof(FORMS_DISTANCE_UNITS_WRAPPER), "Data", "", FenraVio.FORMS_DISTANCE_UNITS.FORMS_DISTANCE_METERS));

			// This is raised after all three definitions are added, so the view refreshes with the
			// complete list.
			RaiseRefreshPropertyView ();
		}

		protected override void ProcessSetValue(object sender, GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDefEventArgs e)
		{
			bool changed = false;

			switch (e.Property.Name)
			{
				case AUTO_CALUCULATE :
				{
					// The old value is read before the new one is written, so changed is true only
					// when the value really differs; for example, setting false when the control
					// already holds false leaves it false.
					changed = _calculatedLengthControl.AutoCalculate != (bool)e.Value;
					_calculatedLengthControl.AutoCalculate = (bool)e.Value;
					break;
				}
				case REQUIRED :
				{
					// Unlike the other two cases, this one does not set changed.
					_calculatedLengthControl.RequiredField = (FenraVio.REQUIRED_FIELD)e.Value;
					break;
				}				
				case UNITS :
				{
					// If e.Value is not boxed as a FORMS_DISTANCE_UNITS, this cast throws before
					// the control is touched.
					changed = _calculatedLengthControl.Units != (FenraVio.FORMS_DISTANCE_UNITS)e.Value;
					_calculatedLengthControl.Units = (FenraVio.FORMS_DISTANCE_UNITS)e.Value;
					break;
				}
			}

			if (changed)
				RaiseDataChanged();
			
			base.ProcessSetValue (sender, e);
		}

		protected override void ProcessGetValue(object sender, GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDefEventArgs e)
		{
			switch (e.Property.Name)
			{
				case AUTO_CALUCULATE :
				{
					e.Value = _calculatedLengthControl.AutoCalculate;
					break;
				}
				case REQUIRED :
				{
					e.Value = _calculatedLengthControl.RequiredField;
					break;
				}				
				case UNITS :
				{
					e.Value = _calculatedLengthControl.Units;
					break;
				}
			}
			
			// The base implementation sees every request after the switch has run, including names
			// not handled here.
			base.ProcessGetValue (sender, e);
		}

		public FenraVio.REQUIRED_FIELD RequiredValidation
		{
			get { return _calculatedLengthControl.RequiredField; }
			set { _calculatedLengthControl.RequiredField = value; }
		}
	}
}
