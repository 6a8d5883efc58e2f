/*
 * Shows a calculated-area form control in the editor's property grid, adding Auto-Calculate,
 * Required and Units after the base wrapper's own properties. RefreshProperties builds the
 * property definitions. ProcessGetValue and ProcessSetValue match each property name to a member
 * of the wrapped control and then always pass the event on to the base implementation.
 * RequiredValidation reads and writes the same required-field setting as the Required property,
 * but through IRequiredFieldValidation rather than the grid.
 */
using GARRALIA.DataInterchange;
using FenraVio;


namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
	internal class ICalculatedAreaControlWrapper : ControlWrapper, IRequiredFieldValidation
	{
		private const string AUTO_CALUCULATE = "Auto-Calculate";
		private const string REQUIRED = "Required";
		private const string UNITS = "Units";

		/// <summary>
		/// The same object is given to the base constructor; it is kept here under its
		/// area-specific interface so that AutoCalculate and the area Units can be reached.
		/// </summary>
		FenraVio.ICalculatedAreaControl _calculatedAreaControl;

		public ICalculatedAreaControlWrapper(GARRALIA.DataInterchangeUI.Editor.Forms.IControlContainer container, FenraVio.ICalculatedAreaControl control) 
			: base(container, control)
		{
			_calculatedAreaControl = control;
		}

		protected override void RefreshProperties()
		{
			// The base properties are added first, so these three come after them in the list, and
			// the view is asked to refresh only once all of them are present.
			base.RefreshProperties ();
			
			this.Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(AUTO_CALUCULATE, typeof(bool), "Behavior", "", false));
			this.Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(REQUIRED, typeof(REQUIRED_FIELD_TYPE_WRAPPER), "Validation", "Specifies if and when the field must be filled out.", REQUIRED_FIELD_TYPE_WRAPPER.NotRequired));
			// The property is declared with the wrapper enum type, but its default value is taken
			// from the FenraVio area-units enum.
			this.Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(UNITS, typeof(FORMS_AREA_UNITS_WRAPPER), "Data", "", FenraVio.FORMS_AREA_UNITS.FORMS_AREA_SQUARE_METERS));

			RaiseRefreshPropertyView ();
		}

		protected override void ProcessSetValue(object sender, GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDefEventArgs e)
		{
			bool changed = false;

			switch (e.Property.Name)
			{
				case AUTO_CALUCULATE :
				{
					// The comparison has to run before the assignment, because afterwards the two
					// values would always be equal; if AutoCalculate is already true and true is
					// set again, changed stays false and no DataChanged is raised.
					changed = _calculatedAreaControl.AutoCalculate != (bool)e.Value;
					_calculatedAreaControl.AutoCalculate = (bool)e.Value;
					break;
				}
				case REQUIRED :
				{
					// This case leaves changed false, so editing Required raises no DataChanged
					// event here.
					_calculatedAreaControl.RequiredField = (FenraVio.REQUIRED_FIELD)e.Value;
					break;
				}				
				case UNITS :
				{
					changed = _calculatedAreaControl.Units != (FenraVio.FORMS_AREA_UNITS)e.Value;
					_calculatedAreaControl.Units = (FenraVio.FORMS_AREA_UNITS)e.Value;
					break;
				}
			}

			if (changed)
				RaiseDataChanged();
			
			// This runs for every property name, whether or not one of the cases above matched it.
			base.ProcessSetValue (sender, e);
		}

		protected override void ProcessGetValue(object sender, GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDefEventArgs e)
		{
			switch (e.Property.Name)
			{
				case AUTO_CALUCULATE :
				{
					e.Value = _calculatedAreaControl.AutoCalculate;
					break;
				}
				case REQUIRED :
				{
					e.Value = _calculatedAreaControl.RequiredField;
					break;
				}				
				case UNITS :
				{
					e.Value = _calculatedAreaControl.Units;
					break;
				}
			}
			
			base.ProcessGetValue (sender, e);
		}

		public FenraVio.REQUIRED_FIELD RequiredValidation
		{
			get { return _calculatedAreaControl.RequiredField; }
			set { _calculatedAreaControl.RequiredField = value; }
		}
	}
}
