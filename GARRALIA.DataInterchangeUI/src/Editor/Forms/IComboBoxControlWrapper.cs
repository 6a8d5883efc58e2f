/*
 * Adapts a drop-down control to the editor's named-property model. RefreshProperties builds the
 * list of property definitions, and ProcessGetValue and ProcessSetValue map each property name
 * onto a field of the wrapped IComboBoxControl. Which properties appear depends on the control's
 * state, so setting Sort List or Drop Down Item Source rebuilds the list. GetList and
 * AllowTextEntry supply the choices for the query table and attribute properties, drawing on the
 * stored SQL query and the assigned tables. The IValuesTypeEditorPropertyWrapper members let the
 * values editor read and write the same control state, and Validate checks that the chosen list
 * source is complete and that its values fit the bound attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using System.ComponentModel;
using GARRALIA.Util.Validation;
using FenraVio;
using GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
    class IComboBoxControlWrapper : ControlWrapper, IValuesTypeEditorPropertyWrapper, IRequiredFieldValidation
    {
        /// <summary>
        /// Typed view of the same control passed to the base constructor. Every property read and
        /// write in this class goes through it.
        /// </summary>
        private IComboBoxControl _comboControl;

        /// <summary>
        /// These constants are the display names of the properties. ProcessGetValue,
        /// ProcessSetValue, GetList, AllowTextEntry and Validate all switch on them, so changing
        /// one string changes the key that every one of those methods matches.
        /// </summary>
        public const string AUTO_SELECT = "Automatically select a single value";
        public const string DEPENDENT_VALUES = "Static Dependent Drop Down Values";
        public const string LIST_DEPENDENT_TABLE = "Static Dependent DB/Table";
        public const string LIST_DATABASE_FIELD = "Static Dependent Attribute";
        public const string LIST_SQL_QUERY = "List Query";
        public const string REQUIRED = "Required";
        public const string SORT_LIST = "Sort List";
        public const string SORT_DIRECTION = "Sort Direction";
        public const string LIST_DATA_SOURCE = "Drop Down Item Source";
        public const string QUERY_TABLE = "Projection DB/Table";
        public const string QUERY_DISPLAY_ATTR = "Displayed Attribute";
        public const string QUERY_STORE_ATTR = "Stored Attribute";
        public const string CONTROL_TYPE = "Drop Down Behavior";
        public const string VALUES = "Static Drop Down Values";
        public const string UNITS = "Units";
        public const string BLANK_DISPLAY = "Blank Display Value Prefix";

        public IComboBoxControlWrapper(IControlContainer container, IComboBoxControl control)
            : base(container, control)
        {
            _comboControl = control;
        }

        /// <summary>
        /// Recomputes the property set from the control's current state and then asks the view to
        /// redraw. It falls back to the base _control when _comboControl is still null, which
        /// happens if this runs before the constructor body assigns the field.
        /// </summary>
        protected override void RefreshProperties()
        {
            if (_comboControl == null) _comboControl = (IComboBoxControl)_control;
			
            // Base properties are added first, so the combo-specific entries follow them in the
            // list.
            base.RefreshProperties();
            Properties.Add(new PropertyDef(AUTO_SELECT, typeof(bool),
                                           "Behavior", "Specifies whether a value should be " +
                                                       "automatically selected if it is the only " +
                                                       "one in the drop down list", false));
            Properties.Add(new PropertyDef(REQUIRED, typeof(REQUIRED_FIELD_TYPE_WRAPPER),
                                           "Validation", "Specifies if and when the field " +
                                                         "must be filled out.",
                                           REQUIRED_FIELD_TYPE_WRAPPER.NotRequired));
            Properties.Add(new PropertyDef(SORT_LIST, typeof(bool),
                                           "Drop Down List", "", true));
            // Sort Direction is listed only while sorting is on. ProcessSetValue calls this method
            // again after Sort List changes, so the entry appears or disappears.
            if (_comboControl.SortList)
            {
                Properties.Add(new PropertyDef(SORT_DIRECTION, typeof(SORT_DIRECTION_WRAPPER), 
                    "Drop Down List", "Specifies whether the list will be sorted in ascending or " +
                    "descending order. (Duplicate entries are always appended to the end of " +
                    "the list", SORT_DIRECTION_WRAPPER.Ascending));
            }

            Properties.Add(new PropertyDef(LIST_DATA_SOURCE, typeof(LIST_CONTROL_DATA_SOURCE_WRAPPER),
                                           "Drop Down List", "The source of the values in the " +
                                                             "drop down list",
                                           LIST_CONTROL_DATA_SOURCE.LIST_DATA_SOURCE_STATIC));
            Properties.Add(new PropertyDef(CONTROL_TYPE, typeof(COMBO_CONTROL_TYPE_WRAPPER),
                                           "Behavior",
                                           "List = Must select from list\n "
                                           + "Combo = Select from list or type in",
                                           COMBO_CONTROL_TYPE.COMBO_CONTROL_LIST));
            Properties.Add(new PropertyDef(UNITS, typeof(string), "Data"));

            // A queried source gets the query, projection table, attribute and blank-prefix
            // entries, and a static source gets only the values entry. Any other source adds none
            // of them.
            switch (_comboControl.ListDataSource)
            {
                case LIST_CONTROL_DATA_SOURCE.LIST_DATA_SOURCE_QUERIED:
                    // The query is edited through QueryTypeEditor. The three attribute and table
                    // entries after it use ObjectConverter and take their choices from GetList.
                    Properties.Add(new PropertyDef(LIST_SQL_QUERY, typeof(string),
                                                   "Drop Down List",
                                                   "The query to populate the list from.  " +
                                                   "Must be 'SELECT * FROM ...'",
                                                   "", typeof(QueryTypeEditor), ""));
                    Properties.Add(new PropertyDef(QUERY_TABLE, typeof(string),
                                                   "Drop Down List",
                                                   "The table from the list query from which " +
                                                   "the list is poplated with.  Must be in the " +
                                                   "FROM clause on the List Query",
                                                   "", "",
                                                   typeof(PropertyUIEditors.ObjectConverter)));
                    Properties.Add(new PropertyDef(QUERY_DISPLAY_ATTR, typeof(string),
                                                   "Drop Down List",
                                                   "The attribute to display to the user in " +
                                                   "the drop down list.  Must be an attribute " +
                                                   "in the table specified by Projection DB/Table",
                                                   "", "",
                                                   typeof(PropertyUIEditors.ObjectConverter)));
                    Properties.Add(new PropertyDef(QUERY_STORE_ATTR, typeof(string),
                                                   "Drop Down List",
                                                   "The attribute to be stored into the bound " +
                                                   "attribute column.  Must be an attribute in " +
                                                   "the table specified by Projection DB/Table",
                                                   "", "",
                                                   typeof(PropertyUIEditors.ObjectConverter)));
                    Properties.Add(new PropertyDef(BLANK_DISPLAY, typeof(string),
                                                   "Drop Down List",
                                                   "If the display value for a drop down from a query " +
                                                   "is blank, replaces the blank with this prefix " + 
                                                   "followed by the instance number.  If this option " +
                                                   "is undefined than the blank values are displayed" +
                                                   " as blanks.", 
                                                   "", "", 
                                                   typeof(PropertyUIEditors.ObjectConverter)));
                    break;
                case LIST_CONTROL_DATA_SOURCE.LIST_DATA_SOURCE_STATIC:
                    // The grid shows the placeholder (values). The list itself is edited through
                    // IValuesTypeEditor, which works with this wrapper's Values and query members.
                    Properties.Add(new PropertyDef(VALUES, typeof(string), 
                                                   "Drop Down List", 
                                                   "The values to display in the drop down list", 
                                                   "(values)", typeof(IValuesTypeEditor), ""));
                    break;
                default:
                    break;
            }
            RaiseRefreshPropertyView();
        }

        /// <summary>
        /// Writes a grid edit back to the control by property name. It then always passes the event
        /// to the base, so the base's own properties still get handled; names not listed here are
        /// left entirely to the base.
        /// </summary>
        protected override void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            // Only a Units change raises DataChanged here, and only when the new text differs from
            // the stored one.
            bool fireDataChanged = false;
            switch (e.Property.Name)
            {
                case AUTO_SELECT:
                    _comboControl.AutoSelect = (bool)e.Value;
                    break;
                case LIST_DEPENDENT_TABLE:
                    _comboControl.ListDependentTable = (string)e.Value;
                    break;
                case LIST_DATABASE_FIELD:
                    _comboControl.ListDatabaseField = (string)e.Value;
                    break;
                case LIST_SQL_QUERY:
                    _comboControl.ListSQLQuery = (string)e.Value;
                    // After a new query is stored, if GetList finds exactly one table in it, that
                    // table becomes the projection table. With zero or several tables, the
                    // projection is left unchanged for the user to pick. The list is computed
                    // twice, once for the count and once for the name.
                    if (GetList(QUERY_TABLE).Length == 1)
                        _comboControl.TableAttributes.DBaseTableName = 
                            (string)GetList(QUERY_TABLE)[0];
                    break;
                case SORT_LIST:
                    _comboControl.SortList = (bool)e.Value;
                    // Rebuilds the properties so Sort Direction is added or removed.
                    RefreshProperties();
                    break;
                case SORT_DIRECTION:
                    // The grid carries the direction as a number: any nonzero value becomes true
                    // and zero becomes false. This mirrors ProcessGetValue, which maps true to 1
                    // and false to 0.
                    _comboControl.SortAscending = Convert.ToBoolean(e.Value);
                    break;
                case LIST_DATA_SOURCE:
                    _comboControl.ListDataSource = (LIST_CONTROL_DATA_SOURCE)e.Value;
                    // Switching between a static and a queried source changes which properties
                    // exist, so the list is rebuilt.
                    RefreshProperties();
                    break;
                case QUERY_TABLE:
                    _comboControl.TableAttributes.DBaseTableName = (string)e.Value;
                    break;
                case QUERY_DISPLAY_ATTR:
                    // The display and stored attributes share one TableAttributes collection,
                    // addressed by the control's two index properties.
                    _comboControl.TableAttributes[_comboControl.DisplayedValueAttributeIndex] = (string)e.Value;
                    break;
                case QUERY_STORE_ATTR:
                    _comboControl.TableAttributes[_comboControl.StoredValueAttributeIndex] = (string)e.Value;
                    break;
                case CONTROL_TYPE:
                    _comboControl.Type = (COMBO_CONTROL_TYPE)e.Value;
                    break;
                case REQUIRED:
                    _comboControl.RequiredField = (REQUIRED_FIELD)e.Value;
                    break;
                case BLANK_DISPLAY:
                    _comboControl.BlankDisplayNamePrefix = (string)e.Value;
                    break;
                case UNITS:
                    // The comparison is made before the assignment, while the old value is still
                    // available.
                    fireDataChanged = (_comboControl.Units != (string)e.Value);
                    _comboControl.Units = (string)e.Value;
                    break;
            }
            if (fireDataChanged) RaiseDataChanged();
            base.ProcessSetValue(sender, e);
        }

        /// <summary>
        /// Reads a property for the grid from the control. Every case ends by deferring to the
        /// base, which fills in the base class's own properties.
        /// </summary>
        protected override void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case AUTO_SELECT:
                    e.Value = _comboControl.AutoSelect;
                    break;
                case LIST_DEPENDENT_TABLE:
                    e.Value = _comboControl.ListDependentTable;
                    break;
                case LIST_DATABASE_FIELD:
                    e.Value = _comboControl.ListDatabaseField;
                    break;
                case LIST_SQL_QUERY:
                    e.Value = _comboControl.ListSQLQuery;
                    break;
                case SORT_LIST:
                    e.Value = _comboControl.SortList;
                    break;
                case SORT_DIRECTION:
                    // Converts the flag to an integer for the direction wrapper: true gives 1 and
                    // false gives 0.
                    e.Value = Convert.ToInt32(_comboControl.SortAscending);
                    break;
                case LIST_DATA_SOURCE:
                    e.Value = _comboControl.ListDataSource;
                    break;
                case QUERY_TABLE:
                    e.Value = _comboControl.TableAttributes.DBaseTableName;
                    break;
                case QUERY_DISPLAY_ATTR:
                    e.Value = _comboControl.TableAttributes[_comboControl.DisplayedValueAttributeIndex];
                    break;
                case QUERY_STORE_ATTR:
                    e.Value = _comboControl.TableAttributes[_comboControl.StoredValueAttributeIndex];
                    break;
                case CONTROL_TYPE:
                    e.Value = _comboControl.Type;
                    break;
                case VALUES:
                    // Returns a fixed placeholder instead of the values. The values themselves are
                    // reached through the Values member.
                    e.Value = "(values)"; 
                    break;
                case REQUIRED:
                    e.Value = _comboControl.RequiredField;
                    break;
                case UNITS:
                    e.Value = _comboControl.Units;
                    break;
                case BLANK_DISPLAY:
                    e.Value = _comboControl.BlankDisplayNamePrefix;
                    break;
            }
            base.ProcessGetValue(sender, e);
        }

        /// <summary>
        /// Supplies the choice lists for the drop-down editors. Any exception while reading the
        /// query or the tables yields an empty list instead of reaching the grid.
        /// </summary>
        public override object[] GetList(string propertyName)
        {
            switch (propertyName)
            {
                //get table choices for query
                case QUERY_TABLE:
                    // With no query, there are no tables to offer.
                    if (String.IsNullOrEmpty(_comboControl.ListSQLQuery)) return new object[0];
                    else
                        try
                        {
                            List<object> newTables = new List<object>();
                            foreach (string tableName in
                                QueryHelper.TableNamesInQuery(_comboControl.ListSQLQuery, true))
                                newTables.Add(tableName);
                            return newTables.ToArray();
                        }
                        catch { return new object[0]; }
                    //get field choices for query
                case QUERY_DISPLAY_ATTR:
                case QUERY_STORE_ATTR:
                    // Attribute choices need a projection table first. They are the names
                    // FindCommonAttributeNames returns for the assigned tables that match that
                    // table. The display and stored properties share this code path, so both get
                    // the same list.
                    if (String.IsNullOrEmpty(_comboControl.TableAttributes.DBaseTableName))
                        return new object[0];
                    else
                        try
                        {
                            List<object> newFields = new List<object>();
                            IEnumerable<ITable> tables =
                                QueryHelper.FindTables(
                                _comboControl.TableAttributes.DBaseTableName,
                                AssignedTables);
                            foreach (string fieldName in
                                QueryHelper.FindCommonAttributeNames(tables))
                                newFields.Add(fieldName);
                            return newFields.ToArray();
                        }
                        catch { return new object[0]; }
                default:
                    return base.GetList(propertyName);
            }
        }

        /// <summary>
        /// These four entries accept typed text as well as a pick from GetList, so a value can be
        /// entered even when GetList returns nothing.
        /// </summary>
        public override bool AllowTextEntry(string propertyName)
        {
            switch (propertyName)
            {
                case QUERY_TABLE:
                case QUERY_DISPLAY_ATTR:
                case QUERY_STORE_ATTR:
                case BLANK_DISPLAY:
                    return true;
                default:
                    return base.AllowTextEntry(propertyName);
            }
        }

        #region IValuesTypeEditorPropertyWrapper Members

        /// <summary>
        /// The members in this region expose the same control fields that the grid edits, so
        /// changes made from the values editor and from the grid land in one place.
        /// </summary>
        public string SqlQuery
        {
            get { return _comboControl.ListSQLQuery; }
            set { _comboControl.ListSQLQuery = value; }
        }

        public string QueryProjection
        {
            get { return _comboControl.TableAttributes.DBaseTableName; }
            set { _comboControl.TableAttributes.DBaseTableName = value; }
        }

        public string DisplayAttribute
        {
            get { return _comboControl.TableAttributes[_comboControl.DisplayedValueAttributeIndex]; }
            set { _comboControl.TableAttributes[_comboControl.DisplayedValueAttributeIndex] = value; }
        }

        public string StoreAttribute
        {
            get { return _comboControl.TableAttributes[_comboControl.StoredValueAttributeIndex]; }
            set { _comboControl.TableAttributes[_comboControl.StoredValueAttributeIndex] = value; }
        }

        public LIST_CONTROL_DATA_SOURCE_WRAPPER ListDataSource
        {
            // Converts by cast between the control enum and its wrapper type, so the two types
            // must keep matching underlying values.
            get { return (LIST_CONTROL_DATA_SOURCE_WRAPPER)_comboControl.ListDataSource; }
            set { _comboControl.ListDataSource = (LIST_CONTROL_DATA_SOURCE)value; }
        }

        public IValues Values
        {
            get { return _comboControl.Values; }
        }

        public string NullValue
        {
            get { return _comboControl.NullEntry; }
        }
        #endregion

        #region ControlWrapper Members
        /// <summary>
        /// Combines the base checks with checks for the chosen list source, then finalizes the
        /// result. Missing query parts are failures, while an empty static list is only a warning.
        /// </summary>
        public override ValidationResult Validate(IEnumerable<ITable> assignedTables)
        {
            //get base results
            ValidationResult result = new ValidationResult();
            // The base results are added as a child, so they are reported alongside the combo
            // checks.
            result.AddChild(base.Validate(assignedTables));

            //check that there are values in the list
            switch (_comboControl.ListDataSource)
            {
                case LIST_CONTROL_DATA_SOURCE.LIST_DATA_SOURCE_QUERIED:
                    if (String.IsNullOrEmpty(_comboControl.TableAttributes.DBaseTableName))
                        result.AddFailedMessage("List database/table name is required",
                            QUERY_TABLE, this);
                    if (String.IsNullOrEmpty(_comboControl.TableAttributes[_comboControl.DisplayedValueAttributeIndex]))
                        result.AddFailedMessage("List displayed value is required.",
                            QUERY_DISPLAY_ATTR, this);
                    if (String.IsNullOrEmpty(_comboControl.TableAttributes[_comboControl.StoredValueAttributeIndex]))
                        result.AddFailedMessage("List stored value is required.",
                            QUERY_STORE_ATTR, this);
                    if (String.IsNullOrEmpty(_comboControl.ListSQLQuery))
                        result.AddFailedMessage("List SQL query is required.",
                            LIST_SQL_QUERY, this);
                    // Each error reported by the query check against the assigned tables becomes
                    // its own failure on the List Query property.
                    foreach (QueryHelper.QueryError err in
                        QueryHelper.ValidateQuery(_comboControl.ListSQLQuery,
                        assignedTables, QueryClass.Standard))
                        result.AddFailedMessage("List query error: " + err.Error,
                            LIST_SQL_QUERY, this);
                    // The projection table name is lowercased before it is looked up among the
                    // table names found in the query.
                    if (!QueryHelper.TableNamesInQuery(
                        _comboControl.ListSQLQuery, true).Contains(
                                _comboControl.TableAttributes.DBaseTableName.ToLower()))
                        result.AddFailedMessage("List database/table not a part of query.",
                            QUERY_TABLE, this);
                    // Every table attribute is checked as table.attribute against the query once
                    // per assigned table. For example, one missing attribute with two assigned
                    // tables produces two failures.
                    foreach (ITable assignedTable in assignedTables)
                    {
                        for (int i = 0; i < _comboControl.TableAttributes.Count; i++)
                            if (!QueryHelper.IsValidQueryProjectionAttribute(
                                _comboControl.TableAttributes.DBaseTableName + '.' +
                                _comboControl.TableAttributes[i],
                                _comboControl.ListSQLQuery,
                                assignedTable.QualifiedCPName))
                                result.AddFailedMessage(
                                    _comboControl.TableAttributes.get_AttributeName(i) + 
                                    " not found in query result.",
                                    QUERY_TABLE, this);
                    }
                    break;
                case LIST_CONTROL_DATA_SOURCE.LIST_DATA_SOURCE_STATIC:
                    // An empty static list only adds a warning, so validation can still pass.
                    if (_comboControl.Values.Count == 0)
                        result.AddWarning("Warning, no values in static drop down list.",
                            VALUES, this);

                    // Value checks start with all assigned tables; the record-source switch below
                    // may narrow this set.
                    IEnumerable<ITable> tables = assignedTables;

                    switch (RecordSourceType)
                    {
                        case RECORD_SOURCE.CURRENT_RECORD:
                            // For a three-part bound name such as a.b.c, the first two parts (a.b)
                            // select the matching tables. Names of any other shape keep all
                            // assigned tables.
                            if (TableAttribute.Split('.').Length == 3)
                            {
                                string dbTableName = TableAttribute.Split('.')[0];
                                string attributeName = TableAttribute.Split('.')[0] + "." +
                                                       TableAttribute.Split('.')[1];
                                tables = QueryHelper.FindTables(attributeName, assignedTables);
                            }
                            break;
                        case RECORD_SOURCE.QUERIED_RECORD:
                            break;
                        case RECORD_SOURCE.UNBOUND_RECORD:
                            // For an unbound source, this finds the temporary attribute whose name
                            // matches the record source and checks each stored value against its
                            // type, field length and decimal places. The inner break stops the
                            // search after the first matching name.
                            for (int i = 0; i < Container.Form.Unbounds.Count; i++)
                                if (Container.Form.Unbounds[i].Name.Equals(_recordSource.TableAttribute))
                                {
                                    for (short j = 0; j < _comboControl.Values.Count; j++)
                                    {
                                        string storedValue = _comboControl.Values.get_StoredValue(j);
                                        Unbound unbound = Container.Form.Unbounds[i];
                                        if (!CDIAttribute.IsValidValueForType(storedValue,
                                            (GARRALIA.GeoDb.GeoDbAttributeType)unbound.Type,
                                            unbound.FieldLength,
                                            unbound.DecimalPlaces))
                                            result.AddFailedMessage("Stored value: " + storedValue.ToString() +
                                            " is not valid for storage in temporary attribute: " +
                                            _recordSource.TableAttribute, VALUES, this);
                                    }
                                    break;
                                }
                            break;
                    }

                    // Each stored value is then checked against the bound attribute in every table
                    // that has it. Tables without the attribute are skipped.
                    foreach (ITable table in tables)
                    {
                        IAttribute attribute = table.ExportAttributes.FindFirst(TableAttribute);
                        if (attribute != null)
                            for (short i = 0; i < _comboControl.Values.Count; i++)
                            {
                                //attempt to set value for attribute
                                string storedValue = _comboControl.Values.get_StoredValue(i);
                                if (!attribute.IsValidValueForType(storedValue))
                                    result.AddFailedMessage("Stored value: " + storedValue.ToString () +
                                        " is not valid for storage in attribute: " +
                                        attribute.Name.ToString (), VALUES, this);
                            }
                    }
                    break;
                default:
                    break;
            }
			
            // Called last, after all messages have been added.
            FinalizeValidation(result);

            return result;
        }

        /// <summary>
        /// The list query uses the standard query builder, the same query class that Validate
        /// checks it against.
        /// </summary>
        public override QueryClass QueryBuilderType(string propertyName)
        {
            switch (propertyName)
            {
                case LIST_SQL_QUERY:
                    return QueryClass.Standard;
                default:
                    return base.QueryBuilderType(propertyName);
            }
        }
        #endregion

        #region IRequiredFieldValidation Members

        /// <summary>
        /// Reads and writes the same field as the Required property in the grid.
        /// </summary>
        public REQUIRED_FIELD RequiredValidation
        {
            get { return _comboControl.RequiredField; }
            set { _comboControl.RequiredField = value; }
        }
        #endregion
    }
}
