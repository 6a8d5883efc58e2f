/*
 * Shows a general calculation control in the editor's property grid, adding Auto-Calculate,
 * Equation, Required and Units after the base properties. The Equation property is edited with
 * EquationTypeEditor. The wrapper serves that editor through IEquationTypeEditorItem, which gives
 * it the Equation text and the attribute names available to the equation. ProcessGetValue and
 * ProcessSetValue match each property name to a member of the wrapped control before forwarding
 * the event to the base class. RequiredValidation exposes the required-field setting to validation
 * through IRequiredFieldValidation.
 */
using System.Collections;
using GARRALIA.DataInterchange;
using FenraVio;
using System.Collections.Generic;


namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
	internal class ICalculationControlWrapper : ControlWrapper, PropertyEditors.IEquationTypeEditorItem, IRequiredFieldValidation
	{
		private const string AUTO_CALUCULATE = "Auto-Calculate";
		private const string EQUATION = "Equation";
		private const string REQUIRED = "Required";
		private const string UNITS = "Units";

		FenraVio.ICalculationControl _calculationControl;

		public ICalculationControlWrapper(GARRALIA.DataInterchangeUI.Editor.Forms.IControlContainer container,FenraVio.ICalculationControl control)
			: base(container, control)
		{
			_calculationControl = control;
		}

		protected override void RefreshProperties()
		{
			base.RefreshProperties ();
			
			this.Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(AUTO_CALUCULATE, typeof(bool), "Behavior", "", false));
			// This constructor overload also takes an editor type, so the grid opens
			// EquationTypeEditor for this string property.
			this.Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(EQUATION, typeof(string), "Behavior", "", null, typeof(PropertyEditors.EquationTypeEditor), ""));
			this.Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(REQUIRED, typeof(REQUIRED_FIELD_TYPE_WRAPPER), "Validation", "Specifies if and when the field must be filled out.", REQUIRED_FIELD_TYPE_WRAPPER.NotRequired));
			// Here Units is a free-text string, not an enum as in the area and length wrappers.
			this.Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(UNITS, typeof(string), "Data", "", false));

			RaiseRefreshPropertyView ();
		}

		protected override void ProcessSetValue(object sender, GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDefEventArgs e)
		{
			bool changed = false;

			switch (e.Property.Name)
			{
				case AUTO_CALUCULATE :
				{
					// Each comparison runs before its assignment, so changed reflects only a real
					// difference in value.
					changed = _calculationControl.AutoCalculate != (bool)e.Value;
					_calculationControl.AutoCalculate = (bool)e.Value;
					break;
				}
				case EQUATION :
				{
					// Setting Equation or Required leaves changed false, so neither raises
					// DataChanged here.
					_calculationControl.Equation = (string)e.Value;
					break;
				}
				case REQUIRED :
				{
					_calculationControl.RequiredField = (FenraVio.REQUIRED_FIELD)e.Value;
					break;
				}				
				case UNITS :
				{
					// The C# string != operator compares text, not references, so assigning an
					// equal string leaves changed false.
					changed = _calculationControl.Units != (string)e.Value;
					_calculationControl.Units = (string)e.Value;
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
					e.Value = _calculationControl.AutoCalculate;
					break;
				}
				case EQUATION :
				{
					e.Value = _calculationControl.Equation;
					break;
				}
				case REQUIRED :
				{
					e.Value = _calculationControl.RequiredField;
					break;
				}				
				case UNITS :
				{
					e.Value = _calculationControl.Units;
					break;
				}
			}
			
			base.ProcessGetValue (sender, e);
		}

		/// <summary>
		/// This writes the wrapped control's Equation directly, so it reaches the same value that
		/// the Equation grid property reads.
		/// </summary>
		public string Equation
		{
			get { return _calculationControl.Equation; }
			set { _calculationControl.Equation = value; }
		}

		public IEnumerable<string> CurrentAttributes
		{ 
			// This is computed again on each read from the tables currently assigned, so the
			// editor always sees the current set of tables.
			get	{ return QueryHelper.FindCommonAttributeNames(AssignedTables); }
		}

		public FenraVio.REQUIRED_FIELD RequiredValidation
		{
			get { return _calculationControl.RequiredField; }
			set { _calculationControl.RequiredField = value; }
		}
	}
}
