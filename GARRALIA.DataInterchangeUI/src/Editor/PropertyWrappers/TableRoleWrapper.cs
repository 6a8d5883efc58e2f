/*
 * Shows one TableRole's settings as named properties in a property grid and copies edits back onto
 * the role. The constructor builds the property list: settings for every table, an attribute and
 * width pair per summary column, and summary filter and sort defaults. Tables whose type is not
 * zero also get display, label and feature-edit settings, narrowed further by table type and by
 * the name of the role two levels up. ProcessGetValue and ProcessSetValue route each read and
 * write by the property's name string, so each name created in the constructor must match a case
 * label there exactly. GetList supplies drop-down choices, and the editor container is called back
 * after alias and attribute changes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using GARRALIA.GeoDb;
using GARRALIA.DataInterchange.Base;

using GARRALIA.DataInterchange;
using GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors;


using static GARRALIA.Util.Configuration;
using Attribute = System.Attribute;
using OEM = GARRALIA.Util.Configuration.OEM;


namespace GARRALIA.DataInterchangeUI.Editor.PropertyWrappers
{
	/// <summary>
	/// Represents table properties in the custom property grid.
	/// This class is used to show all level properties, feature type dependent
	/// properties are added depending on the table type.
	/// </summary>
	internal class TableRoleWrapper : RuntimePropertyWrapper, IDropDownListProvider
	{
        readonly private PropertyDef _cpName; 
        /// <summary>
        /// The role being shown; the get and set handlers read and write this object or its Table
        /// directly.
        /// </summary>
        internal TableRole _role;
        /// <summary>
        /// Editor that owns the grid; ProcessSetValue calls RefreshRoles on it after an alias
        /// change and ValidateSolution after any summary or label attribute change.
        /// </summary>
        internal IEditorContainer _editor;
        
        public TableRoleWrapper(TableRole role, IEditorContainer editor)
        {
            _role = role;
            _editor = editor;

            // Subscribing here routes property reads and writes to the two handlers below, which
            // translate each property name into a TableRole or table member.
            this.GetValue += new PropertyDefEventHandler(ProcessGetValue);
            this.SetValue += new PropertyDefEventHandler(ProcessSetValue);

            // All levels
            PropertyDef propertyDef = new PropertyDef("Name", typeof(string), "General",
                "The name of the table.", role.Table.Name);
            // Name comes from the underlying table and is locked in the grid; ProcessGetValue
            // reads it again from Table.Name and ProcessSetValue has no case for it.
            propertyDef.Attributes = new Attribute[] { new ReadOnlyAttribute(true) };
            this.Properties.Add(propertyDef);

            propertyDef = new PropertyDef("Alias", typeof(string), "General",
                "The display name in " + OEM.ShortName + ".");
            this.Properties.Add(propertyDef);

            // The table's CanModifyReadOnly flag decides whether "Read Only Data" can be edited:
            // with the flag set the attribute below becomes ReadOnlyAttribute(false) and the
            // property stays editable, without it the property is locked.
            bool bReadOnlyExpected = role.Table.FlagIsSet(TableEditFlags.CanModifyReadOnly);
            propertyDef = new PropertyDef("Read Only Data", typeof(bool), "General",
                "Specifies if the data should be read only in " + OEM.ShortName + ".", false);
            propertyDef.Attributes = new Attribute[] {new ReadOnlyAttribute(!bReadOnlyExpected)};
            this.Properties.Add(propertyDef);

            propertyDef = new PropertyDef("Spatial Read Only Data", typeof(bool), "General",
                "Specifies if the data should be spatially read only in " + OEM.ShortName + 
				".  If both the read only and spatial read only flags are set the read " +
				"only flag takes precedence.", false);
            // Spatial read-only gets no ReadOnlyAttribute, so it stays editable whatever the table
            // flags are.
            this.Properties.Add(propertyDef);

            propertyDef = new PropertyDef("Read Only Schema", typeof(bool), "General",
                "Specifies if the schema should be read only in" + OEM.ShortName + ".", true);
            // Schema read-only is shown but locked in the grid, although ProcessSetValue still has
            // a case that writes ReadOnlySchema.
            propertyDef.Attributes = new Attribute[] { new ReadOnlyAttribute(true) };
            this.Properties.Add(propertyDef);

            propertyDef = new PropertyDef("Disable + Button", typeof(bool), "General",
                "Specifies if the data should only be able to added from a summary control", false);
            this.Properties.Add(propertyDef);

			// Summary attribute properties
			for(int n = 0; n < GeoDbConstants.MAX_SUMMARY_ATTRIBUTES; ++n)
			{
                // Names are numbered from 1 while the role arrays are 0-based: n = 0 yields
                // "Summary Attribute 1" and "Summary Column Width 1 (%)", which the handlers map
                // to index 0 of SummaryAttributes and SummaryAttributeWidths. The handlers have
                // explicit cases for numbers 1 to 4.
                propertyDef = new PropertyDef("Summary Attribute " + (n + 1).ToString(), typeof(IAttribute), 
					"Summary Attributes", "The attribute to display in column " + (n + 1).ToString(),
                    null, "", typeof(ObjectConverter));
				this.Properties.Add(propertyDef);

                // Width is edited as a whole-number percentage; the setter divides by 100 and the
                // getter multiplies back, so 25 entered here is stored on the role as 0.25.
                propertyDef = new PropertyDef("Summary Column Width " + (n + 1).ToString() + " (%)", typeof(int), 
					"Summary Attribute Column Widths",
                    "The percent width for column " + (n + 1).ToString(), 0);
				this.Properties.Add(propertyDef);
			}

            // The getter rebuilds this same dotted string from Database.CPName and Table.CPName
            // each time it is read, and the setter never writes it.
            propertyDef = new PropertyDef(PropertyStrings.MIDALIA_NAME, typeof(string), "General",
                "The " + OEM.ShortName + " name of this table",
                role.Table.Database.CPName + "." + role.Table.CPName);
            propertyDef.Attributes = new Attribute[] { new ReadOnlyAttribute(true) };
            this.Properties.Add(propertyDef);

            // The bracketed form mixes the database Name with the table CPName: for a database
            // named "Assets" and a table CPName of "Poles" the value is "[Assets].[Poles]". The
            // getter recomputes it on each read.
            propertyDef = new PropertyDef("Source Database / Table", typeof(string), "General",
                "The source of this table",
                "[" + role.Table.Database.Name + "].[" + role.Table.CPName + "]");
            propertyDef.Attributes = new Attribute[] { new ReadOnlyAttribute(true) };
            this.Properties.Add(propertyDef);

			// The data summary defaults that follow each map onto one TableRole member in both
			// handlers.
			Properties.Add(new PropertyDef("Case Sensitive Filtering", typeof(bool), "Data Summary",
                "", false));

            Properties.Add(new PropertyDef("Summary Filter", typeof(string), "Data Summary",
                "The default setting for the summary filter value.  For Queries this would be the Query Name", ""));

            Properties.Add(new PropertyDef("Summary Filter Max", typeof(string), "Data Summary",
                "The default setting for the summary filter maximum value (when used)", ""));

            // Like the other enum-typed properties here, the setter unboxes this value straight to
            // the enum type, so it must arrive as a boxed FilterMode.
            Properties.Add(new PropertyDef("Summary Filter Type", typeof(FilterMode), "Data Summary",
                "The default summary filter type", FilterMode.Equals));

            // The default is cast to Int16 because the setter unboxes with (Int16), and unboxing
            // only succeeds when the boxed value has exactly that type; a boxed int would throw
            // InvalidCastException.
            Properties.Add(new PropertyDef("Sort Column Index", typeof(Int16), "Data Summary",
                "", (Int16)0));

            Properties.Add(new PropertyDef("Sort Mode", typeof(SortMode), "Data Summary",
                "", SortMode.Ascending));

            Properties.Add(new PropertyDef("Proximity Filter Distance Units", typeof(LengthUnits), "Data Summary",
                "", LengthUnits.Meters));

            // Same reason as the Int16 default above: the setter unboxes with (double), so the
            // default must be a boxed double, not a boxed int 0.
            Properties.Add(new PropertyDef("Proximity Filter Distance", typeof(double), "Data Summary",
                "", (double)0));

            Properties.Add(new PropertyDef("Show Filter Tab", typeof(bool), "Data Summary",
                "", true));

            Properties.Add(new PropertyDef("Show Columns Tab", typeof(bool), "Data Summary",
                "", true));

            Properties.Add(new PropertyDef("Default Summary Form", typeof(DefaultSummaryForm), "Data Summary",
                "", DefaultSummaryForm.Universal));

            // The role's own SummaryQueries list is passed in and handed out by the getter, while
            // ProcessSetValue assigns nothing for this name, so within this class the role's list
            // object is never replaced.
            Properties.Add(new PropertyDef("Summary Queries", typeof(SummaryQueryList), "Data Summary",
                "Custom queries for the advanced summary control", role.SummaryQueries, typeof(SummaryQueriesTypeEditor), ""));

            // A table type of zero skips this whole block and keeps only the properties added
            // above; the measure prompt after the block is decided separately.
            if (role.Table.Type != 0)
            {
                propertyDef = new PropertyDef("Visible", typeof(bool), "Display",
                    "Whether the layer is visible in " + OEM.ShortName + ".", true);
                this.Properties.Add(propertyDef);

                propertyDef = new PropertyDef("Display Threshold", typeof(int), "Display",
                    "The highest scale at which the layer will be displayed.", 0);
                this.Properties.Add(propertyDef);

                propertyDef = new PropertyDef("Lower Display Threshold", typeof(int), "Display",
                    "The lowest scale at which the layer will be displayed.", 0);
                this.Properties.Add(propertyDef);

                propertyDef = new PropertyDef("Show Labels", typeof(bool), "Labels",
                    "Whether the labels should be shown", false);
                this.Properties.Add(propertyDef);

                propertyDef = new PropertyDef("Include in Multi-Layer Identify", typeof(bool), "General",
                    "Whether the layer is included in a multi-layer identify.", true);
                this.Properties.Add(propertyDef);

                propertyDef = new PropertyDef("Include in Multi-Layer Proximity Search", typeof(bool), "General",
                    "Whether the layer is included in a multi-layer proximity dialog.", true);
                this.Properties.Add(propertyDef);

                propertyDef = new PropertyDef("Underground Asset", typeof(bool), "General",
                    "Whether the layer is an underground assets and should be included in when using a cable locator.", false);
                this.Properties.Add(propertyDef);

                propertyDef = new PropertyDef("Disable Feature Delete", typeof(bool), "General",
                    "Disables the feature delete option on the feature editing toolbar.", false);
                this.Properties.Add(propertyDef);

                propertyDef = new PropertyDef("Disable Feature Move", typeof(bool), "General",
                    "Disables the feature move option on the feature editing toolbar.", false);
                this.Properties.Add(propertyDef);

                switch (role.Table.Type)
                {
                    // Rotation is offered only for these eight point, text, ellipse and rectangle
                    // object layer types, linear or not; any other type leaves the switch without
                    // adding a rotate property.
                    case GeoDbTableType.OBJECT_LAYER_POINT:
                    case GeoDbTableType.OBJECT_LAYER_TEXT:
                    case GeoDbTableType.OBJECT_LAYER_ELLIPSE:
                    case GeoDbTableType.OBJECT_LAYER_RECTANGLE:
                    case GeoDbTableType.OBJECT_LAYER_LINEAR_POINT:
                    case GeoDbTableType.OBJECT_LAYER_LINEAR_TEXT:
                    case GeoDbTableType.OBJECT_LAYER_LINEAR_ELLIPSE:
                    case GeoDbTableType.OBJECT_LAYER_LINEAR_RECTANGLE:
                        propertyDef = new PropertyDef("Disable Feature Rotate", typeof(bool), "General",
                            "Disables the feature rotate option on the feature editing toolbar.", false);
                        this.Properties.Add(propertyDef);
                        break;
                }

                if (role != null)
                {
                    // The drop-down for this property comes from GetList, the getter returns the
                    // role's IAttribute object, and the setter expects an attribute name string,
                    // which it looks up in the table's attributes.
                    propertyDef = new PropertyDef("Label Attribute", typeof(IAttribute), "Labels",
                        "The attribute to display as a label", null, "", typeof(ObjectConverter));
                    this.Properties.Add(propertyDef);
                }

                propertyDef = new PropertyDef("Label Threshold", typeof(int), "Labels",
                    "The scale to begin showing labels", 0);
                this.Properties.Add(propertyDef);

                // The setter unboxes this value with (Int16), matching the declared type.
                propertyDef = new PropertyDef("Line / Border Width", typeof(Int16), "Display",
                    "", 2);
                this.Properties.Add(propertyDef);

                // Both color properties get no default value here; the getter supplies the role's
                // DisplayColor or FillColor.
                propertyDef = new PropertyDef("Line Color", typeof(System.Drawing.Color), "Display",
                    "");
                this.Properties.Add(propertyDef);

                propertyDef = new PropertyDef("Fill", typeof(bool), "Display",
                    "", false);
                this.Properties.Add(propertyDef);

                propertyDef = new PropertyDef("Fill Color", typeof(System.Drawing.Color), "Display",
                    "");
                this.Properties.Add(propertyDef);

                // Available only at point layer / table level
                if (role.ParentRole.ParentRole.Name == "Default")
                {
                    // Line Style is the same as Issue Style (they share the same
                    // enum and are exposed by the same member in IGeoDbCustomSymbolizationProperties)
                    if (role.Table.Type == GeoDbTableType.OBJECT_LAYER_POINT ||
                        role.Table.Type == GeoDbTableType.OBJECT_LAYER_RECTANGLE ||
                        role.Table.Type == GeoDbTableType.OBJECT_LAYER_ELLIPSE ||
                        role.Table.Type == GeoDbTableType.OBJECT_LAYER_TEXT ||
                        role.Table.Type == GeoDbTableType.OBJECT_LAYER_LINEAR_POINT ||
                        role.Table.Type == GeoDbTableType.OBJECT_LAYER_LINEAR_RECTANGLE ||
                        role.Table.Type == GeoDbTableType.OBJECT_LAYER_LINEAR_ELLIPSE ||
                        role.Table.Type == GeoDbTableType.OBJECT_LAYER_LINEAR_TEXT)
                    {
                        // Reached only when the role two levels up is named "Default" and the
                        // table is one of the eight object layer types. Choices come from GetList,
                        // and the setter maps the chosen name string back to a LineStyles member.
                        propertyDef = new PropertyDef("Line Style", typeof(GeoDbLineStyle), "Display",
                            "The default line style for the feature.", LineStyles.Solid, "", typeof(ObjectConverter));
                        this.Properties.Add(propertyDef);
                    }

                    // The symbology toggle is also limited to roles whose grandparent is named
                    // "Default"; its value is kept on the table as UseSymbology rather than on the
                    // role.
                    propertyDef = new PropertyDef(PropertyStrings.ENABLE_SYMBOLS, typeof(bool), "Symbology",
                        "", false);
                    this.Properties.Add(propertyDef);

                    // Use here expectations about the IGeoDbCustomSymbolizationProperties as 
                    // the lower level implementation in SymbolizationPropertyWrapper will
                    // deny the editing of this property based on the state of other
                    // symbolization properties.
                    if (role != null)
                    {
                        // Declared as int, but the getter returns the display string "Symbols" or
                        // "(none)"; editing goes through SymbolsTypeEditor, and the setter's case
                        // for this name assigns nothing.
                        propertyDef = new PropertyDef("Symbols", typeof(int), "Symbology",
                            "", "(none)", typeof(SymbolsTypeEditor), "");
                        this.Properties.Add(propertyDef);
                    }
                }
            }
            // This test sits outside the type-nonzero block, so the measure prompt depends only on
            // the table being a rectangle or text object layer, not on the "Default" grandparent
            // test.
            if (role.Table.Type == GeoDbTableType.OBJECT_LAYER_RECTANGLE ||
                role.Table.Type == GeoDbTableType.OBJECT_LAYER_TEXT)
            {
                propertyDef = new PropertyDef("Prompt for Measure", typeof(bool), "Measure",
                    "Determines whether or not the user is prompted to enter measure values for data.", false);
                this.Properties.Add(propertyDef);
            }
        }

        /// <summary>
        /// Blank, single-space and "(none)" strings are turned into null before dispatch, so
        /// clearing a text property stores null: a Summary Filter of "" sets SummaryFilter to null,
        /// and choosing "(none)" for an attribute clears it. Other values pass through and are cast
        /// per case to the property's type, so a value of the wrong boxed type throws
        /// InvalidCastException.
        /// </summary>
        private void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            if(e.Value is string)
            {
                if((string)e.Value == "" || (string)e.Value == " " ||
                    (string)e.Value == "(none)")
                {
                    e.Value = null;
                }
            }

            switch (e.Property.Name)
            {
                case "Alias":
                    // Alias is the only setting that triggers RefreshRoles on the editor; a blank
                    // alias is stored as null because of the normalization above.
                    _role.FriendlyName = (string)e.Value;
                    _editor.RefreshRoles();
                    break;
                case "Read Only Data":
                    _role.ReadOnlyData = (bool)e.Value;
                    break;
                case "Spatial Read Only Data":
                    _role.SpatialReadOnlyData = (bool)e.Value;
                    break;
                case "Read Only Schema":
                    _role.ReadOnlySchema = (bool)e.Value;
                    break;
                case "Disable + Button":
                    _role.SummaryOnlyCreate = (bool)e.Value;
                    break;
                case "Summary Attribute 1":
					// Attribute picks arrive as name strings and are looked up in
					// Table.Attributes, while null empties the slot. Each of the four cases writes
					// index number minus one and then asks the editor to revalidate.
					if (e.Value != null)
						_role.SummaryAttributes[0] = _role.Table.Attributes[(string)e.Value];
					else
						_role.SummaryAttributes[0] = null;
					_editor.ValidateSolution();
                    break;
				case "Summary Attribute 2":
					if (e.Value != null)
						_role.SummaryAttributes[1] = _role.Table.Attributes[(string)e.Value];
					else
						_role.SummaryAttributes[1] = null;
					_editor.ValidateSolution();
					break;
				case "Summary Attribute 3":
					if (e.Value != null)
						_role.SummaryAttributes[2] = _role.Table.Attributes[(string)e.Value];
					else
						_role.SummaryAttributes[2] = null;
					_editor.ValidateSolution();
					break;
				case "Summary Attribute 4":
					if (e.Value != null)
						_role.SummaryAttributes[3] = _role.Table.Attributes[(string)e.Value];
					else
						_role.SummaryAttributes[3] = null;
					_editor.ValidateSolution();
					break;
                case "Visible":
                    _role.IsVisible = (bool)e.Value;
                    break;
                case "Display Threshold":
                    _role.DisplayThreshold = (int)e.Value;
                    break;
                case "Lower Display Threshold":
                    _role.DisplayLowerThreshold = (int)e.Value;
                    break;
                case "Show Labels":
                    _role.ShowLabel = (bool)e.Value;
                    break;
                case "Label Attribute":
                    // Same name lookup as the summary columns but through the ITableProperties
                    // view of the table; revalidation follows both a set and a clear.
                    if (e.Value != null)
                        _role.LabelAttribute = ((GARRALIA.DataInterchange.ITableProperties)_role.Table).Attributes[(string)e.Value];
                    else
                        _role.LabelAttribute = null;
                    _editor.ValidateSolution();
                    break;
                case "Label Threshold":
                    _role.LabelThreshold = (int)e.Value;
                    break;
                case "Line / Border Width":
                    _role.DisplayWidth = (Int16)e.Value;
                    break;
                case "Line Style":
                    // Maps the chosen style name back to a LineStyles member. A null from a blank
                    // or "(none)" entry matches no case label, and neither does an unrecognised
                    // name, so both land in default and reset the style to Solid.
                    switch ((string)e.Value)
                    {
                        case "Solid":
                            _role.LineStyle = LineStyles.Solid;
                            break;;
                        case "Dash":
                            _role.LineStyle = LineStyles.Dash;
                            break;
                        case "Dot":
                            _role.LineStyle = LineStyles.Dot;
                            break;
                        case "DashDot":
                            _role.LineStyle = LineStyles.DashDot;
                            break;
                        case "DashDotDot":
                            _role.LineStyle = LineStyles.DashDotDot;
                            break;
                        case "DoubleLine":
                            _role.LineStyle = LineStyles.DoubleLine;
                            break;
                        case "DoubleDashLine":
                            _role.LineStyle = LineStyles.DoubleDashLine;
                            break;
                        case "TripleLine":
                            _role.LineStyle = LineStyles.TripleLine;
                            break;
                        case "TripleDashLine":
                            _role.LineStyle = LineStyles.TripleDashLine;
                            break;
                        case "TrackLine":
                            _role.LineStyle = LineStyles.TrackLine;
                            break;
                        default:
                            _role.LineStyle = LineStyles.Solid;
                            break;
                    }
                    break;
                case "Line Color":
                    _role.DisplayColor = (System.Drawing.Color)e.Value;
                    break;
                case "Fill":
                    _role.Filled = (bool)e.Value;
                    break;
                case "Fill Color":
                    _role.FillColor = (System.Drawing.Color)e.Value;
                    break;
				// Summary attribute width properties
				case "Summary Column Width 1 (%)":
					// Convert.ToSingle accepts any convertible input, so an int 25 or the string
					// "25" both store 0.25, and a null, which a cleared entry becomes, converts to
					// 0.
					_role.SummaryAttributeWidths[0] = Convert.ToSingle(e.Value) / 100.0f;
					break;
				case "Summary Column Width 2 (%)":
					_role.SummaryAttributeWidths[1] = Convert.ToSingle(e.Value) / 100.0f;
					break;
				case "Summary Column Width 3 (%)":
					_role.SummaryAttributeWidths[2] = Convert.ToSingle(e.Value) / 100.0f;
					break;
				case "Summary Column Width 4 (%)":
					_role.SummaryAttributeWidths[3] = Convert.ToSingle(e.Value) / 100.0f;
					break;
                case "Include in Multi-Layer Identify":
                    _role.MultiSelectable = (bool)e.Value;
                    break;
                case "Include in Multi-Layer Proximity Search":
                    _role.MultiSelectableByProximity = (bool)e.Value;
                    break;
                case "Underground Asset":
                    _role.UndergroundAsset = (bool)e.Value;
                    break;
                case "Case Sensitive Filtering":
                    _role.CaseSensitiveFiltering = (bool)e.Value;
                    break;
                case "Summary Filter":
                    // Summary filter strings are stored as entered, except that the blank forms
                    // caught at the top become null.
                    _role.SummaryFilter = (string)e.Value;
                    break;
                case "Summary Filter Max":
                    _role.SummaryFilterMax = (string)e.Value;
                    break;
                case "Summary Filter Type":
                    _role.SummaryFilterType = (FilterMode)e.Value;
                    break;
                case "Sort Column Index":
                    _role.SortColumnIndex = (Int16)e.Value;
                    break;
                case "Sort Mode":
                    _role.SortMode = (SortMode)e.Value;
                    break;
                case "Proximity Filter Distance Units":
                    _role.ProximityDistanceUnits = (LengthUnits)e.Value;
                    break;
                case "Proximity Filter Distance":
                    // The (double) unbox matches the declared type and the boxed double default
                    // given in the constructor.
                    _role.ProximityDistance = (double)e.Value;
                    break;
                case "Show Filter Tab":
                    _role.ShowFilterTab = (bool)e.Value;
                    break;
                case "Show Columns Tab":
                    _role.ShowColumnsTab = (bool)e.Value;
                    break;
                case "Default Summary Form":
                    _role.DefaultSummaryForm = (DefaultSummaryForm)e.Value;
                    break;
                case "Prompt for Measure":
                    _role.DisplayMeasure = (bool)e.Value;
                    break;
                case "Disable Feature Delete":
                    _role.DisableFeatureDelete = (bool)e.Value;
                    break;
                case "Disable Feature Move":
                    _role.DisableFeatureMove = (bool)e.Value;
                    break;
                case "Disable Feature Rotate":
                    _role.DisableFeatureRotate = (bool)e.Value;
                    break;
                // These two names are matched here so that nothing is written to the role for
                // them.
                case "Summary Queries":
                    break;
                case "Symbols":
					break;
				default:
                    // ENABLE_SYMBOLS is the only name handled in default; any other unmatched name
                    // is ignored without error.
                    if (e.Property.Name == PropertyStrings.ENABLE_SYMBOLS)
                    {
                        // Symbology is a table-level switch, unlike the role settings written in
                        // the other cases.
                        _role.Table.UseSymbology = (bool)e.Value;
                    }
                    break;
            }
        }

        /// <summary>
        /// Fills e.Value from the role for each known name, converting where the grid form differs
        /// from storage: widths become whole percentages, and the symbols entry becomes a display
        /// string. Names that match nothing leave e.Value as it was.
        /// </summary>
        private void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Name":
                    // Name and the two computed table names are read fresh on every call, so they
                    // follow changes to the underlying table or database names.
                    e.Value = _role.Table.Name;
                    break;
                case "Alias":
                    e.Value = _role.FriendlyName;
                    break;
                case "Read Only Data":
                    e.Value = _role.ReadOnlyData;
                    break;
                case "Spatial Read Only Data":
                    e.Value = _role.SpatialReadOnlyData;
                    break;
                case "Read Only Schema":
                    e.Value = _role.ReadOnlySchema;
                    break;
                case "Disable + Button":
                    e.Value = _role.SummaryOnlyCreate;
                    break;
                case "Visible":
                    e.Value = _role.IsVisible;
                    break;
                case "Display Threshold":
                    e.Value = _role.DisplayThreshold;
                    break;
                case "Lower Display Threshold":
                    e.Value = _role.DisplayLowerThreshold;
                    break;
                case "Show Labels":
                    e.Value = _role.ShowLabel;
                    break;
                case "Label Threshold":
                    e.Value = _role.LabelThreshold;
                    break;
                case "Label Attribute":
                    // Returns the IAttribute object itself, possibly null, whereas the setter
                    // takes the attribute's name; the getter hands out the object and the setter
                    // takes a string.
                    e.Value = _role.LabelAttribute;
                    break;
                case "Line / Border Width":
                    e.Value = _role.DisplayWidth;
                    break;
                case "Line Style":
                    e.Value = _role.LineStyle;
                    break;
                case "Line Color":
                    e.Value = _role.DisplayColor;
                    break;
                case "Fill":
                    e.Value = _role.Filled;
                    break;
                case "Fill Color":
                    e.Value = _role.FillColor;
                    break;
                case "Source Database / Table":
                    e.Value = "[" + _role.Table.Database.Name + "].[" + _role.Table.CPName + "]";
                    break;
                case "Summary Attribute 1":
					// Index is the column number minus one, as in the setter.
					e.Value = _role.SummaryAttributes[0];
                    break;
				case "Summary Attribute 2":
					e.Value = _role.SummaryAttributes[1];
					break;
				case "Summary Attribute 3":
					e.Value = _role.SummaryAttributes[2];
					break;
				case "Summary Attribute 4":
					e.Value = _role.SummaryAttributes[3];
					break;
				// Summary attribute width properties
				case "Summary Column Width 1 (%)":
					// Converts the stored fraction back to a whole percent with truncation: 0.25
					// gives 25, while a stored 0.333 gives 33.3 and becomes 33.
					e.Value = (int)(_role.SummaryAttributeWidths[0] * 100.0f);
					break;
				case "Summary Column Width 2 (%)":
					e.Value = (int)(_role.SummaryAttributeWidths[1] * 100.0f);
					break;
				case "Summary Column Width 3 (%)":
					e.Value = (int)(_role.SummaryAttributeWidths[2] * 100.0f);
					break;
				case "Summary Column Width 4 (%)":
					e.Value = (int)(_role.SummaryAttributeWidths[3] * 100.0f);
					break;
                case "Summary Queries":
                    e.Value = _role.SummaryQueries;
                    break;
                case "Include in Multi-Layer Identify":
                    e.Value = _role.MultiSelectable;
                    break;
                case "Include in Multi-Layer Proximity Search":
                    e.Value = _role.MultiSelectableByProximity;
                    break;
                case "Underground Asset":
                    e.Value = _role.UndergroundAsset;
                    break;
                case "Case Sensitive Filtering":
                    e.Value = _role.CaseSensitiveFiltering;
                    break;
                case "Summary Filter":
                    e.Value = _role.SummaryFilter;
                    break;
                case "Summary Filter Max":
                    e.Value = _role.SummaryFilterMax;
                    break;
                case "Summary Filter Type":
                    e.Value = _role.SummaryFilterType;
                    break;
                case "Sort Column Index":
                    e.Value = _role.SortColumnIndex;
                    break;
                case "Sort Mode":
                    e.Value = _role.SortMode;
                    break;
                case "Proximity Filter Distance Units":
                    e.Value = _role.ProximityDistanceUnits;
                    break;
                case "Proximity Filter Distance":
                    e.Value = _role.ProximityDistance;
                    break;
                case "Show Filter Tab":
                    e.Value = _role.ShowFilterTab;
                    break;
                case "Show Columns Tab":
                    e.Value = _role.ShowColumnsTab;
                    break;
                case "Default Summary Form":
                    e.Value = _role.DefaultSummaryForm;
                    break;
                case "Prompt for Measure":
                    e.Value = _role.DisplayMeasure;
                    break;
                case "Disable Feature Delete":
                    e.Value = _role.DisableFeatureDelete;
                    break;
                case "Disable Feature Move":
                    e.Value = _role.DisableFeatureMove;
                    break;
                case "Disable Feature Rotate":
                    e.Value = _role.DisableFeatureRotate;
                    break;
                case "Symbols":
                    {
                        // Decides whether any symbol setup exists. For the four linear object
                        // layer types a non-empty symbol FontName is enough. Other types need a
                        // symbol attribute that either has a positive Length or is neither TEXT
                        // nor BINARY, plus at least one entry in SymbolLinks.
                        bool showSymbols = false;
                        if (_role.Table.Type == GeoDbTableType.OBJECT_LAYER_LINEAR_POINT || _role.Table.Type == GeoDbTableType.OBJECT_LAYER_LINEAR_RECTANGLE ||
                            _role.Table.Type == GeoDbTableType.OBJECT_LAYER_LINEAR_ELLIPSE || _role.Table.Type == GeoDbTableType.OBJECT_LAYER_LINEAR_TEXT)
                        {
                            showSymbols = !String.IsNullOrEmpty(_role.Table.SymbolProperties.FontName);
                        }
                        else
                        {
                            TableSymbolProperties p = _role.Table.SymbolProperties;
                            if (p.SymbolAttribute != null)                 // we wont need the IGeoDbCustomSymbolizationProperties here!
                            {
                                // Example: a TEXT attribute of Length 0 never shows symbols,
                                // whatever links exist; a TEXT attribute of Length 10 with two
                                // links, or an attribute of another non-binary type with one link,
                                // shows "Symbols".
                                if (p.SymbolAttribute.Length > 0 || (
                                    (p.SymbolAttribute.MidaLiaDataType != GeoDbAttributeType.TEXT) &&
                                        (p.SymbolAttribute.MidaLiaDataType != GeoDbAttributeType.BINARY)))
                                {
                                    if (p.SymbolLinks.Values.Count > 0)
                                        showSymbols = true;
                                }
                            }
                        }
                        // A string rather than the int the property declares; a "(none)" written
                        // back reaches the setter as null.
                        e.Value = showSymbols ? "Symbols" : "(none)";
                    }

                    break;
				// MIDALIA_NAME and ENABLE_SYMBOLS are compared here, at run time, rather than as
				// case labels.
				default:
                    if (e.Property.Name == PropertyStrings.MIDALIA_NAME)
                    {
                        // The same dotted value the constructor used as this property's default.
                        e.Value = _role.Table.Database.CPName + "." + _role.Table.CPName;
                    }
                    else if (e.Property.Name == PropertyStrings.ENABLE_SYMBOLS)
                    {
                        // Read from the table, matching where the setter stores it.
                        e.Value = _role.Table.UseSymbology;
                    }
                    break;
			}
		}

		#region IDropDownListProvider Members

		public object[] GetList(string propertyName)
		{
			// Attribute properties get an empty array when the table has no non-spatial
			// attributes, while unknown names get null.
			List<object> result = new List<object>();
			switch(propertyName)
			{
                case "Label Attribute":
				case "Summary Attribute 1":
				case "Summary Attribute 2":
				case "Summary Attribute 3":
				case "Summary Attribute 4":
					// Attributes with any spatial type are left out, so only those with
					// SpatialAttributeType.None can be picked for labels or summary columns. The
					// list is drawn from ExportAttributes, while the setters resolve the chosen
					// name in Table.Attributes.
					foreach(IAttribute attribute in _role.Table.ExportAttributes)
					{
						if (attribute.SpatialAttributeType == SpatialAttributeType.None)
						{
							result.Add(attribute);
						}
					}
					break;
                case "Line Style":
                    // These ten styles match the names recognised by the setter's Line Style
                    // switch; a style added here without a matching case there is saved as Solid.
                    result.Add(LineStyles.Solid);
                    result.Add(LineStyles.Dash);
                    result.Add(LineStyles.Dot);
                    result.Add(LineStyles.DashDot);
                    result.Add(LineStyles.DashDotDot);
                    result.Add(LineStyles.DoubleLine);
                    result.Add(LineStyles.DoubleDashLine);
                    result.Add(LineStyles.TripleLine);
                    result.Add(LineStyles.TripleDashLine);
                    result.Add(LineStyles.TrackLine);
                    break;
                default:
                    // Any other property name gets null instead of an array.
                    return null;
            }
			return result.ToArray();
		}

		/// <summary>
		/// Returns false for every property name: the attribute cases and the fall-through give the
		/// same answer.
		/// </summary>
		public bool AllowTextEntry(string propertyName)
		{
			switch(propertyName)
			{
				case "Label Attribute":
				case "Summary Attribute 1":
				case "Summary Attribute 2":
				case "Summary Attribute 3":
				case "Summary Attribute 4":
					return false;
			}
			return false;
		}

		#endregion
		#region IDropDownListProvider Members


		/// <summary>
		/// Returns false for every property and value; because the method is virtual, a derived
		/// wrapper can override it.
		/// </summary>
		public virtual bool MarkValue(string propertyName, object value)
		{
            return false;
		}

		#endregion
    }
}
