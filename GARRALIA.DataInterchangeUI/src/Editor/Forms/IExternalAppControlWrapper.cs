/*
 * Wraps an external-application control for the form editor, exposing its required flag, PC and
 * Windows Mobile paths, window title and upload attributes as property grid entries. The get and
 * set handlers map each property name to the matching control member. Upload attributes appear
 * only as a count, with UploadAttributesTypeEditor attached to that entry. Validate requires at
 * least one path and a title, then checks the bound attribute for each assigned table by record
 * source type, as the borehole wrapper does. Through IRequiredFields, the control's upload
 * attributes and the wrapper itself are exposed.
 */
using System.Collections.Generic;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors;
using GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors;
using GARRALIA.DataInterchange;
using FenraVio;
using System;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
	class IExternalAppControlWrapper :
	  ControlWrapper, IRequiredFieldValidation, GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors.IRequiredFields
	{
		/// <summary>
		/// The property definitions and the get and set switch cases share these names, so a
		/// mismatch leaves a property unrouted.
		/// </summary>
		private const string REQUIRED = "Required";
		private const string PCPATH = "PC Path";
		private const string WMPATH = "WM Path";
		private const string TITLE = "Application Title";
		private const string VALIDATION_ATTRIBUTES = "Upload Attributes";

		private FenraVio.IExternalAppControl _externalappControl;

		public IExternalAppControlWrapper (IControlContainer container, IExternalAppControl control)
			: base (container, control)
		{
			_externalappControl = control;
		}

		protected override void RefreshProperties ()
		{
			base.RefreshProperties();
			Properties.Add(new PropertyDef(REQUIRED, typeof(REQUIRED_FIELD_TYPE_WRAPPER), "Validation", "Specifies if and when the external application must be run.", REQUIRED_FIELD_TYPE_WRAPPER.NotRequired));
			Properties.Add(new PropertyDef(PCPATH, typeof(string), "Behavior", "Specifies the full path for the external application on a PC.  If the entered value is just the external application name the application must be located in a directory on the Windows search path.", ""));
			Properties.Add(new PropertyDef(WMPATH, typeof(string), "Behavior", "Specifies the full path for the external application on a Windows Mobile device.  If the entered value is just the external application name the application must be located in a directory on the Windows Mobile search path.", ""));
			Properties.Add(new PropertyDef(TITLE, typeof(string), "Behavior", "Specifies the tile of the main window of the external application on startup.  This can be the full or partial text contained in the application title bar.", ""));
			// The value of this entry is display text. The default is "0 attribute(s)" and
			// ProcessGetValue replaces it with the current count. The extra type argument attaches
			// UploadAttributesTypeEditor to this entry.
			Properties.Add(new PropertyDef(VALIDATION_ATTRIBUTES, typeof(string), "Behavior", "Attributes that will be uploaded to the external application when the external application is launched.", "0 attribute(s)", typeof(UploadAttributesTypeEditor), ""));
			RaiseRefreshPropertyView();
		}

		protected override void ProcessSetValue (object sender, PropertyDefEventArgs e)
		{
			bool dataChanged = false;
			switch (e.Property.Name)
			{
				// Only a Required change raises DataChanged. Path and title assignments reach the
				// control without raising it.
				case REQUIRED:
					_externalappControl.RequiredField = (REQUIRED_FIELD)e.Value;
					dataChanged = true;
					break;
				case PCPATH:
					_externalappControl.ExternalAppPCPath = (string)e.Value;
					break;
				case WMPATH:
					_externalappControl.ExternalAppWMPath = (string)e.Value;
					break;
				case TITLE:
					_externalappControl.ExternalAppTitle = (string)e.Value;
					break;
				default:
					break;
			}

			if (dataChanged)
				RaiseDataChanged();

			base.ProcessSetValue(sender, e);
		}

		protected override void ProcessGetValue (object sender, PropertyDefEventArgs e)
		{
			switch (e.Property.Name)
			{
				case REQUIRED:
					e.Value = _externalappControl.RequiredField;
					break;
				case PCPATH:
					e.Value = _externalappControl.ExternalAppPCPath;
					break;
				case WMPATH:
					e.Value = _externalappControl.ExternalAppWMPath;
					break;
				case TITLE:
					e.Value = _externalappControl.ExternalAppTitle;
					break;
				// This shows a summary, so three upload attributes display as "3 attribute(s)".
				// ProcessSetValue has no case for this name, so nothing is written back to the
				// control from here.
				case VALIDATION_ATTRIBUTES:
					e.Value = _externalappControl.UploadAttributes.Count + " attribute(s)";
					break;
				default:
					break;
			}
			base.ProcessGetValue(sender, e);
		}

		public REQUIRED_FIELD RequiredValidation
		{
			get
			{
				return _externalappControl.RequiredField;
			}
			set
			{
				_externalappControl.RequiredField = value;
			}
		}

		public override ValidationResult Validate(IEnumerable<ITable> assignedTables)
		{
			ValidationResult result = base.Validate(assignedTables);
			// An empty PC path is accepted when the WM path is set, and the reverse also holds.
			// When both are empty, the same message is attached to each path property so both are
			// flagged in the grid.
			if (string.IsNullOrEmpty(_externalappControl.ExternalAppPCPath) && string.IsNullOrEmpty(_externalappControl.ExternalAppWMPath))
      {
				result.AddFailedMessage(GARRALIA.DataInterchangeUI.Resources.Messages.ExternalAppCont_AppPathMessage, PCPATH, this);
				result.AddFailedMessage(GARRALIA.DataInterchangeUI.Resources.Messages.ExternalAppCont_AppPathMessage, WMPATH, this);
			}
			// An empty or null title adds its own message regardless of the path checks.
			if (string.IsNullOrEmpty(_externalappControl.ExternalAppTitle))
				result.AddFailedMessage(GARRALIA.DataInterchangeUI.Resources.Messages.ExternalAppCont_AppPathMessage2, TITLE, this);
			// The attribute checks follow the same three record-source cases as the borehole
			// wrapper but report a non-Logical type with the external-application message. With no
			// assigned tables, none of them run.
			foreach (GARRALIA.DataInterchange.ITable table in assignedTables)
			{
				GARRALIA.DataInterchange.IAttribute attr;
				switch (RecordSourceType)
				{
					case RECORD_SOURCE.CURRENT_RECORD:
						attr = table.ExportAttributes.FindFirst(TableAttribute);
						if (attr != null)
						{
							if (attr.MidaLiaDataType != GARRALIA.GeoDb.GeoDbAttributeType.Logical)
								result.AddFailedMessage(GARRALIA.DataInterchangeUI.Resources.Messages.ExternalAppCont_InvalidAttributeMessage, TABLE_ATTRIBUTE, this);
						}
						else
							result.AddFailedMessage(GARRALIA.DataInterchangeUI.Resources.Messages.NotExportedMessage, TABLE_ATTRIBUTE, this);
						break;
					case RECORD_SOURCE.QUERIED_RECORD:
						// When the query yields no table for this QualifiedCPName, no message is
						// added for this table.
						GARRALIA.DataInterchange.ITable queriedTable = QueryHelper.FindTable(RecordSourceQuery, table.QualifiedCPName);
						if (queriedTable != null)
						{
							attr = queriedTable.ExportAttributes.FindFirst(TableAttribute);
							if (attr != null)
							{
								if (attr.MidaLiaDataType != GARRALIA.GeoDb.GeoDbAttributeType.Logical)
									result.AddFailedMessage(GARRALIA.DataInterchangeUI.Resources.Messages.ExternalAppCont_InvalidAttributeMessage, TABLE_ATTRIBUTE, this);
							}
							else
								result.AddFailedMessage(GARRALIA.DataInterchangeUI.Resources.Messages.NotExportedMessage, TABLE_ATTRIBUTE, this);
						}
						break;
					case RECORD_SOURCE.UNBOUND_RECORD:
						// This scan does not depend on the current table, so it repeats once per
						// assigned table with the same result.
						bool attributeFound = false;
						for (short i = 0; i < FormFormat.Form.Unbounds.Count; i++)
						{
							if (string.Compare(FormFormat.Form.Unbounds[i].Name, TableAttribute, true) == 0)
							{
								attributeFound = true;
								// The unbound's Type is compared with a fixed code, and any other
								// value adds the type message.
								if (FormFormat.Form.Unbounds[i].Type != 76)
									result.AddFailedMessage(GARRALIA.DataInterchangeUI.Resources.Messages.TempAttrMessage3, TABLE_ATTRIBUTE, this);
							}
						}
						if (!attributeFound)
							result.AddFailedMessage(GARRALIA.DataInterchangeUI.Resources.Messages.TempAttrMessage, TABLE_ATTRIBUTE, this);
						break;
				}
			}
			return (result);
		}

		#region IRequiredFields Members

		/// <summary>
		/// Returns what the control's UploadAttributes yields, the same collection whose Count is
		/// shown in the grid.
		/// </summary>
		public FenraVio.ValidationAttributes ValidationAttributes
		{
			get { return _externalappControl.UploadAttributes; }
		}

		#endregion

    #region IRequiredFields Members

    /// <summary>
    /// The wrapper serves as its own drop-down list provider, so the table attribute list comes
    /// from this object.
    /// </summary>
    public IDropDownListProvider TableAttributesProvider
    {
      get { return this; }
    }

    #endregion

  }
}
