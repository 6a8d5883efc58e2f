/*
 * Wraps a set-values control for the form editor. It adds a runtime-visibility flag and an
 * Attributes entry, maps those names to the control, and checks the control's list of target
 * attributes and their value sources. The grid shows Attributes only as a count summary. The list
 * itself is edited through the modal ISetValuesTypeEditor, which receives this wrapper. Validate
 * nests the base result as a child and returns early when the list is empty. Otherwise it checks
 * the control's query, then each entry against the record source and its value source, and
 * finalizes the result.
 */
using System;
using FenraVio;
using System.Collections.Generic;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors;
using System.ComponentModel;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
    class ISetValuesControlWrapper : ControlWrapper,
        ISetValuesTypeEditorPropertyWrapper
    {
        /// <summary>
        /// Public property names, matched in ProcessSetValue and ProcessGetValue and used as the
        /// field in validation messages; SETVALUES appears in the grid as "Attributes".
        /// </summary>
        public const string VISIBLE_AT_RUNTIME = "Visible at runtime";

        public const string SETVALUES = "Attributes";

        /// <summary>
        /// Assigned only in the constructor after the base constructor has run, so
        /// RefreshProperties and RecordSourceType both handle it being null.
        /// </summary>
        private ISetValuesControl _setValuesControl;

        #region Convert delegates

        /// <summary>
        /// Used to cast a generic object to a string for use in converting arrays.
        /// </summary>
        static Converter<object, string> cf = (object value) => { return (string)value; };

        #endregion

        public ISetValuesControlWrapper(IControlContainer container, ISetValuesControl control) 
                                        : base(container, control)
        {
            _setValuesControl = control;
            // Runs again once the typed field is set, so the definitions added here can use it.
            RefreshProperties();
        }

        protected override void RefreshProperties()
        {
            base.RefreshProperties();

            if (_setValuesControl == null)
            {
                // Falls back to the base control; the cast throws InvalidCastException if that
                // control is not an ISetValuesControl.
                _setValuesControl = (ISetValuesControl)_control;
            }

            Properties.Add(new PropertyDef(VISIBLE_AT_RUNTIME, typeof(bool), "Display", 
                "Indicates whether the control will be visible to the user at runtime.", false));            

            // The type editor given here opens when Attributes is edited; the string value is
            // never stored and ProcessGetValue replaces it with a count summary.
            Properties.Add(new PropertyDef(SETVALUES, typeof(string), "Data", 
                "The collection of attributes that will be set and their source", "(Collection)", typeof(ISetValuesTypeEditor), ""));

            RaiseRefreshPropertyView();
        }

        public override bool RuntimeAliasVisible
        {
            get { return false; }
        }

        protected override void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            bool dataChanged = false;

            switch (e.Property.Name)
            {
                case VISIBLE_AT_RUNTIME:
                    // Compared before assigning, so only a real change raises DataChanged; setting
                    // true when already true leaves this false.
                    dataChanged = _setValuesControl.VisibleAtRuntime != (bool)e.Value;
                    _setValuesControl.VisibleAtRuntime = (bool)e.Value;
                    break;
                case SETVALUES:
                    // No-op
                    dataChanged = true;
                    break;
            }

            if (dataChanged)
            {
                RaiseDataChanged();
            }
            base.ProcessSetValue(sender, e);
        }

        protected override void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case VISIBLE_AT_RUNTIME:
                    e.Value = _setValuesControl.VisibleAtRuntime;
                    break;
                case SETVALUES:
                    // Example: three entries show "(3 values)", and an empty list shows "(none)".
                    e.Value = _setValuesControl.SetValues.Count > 0 ? string.Format("({0} values)", _setValuesControl.SetValues.Count) : "(none)";
                    break;
            }
           
            base.ProcessGetValue(sender, e);
        }

        [Browsable(false)]
        public ISetValuesControl SetValuesControl
        {
            get { return this._setValuesControl; }
        }

        public override bool RecordSourceReadOnly
        {
            get
            {
                return false;
            }
        }

        protected override RECORD_SOURCE RecordSourceType
        {
            get
            {
                // Falls back to CURRENT_RECORD while the field is null; the setter has no such
                // fallback.
                if (this._setValuesControl == null)
                {
                    return RECORD_SOURCE.CURRENT_RECORD; // default
                }
                else
                {
                    return this._setValuesControl.RecordSource;
                }
            }
            set
            {
                this._setValuesControl.RecordSource = value;
            }
        }

        protected override string RecordSourceQuery
        {
            get
            {
                return this._setValuesControl.SQLQuery;
            }
            set
            {
                this._setValuesControl.SQLQuery = value;
            }
        }

        public string[] AvailableAttributes
        {
            get
            {
                // Converts the TABLE_ATTRIBUTE choices with a direct cast, so a null item stays
                // null and a non-string item throws InvalidCastException.
                return Array.ConvertAll<object, string>(this.GetList(TABLE_ATTRIBUTE), cf);
            }
        }

        public override Util.Validation.ValidationResult Validate(IEnumerable<ITable> assignedTables)
        {
            // A fresh result holds the base validation as a child, and this method's own messages
            // go beside it.
            Util.Validation.ValidationResult valResult = new Util.Validation.ValidationResult();

            // Default control validations
            valResult.AddChild(base.Validate(assignedTables));

            // With no entries the result returns here, before FinalizeValidation is reached.
            if (_setValuesControl.SetValues.Count == 0)
            {
                return valResult;
            }
            
            // Verify main query
            if (!string.IsNullOrEmpty(_setValuesControl.SQLQuery))
            {
                // Only a non-empty query is checked, against AssignedTables; a null error list
                // means no errors.
                List<QueryHelper.QueryError> errors = QueryHelper.ValidateQuery(_setValuesControl.SQLQuery, AssignedTables, QueryClass.Standard);
                if (errors != null)
                {
                    foreach (QueryHelper.QueryError err in errors)
                    {
                        valResult.AddFailedMessage("Set Values query error: " + err.Error, SETVALUES, this);
                    }
                }
            }

            // Value validations
            for (int i = 0; i < _setValuesControl.SetValues.Count; i++)
            {
                SetValue sv = _setValuesControl.SetValues[i];
                // The else-if chain checks a target's existence only when it is named.
                // CURRENT_RECORD needs the target in every assigned table. QUERIED_RECORD needs it
                // in the query projection and adds one message per failing table. Any other record
                // source gets no target check.
                if (string.IsNullOrEmpty(sv.Attribute))
                {
                    valResult.AddFailedMessage("Target attributes are required.", SETVALUES, this);
                }
                else if (_setValuesControl.RecordSource == RECORD_SOURCE.CURRENT_RECORD 
                    && !QueryHelper.AttributeExistsInAllTables(sv.Attribute, AssignedTables))
                {
                    valResult.AddFailedMessage("Target attribute: " + sv.Attribute + " not found in all assigned tables.", SETVALUES, this);
                }
                else if (_setValuesControl.RecordSource == RECORD_SOURCE.QUERIED_RECORD)
                {
                    foreach (ITable t in assignedTables)
                    {
                        if (!QueryHelper.IsValidQueryProjectionAttribute(sv.Attribute, _setValuesControl.SQLQuery, t.QualifiedCPName))
                        {
                            valResult.AddFailedMessage("Bound attribute not found in query.", TABLE_ATTRIBUTE, this);
                        }
                    }
                }


                // The value source is checked even when the target check above failed, so one
                // entry can add several messages.
                switch (sv.Source)
                {
                    case SETVALUE_SOURCE.SV_STATIC:
                        // Static values need no check.
                        continue;

                    case SETVALUE_SOURCE.SV_QUERY:
                        // An empty queried value adds a message, but the per-table projection
                        // check still runs.
                        if (string.IsNullOrEmpty(sv.Value))
                        {
                            valResult.AddFailedMessage("Queried attribute is required. (Target Attribute: " + sv.Attribute + ")", SETVALUES, this);
                        }

                        foreach (ITable t in assignedTables)
                        {
                            // Queried values are checked against the control's query; an aggregate
                            // expression that fails gets a function
                            // error instead.
                            if (!QueryHelper.IsValidQueryProjectionAttribute(sv.Value, _setValuesControl.SQLQuery, t.QualifiedCPName, true))
                            {
                                // Example: with two tables and a plain attribute missing from the
                                // projection, two "not found in query" messages are added.
                                if (QueryHelper.ProjectionAggregateType(sv.Value) != QueryHelper.AggregateType.None)
                                {
                                    valResult.AddFailedMessage("Function error: " + sv.Value + " not valid.", SETVALUES, this);
                                }
                                else
                                {
                                    valResult.AddFailedMessage("Queried attribute: " + sv.Value + " not found in query: " + _setValuesControl.SQLQuery, SETVALUES, this);
                                }
                            }
                        }
                        break;

                    case SETVALUE_SOURCE.SV_TEMPORARY:
                        // A temporary source only has to be named; it is not looked up.
                        if (string.IsNullOrEmpty(sv.Value))
                        {
                            valResult.AddFailedMessage("Source attribute is required. (Target Attribute: " + sv.Attribute + ")", SETVALUES, this);
                        }
                        break;

                    case SETVALUE_SOURCE.SV_CURRENT_RECORD:
                        if (string.IsNullOrEmpty(sv.Value))
                        {
                            valResult.AddFailedMessage("Source attribute is required. (Target Attribute: " + sv.Attribute + ")", SETVALUES, this);
                        }
                        else if (!QueryHelper.AttributeExistsInAllTables(sv.Value, AssignedTables))
                        {
                            valResult.AddFailedMessage("Source attribute: " + sv.Value + " not found in all assigned tables.", SETVALUES, this);
                        }
                        break;
                }
            }

            // Reached only when at least one entry exists.
            FinalizeValidation(valResult);
            return valResult;
        }
    }
}
