/*
 * Holds one table's per-role display, editing, summary and measure settings and round-trips them
 * through a single XML element. Save compares against a fresh instance built by the constructor
 * and writes only the values that differ, plus the label attribute, summary slots, forms and
 * summary queries. Load then applies whatever attributes and child elements are present over the
 * current values. Some setters couple fields, so the order in which Save writes attributes matters
 * when Load applies them. Clone copies the settings into a new instance for another role, and
 * Validate reports export problems, clearing the label attribute when it fails its checks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using GARRALIA.GeoDb;
using GARRALIA.Maplib;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchange.Base
{
    //This class stores information about a TABLE within a ROLE.  
    //It includes information like color display,  if it is visible in a role
    //if it is only read only in a role, etc.
    //
    public class TableRole : IPersistable, IValidate
    {
        /// <summary>
        /// Tag name Save gives the element; Load never checks the name, so the caller decides which
        /// element to pass in.
        /// </summary>
        public const string XML_ELEMENT_NAME = "Table";
        /// <summary>
        /// Fixed-size summary column slots; a null entry marks an empty column, and each position
        /// is kept through Save, Load and Clone.
        /// </summary>
        private readonly IAttribute[] _summaryAttributes = new IAttribute[GeoDbConstants.MAX_SUMMARY_ATTRIBUTES];
        /// <summary>
        /// Column widths matched to _summaryAttributes by index; a value of zero or less counts as
        /// unset and is saved as an empty entry.
        /// </summary>
        private readonly float[] _summaryAttributeWidths = new float[GeoDbConstants.MAX_SUMMARY_ATTRIBUTES];
        /// <summary>
        /// Named summary queries; the public property exposes the list as a SortedList, so Save
        /// writes them in key order.
        /// </summary>
        private readonly SummaryQueryList _summaryQueries = new SummaryQueryList();
        private bool _autoCalcMeasure;
        private bool _caseSensitiveFiltering;
        private bool _disableFeatureDelete;
        private bool _disableFeatureMove;
        private bool _disableFeatureRotate;
        private double _proximityDistance;
        private LengthUnits _proximityDistanceUnits;
        private bool _showColumnsTab = true;
        private bool _showFilterTab = true;
        /// <summary>
        /// Index into the summary slots; the public setter keeps it within 0 to
        /// MAX_SUMMARY_ATTRIBUTES - 1, but Load assigns the field directly without that check.
        /// </summary>
        private short _sortColumnIndex;
        private SortMode _sortMode;
        private string _summaryFilter;
        private string _summaryFilterMax;
        private FilterMode _summaryFilterType;
        /*
		 * Table Properties
		 */
        private ITable _table;
        /// <summary>
        /// When set through the property it must belong to _table.Attributes; null means no label
        /// attribute.
        /// </summary>
        protected IAttribute _labelAttribute;
        protected bool _undergroundAsset;
        protected int _displayLowerThreshold;
        protected bool _filled;
        protected LineStyles _lineStyle;
        protected int _labelThreshold;
        protected bool _measure3d;
        protected bool _measureIsDepth;
        protected bool _measureIsStation;
        protected bool _showLabel;
        protected bool _spatialReadOnlyData;
        protected bool _displayMeasure;
        protected bool _measureStartsAtZero;
        protected bool _multiSelectable;
        protected bool _multiSelectableByProximity;
        protected DefaultSummaryForm _defaultSummaryForm;
        protected Color _displayColor;
        protected Color _fillColor;
        protected int _displayThreshold;
        protected string _friendlyName;
        /// <summary>
        /// Forms owned by this role; Clone gives the copy its own collection from _forms.Clone
        /// instead of sharing this one.
        /// </summary>
        protected TableFormCollection _forms;
        protected bool _isVisible;
        /// <summary>
        /// When set true through the ReadOnlyData property this also sets _readOnlySchema.
        /// </summary>
        protected bool _readOnlyData;
        protected bool _readOnlySchema;
        protected bool _summaryOnlyCreate;
        /// <summary>
        /// Owning role; Clone replaces it with the new parent, and ToString reads the name of its
        /// own ParentRole.
        /// </summary>
        protected DatabaseRole _parentRole;
        protected MeasureUnit _measureUnits;
        /// <summary>
        /// Kept at 9 or below by the DisplayWidth setter; starts at 2.
        /// </summary>
        protected short _displayWidth;
        /// <summary>
        /// Sets the defaults that Save compares against. Any value equal to what this constructor
        /// produces is left out of the XML, and Load keeps the constructor's value for every
        /// missing attribute, so changing a default here changes how existing saved elements load.
        /// </summary>
        internal TableRole(ITable table, DatabaseRole parentRole)
        {
            _readOnlySchema = true;
            _table = table;
            _parentRole = parentRole;
            _isVisible = true;
            // Defaults to the table name, so Save omits FriendlyName until it is changed.
            _friendlyName = table.Name;
            _displayWidth = 2;
            _displayColor = Color.Black;
            _fillColor = Color.Black;
            // -1 is the starting value, and Save omits DisplayThreshold while it stays -1.
            _displayThreshold = -1;
            // The collection is created with this instance as its owner.
            _forms = new TableFormCollection(this);
            // Tables flagged IsAlwaysReadOnly start read-only, so the default written to or
            // omitted from XML differs from table to table. The ReadOnlyData setter refuses to
            // change it unless CanModifyReadOnly is set.
            _readOnlyData = _table.FlagIsSet(TableEditFlags.IsAlwaysReadOnly);
            _multiSelectable = true;
            _multiSelectableByProximity = true;
            _measureStartsAtZero = true;
            _measureUnits = MeasureUnit.UseMapUnits;
        }
        public ITable Table
        {
            get
            {
                return _table;
            }
        }
        public DatabaseRole ParentRole
        {
            get
            {
                return _parentRole;
            }
        }
        #region IPersistable Members

        /// <summary>
        /// Builds a copy for another role. The constructor supplies the new parent and the
        /// defaults, and then each setting is copied over. Plain values and IAttribute references
        /// are shared, while the forms, the summary arrays and the query list belong to the copy.
        /// Changing the copy's slots or queries therefore leaves this instance untouched.
        /// </summary>
        internal TableRole Clone(DatabaseRole newParent)
        {
            var t = new TableRole(_table, newParent);

            //do lots of shallow copies..
            t._friendlyName = _friendlyName;
            t._displayColor = _displayColor;
            t._displayThreshold = _displayThreshold;
            t._displayLowerThreshold = _displayLowerThreshold;
            t._displayWidth = _displayWidth;
            t._fillColor = _fillColor;
            t._filled = _filled;
            t._forms = _forms.Clone(t); // deep copy
            t._isVisible = _isVisible;
            t._labelAttribute = _labelAttribute;
            t._labelThreshold = _labelThreshold;
            t._lineStyle = _lineStyle;
            // Assigned to the field directly, so the CanModifyReadOnly check and the schema
            // coupling in the ReadOnlyData setter are bypassed, and both flags keep this
            // instance's values.
            t._readOnlyData = _readOnlyData;
            t._spatialReadOnlyData = _spatialReadOnlyData;
            t._readOnlySchema = _readOnlySchema;
            t._showLabel = _showLabel;
            t._table = _table;
            t._summaryOnlyCreate = _summaryOnlyCreate;

            // Copies slot contents into the copy's own arrays; the IAttribute objects themselves
            // are the same ones this instance holds.
            Array.Copy(_summaryAttributes, t._summaryAttributes, GeoDbConstants.MAX_SUMMARY_ATTRIBUTES);
            Array.Copy(_summaryAttributeWidths, t._summaryAttributeWidths, GeoDbConstants.MAX_SUMMARY_ATTRIBUTES);

            t._caseSensitiveFiltering = _caseSensitiveFiltering;
            t._summaryFilter = _summaryFilter;
            t._summaryFilterMax = _summaryFilterMax;
            t._summaryFilterType = _summaryFilterType;
            t._sortColumnIndex = _sortColumnIndex;
            t._sortMode = _sortMode;
            t._proximityDistanceUnits = _proximityDistanceUnits;
            t._proximityDistance = _proximityDistance;
            t._showFilterTab = _showFilterTab;
            t._showColumnsTab = _showColumnsTab;
            t._defaultSummaryForm = _defaultSummaryForm;
            t._multiSelectable = _multiSelectable;
            t._undergroundAsset = _undergroundAsset;
            t._multiSelectableByProximity = _multiSelectableByProximity;
            
            // Cleared before refilling so the copy ends up with exactly this instance's queries.
            t.SummaryQueries.Clear();
            foreach (var pair in _summaryQueries)
            {
                t.SummaryQueries.Add(pair.Key, pair.Value);
            }

            t._autoCalcMeasure = _autoCalcMeasure;
            t._measure3d = _measure3d;
            t._displayMeasure = _displayMeasure;
            t._measureIsStation = _measureIsStation;
            t._measureIsDepth = _measureIsDepth;
            t._measureStartsAtZero = _measureStartsAtZero;
            t._measureUnits = _measureUnits;

            // These property setters only store the value, so using them here matches the direct
            // field copies around them.
            t.DisableFeatureDelete = _disableFeatureDelete;
            t.DisableFeatureMove = _disableFeatureMove;
            t._disableFeatureRotate = _disableFeatureRotate;


            return t;
        }

        /// <summary>
        /// Produces the element for this role's table. Each optional attribute is written only when
        /// it differs from a default instance built for the same table and role. A role left
        /// entirely at its defaults therefore saves as just the Name attribute, the forms child and
        /// any query children.
        /// </summary>
        public XmlElement Save(XmlDocument document)
        {
            // Comparison baseline; it has to use the same table because the default ReadOnlyData
            // comes from that table's flags.
            var defaults = new TableRole(_table, _parentRole);
            var tableElem = document.CreateElement(XML_ELEMENT_NAME);
            // The name is upper-cased; Load ignores Name, so matching the element to a table
            // happens in the caller.
            tableElem.SetAttribute("Name", _table.Name.ToUpper());

            if (_friendlyName != defaults._friendlyName)
                tableElem.SetAttribute("FriendlyName", _friendlyName);

            // ReadOnlySchema is written before ReadOnlyData, so Load applies it first. A true
            // ReadOnlyData then forces the schema flag true again, keeping the setter's rule.
            if (_readOnlySchema != defaults._readOnlySchema)
                tableElem.SetAttribute("ReadOnlySchema", ReadOnlySchema.ToString());

            if (_readOnlyData != defaults._readOnlyData)
                tableElem.SetAttribute("ReadOnlyData", ReadOnlyData.ToString());

            if (_spatialReadOnlyData != defaults._spatialReadOnlyData)
                tableElem.SetAttribute("SpatialReadOnlyData", SpatialReadOnlyData.ToString());

            if (_isVisible != defaults.IsVisible)
                tableElem.SetAttribute("IsVisible", IsVisible.ToString());

            // ShowLabel comes before LabelThreshold, so on load a negative threshold clears the
            // flag after it has been read.
            if (_showLabel != defaults._showLabel)
                tableElem.SetAttribute("ShowLabel", _showLabel.ToString());

            if (_lineStyle != defaults._lineStyle)
                tableElem.SetAttribute("LineStyle", LineStyleString);

            if (_displayWidth != defaults._displayWidth)
                tableElem.SetAttribute("DisplayWidth", DisplayWidth.ToString());

            // Colors are written as HTML color strings and read back with
            // ColorTranslator.FromHtml.
            if (_displayColor != defaults._displayColor)
                tableElem.SetAttribute("DisplayColor", ColorTranslator.ToHtml(DisplayColor));

            if (_filled != defaults._filled)
                tableElem.SetAttribute("Filled", Filled.ToString());

            if (_fillColor != defaults._fillColor)
                tableElem.SetAttribute("FillColor", ColorTranslator.ToHtml(FillColor));

            if (_displayThreshold != defaults._displayThreshold)
                tableElem.SetAttribute("DisplayThreshold", DisplayThreshold.ToString());

            if (_displayLowerThreshold != defaults._displayLowerThreshold)
                tableElem.SetAttribute("DisplayLowerThreshold", DisplayLowerThreshold.ToString());

            if (_labelThreshold != defaults._labelThreshold)
                tableElem.SetAttribute("LabelThreshold", LabelThreshold.ToString());

            //we use .name to look up the object, in case the object in the
            //original transferDef has been modified..We don't want the attribute
            //objects to end up different..
            if (LabelAttribute != null)
                tableElem.SetAttribute("LabelAttribute", LabelAttribute.Name.ToString());

            if (_summaryOnlyCreate != defaults._summaryOnlyCreate)
                tableElem.SetAttribute("SummaryOnlyCreate", _summaryOnlyCreate.ToString());

            // Joins the slot names, each followed by ';', with an empty entry for a null slot.
            // When every slot is null, the string is exactly MAX_SUMMARY_ATTRIBUTES semicolons,
            // which the length test rejects, so nothing is written. For example, three slots
            // holding A, null, null give "A;;;", whose length 4 exceeds 3, and "A" is stored once
            // the trailing separators are trimmed.
            string summaryString = "";
            foreach (IAttribute a in SummaryAttributes)
            {
                if (a != null)
                {
                    summaryString += a.Name + ";";
                }
                else
                {
                    summaryString += ";";
                }
            }

            //if there's none, then they are  just the seperators..so don't store them...
            if (summaryString.Length > GeoDbConstants.MAX_SUMMARY_ATTRIBUTES)
                tableElem.SetAttribute("SummaryAttribute", summaryString.TrimEnd(new[] {';'}));

            //	the same as the above, except the column widths
            string sumWidthsString = "";
            // Same layout for widths. Positive widths are formatted with the current culture and
            // anything else becomes an empty entry. For example, widths 120, 0 and 80 in three
            // slots give "120;;80;", which is stored as "120;;80".
            foreach (float f in SummaryAttributeWidths)
            {
                //don't store the invalid widths.
                if (f > 0)
                {
                    sumWidthsString += f + ";";
                }
                else
                {
                    sumWidthsString += ";";
                }
            }
            if (sumWidthsString.Length > GeoDbConstants.MAX_SUMMARY_ATTRIBUTES)
                tableElem.SetAttribute("SummaryAttributeWidths", sumWidthsString.TrimEnd(new[] { ';' }));

            if (_caseSensitiveFiltering != defaults._caseSensitiveFiltering)
                tableElem.SetAttribute("CaseSensitiveFiltering", _caseSensitiveFiltering.ToString());

            // A null filter equals the default and is omitted; an empty string differs from null
            // and is written as an empty attribute.
            if (_summaryFilter != defaults._summaryFilter)
                tableElem.SetAttribute("SummaryFilter", _summaryFilter);

            if (_summaryFilterMax != defaults._summaryFilterMax)
                tableElem.SetAttribute("SummaryFilterMax", _summaryFilterMax);

            if (_summaryFilterType != defaults._summaryFilterType)
                tableElem.SetAttribute("SummaryFilterType", _summaryFilterType.ToString());

            if (_sortColumnIndex != defaults._sortColumnIndex)
                tableElem.SetAttribute("SortColumnIndex", _sortColumnIndex.ToString());

            if (_sortMode != defaults._sortMode)
                tableElem.SetAttribute("SortMode", _sortMode.ToString());

            if (_proximityDistanceUnits != defaults._proximityDistanceUnits)
                tableElem.SetAttribute("ProximityDistanceUnits", _proximityDistanceUnits.ToString());

            // Compared exactly as doubles and written with the current culture's formatting, which
            // the double.Parse in Load reads back.
            if (_proximityDistance != defaults._proximityDistance)
                tableElem.SetAttribute("ProximityDistance", _proximityDistance.ToString());

            if (_showFilterTab != defaults._showFilterTab)
                tableElem.SetAttribute("ShowFilterTab", _showFilterTab.ToString());

            if (_showColumnsTab != defaults._showColumnsTab)
                tableElem.SetAttribute("ShowColumnsTab", _showColumnsTab.ToString());

            if (_defaultSummaryForm != defaults._defaultSummaryForm)
                tableElem.SetAttribute("DefaultSummaryForm", _defaultSummaryForm.ToString());

            if (_multiSelectable != defaults._multiSelectable)
                tableElem.SetAttribute("MultiSelectable", _multiSelectable.ToString());

            if (_multiSelectableByProximity != defaults._multiSelectableByProximity)
                tableElem.SetAttribute("MultiSelectableByProximity", _multiSelectableByProximity.ToString());

            
            if (_undergroundAsset != defaults._undergroundAsset)
                tableElem.SetAttribute("UndergroundAsset", _undergroundAsset.ToString());

            //measure related
            if (_autoCalcMeasure != defaults._autoCalcMeasure)
                tableElem.SetAttribute("AutoCalcMeasure", _autoCalcMeasure.ToString());
            if (_measure3d != defaults._measure3d)
                tableElem.SetAttribute("Measure3D", _measure3d.ToString());
            if (_displayMeasure != defaults._displayMeasure)
                tableElem.SetAttribute("DisplayMeasure", _displayMeasure.ToString());
            if (_measureIsStation != defaults._measureIsStation)
                tableElem.SetAttribute("MeasureIsStation", _measureIsStation.ToString());
            if (_measureIsDepth != defaults._measureIsDepth)
                tableElem.SetAttribute("MeasureIsDepth", _measureIsDepth.ToString());
            if (_measureStartsAtZero != defaults._measureStartsAtZero)
                tableElem.SetAttribute("MeasureStartsAtZero", _measureStartsAtZero.ToString());
            if (_measureUnits != defaults._measureUnits)
                tableElem.SetAttribute("MeasureUnits", _measureUnits.ToString());
            
            if (_disableFeatureDelete != defaults._disableFeatureDelete)
                tableElem.SetAttribute("DisableFeatureDelete", _disableFeatureDelete.ToString());

            if (_disableFeatureMove != defaults._disableFeatureMove)
                tableElem.SetAttribute("DisableFeatureMove", _disableFeatureMove.ToString());

            if (_disableFeatureRotate != defaults._disableFeatureRotate)
                tableElem.SetAttribute("DisableFeatureRotate", _disableFeatureRotate.ToString());

            // The forms child is appended every time, even when unchanged.
            tableElem.AppendChild(Forms.Save(document));

            // One child element per query, written in the list's key order.
            foreach (var pair in SummaryQueries)
            {
                var queryElem = document.CreateElement("SummaryQuery");
                queryElem.SetAttribute("Name", pair.Key);
                queryElem.SetAttribute("Query", pair.Value);
                tableElem.AppendChild(queryElem);
            }
            return tableElem;
        }

        /// <summary>
        /// Applies saved values over the current ones without resetting first, so attributes
        /// missing from the element keep whatever this instance already holds, normally the
        /// constructor defaults. Unknown attribute names, including Name, are ignored. Bad values
        /// throw from the conversion calls, except in the summary slot and label attribute cases,
        /// which swallow their exceptions.
        /// </summary>
        public void Load(XmlElement savedData)
        {
            foreach (XmlAttribute attrib in savedData.Attributes)
            {
                switch (attrib.Name)
                {
                    case "FriendlyName":
                        FriendlyName = attrib.Value;
                        break;
                    case "ReadOnlyData":
                        // Goes through the setter. If the value differs from the current one and
                        // the table lacks CanModifyReadOnly, this throws
                        // InvalidOperationException; a true value also sets ReadOnlySchema.
                        ReadOnlyData = Convert.ToBoolean(attrib.Value);
                        break;
                    case "SpatialReadOnlyData":
                        SpatialReadOnlyData = Convert.ToBoolean(attrib.Value);
                        break;
                    case "ReadOnlySchema":
                        ReadOnlySchema = Convert.ToBoolean(attrib.Value);
                        break;
                    case "IsVisible":
                        IsVisible = Convert.ToBoolean(attrib.Value);
                        break;
                    case "ShowLabel":
                        _showLabel = Convert.ToBoolean(attrib.Value); //use the member var b/c of 'show label' stuff..
                        break;
                    case "LineStyle":
                        // A style name that matches no LineStyles member leaves the current style
                        // unchanged.
                        LineStyleString = attrib.Value;
                        break;
                    case "DisplayWidth":
                        // Convert.ToInt16 throws for values outside the short range, and the
                        // setter then caps anything above 9 at 9.
                        DisplayWidth = Convert.ToInt16(attrib.Value);
                        break;
                    case "DisplayColor":
                        DisplayColor = ColorTranslator.FromHtml(attrib.Value);
                        break;
                    case "Filled":
                        Filled = Convert.ToBoolean(attrib.Value);
                        break;
                    case "FillColor":
                        FillColor = ColorTranslator.FromHtml(attrib.Value);
                        break;
                    case "DisplayThreshold":
                        DisplayThreshold = Convert.ToInt32(attrib.Value);
                        break;
                    case "DisplayLowerThreshold":
                        DisplayLowerThreshold = Convert.ToInt32(attrib.Value);
                        break;
                    case "LabelThreshold":
                        // A negative threshold switches ShowLabel off through the setter, which
                        // overrides a ShowLabel value read earlier from the same element.
                        LabelThreshold = Convert.ToInt32(attrib.Value);
                        break;
                    case "SummaryAttribute":
                        try
                        {
                            // Split keeps empty entries, so entry positions line up with slots,
                            // and slots beyond the end of the trimmed string keep their current
                            // values. If the table's attribute lookup throws for an entry, the
                            // loop stops there and the exception is swallowed, leaving earlier
                            // slots filled.
                            var ss = attrib.Value.Split(new[] {';'});
                            for (int i = 0; i < ss.Length && i < GeoDbConstants.MAX_SUMMARY_ATTRIBUTES; i++)
                                SummaryAttributes[i] = _table.Attributes[ss[i]];
                        }
                        catch
                        {
                        }
                        break;
                    case "SummaryAttributeWidths":
                        try
                        {
                            // Empty entries become width 0, meaning unset, and float.Parse uses
                            // the current culture as Save did. For example, "120;;80" fills 120, 0
                            // and 80 and leaves the later slots as they were. A parse failure
                            // stops the loop and keeps the earlier widths.
                            var ss = attrib.Value.Split(new[] {';'});
                            for (int i = 0; i < ss.Length && i < GeoDbConstants.MAX_SUMMARY_ATTRIBUTES; i++)
                                SummaryAttributeWidths[i] = ss[i].Length == 0 ? 0 : float.Parse(ss[i]);
                        }
                        catch
                        {
                        }
                        break;
                    case "LabelAttribute":
                        try
                        {
                            // The setter rejects an attribute outside this table. Any exception
                            // from the lookup or the setter is swallowed, so the current label
                            // attribute stays.
                            LabelAttribute = _table.Attributes[attrib.Value];
                        }
                        catch
                        {
                        }
                        break;
                    case "SummaryOnlyCreate":
                        // This and the remaining cases assign fields directly, so setter checks
                        // such as the SortColumnIndex range do not apply.
                        _summaryOnlyCreate = Convert.ToBoolean(attrib.Value);
                        break;
                    case "CaseSensitiveFiltering":
                        _caseSensitiveFiltering = Convert.ToBoolean(attrib.Value);
                        break;
                    case "SummaryFilter":
                        _summaryFilter = attrib.Value;
                        break;
                    case "SummaryFilterMax":
                        _summaryFilterMax = attrib.Value;
                        break;
                    case "SummaryFilterType":
                        // Enum.Parse throws ArgumentException for a name that FilterMode lacks;
                        // Save writes enum fields with ToString, so the member names round-trip.
                        _summaryFilterType = (FilterMode) Enum.Parse(typeof (FilterMode), attrib.Value);
                        break;
                    case "SortColumnIndex":
                        _sortColumnIndex = short.Parse(attrib.Value);
                        break;
                    case "SortMode":
                        _sortMode = (SortMode) Enum.Parse(typeof (SortMode), attrib.Value);
                        break;
                    case "ProximityDistanceUnits":
                        _proximityDistanceUnits = (LengthUnits) Enum.Parse(typeof (LengthUnits), attrib.Value);
                        break;
                    case "ProximityDistance":
                        // Parsed with the current culture, matching the ToString used in Save.
                        _proximityDistance = double.Parse(attrib.Value);
                        break;
                    case "ShowFilterTab":
                        _showFilterTab = bool.Parse(attrib.Value);
                        break;
                    case "ShowColumnsTab":
                        _showColumnsTab = bool.Parse(attrib.Value);
                        break;
                    case "DefaultSummaryForm":
                        _defaultSummaryForm = (DefaultSummaryForm) Enum.Parse(typeof (DefaultSummaryForm), attrib.Value);
                        break;
                    case "MultiSelectable":
                        _multiSelectable = bool.Parse(attrib.Value);
                        break;
                    case "MultiSelectableByProximity":
                        _multiSelectableByProximity = bool.Parse(attrib.Value);
                        break;
                    case "UndergroundAsset":
                        _undergroundAsset = bool.Parse(attrib.Value);
                        break;
                    case "DisplayMeasure":
                        _displayMeasure = bool.Parse(attrib.Value);
                        break;
                    case "AutoCalcMeasure":
                        _autoCalcMeasure = bool.Parse(attrib.Value);
                        break;
                    case "Measure3D":
                        _measure3d = bool.Parse(attrib.Value);
                        break;
                    case "MeasureIsStation":
                        _measureIsStation = bool.Parse(attrib.Value);
                        break;
                    case "MeasureIsDepth":
                        _measureIsDepth = bool.Parse(attrib.Value);
                        break;
                    case "MeasureStartsAtZero":
                        _measureStartsAtZero = bool.Parse(attrib.Value);
                        break;
                    case "MeasureUnits":
                        _measureUnits = (MeasureUnit) Enum.Parse(typeof (MeasureUnit), attrib.Value);
                        break;
                    case "DisableFeatureDelete":
                        _disableFeatureDelete = bool.Parse(attrib.Value);
                        break;
                    case "DisableFeatureMove":
                        _disableFeatureMove = bool.Parse(attrib.Value);
                        break;
                    case "DisableFeatureRotate":
                        _disableFeatureRotate = bool.Parse(attrib.Value);
                        break;
                }
            }

            //further down, process subnodes...
            foreach (XmlElement elem in savedData.ChildNodes)
            {
                // The foreach casts each child node to XmlElement, so the element must hold only
                // element children. Both forms library tag names load into the same collection.
                switch (elem.Name)
                {
                    case "FormsLibrary": //legacy
                    case "TableFormsLibrary":
                        _forms.Load(elem);
                        break;
                    case "SummaryQuery":
                        {
                            string name = elem.GetAttribute("Name");
                            string query = elem.GetAttribute("Query");

                            // A repeated query name replaces the earlier query instead of letting
                            // Add throw.
                            if (SummaryQueries.ContainsKey(name))
                            {
                                SummaryQueries[name] = query;
                            }
                            else
                            {
                                SummaryQueries.Add(name, query);
                            }
                        }
                        break;
                }
            }
        }

        #endregion

        /*
		 * Properties
		 */

        public string FriendlyName
        {
            get { return _friendlyName; }
            set { _friendlyName = value; }
        }

        public bool ReadOnlyData
        {
            get { return _readOnlyData; }
            set
            {
                // Only a change is checked; assigning the current value succeeds even on a table
                // without CanModifyReadOnly.
                if (_readOnlyData != value && !_table.FlagIsSet(TableEditFlags.CanModifyReadOnly))
                    throw new InvalidOperationException("Cannot modify readonly flag on this table.");

                _readOnlyData = value;
                // Making data read-only forces the schema read-only; clearing it leaves the schema
                // flag as it was.
                if (_readOnlyData)
                    _readOnlySchema = true;
            }
        }

        public bool SpatialReadOnlyData
        {
            get { return _spatialReadOnlyData; }
            set { _spatialReadOnlyData = value; }
        }
        public bool ReadOnlySchema
        {
            get { return _readOnlySchema; }
            set { _readOnlySchema = value; }
        }
        /// <summary>
        /// Returns the live array, so callers fill slots by index, and its length stays at
        /// MAX_SUMMARY_ATTRIBUTES.
        /// </summary>
        public IAttribute[] SummaryAttributes
        {
            get { return _summaryAttributes; }
        }
        public float[] SummaryAttributeWidths
        {
            get { return _summaryAttributeWidths; }
        }

        public bool CaseSensitiveFiltering
        {
            get { return _caseSensitiveFiltering; }
            set { _caseSensitiveFiltering = value; }
        }
        public string SummaryFilter
        {
            get { return _summaryFilter; }
            set { _summaryFilter = value; }
        }
        public string SummaryFilterMax
        {
            get { return _summaryFilterMax; }
            set { _summaryFilterMax = value; }
        }
        public FilterMode SummaryFilterType
        {
            get { return _summaryFilterType; }
            set { _summaryFilterType = value; }
        }

        public short SortColumnIndex
        {
            get { return _sortColumnIndex; }
            set
            {
                // Valid indexes are 0 through MAX_SUMMARY_ATTRIBUTES - 1, the same range as the
                // summary slots.
                if (value < 0 || value >= GeoDbConstants.MAX_SUMMARY_ATTRIBUTES)
                {
                    throw new ArgumentException("Invalid sort column index.");
                }
                _sortColumnIndex = value;

            }
        }

        public SortMode SortMode
        {
            get { return _sortMode; }
            set { _sortMode = value; }
        }

        public LengthUnits ProximityDistanceUnits
        {
            get { return _proximityDistanceUnits; }
            set { _proximityDistanceUnits = value; }
        }
        public double ProximityDistance
        {
            get { return _proximityDistance; }
            set { _proximityDistance = value; }
        }


        public bool ShowFilterTab
        {
            get { return _showFilterTab; }
            set { _showFilterTab = value; }
        }
        public bool ShowColumnsTab
        {
            get { return _showColumnsTab; }
            set { _showColumnsTab = value; }
        }
        public DefaultSummaryForm DefaultSummaryForm
        {
            get { return _defaultSummaryForm; }
            set { _defaultSummaryForm = value; }
        }


        public IAttribute LabelAttribute
        {
            get { return _labelAttribute; }
            set
            {
                if (value == null)
                {
                    _labelAttribute = null;
                    return;
                }
                // Membership is checked against this table's own attribute collection; null skips
                // the check and clears the label.
                if (!_table.Attributes.Contains(value))
                    throw new ArgumentException("Attribute not part of this table.");

                _labelAttribute = value;
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        public bool ShowLabel
        {
            get { return _showLabel; }
            set { _showLabel = value; }
        }

        public LineStyles LineStyle
        {
            get { return _lineStyle; }
            set { _lineStyle = value; }
        }

        /// <summary>
        /// Names must match LineStyles member names exactly, case included, since they are compared
        /// with ==. A value matching no member leaves _lineStyle unchanged.
        /// </summary>
        public string LineStyleString
        {
            get { return _lineStyle.ToString(); }
            set
            {
                foreach (LineStyles ls in Enum.GetValues(typeof (LineStyles)))
                    if (value == Enum.GetName(typeof (LineStyles), ls))
                        _lineStyle = ls;
            }
        }

        public short DisplayWidth
        {
            get { return _displayWidth; }
            set
            {
                // Caps the width at 9: 5 stays 5 and 12 becomes 9. Values below 9, including
                // negatives, are stored as given.
                if (value < 9)
                    _displayWidth = value;
                else
                    _displayWidth = 9;
            }
        }
        public Color DisplayColor
        {
            get { return _displayColor; }
            set { _displayColor = value; }
        }

        public bool Filled
        {
            get { return _filled; }
            set { _filled = value; }
        }

        public Color FillColor
        {
            get { return _fillColor; }
            set { _fillColor = value; }
        }

        public int DisplayThreshold
        {
            get { return _displayThreshold; }
            set { _displayThreshold = value; }
        }
        public int DisplayLowerThreshold
        {
            get { return _displayLowerThreshold; }
            set { _displayLowerThreshold = value; }
        }

        public int LabelThreshold
        {
            get { return _labelThreshold; }
            set
            {
                // Raising the threshold back to zero or more does not turn ShowLabel on again;
                // that has to be set separately.
                _labelThreshold = value;
                //if showLabel is true, but the label is -1, it doesn't export
                if ((_labelThreshold < 0) && (_showLabel))
                    ShowLabel = false;
            }
        }
        public TableFormCollection Forms
        {
            get { return _forms; }
        }
        public bool SummaryOnlyCreate
        {
            get { return _summaryOnlyCreate; }
            set { _summaryOnlyCreate = value; }
        }
        public bool MultiSelectable
        {
            get { return _multiSelectable; }
            set { _multiSelectable = value; }
        }
        public bool MultiSelectableByProximity
        {
            get { return _multiSelectableByProximity; }
            set { _multiSelectableByProximity = value; }
        }
        public bool UndergroundAsset
        {
            get { return _undergroundAsset; }
            set { _undergroundAsset = value; }
        }

        /// <summary>
        /// Exposed as a SortedList, so keys stay ordered, and Add throws on a duplicate name, which
        /// Load avoids by checking ContainsKey first.
        /// </summary>
        public SortedList<string, string> SummaryQueries
        {
            get { return _summaryQueries; }
        }


        public bool AutoCalcMeasure
        {
            get { return _autoCalcMeasure; }
            set { _autoCalcMeasure = value; }
        }
        public bool Measure3D
        {
            get { return _measure3d; }
            set { _measure3d = value; }
        }
        public bool DisplayMeasure
        {
            get { return _displayMeasure; }
            set { _displayMeasure = value; }
        }
        public bool MeasureIsStation
        {
            get { return _measureIsStation; }
            set { _measureIsStation = value; }
        }
        public bool MeasureIsDepth
        {
            get { return _measureIsDepth; }
            set { _measureIsDepth = value; }
        }
        public bool MeasureStartsAtZero
        {
            get { return _measureStartsAtZero; }
            set { _measureStartsAtZero = value; }
        }
        public MeasureUnit MeasureUnits
        {
            get { return _measureUnits; }
            set { _measureUnits = value; }
        }

        public bool DisableFeatureDelete
        {
            get { return _disableFeatureDelete; }
            set { _disableFeatureDelete = value; }
        }
        public bool DisableFeatureMove
        {
            get { return _disableFeatureMove; }
            set { _disableFeatureMove = value; }
        }
        public bool DisableFeatureRotate
        {
            get { return _disableFeatureRotate; }
            set { _disableFeatureRotate = value; }
        }

        #region IValidate Members

        /// <summary>
        /// Returns an empty result at once for tables that are not exported. Problems with summary
        /// slots are recorded as failures, while problems with the label attribute are warnings
        /// that also clear it, so calling Validate can change what a later Save writes.
        /// </summary>
        public ValidationResult Validate()
        {
            var results = new ValidationResult();

            //check to see if this table is marked to export
            if (!_table.Export)
                return results;

            //Make sure that anything set to be the summary attribute is also set to export
            foreach (IAttribute a in _summaryAttributes)
            {
                // One slot can trip both checks, in which case it gets two failure messages.
                if (a != null && a.SpatialAttributeType != SpatialAttributeType.None)
                    results.AddFailedMessage("Attribute " + a.Name + " in table " + _table.Name +
                                             " cannot be set to be the summary attribute. (it is a spatial attribute.)",
                                             "Summary Attribute", this);
                if (a != null && !a.Export)
                    results.AddFailedMessage("Attribute " + a.Name + " in table " + _table.Name +
                                             " cannot be set to be the summary attribute. (it not set to transfer.)",
                                             "Summary Attribute", this);
            }
            if (_labelAttribute != null && _labelAttribute.SpatialAttributeType != SpatialAttributeType.None)
            {
                results.AddWarning(
                    "Attribute " + _labelAttribute.Name + " in table " + _table.Name +
                    " cannot be set to be the summary attribute. (it is a spatial attribute.", "Summary Attribute", this);
                // Because the label is cleared here, the export check below runs only for a label
                // that passed the spatial check.
                _labelAttribute = null;
            }
            if (_labelAttribute != null && !_labelAttribute.Export)
            {
                results.AddWarning(
                    "Attribute " + _labelAttribute.Name + " in table " + _table.Name +
                    " cannot be set to be the summary attribute. (it not set to transfer.)", "Summary Attribute", this);
                _labelAttribute = null;
            }

            bool tableIsInMergeTable = false;
            // Finds the merge databases registered under this table's database CPName and looks in
            // each for a merge table with this table's CPName. An empty list leaves the flag
            // false, which leads to the warning below unless the data is read-only.
            var mergeDBList = _table.Database.TransferDef.MergeDatabases.Find(_table.Database.CPName);
            foreach (Database inDatabase in mergeDBList)
            {
                if (inDatabase.MergeTables.FindFirst(_table.CPName) != null)
                {
                    tableIsInMergeTable = true;
                    break;
                }
            }

            //If the table is NOT in a merge table, then we must set the read only data to TRUE for all current role
            if ((tableIsInMergeTable == false) && (ReadOnlyData == false))
            {
                // Only a warning; ReadOnlyData is not changed here.
                results.AddWarning("Table is exported but not merged.  It should be set to Read-Only in all roles.", "Read Only Data", this);
            }
            return results;
        }

        #endregion

        /// <summary>
        /// Joins the table name with the name of the role above the parent DatabaseRole, giving
        /// text of the form "TABLE in role NAME".
        /// </summary>
        public override string ToString()
        {
            return _table.Name +
                   " in role " + _parentRole.ParentRole.Name;
        }
    }
}
