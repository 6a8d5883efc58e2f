/*
 * Exposes filter templates and raster layers to a property grid through RuntimePropertyWrapper.
 * Each wrapper declares PropertyDef rows in its constructor, then answers the grid's GetValue and
 * SetValue events by switching on the property name and reading or writing the wrapped object.
 * Filter wrappers form a small hierarchy built through Create, which picks the subclass that
 * matches the template's runtime type. Each subclass handles its own property names and passes any
 * other name to the base handlers, and base sets end by asking the editor container to refresh.
 * Drop-down choices come from GetList, and Places used is computed on every read by scanning the
 * transfer definition's export tables for placeholder tokens.
 */
using System.Collections.Generic;
using GARRALIA.Util;
using System.ComponentModel;
using System.Drawing.Design;
using System;
using GARRALIA.DataInterchange.Base;
using System.Linq;
using GARRALIA.Project.Selection;
using System.Windows.Forms;
using GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyWrappers
{
    /// <summary>
    /// Base wrapper for any FilterTemplate and the drop-down list provider for its own rows.
    /// Subclasses add template-specific rows and extend the get, set and list handlers.
    /// </summary>
    internal class FilterPropertyWrapper : RuntimePropertyWrapper,IDropDownListProvider
    {
        /// <summary>
        /// These names are used both when declaring the PropertyDefs and as switch labels in the
        /// handlers, so the two must stay equal.
        /// </summary>
        private const string FILTER_TEMPLATE_TYPE = "Type";
        private const string PLACES_USED = "Places used";

        /// <summary>
        /// Shared with subclasses: the transfer definition is scanned for Places used and drop-down
        /// lists, the template is read and written by the handlers, and the editor is refreshed
        /// after base-handled sets.
        /// </summary>
        protected readonly TransferDef _transferDef;
        protected readonly FilterTemplate _filter;
        protected readonly IEditorContainer _editor;

        /// <summary>
        /// Chooses the wrapper by the template's runtime type. A template matching none of the
        /// listed types, including a plain FilterTemplate, gets the base wrapper with only the
        /// common rows.
        /// </summary>
        public static FilterPropertyWrapper Create(TransferDef transferDef, FilterTemplate template, IEditorContainer editor)
        {
            if (template is AoiFilterTemplate)
                return new AoiFilterPropertyWrapper(transferDef,(AoiFilterTemplate)template, editor);
            else if (template is DateTimeFilterTemplate)
                return new DateTimeFilterPropertyWrapper(transferDef,(DateTimeFilterTemplate)template, editor);
            else if (template is DynamicDropDownFilterTemplate)
                return new DynamicDropDownFilterPropertyWrapper(transferDef, (DynamicDropDownFilterTemplate)template, editor);
            else if (template is RegExFilterTemplate)
                return new RegexFilterPropertyWrapper(transferDef,(RegExFilterTemplate)template, editor);
            else if (template is StaticDropdownFilterTemplate)
                return new StaticDropdownFilterPropertyWrapper(transferDef, (StaticDropdownFilterTemplate)template, editor);
            else
                return new FilterPropertyWrapper(transferDef, template, editor);
        }

        /// <summary>
        /// Protected, so outside callers reach the base wrapper only through Create. The values
        /// given to each PropertyDef are only initial values, because reads later go through
        /// ProcessGetValue.
        /// </summary>
        protected FilterPropertyWrapper(TransferDef transferDef, FilterTemplate template, IEditorContainer editor)
        {
            _transferDef = transferDef;
            _filter = template;
            _editor = editor;
            // Both handlers are virtual, so the events dispatch to the most derived override and
            // not only to the base versions.
            this.GetValue += new PropertyDefEventHandler(ProcessGetValue);
            this.SetValue += new PropertyDefEventHandler(ProcessSetValue);
            this.Properties.Add(new PropertyDef(FILTER_TEMPLATE_TYPE, typeof(string), "Misc",FILTER_TEMPLATE_TYPE,(object) _filter.Type)
            {
                Attributes = new Attribute[] { new ReadOnlyAttribute(true) }
            });
            // This is a virtual call from the constructor, so an override runs before the subclass
            // constructor body and must not depend on subclass fields. The AOI wrapper returns
            // false here and so has no placeholder row.
            if (this.ShowFilterPlaceholderName)
                this.Properties.Add(new PropertyDef("Filter Placeholder Name", typeof(string), "Misc", "The filter placeholder", (object)_filter.FilterPlaceholderName, "", typeof(ObjectConverter)));
            this.Properties.Add(new PropertyDef("Prompt", typeof(string), "Misc", "The prompt shown to the user", (object)_filter.Prompt));
            // Read-only and given no initial value; its content is produced by the PlacesUsed
            // property on each read.
            this.Properties.Add(new PropertyDef(PLACES_USED, typeof(string[]), "Misc", "The tables / attributes that use this filter")
            {
                Attributes = new Attribute[] { new ReadOnlyAttribute(true) }
            });
        }

        protected virtual bool ShowFilterPlaceholderName
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Lists the tables and attributes whose where text contains the placeholder as a quoted,
        /// percent-wrapped token, matched without regard to case. For placeholder Region, a table
        /// whose WhereClause contains NAME = '%REGION%' is listed by its QualifiedQueryName.
        /// Returns an empty array when the placeholder name is null or empty.
        /// </summary>
        protected virtual string[] PlacesUsed
        {
            get
            {
                List<string> locs = new List<string>();
                if (!string.IsNullOrEmpty(this._filter.FilterPlaceholderName))
                {
                    // Only ExportDatabases and their ExportTables are scanned, and the whole scan
                    // is repeated on every read of the property.
                    foreach (Database db in this._transferDef.ExportDatabases)
                    {
                        foreach (GARRALIA.DataInterchange.ITable table in db.ExportTables)
                        {
                            // A table and one of its attributes are checked separately, so both
                            // can be listed if both carry the token.
                            if (!string.IsNullOrEmpty(table.WhereClause) && table.WhereClause.ToLower().Contains("'%" + _filter.FilterPlaceholderName.ToLower() + "%'"))
                                locs.Add(table.QualifiedQueryName);
                            foreach (GARRALIA.DataInterchange.IAttribute a in table.Attributes)
                            {
                                if (!string.IsNullOrEmpty(a.WhereVal) && a.WhereVal.ToLower().Contains("'%" + _filter.FilterPlaceholderName.ToLower() + "%'"))
                                    locs.Add(a.QualifiedQueryName);
                            }
                        }
                    }
                }
                return locs.ToArray();
            }
        }

        protected virtual void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Filter Placeholder Name":
                    // Surrounding spaces are trimmed, so ' Region ' is stored as 'Region'. The
                    // value must be a non-null string because Trim is called on it.
                    _filter.FilterPlaceholderName = ((string)e.Value).Trim();
                    break;
                case "Prompt":
                    _filter.Prompt = (string)e.Value;
                    break;
            }
            // Runs after every set that reaches this method, including names matched by no case.
            // Subclass handlers deal with their own rows in their switch and fall through to this
            // method only in their default branch, so their own sets do not reach this refresh.
            this.RefreshContents();
        }

        /// <summary>
        /// Public and virtual, so a refresh can also be triggered outside a set; the base version
        /// forwards to the editor container.
        /// </summary>
        public virtual void RefreshContents()
        {
            _editor.RefreshContents();
        }

        protected virtual void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case FILTER_TEMPLATE_TYPE:
                    e.Value = _filter.Type;
                    break;
                case "Filter Placeholder Name":
                    e.Value = _filter.FilterPlaceholderName;
                    break;
                case "Prompt":
                    e.Value = _filter.Prompt;
                    break;
                case PLACES_USED:
                    // Recomputed on each read instead of being stored.
                    e.Value = this.PlacesUsed;
                    break;
            }
        }

        /// <summary>
        /// Supplies drop-down choices by property name; null means the row has no list.
        /// </summary>
        public virtual object[] GetList(string propertyName)
        {
            switch (propertyName)
            {
                case "Filter Placeholder Name":
                    // The choices are the required filter values that the transfer definition
                    // reports for selection '*' with a null second argument, boxed as objects.
                    return this._transferDef.GetRequiredSelectionCriteria("*", null).RequiredFilterValues.Select<string, object>((string f) => { return f; }).ToArray();
            }
            return null;
        }

        /// <summary>
        /// Typing is accepted for every row, so a placeholder name need not be one of the listed
        /// values.
        /// </summary>
        public virtual bool AllowTextEntry(string propertyName)
        {
            return true;
        }

        public virtual bool MarkValue(string propertyName, object value)
        {
            switch (propertyName)
            {
                case "Filter Placeholder Name":
                    return (string.IsNullOrEmpty((string)value) && false);
            }
            return false;
        }
    }

    /// <summary>
    /// Wrapper for area-of-interest filters. It hides the placeholder name, adds a drop-down values
    /// row, and reports usage from fixed download-area tokens instead of a placeholder.
    /// </summary>
    internal class AoiFilterPropertyWrapper : FilterPropertyWrapper
    {
        /// <summary>
        /// This is the same object as the base _filter, kept with its concrete type so that
        /// template-specific members can be used without casts; each subclass does the same.
        /// </summary>
        AoiFilterTemplate _template;
 
        public AoiFilterPropertyWrapper(TransferDef transferDef, AoiFilterTemplate template, IEditorContainer editor) : base(transferDef, template, editor)
        {
            this._template = template;
            // The row starts with no initial value and is edited through
            // StaticDropDownFilterTypeEditor; reads and writes go through the overrides below.
            this.Properties.Add(new PropertyDef("Dropdown Values", typeof(List<StringKeyValuePair>), "Misc", "Drop down aoi values", (object)null, typeof(StaticDropDownFilterTypeEditor),""));
        }

        protected override bool ShowFilterPlaceholderName
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// A table is listed with '(crop by AOI)' when its selection type is IntersectsAoi, and
        /// again with '(where clause)' when its WhereClause holds any of the four quoted
        /// download-area tokens, so one table can appear twice. Unlike the base scan, these matches
        /// are case-sensitive.
        /// </summary>
        protected override string[] PlacesUsed
        {
            get
            {
                List<string> locs = new List<string>();
                foreach (Database db in this._transferDef.ExportDatabases)
                {
                    foreach (GARRALIA.DataInterchange.ITable table in db.ExportTables)
                    {
                        if (table.SelectionType == DataInterchange.Base.SelectionType.IntersectsAoi)
                            locs.Add(table.QualifiedQueryName + " (crop by AOI)");
                        if (!string.IsNullOrEmpty(table.WhereClause))
                        {
                            if (
                                table.WhereClause.Contains("'%download_area_xmax_deg%'") ||
                                table.WhereClause.Contains("'%download_area_ymax_deg%'") ||
                                table.WhereClause.Contains("'%download_area_xmin_deg%'") ||
                                table.WhereClause.Contains("'%download_area_ymin_deg%'")
                                )
                            {
                                locs.Add(table.QualifiedQueryName + " (where clause)");
                            }
                        }
                        // Attributes are listed under their plain QualifiedQueryName, with no
                        // suffix.
                        foreach (GARRALIA.DataInterchange.IAttribute a in table.Attributes)
                        {
                            if (!string.IsNullOrEmpty(a.WhereVal))
                            {
                                if (a.WhereVal.Contains("'%download_area_xmax_deg%'") ||
                                a.WhereVal.Contains("'%download_area_ymax_deg%'") ||
                                a.WhereVal.Contains("'%download_area_xmin_deg%'") ||
                                a.WhereVal.Contains("'%download_area_ymin_deg%'"))
                                    locs.Add(a.QualifiedQueryName);
                            }
                        }
                    }
                }
                return locs.ToArray();
            }
        }

        /// <summary>
        /// Before any row is read, a missing InitialAoi is replaced with a new Envelope, so later
        /// code sees a non-null area. This happens on every get, whichever row is asked for.
        /// </summary>
        protected override void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            if (this._template.InitialAoi == null)
                this._template.InitialAoi = new Envelope();
            switch (e.Property.Name)
            {
                case "Dropdown Values":
                    e.Value = this._template.DisplayStoreDropDownValues;
                    break;
                default:
                    base.ProcessGetValue(sender, e);
                    break;
            }
        }

        protected override void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Dropdown Values":
                    // The editor hands back a List of KeyValuePair<string, string>. Each pair is
                    // converted by an explicit cast to StringKeyValuePair and a new list is
                    // stored, and any other value type makes the outer cast throw.
                    this._template.DisplayStoreDropDownValues = new List<StringKeyValuePair>(((List<KeyValuePair<string, string>>)e.Value).Select<KeyValuePair<string, string>, StringKeyValuePair>((KeyValuePair<string, string> f) => { return (StringKeyValuePair)f; }));
                    break;
                default:
                    base.ProcessSetValue(sender, e);
                    break;
            }
        }
    }

    /// <summary>
    /// Adds the date/time format string, which is passed to and from the template with no checking
    /// here.
    /// </summary>
    internal class DateTimeFilterPropertyWrapper : FilterPropertyWrapper
    {
        DateTimeFilterTemplate _template;
        public DateTimeFilterPropertyWrapper(TransferDef transferDef, DateTimeFilterTemplate template, IEditorContainer editor) : base(transferDef, template, editor)
        {
            this._template = template;
            this.Properties.Add(new PropertyDef("Date Format String", typeof(string), "Misc", "The format string which is used to format the date/time for the database query.", (object)_template.DateTimeFormatString));
        }

        protected override void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Date Format String":
                    e.Value = this._template.DateTimeFormatString;
                    break;
                default:
                    base.ProcessGetValue(sender, e);
                    break;
            }
        }

        protected override void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Date Format String":
                    this._template.DateTimeFormatString = (string)e.Value;
                    break;
                default:
                    base.ProcessSetValue(sender, e);
                    break;
            }
        }
    }

    /// <summary>
    /// Wrapper for filters whose choices come from a query. The user picks a database, then a table
    /// in it, then display and store attributes, and each later list depends on the earlier
    /// choices.
    /// </summary>
    internal class DynamicDropDownFilterPropertyWrapper : FilterPropertyWrapper
    {
        DynamicDropDownFilterTemplate _template;

        /// <summary>
        /// The parameter has the same name as the base field but is only passed to the base
        /// constructor, which stores it.
        /// </summary>
        public DynamicDropDownFilterPropertyWrapper(TransferDef _transferDef, DynamicDropDownFilterTemplate template, IEditorContainer editor) : base(_transferDef, template, editor)
        {
            this._template = template;
            // The database, table and attribute rows take ObjectConverter with lists from GetList;
            // the table filter is free text.
            this.Properties.Add(new PropertyDef("Query Database", typeof(string), "Query", "The database to run the query in", (object)_template.QueryDatabase, "", typeof(ObjectConverter)));
            this.Properties.Add(new PropertyDef("Query Table", typeof(string), "Query", "The table to run the query against", (object)_template.QueryTable, "", typeof(ObjectConverter)));
            this.Properties.Add(new PropertyDef("Table Filter", typeof(string), "Query", "The filter to run against the table", (object)_template.TableFilter));
            this.Properties.Add(new PropertyDef("Display Attribute", typeof(string), "Query", "The attribute (column) to show to the user", (object)_template.DisplayAttribute, "", typeof(ObjectConverter)));
            this.Properties.Add(new PropertyDef("Store Attribute", typeof(string), "Query", "The attribute (column) to use in the query", (object)_template.StoreAttribute, "", typeof(ObjectConverter)));
        }

        protected override void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Query Database":
                    e.Value = this._template.QueryDatabase;
                    break;
                case "Query Table":
                    e.Value = this._template.QueryTable;
                    break;
                case "Table Filter":
                    e.Value = this._template.TableFilter;
                    break;
                case "Display Attribute":
                    e.Value = this._template.DisplayAttribute;
                    break;
                case "Store Attribute":
                    e.Value = this._template.StoreAttribute;
                    break;
                default:
                    base.ProcessGetValue(sender, e);
                    break;
            }
        }

        protected override void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Query Database":
                    // Setting the database does not clear the stored table or attributes. Instead,
                    // GetList checks that each stored name still exists before listing what
                    // depends on it.
                    this._template.QueryDatabase = (string)e.Value;
                    break;
                case "Query Table":
                    this._template.QueryTable = (string)e.Value;
                    break;
                case "Table Filter":
                    this._template.TableFilter = (string)e.Value;
                    break;
                case "Display Attribute":
                    this._template.DisplayAttribute = (string)e.Value;
                    break;
                case "Store Attribute":
                    this._template.StoreAttribute = (string)e.Value;
                    break;
                default:
                    base.ProcessSetValue(sender, e);
                    break;
            }
        }

        public override object[] GetList(string propertyName)
        {
            switch (propertyName)
            {
                case "Query Database":
                    // Names come from all Databases of the transfer definition, not only the
                    // export databases that are scanned for Places used.
                    return this._transferDef.Databases.Select<GARRALIA.DataInterchange.Base.Database, object>((GARRALIA.DataInterchange.Base.Database d) => { return d.Name; }).ToArray();
                case "Query Table":
                    // An unset or unknown database yields an empty array instead of null, so the
                    // grid shows no choices.
                    if (this._template.QueryDatabase == null || !this._transferDef.Databases.Contains(this._template.QueryDatabase))
                        return new object[0];
                    return this._transferDef.Databases[this._template.QueryDatabase].Tables.Select<GARRALIA.DataInterchange.ITable, object>((GARRALIA.DataInterchange.ITable t) => { return t.Name; }).ToArray();
                case "Display Attribute":
                case "Store Attribute":
                    // Both the database and the table must be set and present. They are checked in
                    // that order so the indexers below are reached only with known names.
                    if (this._template.QueryDatabase == null || !this._transferDef.Databases.Contains(this._template.QueryDatabase) ||
                        this._template.QueryTable == null || !this._transferDef.Databases[this._template.QueryDatabase].Tables.Contains(this._template.QueryTable))
                        return new object[0];
                    return this._transferDef.Databases[this._template.QueryDatabase].Tables[this._template.QueryTable].Attributes.Select<GARRALIA.DataInterchange.IAttribute, object>((GARRALIA.DataInterchange.IAttribute a) => { return a.Name; }).ToArray();
            }
            // Other names, such as the placeholder name, fall back to the base lists.
            return base.GetList(propertyName);
        }
    }

    /// <summary>
    /// Exposes a raster layer's name, transfer flags, compression and resolution to the grid. It is
    /// separate from the filter hierarchy and does not refresh the editor after sets.
    /// </summary>
    internal class RasterPropertyWrapper : RuntimePropertyWrapper
    {
        private const string METER_PIXEL = "Meters per pixel";
        internal readonly DataInterchange.IRasterLayer _layer;
        private IEditorContainer _editor;

        public RasterPropertyWrapper(DataInterchange.IRasterLayer layer, IEditorContainer editor)
        {
            _editor = editor;
            _layer = layer;
            this.GetValue += new PropertyDefEventHandler(ProcessGetValue);
            this.SetValue += new PropertyDefEventHandler(ProcessSetValue);
            // The row's display name comes from a PropertyStrings constant, and its description
            // includes the OEM short name from Configuration.
            this.Properties.Add(new PropertyDef(DataInterchange.Base.PropertyStrings.MIDALIA_NAME, typeof(string), "Transfer Configuration", "The name of the table in " + Configuration.OEM.ShortName + ".", (object)_layer.CPName));
            this.Properties.Add(new PropertyDef("Transfer Configuration", typeof(RasterTransferFlags), "Transfer Configuration", "Whether to export the table", (object)true));
            // The initial value 80 is a long, matching the property type and the long unboxing in
            // ProcessSetValue.
            this.Properties.Add(new PropertyDef("Compression", typeof(long), "Raster Properties", "The compression level (0-100)", (object)80L));
            // Add returns the new row's index, which is used to mark the resolution row read-only;
            // it has no setter case.
            Int32 ptr = this.Properties.Add(new PropertyDef(METER_PIXEL, typeof(double), "Raster Properties", "The resolution of the imagery", (object)_layer.MetersPerPixel));
            this.Properties[ptr].Attributes = new Attribute[] { new ReadOnlyAttribute(true) };
        }

        private void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            // Empty, single-space and '(none)' strings become null before dispatch, so clearing
            // the name in the grid stores null in CPName. Non-string values pass through
            // unchanged.
            string value = e.Value is string ? (string)e.Value : null;
            if (value == "" || value == " " || value == "(none)")
            {
                e.Value = null;
            }

            switch (e.Property.Name)
            {
                case "Transfer Configuration":
                    _layer.TransferConfiguration = (DataInterchange.Base.TransferMergeItem.TransferFlags)e.Value;
                    break;
                case "Compression":
                    // Unboxing needs a boxed long exactly; a boxed int or double would fail this
                    // cast.
                    _layer.Quality = (long)e.Value;
                    break;
                default:
                    // The name row is matched by comparing against the PropertyStrings name in the
                    // default branch instead of by a case label.
                    if (e.Property.Name == DataInterchange.Base.PropertyStrings.MIDALIA_NAME)
                        _layer.CPName = (string)e.Value;
                    break;
            }
        }

        private void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Transfer Configuration":
                    e.Value = _layer.TransferConfiguration;
                    break;
                case "Compression":
                    e.Value = _layer.Quality;
                    break;
                case METER_PIXEL:
                    e.Value = _layer.MetersPerPixel;
                    break;
                default:
                    if (e.Property.Name == DataInterchange.Base.PropertyStrings.MIDALIA_NAME)
                        e.Value = _layer.CPName;
                    break;
            }
        }
    }

    /// <summary>
    /// Adds the validation pattern and the message shown when input fails it. Both are stored
    /// exactly as entered.
    /// </summary>
    internal class RegexFilterPropertyWrapper : FilterPropertyWrapper
    {
        RegExFilterTemplate _template;
        public RegexFilterPropertyWrapper(TransferDef transferDef, RegExFilterTemplate template, IEditorContainer editor) : base(transferDef, template, editor)
        {
            this._template = template;
            this.Properties.Add(new PropertyDef("Regular Expression", typeof(string), "Misc", "The regular expression used to validate the input", (object)_template.RegEx));
            this.Properties.Add(new PropertyDef("Invalid Value Error Message", typeof(string), "Misc", "The message to give to the user when the entered text does not validate", (object)_template.ValidationErrorMessage));
        }

        protected override void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Regular Expression":
                    e.Value = this._template.RegEx;
                    break;
                case "Invalid Value Error Message":
                    e.Value = this._template.ValidationErrorMessage;
                    break;
                default:
                    base.ProcessGetValue(sender, e);
                    break;
            }
        }

        protected override void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Regular Expression":
                    this._template.RegEx = (string)e.Value;
                    break;
                case "Invalid Value Error Message":
                    this._template.ValidationErrorMessage = (string)e.Value;
                    break;
                default:
                    base.ProcessSetValue(sender, e);
                    break;
            }
        }
    }

    /// <summary>
    /// Shares the Dropdown Values row and its conversion with the AOI wrapper. It has no InitialAoi
    /// step and keeps the base placeholder and Places used behaviour.
    /// </summary>
    internal class StaticDropdownFilterPropertyWrapper : FilterPropertyWrapper
    {
        StaticDropdownFilterTemplate _template;
        public StaticDropdownFilterPropertyWrapper(TransferDef transferDef, StaticDropdownFilterTemplate template, IEditorContainer editor) : base(transferDef, template, editor)
        {
            this._template = template;
            this.Properties.Add(new PropertyDef("Dropdown Values", typeof(List<StringKeyValuePair>), "Misc", "Drop down values", (object)null, typeof(StaticDropDownFilterTypeEditor),""));
        }

        protected override void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Dropdown Values":
                    e.Value = this._template.DisplayStoreDropDownValues;
                    break;
                default:
                    base.ProcessGetValue(sender, e);
                    break;
            }
        }

        protected override void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Dropdown Values":
                    // Uses the same conversion as the AOI wrapper: each KeyValuePair<string,
                    // string> from the editor is cast to StringKeyValuePair and put into a new
                    // list.
                    this._template.DisplayStoreDropDownValues = new List<StringKeyValuePair>(((List<KeyValuePair<string, string>>)e.Value).Select<KeyValuePair<string, string>, StringKeyValuePair>((KeyValuePair<string, string> f) => { return (StringKeyValuePair)f; }));
                    break;
                default:
                    base.ProcessSetValue(sender, e);
                    break;
            }
        }
    };

}
