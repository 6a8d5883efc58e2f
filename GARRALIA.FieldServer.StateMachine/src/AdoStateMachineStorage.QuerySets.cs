/*
 * Builds parameterized SQL filters and uses them to record which features match a search as a
 * stored query set, which callers can then list by name or move to a new state in one batch.
 * SaveFeatureQuery joins the permission-limited browse SQL with the clauses from BuildWhereClause.
 * It inserts a QUERY_SET row and then copies the matching FEATURE_IDs into
 * CP_TEMP_QUERYSET_FEATURE, tagged with that set's ID. UniqueFeatureNamesForQuerySet and
 * CreateBatchTransition take the returned ID and read those rows back. The batch transition then
 * deletes them, so it must come after any name lookups. _dbType chooses the GUID function and how
 * a false flag is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using GARRALIA.Util;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.ServiceModel;

namespace GARRALIA.FieldServer.StateMachine
{
    public partial class AdoStateMachineStorage : IStateMachineStorage, IDisposable
    {
        /// <summary>
        /// Returns every condition joined by AND, along with one parameter list holding all their
        /// values. columns maps each view column name to its CLR type; it gives the type to
        /// BuildCompareClause and is the only source of column names for the search part.
        /// </summary>
        private SQLQueryContainer BuildWhereClause(IEnumerable<SingleValueFilter> filterValues, IEnumerable<RangeValueFilter> rangeFilters, MultiValueFilter multiColumnFilter, IEnumerable<SingleValueFilter> excludeFilters, string basicSearch)
        {
            var result = new List<DbParameter>();

            var columns = getViewColumns();
            var whereClauses = new List<string>();

            // build normal = filters
            foreach (var filter in filterValues)
            {
                // A filter with a null value is dropped rather than turned into an IS NULL test.
                if (filter.FilterValue != null)
                {
                    var param = createDbParameter(filter.ColumnName, filter.FilterValue);
                    // String values use LIKE, so any % or _ in them act as wildcards; other types
                    // must match exactly.
                    var op = filter.FilterValue is string ? "LIKE" : "=";

                    var whereClause = BuildCompareClause(filter.ColumnName, columns[filter.ColumnName], op, param);

                    whereClauses.Add(whereClause);
                    result.Add(param);
                }
            }

            // build range filters
            foreach (var filter in rangeFilters)
            {
                if (filter.MinimumRangeValue != null)
                {
                    // The min_ and max_ prefixes keep the names apart when both bounds apply to
                    // one column. For example, a range on AMOUNT gives min_AMOUNT and max_AMOUNT,
                    // which combine into AMOUNT >= @min AND AMOUNT <= @max when IncludeExtremes is
                    // set.
                    var param = createDbParameter("min_" + filter.ColumnName, filter.MinimumRangeValue);

                    var whereClause = BuildCompareClause(filter.ColumnName, columns[filter.ColumnName], filter.IncludeExtremes ? ">=" : ">", param);

                    whereClauses.Add(whereClause);
                    result.Add(param);
                }

                if (filter.MaximumRangeValue != null)
                {
                    DbParameter param =
                        createDbParameter("max_" + filter.ColumnName, filter.MaximumRangeValue);

                    var whereClause = BuildCompareClause(filter.ColumnName, columns[filter.ColumnName], filter.IncludeExtremes ? "<=" : "<", param);

                    whereClauses.Add(whereClause);
                    result.Add(param);
                }
            }

            // build special filters
            {
                var specialFilters = new List<string>();
                // Each key that has values becomes (key column = key AND value column IN (v0, v1,
                // ...)), and the groups are ORed. For example, {A:[1,2], B:[3]} turns into one
                // group for A with two IN parameters and one group for B with one.
                foreach (var filter in multiColumnFilter.FilterValues)
                {
                    // Keys with empty value lists are skipped. This also keeps the Aggregate below
                    // from running on an empty sequence.
                    if (filter.Value.Count >= 1)
                    {
                        var keyParam = createDbParameter(filter.Key + "_MV", filter.Key);

                        // Each value parameter's name comes from the key parameter plus the
                        // value's position in the list.
                        var valueParams = filter.Value.Select((obj, i) => createDbParameter($"{keyParam}_{i}", obj)).ToList();

                        var keyCondition = BuildCompareClause(multiColumnFilter.KeyColumnName, columns[multiColumnFilter.KeyColumnName], "=", keyParam);

                        // The value column name is pasted straight into the SQL text, so it is
                        // first checked against the view's known columns.
                        if (multiColumnFilter.ValueColumnName == null || !columns.ContainsKey(multiColumnFilter.ValueColumnName))
                        {
                            throw new KeyNotFoundException("Unknown column: " + multiColumnFilter.ValueColumnName);
                        }

                        var group = " AND " + multiColumnFilter.ValueColumnName + " IN (" + valueParams.Select(p => p.ParameterName).Aggregate((a, b) => a + "," + b) + ")";

                        specialFilters.Add(keyCondition + group);

                        result.Add(keyParam);
                        result.AddRange(valueParams);
                    }
                }

                // The OR groups are wrapped in parentheses so they bind correctly when ANDed with
                // the other clauses.
                var specialFilterClause = specialFilters.Count > 0 ? "(" + specialFilters.Aggregate((a, b) => a + " OR " + b) + ")" : string.Empty;

                if (!string.IsNullOrEmpty(specialFilterClause))
                {
                    whereClauses.Add(specialFilterClause);
                }
            }

            {
                // The counter makes repeated excludes on one column get distinct names, such as
                // excludeSTATUS0 and excludeSTATUS1. Unlike the equality filters, an exclude is
                // not skipped when its value is null.
                var i = 0;
                foreach (var filter in excludeFilters)
                {
                    var param = createDbParameter("exclude" + filter.ColumnName + i, filter.FilterValue);

                    var op =  "<>";

                    var whereClause = BuildCompareClause(filter.ColumnName, columns[filter.ColumnName], op, param);

                    whereClauses.Add(whereClause);
                    result.Add(param);
                    i++;
                }
            }

            // build search filters
            {
                var searchFilters = new List<string>();
                // The free-text search is tried against every view column, and the per-column
                // tests are ORed.
                if (!string.IsNullOrEmpty(basicSearch))
                {
                    foreach (var col in columns)
                    {
                        Guid parsedGuid;
                        // When the text parses as a GUID, each non-date column is compared with =
                        // against the parsed value instead of LIKE.
                        var hasGuidParsed = Guid.TryParse(basicSearch, out parsedGuid);
                        DateTime parsedDate;
                        var hasDateParsed = DateTime.TryParse(basicSearch, out parsedDate);

                        // Only DateTime columns get a range test. Any other column falls to the
                        // text branch, even when the input parsed as a date.
                        if (hasDateParsed && col.Value == typeof(DateTime))
                        {
                            var searchTimeFrom = parsedDate;
                            // Text with no time part means midnight, which gives a one-day window
                            // [d, d+1 day). Text with a time such as 14:30 gives [14:30, 14:31).
                            var searchTimeTo = parsedDate.TimeOfDay == TimeSpan.Zero ? parsedDate.AddDays(1) : parsedDate.AddMinutes(1);

                            var searchFromParam = createDbParameter(col.Key + "_SearchFrom", searchTimeFrom);
                            var searchToParam = createDbParameter(col.Key + "_SearchTo", searchTimeTo);

                            var compareFrom = BuildCompareClause(col.Key, col.Value, ">=", searchFromParam);
                            var compareTo = BuildCompareClause(col.Key, col.Value, "<", searchToParam);
                            
                            
                            result.Add(searchFromParam);
                            result.Add(searchToParam);

                            var timeRangeClause = compareFrom + " AND " + compareTo;
                            searchFilters.Add(timeRangeClause);
                        }
                        else
                        {
                            // The text is wrapped in % on both sides so LIKE matches it anywhere
                            // in the column.
                            var searchValue = hasGuidParsed ? (object)parsedGuid : '%' + basicSearch + '%';
                            var searchParam = createDbParameter(col.Key + "_Search", searchValue);

                            var textFilter = BuildCompareClause(col.Key, col.Value, hasGuidParsed ? "=" : "LIKE", searchParam, true);

                            searchFilters.Add(textFilter);
                            result.Add(searchParam);
                        }
                        
                    }

                    
                    // This relies on the view having at least one column, because Aggregate throws
                    // on an empty sequence.
                    var searchClause = "(" + searchFilters.Aggregate((a, b) => a + " OR " + b) + ")";

                    whereClauses.Add(searchClause);
                }
            }
            
            // Returns an empty string when there are no filters, so callers can leave out the
            // joining AND.
            string whereClause2 = whereClauses.Count > 0 ? whereClauses.Aggregate((a, b) => a + " AND " + b) : string.Empty;

            var query = new SQLQueryContainer
            {
                WhereClause = whereClause2,
                Params = result
            };

            return query;
        }

        /// <summary>
        /// Runs the filtered browse query on the server and stores the matching feature IDs under a
        /// new query set. It returns the set's ID, which UniqueFeatureNamesForQuerySet and
        /// CreateBatchTransition take.
        /// </summary>
        public Guid SaveFeatureQuery(IEnumerable<SingleValueFilter> filterValues, IEnumerable<RangeValueFilter> rangeFilters, IEnumerable<SingleValueFilter> excludeFilters, MultiValueFilter multiColumnFilter, string basicSearch,
            string permissionOwner, string[] permissionTeams, bool permissionAllTeams, bool permissionNonTeams, string[] permissionGlobalStates, IDictionary<string, string[]> permissionWorkflowStates)
        {
            // Null filter and permission inputs are swapped for empty ones so the builders can
            // enumerate them without checks.
            filterValues = filterValues ?? new SingleValueFilter[0];
            rangeFilters = rangeFilters ?? new RangeValueFilter[0];
            excludeFilters = excludeFilters ?? new SingleValueFilter[0];
            multiColumnFilter = multiColumnFilter ?? new MultiValueFilter();
            permissionTeams = permissionTeams ?? new string[0];
            permissionGlobalStates = permissionGlobalStates ?? new string[0];
            permissionWorkflowStates = permissionWorkflowStates ?? new Dictionary<string, string[]>();


            // The owner is required because it is saved as the query set's USER_NAME.
            if (permissionOwner == null)
            {
                throw new ArgumentNullException($"permissionOwner cannot be null");
            }

            Func<SQLQueryContainer> getSql = () => getBrowseViewSQLusingPermissionFilters(permissionOwner, permissionTeams, permissionAllTeams, permissionNonTeams, permissionGlobalStates, permissionWorkflowStates);
            // The permission WHERE clause always comes first. The filter clause is appended with
            // AND only when it is non-empty, and both parameter lists are merged.
            Func<SQLQueryContainer> getWhereClause = () =>
            {
                // create new SQL code that selects all.
                var fromWhere = getSql.Invoke();
                
                // create the parameterized where clause.
                var whereClause = BuildWhereClause(filterValues, rangeFilters, multiColumnFilter, excludeFilters, basicSearch);

                
                // combine
                var whereSQL = new SQLQueryContainer
                {
                    SelectClause = fromWhere.SelectClause,
                    WhereClause = fromWhere.WhereClause + (string.IsNullOrEmpty(whereClause.WhereClause) ? "" : " AND " + whereClause.WhereClause),
                    Params = fromWhere.Params.Union(whereClause.Params).ToList()
                };

                

                // return it
                return whereSQL;
            };


            using (var db = GetDatabase())
            {
                var parameters = new List<DbParameter>();
                var query = getWhereClause.Invoke();
                // This SQL still holds a {0} placeholder for the selected columns, which
                // String.Format fills in below.
                var selectSQL = query.SelectAndWhereClause;
                
                try
                {
                    // The connection is opened explicitly so it stays open across the save, the
                    // stored procedure and the raw command that follow.
                    db.Database.Connection.Open();

                    // The set row is saved before the insert so its ID exists to tag each copied
                    // feature. IS_COMPLETE stays false until CreateBatchTransition sets it.
                    QUERY_SET queryset = new QUERY_SET { ID = Guid.NewGuid(), DATE_ENTERED = DateTime.Now, USER_NAME = permissionOwner, IS_COMPLETE = false };
                    db.QuerySets.Add(queryset);
                    db.SaveChanges();

                    var setIdParam = createDbParameter("querySetId", queryset.ID);
                    // PostgreSQL takes a real boolean, while the other database types get the
                    // Int16 value 0.
                    var falseParam = createDbParameter("falseParam", _dbType == DatabaseType.PostgreSQL ? (object)false : Convert.ToInt16(false));
                    parameters.Add(setIdParam);
                    parameters.Add(falseParam);

                    // Done as INSERT ... SELECT, so the matching IDs are copied on the server
                    // without being loaded into the application.
                    var insertPart = "INSERT INTO CP_TEMP_QUERYSET_FEATURE (FEATURE_ID, SET_ID, IS_PROCESSED) ";
                    


                    // Add the set ID, processed to the select
                    selectSQL = String.Format(selectSQL, 
                        "FEATURE_ID, " + setIdParam.ParameterName + " as SET_ID, " + falseParam.ParameterName + " as IS_PROCESSED");

                    // analyze tables
                    executeStoredProcedure(db);


                    var cmd = CreateMidaLiaDbCommand(db.Database.Connection.CreateCommand(), true);
                    cmd.CommandText = insertPart + selectSQL;

                    // The permission and filter parameters and the set ID and false parameters are
                    // all referenced by the final SQL, so every one of them must be attached.
                    cmd.Parameters.AddRange(query.Params.ToArray());
                    cmd.Parameters.AddRange(parameters.ToArray());

                    var result = cmd.ExecuteNonQuery();


                    db.Database.Connection.Close();

                    return queryset.ID;
                }
                catch (Exception exc)
                {
                    // Logs the failure and rethrows it with the original stack.
                    Logger.LogError("Error while querying the browse features view", exc);
                    throw;
                }
            }
        }

        /// <summary>
        /// Joins the set's temporary rows to the current features by FEATURE_ID and returns each
        /// tracked feature name once. After CreateBatchTransition has deleted the set's rows, it
        /// returns an empty list.
        /// </summary>
        public List<string> UniqueFeatureNamesForQuerySet(Guid querySetId)
        {
            using (var db = GetDatabase())
            {
                return db.QuerySetFeatures
                    .Select(f => new { FEATURE_ID = f.FEATURE_ID, SET_ID = f.SET_ID })
                    .Join(db.Current_Features, outer => outer.FEATURE_ID, inner => inner.FEATURE_ID.Value , (outer, inner) => new { outer.SET_ID, inner.TRACKED_FEATURE_NAME })
                    .Where(outer => outer.SET_ID == querySetId)
                    .Select(o => o.TRACKED_FEATURE_NAME)
                    .Distinct()
                    .ToList();
            }
        }

        #region Batch Transition

        /// <summary>
        /// Transitions all tracked features of a query set to the specified state.
        /// </summary>
        /// <param name="toState">The state to transition features to.</param>
        /// <param name="querySetId">The query set identifier that represents the tracked features to transition.</param>
        /// <param name="metadata">Metadata to be saved to the audit trail</param>
        /// <param name="user">The user performing the transition</param>
        /// <returns>The query set identifier.</returns>
        public Guid CreateBatchTransition(State toState, Guid querySetId, string metadata, string user)
        {
            // The steps run in a fixed order. New states are written, the set is marked complete,
            // the features are queued for sync, and the temporary rows are deleted last, because
            // the first and third steps both read them.
            using (var db = GetDatabase())
            {
                // 1. Create an audit entry in the state for each item in the select
                var querySetIdParam = createDbParameter("setIdParam", querySetId);
                // One timestamp parameter is shared, so every new state row in the batch gets the
                // same time.
                var currentTimeParam = createDbParameter("currentTimeParam", DateTime.Now);
                var userParam = createDbParameter("userParam", user);
                var metadataParam = createDbParameter("metadataParam", metadata);
                // toState must have an Id; a null Id makes .Value throw before any SQL runs.
                var toStateIdParam = createDbParameter("toStateParam", toState.Id.Value);

                // Insert the new states
                var insertSql =
                    "INSERT INTO " + SchemaPrefix + "CP_FEATURESTATE (ID, FEATURE_ID, TIMESTAMP, USER_NAME, METADATA, PROJECTID, OWNER, BUNDLE_ID, STATE_ID)";


                // Each new row's ID is generated by the database through NewGuidSQL, while
                // PROJECTID, OWNER and BUNDLE_ID are copied from the feature's current row.
                insertSql +=
                    " SELECT " + NewGuidSQL + " as ID, F.FEATURE_ID, " + currentTimeParam.ParameterName + " as TIMESTAMP, " + userParam.ParameterName + " as USER_NAME,";
                insertSql +=
                    metadataParam.ParameterName + " as METADATA, PROJECTID, OWNER, BUNDLE_ID, " + toStateIdParam.ParameterName + " as STATE_ID";



                insertSql += " FROM " + SchemaPrefix + "CP_CURRENT_FEATURES F WHERE F.FEATURE_ID IN ( {0} )";


                // The {0} placeholder becomes a subquery over the set's temporary rows, giving
                // ...WHERE F.FEATURE_ID IN ( SELECT FEATURE_ID FROM ...CP_TEMP_QUERYSET_FEATURE
                // WHERE SET_ID = <param> ).
                insertSql = String.Format(insertSql,
                    "SELECT FEATURE_ID FROM " + SchemaPrefix + "CP_TEMP_QUERYSET_FEATURE WHERE SET_ID = " + querySetIdParam.ParameterName);

                db.Database.ExecuteSqlCommand(insertSql, currentTimeParam, userParam, metadataParam, toStateIdParam, querySetIdParam);


                // Mark the set as complete
                var queryset = db.QuerySets.FirstOrDefault(qs => qs.ID == querySetId);
                // The set must exist. An unknown ID makes FirstOrDefault return null, and this
                // assignment then throws.
                queryset.IS_COMPLETE = true;
                db.SaveChanges();

                // Fresh parameter objects are created for this command instead of reusing the
                // earlier ones.
                var currentTimeParam2 = createDbParameter("currentTime", DateTime.Now);
                var setIdParam = createDbParameter("setIdParam", querySetId);


                // Insert Items to the features to sync table.
                var syncInsertSQl = "INSERT INTO " + SchemaPrefix + "CP_TEMP_FEATURE_TO_SYNC (FEATURE_ID, TIME_ENTERED)";
                syncInsertSQl += " SELECT FEATURE_ID, " + currentTimeParam2.ParameterName + " as TIMESTAMP";
                syncInsertSQl += " FROM " + SchemaPrefix + "CP_TEMP_QUERYSET_FEATURE WHERE SET_ID = " + setIdParam.ParameterName;

                // Queues every feature in the set with the current time in the sync table.
                db.Database.ExecuteSqlCommand(syncInsertSQl, currentTimeParam2, setIdParam);


                // Delete the queryset
                var setIdParam2 = createDbParameter(querySetIdParam.ParameterName, querySetIdParam.Value);
                // Removes the set's temporary rows, which ends the set's use by
                // UniqueFeatureNamesForQuerySet.
                db.Database.ExecuteSqlCommand("DELETE FROM " + SchemaPrefix + "CP_TEMP_QUERYSET_FEATURE WHERE SET_ID = " + setIdParam2.ParameterName, setIdParam2);
            }

            // Called after the context is disposed, so the timer restarts only once all of the
            // batch's statements have run without throwing.
            RestartSyncTimer();

            return querySetId;
        }

        #endregion

        /// <summary>
        /// Gives the SQL expression for a new GUID in the current database dialect. SQL Server and
        /// Oracle have their own functions, and every other type uses uuid_generate_v4.
        /// </summary>
        public string NewGuidSQL
        {
            get
            {
                switch (_dbType)
                {
                    case DatabaseType.SqlServer:
                        return "NEWID()";
                    case DatabaseType.Oracle:
                        return "SYS_GUID()";
                    default:
                        return "uuid_generate_v4()";
                }
            }
        }

        /// <summary>
        /// Normalizes a GUID column value that a provider may return either as raw bytes or as a
        /// Guid. A 16-byte array goes through the Guid byte constructor, while DBNull or any other
        /// type gives null.
        /// </summary>
        private Guid? convertToGuid(object byteArrayOrGuid)
        {
            if (byteArrayOrGuid is DBNull)
            {
                return null;
            }
            if (byteArrayOrGuid is byte[])
            {
                return new Guid((byte[])byteArrayOrGuid);
            }
            if (byteArrayOrGuid is Guid)
            {
                return (Guid)byteArrayOrGuid;
            }
            return null;
        }
    }
}
