/*
 * Provides the form-designer editing layer for an indexing control, a control that links records
 * in a source table to an ordered list of records in a related table. The wrapper publishes the
 * control's settings as named property definitions, and the property grid reads and writes them
 * back through ProcessGetValue and ProcessSetValue, where the constant property names serve as the
 * switch keys. Some setters call RefreshProperties to rebuild the property list, because which
 * properties appear or are read-only depends on other settings. GetList and AllowTextEntry feed
 * drop-downs from the assigned and related tables. Validate then checks the finished configuration
 * against each assigned table, including the related table, the displayed attributes, any assigned
 * forms and key type compatibility.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using FenraVio;
using GARRALIA.Util.Validation;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors;
using GARRALIA.GeoDb;
using Attribute = System.Attribute;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
	namespace PropertyEditors
	{
		/// <summary>
		/// Drop-down list editor for the indexing control's "Forms" property. It offers the
		/// library's form names as choices and edits the control's own Forms collection.
		/// </summary>
		class IndexingTypeEditor : StringListTypeEditor<IIndexingControlWrapper>
		{
			/// <summary>
			/// The base receives the dialog title, the control's current Forms list as the selected
			/// items, and the library forms not yet in that list as the available choices. The
			/// wrapper must already have a container with a forms library.
			/// </summary>
			public IndexingTypeEditor(IIndexingControlWrapper wrapper)
				: base(wrapper, "Assign forms to IndexingControl", wrapper._indexingControl.Forms, FindUnassignedForms(wrapper._indexingControl.Forms, wrapper.Container.Form.FormsLibraryWrapper.Forms), null)
			{
			}

			/// <summary>
			/// The names of the library's forms that are not yet in the assigned list.
			/// </summary>
			private static List<string> FindUnassignedForms(FenraVio.Forms assigned, List<FormWrapper> libraryForms)
			{
				// For each library form, a linear scan of the assigned list checks for an exact,
				// case-sensitive name match; a library listing the same name twice yields it
				// twice.
				List<string> names = new List<string>();
				foreach (FormWrapper form in libraryForms)
				{
					bool found = false;
					// The short index matches the indexer the assigned collection is read with
					// here; the loop stops at the first match.
					for (short i = 0; i < assigned.Count && !found; i++)
						found = assigned[i] == form.FormName;
					if (!found)
						names.Add(form.FormName);
				}
				return names;
			}

			/// <summary>
			/// Lets the editor reach the underlying control through the wrapper it was built with.
			/// </summary>
			public IIndexingControl IndexingControl
			{
				get
				{
					return Wrapper._indexingControl;
				}
			}
		}
	}
	/// <summary>
	/// Property-grid wrapper around an IIndexingControl. It maps each named property to a control
	/// setting, supplies drop-down lists, and validates the configuration against the tables
	/// assigned to the form.
	/// </summary>
	class IIndexingControlWrapper : ControlWrapper, IRequiredFieldValidation, PropertyEditors.IRequiredFields
	{
		/// <summary>
		/// Typed view of the same control the base class holds as _control; it is internal so the
		/// forms editor can read the control's Forms list.
		/// </summary>
		internal IIndexingControl _indexingControl;

		public IIndexingControlWrapper(IControlContainer container, IIndexingControl control)
			: base(container, control)
		{
			_indexingControl = control;

			// When no source key field is set yet, one is inferred from the assigned tables, but
			// only if they all agree on it.
			if (string.IsNullOrEmpty(_indexingControl.ForeignKeyField))
			{
				var tables = AssignedTables;

				string keyAttrName = null;

				// Tables without a key attribute are skipped. The first key name seen becomes the
				// candidate, and any later key with a different name (ignoring case) clears it and
				// ends the search. Example: keys "ID" and "id" give "ID"; adding a third table
				// keyed "GUID" gives null.
				foreach (ITable table in tables)
				{
					if (table.KeyAttribute != null)
					{
						if (keyAttrName == null)
						{
							keyAttrName = table.KeyAttribute.CPName;
						}

						if (!keyAttrName.Equals(table.KeyAttribute.CPName, StringComparison.CurrentCultureIgnoreCase))
						{
							keyAttrName = null;
							break;
						}
					}
				}
				// Null is stored when no table has a key or the keys disagree, which leaves the
				// field for the user to choose.
				_indexingControl.ForeignKeyField = keyAttrName;
			}
		}

		/// <summary>
		/// These strings are both the labels shown in the property grid and the switch keys in
		/// ProcessSetValue, ProcessGetValue, GetList and AllowTextEntry, so changing one changes
		/// the label and the routing together.
		/// </summary>
		public const string ALLOW_CREATE = "Allow Create";
		public const string ALLOW_OFFSET_CREATE = "Allow Offset Create";
		public const string ALLOW_DELETE = "Allow Delete";
		public const string ENABLE_RFID_READER_MODE = "Enable RFID Reader Mode";
		public const string ENABLE_BARCODE_READER_MODE = "Enable Barcode Reader Mode";
		public const string ENABLE_CABLELOC_MODE = "Enable Cable Locator Mode";
		public const string SUMMARY_MODE_TEXT = "Mode";
		public const string ENABLE_CREATE_LABEL = "Enable Different 'Add' Label";
		public const string CREATE_LABEL = "'Add' Button Label";
		public const string REMOVE_LABEL = "'Remove' Button Label";
		public const string OFFSET_ADD_LABEL = "'Offset Add' Button Label";
		public const string LABEL_BUTTONS = "Label Buttons";
		public const string MULTILINE_LABEL = "Multiline Label";
		public const string ADD_LOGICAL_TYPE = "'Add' Button Logic Type";
        public const string ADD_LOGICAL_QUERY = "'Add' Button Logical Query";
        public const string AUTO_REINDEX = "Auto Re-index List";

		/// <summary>
		/// Indexing and forms property names; FORMS is also used as the grid category for the forms
		/// settings.
		/// </summary>
		public const string INDEXING_STARTS_AT = "Starts At:";
		public const string INDEXING_ATTRIBUTE = "Attribute:";
		public const string USE_FORMS_LIST = "Override layer forms";
		public const string DEFAULT_FORM = "Default Form";
		public const string FORMS = "Forms";


		/// <summary>
		/// Display name that replaces the inherited TABLE_ATTRIBUTE property in RefreshProperties,
		/// so the bound attribute shows as the source table's key.
		/// </summary>
		public const string FOREIGN_KEY_FIELD = "Source Table Key Field";
		public const string REQUIRED = "Required";

		/// <summary>
		/// RELATED_TABLE is also used as the grid category for the related table, its key and all
		/// four displayed attributes.
		/// </summary>
		public const string RELATED_TABLE = "Related Table";
		public const string RELATED_TABLE_KEY = "Related Table Key Field";
		public const string DISPLAYED_ATTRIBUTE_1 = "Displayed Attribute 1";
		public const string DISPLAYED_ATTRIBUTE_2 = "Displayed Attribute 2";
		public const string DISPLAYED_ATTRIBUTE_3 = "Displayed Attribute 3";
		public const string DISPLAYED_ATTRIBUTE_4 = "Displayed Attribute 4";

        /// <summary>
        /// Only read back in ProcessGetValue as a count; RefreshProperties here does not add a
        /// property with this name.
        /// </summary>
        public const string VALIDATION_ATTRIBUTES = "Required Attributes";

		/// <summary>
		/// Rebuilds this control's property definitions after the base ones, choosing which to show
		/// or lock from the control's current settings; setters that change those settings call it
		/// again.
		/// </summary>
		protected override void RefreshProperties()
		{
			base.RefreshProperties();

			// Falls back to casting the inherited _control if the typed field is still null, so
			// everything below can use it.
			if (_indexingControl == null)
			{
				_indexingControl = (IIndexingControl)_control;
			}

			// Each definition gives a name, value type, grid category, description and default
			// value.
			var prop = Properties.Add(new PropertyDef(ALLOW_CREATE, typeof(bool), "Behavior", "Specifies whether the user can create new records in the related table", true));
			Properties[prop].Attributes = new Attribute[] { new ReadOnlyAttribute(false) };

			prop = Properties.Add(new PropertyDef(ALLOW_OFFSET_CREATE, typeof(bool), "Behavior", "Specifies whether the user can create new spatial records using an offset measurment in the related table", true));
			Properties[prop].Attributes = new Attribute[] { new ReadOnlyAttribute(false) };

			prop = Properties.Add(new PropertyDef(ALLOW_DELETE, typeof(bool), "Behavior", "Specifies whether the user can delete and reference to records in the related table", true));
			Properties[prop].Attributes = new Attribute[] { new ReadOnlyAttribute(false) };

            prop = Properties.Add(new PropertyDef(ADD_LOGICAL_TYPE, typeof(LOGICAL_CONTROL_TYPE_WRAPPER), "Logical Control", "Specifies whether the ability to create new spatial records in the related table is under logical control",
				LOGICAL_CONTROL_TYPE.LOGICAL_CONTROL_DISABLED));

            // The 'add' logic type stays read-only until create is allowed; the ALLOW_CREATE
            // setter calls RefreshProperties so this lock is re-evaluated.
            Properties[prop].Attributes = new Attribute[] { new ReadOnlyAttribute(!_indexingControl.AllowCreate) };

			//RFID/Barcode reader/cablelocation modes.
            Properties.Add(new PropertyDef(ENABLE_RFID_READER_MODE, typeof(bool), "Behavior", "Enables listening for RFID Reader data", false));

            Properties.Add(new PropertyDef(ENABLE_BARCODE_READER_MODE, typeof(bool), "Behavior", "Enables listening for Barcode Reader data", false));

            Properties.Add(new PropertyDef(ENABLE_CABLELOC_MODE, typeof(bool), "Behavior", "Enables listening for Cable Locator data", false));

			Properties.Add(new PropertyDef(INDEXING_STARTS_AT, typeof(INDEXING_STARTS_AT_WRAPPER), "Indexing", "Specifies if indexing starts at a value of zero or one",
				INDEXING_STARTS_AT_WRAPPER.Zero));

			// String properties built with ObjectConverter are paired with GetList and
			// AllowTextEntry, which give them a drop-down and still accept typed text.
			Properties.Add(new PropertyDef(INDEXING_ATTRIBUTE, typeof(string), "Indexing", "The attribute used to store the auto indexing values.", "",
                "", typeof(ObjectConverter)));

			Properties.Add(new PropertyDef(AUTO_REINDEX, typeof(bool), "Indexing", "Specifies if the list should be automatically reindexed if needed.  This should only be set to true if the list indices are expected to require resorting.", false));

			Properties.Add(new PropertyDef(LABEL_BUTTONS, typeof(bool), "Display", "If true specifies that the label should appear on the appropriate button and not at the top of the control", false));

			// The three button label properties are only listed while labels are drawn on the
			// buttons; the LABEL_BUTTONS setter refreshes the list when this changes.
			if (_indexingControl.LabelButtons)
			{
				prop = Properties.Add(new PropertyDef(CREATE_LABEL, typeof(string), "Display", "Specifies the create label if the reference to the related table is undefined", "Add..."));
				Properties[prop].Attributes = new Attribute[] { new ReadOnlyAttribute(false) };

				prop = Properties.Add(new PropertyDef(OFFSET_ADD_LABEL, typeof(string), "Display", "Specifies the offset add button label", "Offset +"));
				Properties[prop].Attributes = new Attribute[] { new ReadOnlyAttribute(false) };

				prop = Properties.Add(new PropertyDef(REMOVE_LABEL, typeof(string), "Display", "Specifies the remove button label", "Remove"));
				Properties[prop].Attributes = new Attribute[] { new ReadOnlyAttribute(false) };
			}

			prop = Properties.Add(new PropertyDef(RELATED_TABLE, typeof(string), RELATED_TABLE, "The table the indexing control links to", "", "", typeof(ObjectConverter)));
			Properties[prop].Attributes = new Attribute[] { new ReadOnlyAttribute(false) };

			prop = Properties.Add(new PropertyDef(RELATED_TABLE_KEY, typeof(string), RELATED_TABLE, "The attribute in the related table used to define the Indexing.",
				"", "", typeof(ObjectConverter)));
			Properties[prop].Attributes = new Attribute[] { new ReadOnlyAttribute(false) };

			prop = Properties.Add(new PropertyDef(DISPLAYED_ATTRIBUTE_1, typeof(string), RELATED_TABLE, "The attribute to display in the first column of the indexing control.",
				"", "", typeof(ObjectConverter)));
			Properties[prop].Attributes = new Attribute[] { new ReadOnlyAttribute(false) };

			prop = Properties.Add(new PropertyDef(DISPLAYED_ATTRIBUTE_2, typeof(string), RELATED_TABLE, "The optional attribute to display in the second column of the indexing control.  If the attribute is blank only one column will be displayed.",
				"", "", typeof(ObjectConverter)));
			Properties[prop].Attributes = new Attribute[] { new ReadOnlyAttribute(false) };

			prop =Properties.Add(new PropertyDef(DISPLAYED_ATTRIBUTE_3, typeof(string), RELATED_TABLE, "The optional attribute to display in the third column of the indexing control.  If the attribute is blank at most two columns will be displayed.",
				"", "", typeof(ObjectConverter)));
			Properties[prop].Attributes = new Attribute[] { new ReadOnlyAttribute(false) };
				
			prop = Properties.Add(new PropertyDef(DISPLAYED_ATTRIBUTE_4, typeof(string), RELATED_TABLE, "The optional attribute to display in the forth column of the indexing control.  If the attribute is blank at most three columns will be displayed.",
					"", "", typeof(ObjectConverter)));
			Properties[prop].Attributes = new Attribute[] { new ReadOnlyAttribute(false) };

			Properties.Add(new PropertyDef(SUMMARY_MODE_TEXT, typeof(SUMMARY_MODE_WRAPPER), "Behavior", "Specifies if the indexing control should support one-to-many, one-to-one or self referenced capabilities", SUMMARY_MODE.SM_ONE_TO_MANY));

			Properties.Add(new PropertyDef(MULTILINE_LABEL, typeof(bool), "Display", "If true specifies that multiple lines should be allocated for top labels and multiline layout should be enabled for button labels", false));

			Properties.Add(new PropertyDef(USE_FORMS_LIST, typeof(bool), FORMS, "Specifies if the custom forms list should override default forms settings for the layer.", false));

			// The forms list property, edited through IndexingTypeEditor, exists only while the
			// control overrides the layer's forms.
			if (_indexingControl.UseFormsList)
			{
				prop = Properties.Add(new PropertyDef(FORMS, typeof(string), FORMS, "The list of forms to enable for the related table", "(none)", typeof(PropertyEditors.IndexingTypeEditor), ""));
			}

			Properties.Add(new PropertyDef(REQUIRED, typeof(REQUIRED_FIELD_TYPE_WRAPPER), "Validation", 
				"Specifies if and when the field must be filled out.", REQUIRED_FIELD_TYPE_WRAPPER.NotRequired));

			// Renames the inherited bound-attribute property so that its get and set arrive in the
			// FOREIGN_KEY_FIELD cases below.
			foreach (var p in Properties)
			{
				if (p.Name == TABLE_ATTRIBUTE)
				{
					p.Name = FOREIGN_KEY_FIELD;
				}
			}

			// Tells the grid to redraw now that the definition list has been rebuilt.
			RaiseRefreshPropertyView();
		}

		/// <summary>
		/// Always reports the record source as editable; reading it also makes sure the typed
		/// control field is set.
		/// </summary>
		public override bool RecordSourceReadOnly
		{
			get
			{
				if (_indexingControl == null)
				{
					_indexingControl = (IIndexingControl)_control;
				}

				return false;
			}
		}

		/// <summary>
		/// Writes an edited grid value into the control. The cast in each case must match the type
		/// the property was defined with. Settings that compare old and new values only raise a
		/// data-changed event when the value really changed; the table and form settings raise it
		/// unconditionally or not at all.
		/// </summary>
		protected override void ProcessSetValue(object sender, PropertyDefEventArgs e)
		{
			bool changed = false;

			switch (e.Property.Name)
			{
				case ALLOW_CREATE:
					// The comparison is taken before the assignment, because afterwards the two
					// values would always be equal.
					changed = _indexingControl.AllowCreate != (bool)e.Value;
					_indexingControl.AllowCreate = (bool)e.Value;

					//The 'add' logic type is read only unless create is allowed.
					RefreshProperties();
					break;
				case ALLOW_OFFSET_CREATE:
					changed = _indexingControl.AllowOffsetCreate != (bool)e.Value;
					_indexingControl.AllowOffsetCreate = (bool)e.Value;
					break;
				case ALLOW_DELETE:
					changed = _indexingControl.AllowDelete != (bool)e.Value;
					_indexingControl.AllowDelete = (bool)e.Value;
					break;
				case ENABLE_RFID_READER_MODE:
					changed = _indexingControl.EnableRFIDReaderMode != (bool)e.Value;
					_indexingControl.EnableRFIDReaderMode = (bool)e.Value;
					break;
				case ENABLE_BARCODE_READER_MODE:
					changed = _indexingControl.EnableBCRMode != (bool)e.Value;
					_indexingControl.EnableBCRMode = (bool)e.Value;
					break;
				case ENABLE_CABLELOC_MODE:
					changed = _indexingControl.EnableCableLocMode != (bool)e.Value;
					_indexingControl.EnableCableLocMode = (bool)e.Value;
					break;
				case ENABLE_CREATE_LABEL:
					changed = _indexingControl.EnableCreateLabel != (bool)e.Value;
					_indexingControl.EnableCreateLabel = (bool)e.Value;

					//If the Create Button is to be added, the label has to exist!
					RefreshProperties();
					break;
				case CREATE_LABEL:
					// A non-empty label switches the separate 'add' label on and an empty one
					// switches it off, so the flag always follows the text.
					changed = _indexingControl.CreateLabel != (string)e.Value;

					_indexingControl.EnableCreateLabel = !string.IsNullOrEmpty((string)e.Value);

					_indexingControl.CreateLabel = (string)e.Value;

					RefreshProperties();
					break;
				case OFFSET_ADD_LABEL:
						changed = _indexingControl.OffsetAddLabel != (string)e.Value;
						_indexingControl.OffsetAddLabel = (string)e.Value;
						break;
				case REMOVE_LABEL:
					changed = _indexingControl.RemoveLabel != (string)e.Value;

					_indexingControl.RemoveLabel = (string)e.Value;					
					break;

				case ADD_LOGICAL_TYPE:
					changed = _indexingControl.AddLogicalControlType != (LOGICAL_CONTROL_TYPE)e.Value;
					_indexingControl.AddLogicalControlType = (LOGICAL_CONTROL_TYPE)e.Value;
					break;
				case ADD_LOGICAL_QUERY:
					changed = _indexingControl.AddLogicalQuery != (string)e.Value;
					_indexingControl.AddLogicalQuery = (string)e.Value;
					break;
				case LABEL_BUTTONS:
					// Changing button labelling also changes the control's minimum height, so the
					// height is shifted by the same amount. Example: min height 30 becoming 45
					// with height 60 gives height 75.
					changed = _indexingControl.LabelButtons != (bool)e.Value;

					//the button label control changes the min height in the dll when this is changed. That way labeled buttons can use a different height control.
					var oldMinHeight = _control.MinHeight;

					_indexingControl.LabelButtons = (bool)e.Value;

					//We need to change the height of the control to match the new min height.
					_control.Height += (short)(_control.MinHeight - oldMinHeight);

					//This always needs a value to fit on the button. Default to 'add...'
					_indexingControl.CreateLabel = "Add...";

					//Make sure the button label properties are shown or hidden
					RefreshProperties();
					break;
				case MULTILINE_LABEL:
					changed = _indexingControl.MultilineLabel != (bool)e.Value;
					_indexingControl.MultilineLabel = (bool)e.Value;					
					break;
				// Settings from here on assign without comparing old and new, so they never set
				// the changed flag.
				case FOREIGN_KEY_FIELD:
					_indexingControl.ForeignKeyField = (string)e.Value;
					break;
				case REQUIRED:
					_indexingControl.RequiredField = (REQUIRED_FIELD)e.Value;
					break;
				case RELATED_TABLE:
					_indexingControl.TableAttributes.DBaseTableName = (string)e.Value;
					break;
				case RELATED_TABLE_KEY:
					// The related key and the displayed attributes are entries in the shared
					// TableAttributes list, found at the indices the control reports for each.
					_indexingControl.TableAttributes[_indexingControl.KeyValueAttributeIndex] = (string)e.Value;					
					break;
				case DISPLAYED_ATTRIBUTE_1:
					_indexingControl.TableAttributes[_indexingControl.DisplayedAttribute1Index] = (string)e.Value;
					RaiseDataChanged();
					break;
				case DISPLAYED_ATTRIBUTE_2:
					_indexingControl.TableAttributes[_indexingControl.DisplayedAttribute2Index] = (string)e.Value;
					RaiseDataChanged();
					break;
				case DISPLAYED_ATTRIBUTE_3:
					_indexingControl.TableAttributes[_indexingControl.DisplayedAttribute3Index] = (string)e.Value;
					RaiseDataChanged();
					break;
				case DISPLAYED_ATTRIBUTE_4:
					_indexingControl.TableAttributes[_indexingControl.DisplayedAttribute4Index] = (string)e.Value;
					RaiseDataChanged();
					break;
				case USE_FORMS_LIST:
					// Toggling the forms override adds or removes the FORMS property, hence the
					// refresh.
					_indexingControl.UseFormsList = (bool)e.Value;
					RefreshProperties();
					RaiseDataChanged();
					break;
				case DEFAULT_FORM:
					_indexingControl.DefaultForm = (string)e.Value;
					RaiseDataChanged();
					break;
				case INDEXING_ATTRIBUTE:
					_indexingControl.IndexingAttribute = (string)e.Value;
					break;
				case INDEXING_STARTS_AT:
					_indexingControl.IndexingStartsAt = (INDEXING_STARTS_AT)e.Value;
					break;
                case AUTO_REINDEX:
                    _indexingControl.AutoReindex = (bool)e.Value;
                    break;
			}

			if (changed)
			{
				RaiseDataChanged();
			}

			// The base runs after the local cases so it can handle properties this switch does not
			// know.
			base.ProcessSetValue(sender, e);
		}
		/// <summary>
		/// Reads a control setting into the grid; names not listed here leave e.Value to the base
		/// handler called at the end.
		/// </summary>
		protected override void ProcessGetValue(object sender, PropertyDefEventArgs e)
		{
			switch (e.Property.Name)
			{
				case ALLOW_CREATE:
					e.Value = _indexingControl.AllowCreate;
					break;
				case ALLOW_OFFSET_CREATE:
					e.Value = _indexingControl.AllowOffsetCreate;
					break;
				case ALLOW_DELETE:
					e.Value = _indexingControl.AllowDelete;
					break;
				case ENABLE_RFID_READER_MODE:
					e.Value = _indexingControl.EnableRFIDReaderMode;
					break;
				case ENABLE_BARCODE_READER_MODE:
					e.Value = _indexingControl.EnableBCRMode;
					break;
				case ENABLE_CABLELOC_MODE:
					e.Value = _indexingControl.EnableCableLocMode;
					break;
				case ENABLE_CREATE_LABEL:
					e.Value = _indexingControl.EnableCreateLabel;
					break;
				case CREATE_LABEL:
					e.Value = _indexingControl.CreateLabel;
					break;
				case OFFSET_ADD_LABEL:
					e.Value = _indexingControl.OffsetAddLabel;
					break;
				case REMOVE_LABEL:
					e.Value = _indexingControl.RemoveLabel;
					break;
				case LABEL_BUTTONS:
					e.Value = _indexingControl.LabelButtons;
					break;
				case MULTILINE_LABEL:
					e.Value = _indexingControl.MultilineLabel;
					break;
				case FOREIGN_KEY_FIELD:
					e.Value = _indexingControl.ForeignKeyField;
					break;
				case REQUIRED:
					e.Value = _indexingControl.RequiredField;
					break;
				case ADD_LOGICAL_TYPE:
					e.Value = _indexingControl.AddLogicalControlType;
					break;
				case ADD_LOGICAL_QUERY:
					e.Value = _indexingControl.AddLogicalQuery;
					break;
				case RELATED_TABLE:
					e.Value = _indexingControl.TableAttributes.DBaseTableName;
					break;
				case RELATED_TABLE_KEY:
					e.Value = _indexingControl.TableAttributes[_indexingControl.KeyValueAttributeIndex];
					break;
				case DISPLAYED_ATTRIBUTE_1:
					e.Value = _indexingControl.TableAttributes[_indexingControl.DisplayedAttribute1Index];
					break;
				case DISPLAYED_ATTRIBUTE_2:
					e.Value = _indexingControl.TableAttributes[_indexingControl.DisplayedAttribute2Index];
					break;
				case DISPLAYED_ATTRIBUTE_3:
					e.Value = _indexingControl.TableAttributes[_indexingControl.DisplayedAttribute3Index];
					break;
				case DISPLAYED_ATTRIBUTE_4:
					e.Value = _indexingControl.TableAttributes[_indexingControl.DisplayedAttribute4Index];
					break;
				case USE_FORMS_LIST:
					e.Value = _indexingControl.UseFormsList;
					break;
				case DEFAULT_FORM:
					e.Value = _indexingControl.DefaultForm;
					break;
				case FORMS:
					// The forms list is shown only as a summary, "(forms)" or "(none)"; the actual
					// list is edited in IndexingTypeEditor.
					e.Value = _indexingControl.Forms.Count > 0 ? "(forms)" : "(none)";
					break;
                case VALIDATION_ATTRIBUTES:
                    // Shows a count, such as "3 attribute(s)", instead of the attributes
                    // themselves.
                    e.Value = _indexingControl.ValidationAttributes.Count + " attribute(s)";
                    break;
				case INDEXING_ATTRIBUTE:
					e.Value = _indexingControl.IndexingAttribute;
					break;
				case INDEXING_STARTS_AT:
					e.Value = _indexingControl.IndexingStartsAt;
					break;
                case AUTO_REINDEX:
                    e.Value = _indexingControl.AutoReindex;
                    break;
			}
			base.ProcessGetValue(sender, e);
		}

		/// <summary>
		/// Supplies drop-down choices: tables related to the assigned tables for the related table,
		/// and attribute names for the key, displayed and indexing attribute properties.
		/// </summary>
		public override object[] GetList(string propertyName)
		{
			switch (propertyName)
			{
				case RELATED_TABLE:
					List<object> tableList = new List<object>();

					foreach (string table in QueryHelper.FindRelativeTableNames(AssignedTables))
					{
						tableList.Add(table);
					}

					return tableList.ToArray();

				case RELATED_TABLE_KEY:
				case DISPLAYED_ATTRIBUTE_1:
				case DISPLAYED_ATTRIBUTE_2:
				case DISPLAYED_ATTRIBUTE_3:
				case DISPLAYED_ATTRIBUTE_4:
				case INDEXING_ATTRIBUTE:
					// With no related table chosen, there are no attributes to offer.
					if (string.IsNullOrEmpty(_indexingControl.TableAttributes.DBaseTableName))
					{
						return new object[] { };
					}

					try
					{
						// The trimmed related table name is resolved among the assigned tables,
						// and only attribute names common to every match are offered.
						var commonAttributes = QueryHelper.FindCommonAttributeNames(QueryHelper.FindTables(_indexingControl.TableAttributes.DBaseTableName.Trim(), AssignedTables));

						var attributeNames = new List<object>();

						foreach (var attr in commonAttributes)
						{
							attributeNames.Add(attr);
						}

						return attributeNames.ToArray();
					}
					catch
					{
						return new object[] { };
					}

				default:
					return base.GetList(propertyName);
			}
		
		}

		/// <summary>
		/// These properties accept typed values as well as drop-down picks, so names missing from
		/// the lists can still be entered.
		/// </summary>
		public override bool AllowTextEntry(string propertyName)
		{
			switch (propertyName)
			{
				case (RELATED_TABLE):
				case (RELATED_TABLE_KEY):
				case (DISPLAYED_ATTRIBUTE_1):
				case (DISPLAYED_ATTRIBUTE_2):
				case (DISPLAYED_ATTRIBUTE_3):
				case (DISPLAYED_ATTRIBUTE_4):
				case (FOREIGN_KEY_FIELD):
				case (INDEXING_ATTRIBUTE):
					return true;
				default:
					return base.AllowTextEntry(propertyName);
			}
		}

		/// <summary>
		/// Direct access to the related table name, the same value the RELATED_TABLE property
		/// edits.
		/// </summary>
		public string RelatedTable
		{
			get
			{
				return _indexingControl.TableAttributes.DBaseTableName;
			}
			set
			{
				_indexingControl.TableAttributes.DBaseTableName = value;
			}
		}
		/// <summary>
		/// Each displayed attribute accessor reads or writes the TableAttributes entry at the index
		/// the control reports for that column.
		/// </summary>
		public string DisplayAttribute1
		{
			get
			{
				return _indexingControl.TableAttributes[_indexingControl.DisplayedAttribute1Index];
			}
			set
			{
				_indexingControl.TableAttributes[_indexingControl.DisplayedAttribute1Index] = value;
			}
		}
		public string DisplayAttribute2
		{
			get
			{
				return _indexingControl.TableAttributes[_indexingControl.DisplayedAttribute2Index];
			}
			set
			{
				_indexingControl.TableAttributes[_indexingControl.DisplayedAttribute2Index] = value;
			}
		}
		public string DisplayAttribute3
		{
			get
			{
				return _indexingControl.TableAttributes[_indexingControl.DisplayedAttribute3Index];
			}
			set
			{
				_indexingControl.TableAttributes[_indexingControl.DisplayedAttribute3Index] = value;
			}
		}
		public string DisplayAttribute4
		{
			get
			{
				return _indexingControl.TableAttributes[_indexingControl.DisplayedAttribute4Index];
			}
			set
			{
				_indexingControl.TableAttributes[_indexingControl.DisplayedAttribute4Index] = value;
			}
		}

		/// <summary>
		/// The related table's key field, stored in TableAttributes at the key value index.
		/// </summary>
		public string RelatedAttribute
		{
			get
			{
				return _indexingControl.TableAttributes[_indexingControl.KeyValueAttributeIndex];
			}
			set
			{
				_indexingControl.TableAttributes[_indexingControl.KeyValueAttributeIndex] = value;
			}
		}
		/// <summary>
		/// Label and property name the base class uses for the bound attribute, here shown as the
		/// source table's key.
		/// </summary>
		protected override string BoundAttributeDescription
		{
			get
			{
				return "Source Table Key";
			}
		}

		protected override string BoundAttributePropertyName
		{
			get
			{
				return FOREIGN_KEY_FIELD;
			}
		}

		/// <summary>
		/// Collects failures and warnings for this control against each assigned table. It also
		/// sets DefaultForm to the first assigned form when the override is on and none is set, so
		/// running it can change the control.
		/// </summary>
		public override ValidationResult Validate(IEnumerable<ITable> assignedTables)
		{
            ValidationResult res = new ValidationResult();

			// Set before the base validation is called.
			ValidateRecordSource = true;

            res.AddChild(base.Validate(assignedTables));

            // Each label check below only tests for zero length.
            if (_indexingControl.EnableCreateLabel && _indexingControl.CreateLabel.Length == 0)
			{
				res.AddFailedMessage("Add Button Label Required", CREATE_LABEL, this);
			}

			if (_indexingControl.OffsetAddLabel.Length == 0)
			{
				res.AddFailedMessage("Offset Add Button Label Required", OFFSET_ADD_LABEL, this);
			}

			if (_indexingControl.IndexingAttribute.Length == 0)
			{
				res.AddFailedMessage("Indexing Attribute Required", INDEXING_ATTRIBUTE, this);
			}

			if (_indexingControl.RemoveLabel.Length == 0)
			{
				res.AddFailedMessage("Remove Button Label Required", REMOVE_LABEL, this);
			}

			// A forms list that is not used only warns; turning on the override with an empty list
			// is a failure.
			if (_indexingControl.Forms.Count > 0 && !_indexingControl.UseFormsList)
			{
				res.AddWarning("Indexing control has a forms list but is not set to override layer forms.  Assigned forms will not be used.", USE_FORMS_LIST, this);
			}

			if (_indexingControl.UseFormsList && _indexingControl.Forms.Count == 0)
			{
				res.AddFailedMessage("Indexing control set to override forms but no forms are assigned.", USE_FORMS_LIST, this);
			}

			if (_indexingControl.UseFormsList && _indexingControl.DefaultForm == null && _indexingControl.Forms.Count > 0)
			{
				_indexingControl.DefaultForm = _indexingControl.Forms[0];
			}

			// Only the enable/disable and show/hide logic types need create to be allowed and a
			// valid logical query; any other type skips these checks.
			switch (_indexingControl.AddLogicalControlType)
			{
				//Validate form communication settings
				case LOGICAL_CONTROL_TYPE.LOGICAL_ENABLE_DISABLE:
				case LOGICAL_CONTROL_TYPE.LOGICAL_SHOW_HIDE:

					if (!_indexingControl.AllowCreate)
					{
                        res.AddFailedMessage("Control must allow create if the 'add' logical control is enabled.", ADD_LOGICAL_TYPE, this);
					}

					if (String.IsNullOrEmpty(_indexingControl.AddLogicalQuery))
					{
						res.AddFailedMessage("Control must have a 'add' button logical query if the 'add' logical control is enabled.", ADD_LOGICAL_QUERY, this);
					}
					else
					{
						if (!QueryHelper.IsValidQuery(_indexingControl.AddLogicalQuery, assignedTables, QueryClass.Logical))
						{
							// The query's individual errors are only gathered once the overall
							// check has failed, and each becomes its own message.
							foreach (QueryHelper.QueryError error in QueryHelper.ValidateQuery(_indexingControl.AddLogicalQuery, assignedTables, QueryClass.Logical))
							{
								res.AddFailedMessage("Add Logical query error: " + error.Error, ADD_LOGICAL_QUERY, this);
							}
						}
					}

					break;
			}

			if (String.IsNullOrEmpty(_indexingControl.TableAttributes.DBaseTableName))
			{
				res.AddFailedMessage("Database/table name is required.", RELATED_TABLE, this);
			}
			else
			{
				// The name must split on '.' into exactly two parts: "Db.Table" passes, while
				// "Table" (one part) and "A.B.C" (three parts) fail.
				if (_indexingControl.TableAttributes.DBaseTableName.Split('.').Length != 2)
				{
					res.AddFailedMessage("Improperly formatted database/table name. (Property requires fully qualified DB.Table)", RELATED_TABLE, this);
				}
				else
				{						
					// The related table is resolved once per assigned table, so a missing table is
					// reported once for each assigned table.
					foreach (ITable table in assignedTables)
					{
						var relTable = QueryHelper.FindTable(_indexingControl.TableAttributes.DBaseTableName, table.QualifiedCPName);
						if (relTable == null)
						{
							res.AddFailedMessage("Could not find related table: " + _indexingControl.TableAttributes.DBaseTableName,
								RELATED_TABLE, this);
						}
						else
						{
                            // Each assigned form is looked up by exact name in the forms library
                            // and validated against the related table only; its messages are
                            // prefixed with this form's name so they can be traced back here.
                            if (_indexingControl.UseFormsList)
                            {
                                //Validate each form associated with the indexing control.
                                for (short formInd = 0; formInd < _indexingControl.Forms.Count; formInd++)
                                {
                                    string formName = _indexingControl.Forms[formInd];
                                    FormWrapper form = Container.Form.FormsLibraryWrapper.Forms.Where(f => f.FormName == formName).FirstOrDefault();

                                    if (form == null)
                                    {
                                        res.AddFailedMessage("Referenced form not found: " + formName, FORMS, this);
                                    }
                                    else
                                    {
                                        var formRes = form.Validate(new ITable[] { relTable });

                                        foreach (var msg in formRes.ValidationStepResults)
                                        {
                                            msg.Message = "Indexing control form validation (from parent form: " + FormFormat.Form.FormName + "): " + msg.Message;
                                        }

                                        res.AddChild(formRes);
                                    }
                                }
                            }

							//find the indices of the displayed attributes
							int disp1 = -1, disp2 = -1, disp3 = -1, disp4 = -1;
							for (short i = 0; i < _indexingControl.TableAttributes.Count; i++)
							{
								if (_indexingControl.TableAttributes.get_AttributeName(i) == "Displayed Attribute 1:")
								{
									disp1 = i;
								}
								else if (_indexingControl.TableAttributes.get_AttributeName(i) == "Displayed Attribute 2:")
								{
									disp2 = i;
								}
								else if (_indexingControl.TableAttributes.get_AttributeName(i) == "Displayed Attribute 3:")
								{
									disp3 = i;
								}
								else if (_indexingControl.TableAttributes.get_AttributeName(i) == "Displayed Attribute 4:")
								{
									disp4 = i;
								}
							}
							//If 4 is assigned, then 3 must be assigned, etc...
							for (short i = 0; i < _indexingControl.TableAttributes.Count; i++)
							{
								int missingReq = -1;
								//Is the attribute the 1st one?
								if (disp1 == i)
								{
									//validate that its not blank. the 1st one is always required
									if (String.IsNullOrEmpty(_indexingControl.TableAttributes[i]))							
										missingReq = disp1;
								}
								//Is the attribute the 3rd one?
								else if (disp3 == i)
								{
									//Validate that the 2nd one isnt blank if the 3rd one is set
									if (String.IsNullOrEmpty(_indexingControl.TableAttributes[disp2]) && !String.IsNullOrEmpty(_indexingControl.TableAttributes[i]))
										missingReq = disp2;
								}
								else if (disp4 == i)
								{
									//validate that the 3rd one isnt blank if the 4th one is set.
									if (String.IsNullOrEmpty(_indexingControl.TableAttributes[disp3]) && !String.IsNullOrEmpty(_indexingControl.TableAttributes[i]))
										missingReq = disp3;
								}
								if (missingReq >= 0)
								{
									res.AddFailedMessage(_indexingControl.TableAttributes.get_AttributeName(missingReq).Trim(':') + " is required.", RELATED_TABLE, this);
								}
								else if (String.IsNullOrEmpty(_indexingControl.TableAttributes[i]))
									//The attrbute wasn't one of the specified ones above and is blank, so move on to the next one
									continue;

								//check to make sure each of the attributes exist
								bool attributeFound = false;
								// An entry only counts as found if a matching related table
								// attribute is exported.
								foreach (IAttribute attribute in relTable.Attributes.Find(_indexingControl.TableAttributes[i]))
								{
									if (attribute.Export)
									{
										attributeFound = true;
										break;
									}
								}
								if (!attributeFound)
									res.AddFailedMessage(_indexingControl.TableAttributes.get_AttributeName(i).Trim(':') + " '" + _indexingControl.TableAttributes[i] + "' is not found.", RELATED_TABLE, this);
							}
							
							//Validate the keytypes are the same between the source table key field and the related table field
							IAttribute relAttr = relTable.ExportAttributes.FindFirst(_indexingControl.TableAttributes[_indexingControl.KeyValueAttributeIndex]);
							IAttribute baseAttr = table.ExportAttributes.FindFirst(_recordSource.TableAttribute);

							if (relAttr == null)
							{
								res.AddFailedMessage("Could not find Related Table Key Field",
									RELATED_TABLE_KEY, this);
							}
							else if (baseAttr != null)
							{
								KeyCompatability KeyTypesAreCompatible = GeoDb.Util.KeyTypesAreCompatible(baseAttr.MidaLiaDataType, baseAttr.MidaLiaLength, baseAttr.MidaLiaDecimalLength,
																									relAttr.MidaLiaDataType, relAttr.MidaLiaLength, relAttr.MidaLiaDecimalLength);

								// Only the three incompatible results fail; any other result from
								// the check is accepted.
								switch (KeyTypesAreCompatible)
								{
									case KeyCompatability.IncompatibleFieldDecimalLengths:
									case KeyCompatability.IncompatibleFieldLengths:
									case KeyCompatability.IncompatibleFieldType:
										res.AddFailedMessage(
											"Key types are incompatible when assigned to table: " + table.QualifiedQueryName + ". Error: " + KeyTypesAreCompatible.ToString(),
											FOREIGN_KEY_FIELD, this);
										break;
								}
							}
						}
					}
				}
			}

            // Overlap is only a warning and is reported against the TOP property.
            if (OverlapsAnotherControl())
            {
                res.AddWarning("Control overlaps another control", TOP, this);
            }

            // The collected result goes through FinalizeValidation before it is returned.
            FinalizeValidation(res);

			return res;
        }

		#region IRequiredFieldValidation Implementation

		/// <summary>
		/// Required-field setting exposed for the required-field validation interface, reading and
		/// writing the same value as the REQUIRED property.
		/// </summary>
		public REQUIRED_FIELD RequiredValidation
		{
			get
			{
				return _indexingControl.RequiredField;
			}
			set
			{
				_indexingControl.RequiredField = value;
			}
		}

		/// <summary>
		/// Attributes the control must have filled, as held by the control itself.
		/// </summary>
		public ValidationAttributes ValidationAttributes
		{
			get
			{
				return _indexingControl.ValidationAttributes;
			}
		}

		#endregion

		/// <summary>
		/// The wrapper acts as its own drop-down provider, so editors that use this property get
		/// their lists from GetList above.
		/// </summary>
		public PropertyUIEditors.IDropDownListProvider TableAttributesProvider
		{
			get { return this; }
		}
	}
}
