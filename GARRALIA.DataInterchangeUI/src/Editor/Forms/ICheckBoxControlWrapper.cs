/*
 * Shows a checkbox form control in the editor's property grid, with Multiline, Required, Tri-state
 * and Auto-reset properties. It also adds checkbox-specific checks to validation. Property reads
 * and writes follow the pattern of the other wrappers: each name is matched to a member of the
 * wrapped control, and the event is then forwarded to the base class. Validate first collects the
 * base checks, then, for each assigned table, checks that the bound attribute can hold a checkbox
 * value. Where that attribute is looked for depends on RecordSourceType: the table itself, the
 * table returned by a query, or the form's unbound attributes.
 */
using System;
using System.Collections;
using GARRALIA.DataInterchange;
using FenraVio;
using System.Collections.Generic;
using GARRALIA.Util.Validation;


namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
	internal class ICheckBoxControlWrapper : ControlWrapper, IRequiredFieldValidation
	{
		private const string MULTILINE = "Multiline";
		private const string REQUIRED = "Required";
		private const string TRISTATE = "Tri-state";
		private const string AUTORESET = "Auto-reset";

		FenraVio.ICheckBoxControl _checkBoxControl;

		public ICheckBoxControlWrapper(GARRALIA.DataInterchangeUI.Editor.Forms.IControlContainer container, FenraVio.ICheckBoxControl control)
			: base(container, control)
		{
			_checkBoxControl = control;
		}

		protected override void RefreshProperties()
		{
			base.RefreshProperties ();
			
			this.Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(MULTILINE, typeof(bool), "Display", "Whether to allow the label to wrap", false));
			this.Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(REQUIRED, typeof(REQUIRED_FIELD_TYPE_WRAPPER), "Validation", "Specifies if and when the field must be filled out.", REQUIRED_FIELD_TYPE_WRAPPER.NotRequired));
			this.Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(TRISTATE, typeof(bool), "Behavior", "Whether to operate as a tri-state (null, Y, N) checkbox.", false));
			this.Properties.Add(new GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDef(AUTORESET, typeof(bool), "Behavior", "Whether to operate as a button like control that automatically resets to false after being clicked.", false));

			RaiseRefreshPropertyView ();
		}
		
		protected override void ProcessSetValue(object sender, GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDefEventArgs e)
		{
			bool changed = false;

			switch (e.Property.Name)
			{
				case MULTILINE :
				{
					// The old and new values are compared before assigning; only Multiline,
					// Tri-state and Auto-reset can set changed, and Required never does.
					changed = _checkBoxControl.Multiline != (bool)e.Value;
					_checkBoxControl.Multiline = (bool)e.Value;
					break;
				}
				case REQUIRED :
				{
					_checkBoxControl.RequiredField = (FenraVio.REQUIRED_FIELD)e.Value;
					break;
				}				
				case TRISTATE :
				{
					changed = _checkBoxControl.Tristate != (bool)e.Value;
					_checkBoxControl.Tristate = (bool)e.Value;
					break;
				}
				case AUTORESET :
				{
					changed = _checkBoxControl.AutoReset != (bool)e.Value;
					_checkBoxControl.AutoReset = (bool)e.Value;
					break;
				}
			}

			if (changed)
				RaiseDataChanged();
			
			// This is called for every property name, after any DataChanged event has been raised.
			base.ProcessSetValue (sender, e);
		}
		
		protected override void ProcessGetValue(object sender, GARRALIA.DataInterchangeUI.Editor.PropertyWrappers.PropertyDefEventArgs e)
		{
			switch (e.Property.Name)
			{
				case MULTILINE :
				{
					e.Value = _checkBoxControl.Multiline;
					break;
				}
				case REQUIRED :
				{
					e.Value = _checkBoxControl.RequiredField;
					break;
				}				
				case TRISTATE :
				{
					e.Value = _checkBoxControl.Tristate;
					break;
				}
				case AUTORESET :
				{
					e.Value = _checkBoxControl.AutoReset;
					break;
				}
			}
			
			base.ProcessGetValue (sender, e);
		}

		public FenraVio.REQUIRED_FIELD RequiredValidation
		{
			get { return _checkBoxControl.RequiredField; }
			set { _checkBoxControl.RequiredField = value; }
		}

		public override ValidationResult Validate(IEnumerable<ITable> assignedTables)
		{
			// Failures found below are added to the same result as the base checks. If
			// assignedTables is empty, only the base checks apply.
			ValidationResult result = base.Validate(assignedTables);

			foreach (ITable table in assignedTables)
			{
				switch (RecordSourceType)
				{
					case RECORD_SOURCE.CURRENT_RECORD:
					{
						// If the attribute is not found, FindFirst yields null, which is let
						// through without a message here. Only an attribute that exists with a
						// non-dBLogical type fails.
						IAttribute attribute = table.ExportAttributes.FindFirst(TableAttribute);

						if (attribute != null && attribute.MidaLiaDataType != GARRALIA.GeoDb.GeoDbAttributeType.dBLogical)
							result.AddFailedMessage("Invalid attribute for checkbox field.  Apply a type conversion or select a different attribute.", TABLE_ATTRIBUTE, this);
						
						break;
					}
					case RECORD_SOURCE.QUERIED_RECORD:
					{
						// The queried table is looked up by this table's qualified name. If no
						// table is found, this table is skipped without a message.
						ITable queriedTable = QueryHelper.FindTable(RecordSourceQuery, table.QualifiedCPName);

						if (queriedTable != null)
						{
							IAttribute attribute = queriedTable.ExportAttributes.FindFirst(TableAttribute);

							if (attribute != null && attribute.MidaLiaDataType != GARRALIA.GeoDb.GeoDbAttributeType.dBLogical)
								result.AddFailedMessage("Invalid attribute for checkbox field.  Apply a type conversion or select a different attribute.", TABLE_ATTRIBUTE, this);
						}

						break;
					}
					case RECORD_SOURCE.UNBOUND_RECORD:
					{
						// This check never reads the loop's table, so it runs once for each
						// assigned table. With two tables and no matching unbound, the
						// missing-type message is added twice.
						bool found = false;

						for (short j = 0; j < FormFormat.Form.Unbounds.Count; j++)
						{
							// Names are matched case-insensitively under the current culture.
							// Every unbound with a matching name is checked, not just the first
							// one.
							if (FormFormat.Form.Unbounds[j].Name.Equals(TableAttribute, StringComparison.CurrentCultureIgnoreCase))
							{
								found = true;

								// Any matching unbound whose Type is not 76 adds the 'Logical'
								// message, once for each such match.
								if (FormFormat.Form.Unbounds[j].Type != 76)
									result.AddFailedMessage("A checkbox requires an unbound attribute type of 'Logical'.", TABLE_ATTRIBUTE, this);
							}
						}

						// This is reached only when no unbound name matched TableAttribute at all.
						if (!found)
							result.AddFailedMessage("You must specify the type of the temporary attribute to use with a checkbox.", TABLE_ATTRIBUTE, this);

						break;
					}
				}
			}

			return result;
		}
	}
}
