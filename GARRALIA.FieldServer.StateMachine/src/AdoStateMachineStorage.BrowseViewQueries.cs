/*
 * Builds and runs read-only SQL against the CP_BROWSE_VIEW view under SchemaPrefix, returning
 * distinct values of one or more columns that the caller is permitted to see.
 * getBrowseViewSQLusingPermissionFilters turns owner, state, workflow and team permissions into a
 * SELECT template with a {0} column slot, a WHERE clause and its DbParameter list. The
 * QueryUniqueFeatureValues overloads fill that slot with "DISTINCT column", append further
 * conditions, and execute through CreateMidaLiaDbCommand. Column names are spliced into SQL text,
 * so each is first checked against the view schema from getViewColumns, which caches it in
 * instance fields for about a minute. Every parameter name comes from toDbParam, which adds the
 * driver's prefix and a random suffix.
 */
using System.Data.Common;
using System.Collections.Generic;
using System;
using System.Linq;
using GARRALIA.Util;
using System.Text.RegularExpressions;
using GARRALIA.FieldServer.Exceptions;

using Extensions = GARRALIA.FieldServer.StateMachine;

namespace GARRALIA.FieldServer.StateMachine
{
    /// <summary>
    /// State machine storage using ADO.Net as the data source.
    /// Uses the driver defined by the data source type.
    /// </summary>
    public partial class AdoStateMachineStorage : GARRALIA.FieldServer.StateMachine.IStateMachineStorage, IDisposable
    {
        /// <summary>
        /// Gets  a parameter name for the specific database type.
        /// Mostly, this governs it's format.
        /// </summary>
        protected string toDbParam(string str)
        {
            // When _dbType is none of Oracle, SqlServer or Postgres the prefix stays null, and
            // concatenating null in C# adds nothing, so the name comes back with no prefix.
            string dbParamPrefix = null;
            //Is there a better way of figuring out parameter type?
            switch (_dbType)
            {
                case DatabaseType.Oracle:
                    dbParamPrefix = ":";
                    break;
                case DatabaseType.SqlServer:
                case DatabaseType.Postgres:
                    dbParamPrefix = "@";
                    break;
            }

            //Make sure we don't have the same parameter name twice
            byte[] guid = new byte[32];
            // Only the first 8 Base64 characters of these random bytes are kept as the suffix.
            // Because of it, two calls with the same name, such as one state listed both globally
            // and under a workflow, get different parameter names in practice. Base64 output can
            // contain '+' and '/', which are among the characters passed to RemoveAny below.
            rand.NextBytes(guid);
            string uuid = new string(Convert.ToBase64String(guid).Take(8).ToArray());

            //Only match things we can make variables with
            Regex strVarRegEx = new Regex("[^a-zA-Z0-9_]");
            
            //Only param name if there is one
            //Truncate it at 18 characters, then add _ and the 8 character uuid
            str = strVarRegEx.Replace(str, "");
            // Worked example on SqlServer: the regex turns "team-A" into "teamA", giving "@teamA_"
            // followed by the suffix. A cleaned name of 25 characters keeps only its first 18. An
            // input made entirely of disallowed characters still yields a name: "_" plus the
            // suffix.
            string paramName = new string(str.Take(18).ToArray()) + "_" + uuid;
            //Remove any stray ones that we don't want (like @ for postgres driver) - these are used to name other objects like permissions
            var utilParam = GARRALIA.Util.Extensions.RemoveAny(paramName, @" !@#$%^&*()/\`~;''?,[]{}|-+=");
            // Oracle names start with ':' and SqlServer and Postgres names with '@'. The prefix is
            // added after RemoveAny, so that call cannot strip it.
            return dbParamPrefix + utilParam;
        }

        /// <summary>
        /// Get the Sql commands to query the Cp_Browse_View given the filters specified
        /// </summary>
        /// <param name="permissionOwner"></param>
        /// <param name="permissionTeams"></param>
        /// <param name="permissionAllTeams"></param>
        /// <param name="permissionNonTeams"></param>
        /// <param name="permissionGlobalStates"></param>
        /// <param name="permissionWorkflowStates"></param>
        /// <returns></returns>
        private SQLQueryContainer getBrowseViewSQLusingPermissionFilters(
            string permissionOwner,
            string[] permissionTeams,
            bool permissionAllTeams,
            bool permissionNonTeams,
            string[] permissionGlobalStates,
            IDictionary<string, string[]> permissionWorkflowStates)
        {
            //We should have permissions in the database, at least not crash
            permissionTeams = permissionTeams ?? new string[] { };
            // Null arrays and a null dictionary become empty ones, so the Length and Any checks
            // below read them as "no permission of this kind" rather than throwing.
            permissionGlobalStates = permissionGlobalStates ?? new string[] { };
            permissionWorkflowStates = permissionWorkflowStates ?? new Dictionary<string, string[]>();
            if (permissionOwner == null)
            {
                // Only the owner is mandatory, because the OWNER comparison is always part of the
                // clause.
                throw new ArgumentNullException("permissionOwner cannot be null");
            }

            //Thar be lambdas
            Func<string, object, DbParameter> createDbParameter = (name, value) =>
            {
                // Inside this method the local lambda hides the class's createDbParameter method.
                // These parameters therefore never get the Oracle Guid handling that method
                // applies.
                DbParameter param = _factory.CreateParameter();
                param.ParameterName = toDbParam(name);
                param.Value = value;
                return param;
            };

            //Select and from
            List<DbParameter> @params = new List<DbParameter>();
            // {0} is left in the select text for callers to fill with String.Format, e.g.
            // "DISTINCT STATE_NAME".
            string selectClause = "SELECT {0} FROM " + SchemaPrefix + "CP_BROWSE_VIEW";

            //Where clause 
            string whereClause = "WHERE ";

            //Owner where clause extension
            whereClause += "(";

            //Ownership
            var ownerParam = createDbParameter("owner", permissionOwner);
            // A row owned by permissionOwner is visible whatever its state or team, because the
            // state and team conditions below are joined to this one by OR.
            string ownerClause = "(OWNER = " + ownerParam.ParameterName + ")";
            @params.Add(ownerParam);
            whereClause += ownerClause;

            //Global states
            bool permissionGlobalState = permissionGlobalStates.Length > 0;
            // A workflow counts only if its state array is non-empty, which keeps an all-empty
            // dictionary from producing an empty workflow group.
            bool permissionWorkflowState = permissionWorkflowStates.Any(elem => elem.Value.Length > 0);
            // With no state permissions at all, the team conditions are skipped too and only the
            // owner test remains, e.g. "WHERE ((OWNER = @owner_x))".
            if (permissionGlobalState || permissionWorkflowState)
            {
                whereClause += " OR (";
                whereClause += "(";
                if (permissionGlobalState)
                {
                    whereClause += "(";
                    var p = permissionGlobalStates.Select(s => createDbParameter(s, s)).ToArray();
                    // Aggregate without a seed throws on an empty sequence, but this line is
                    // reached only when there is at least one global state. Two states give
                    // "STATE_NAME IN (@Open_a,@Closed_b)".
                    whereClause += "STATE_NAME IN (" + p.Select(x => x.ParameterName).Aggregate((a, b) => a + "," + b) + ")";

                    @params.AddRange(p);
                    whereClause += ")";
                }
                // The OR between the global group and the workflow group is written only when both
                // groups are present.
                if (permissionGlobalState)
                {
                    if (permissionWorkflowState)
                    {
                        whereClause += " OR ";
                    }
                }
                if (permissionWorkflowState)
                {
                    whereClause += "(";
                    bool addOR = false;
                    for (int i = 0; i < permissionWorkflowStates.Count; i++)
                    {
                        var elem = permissionWorkflowStates.ElementAt(i);
                        // addOR turns true only after a workflow has actually written a condition,
                        // and workflows with empty state arrays are skipped, so no leading or
                        // doubled OR appears.
                        if (addOR && elem.Value.Length != 0)
                        {
                            whereClause += " OR ";
                        }
                        var workflow = elem.Key;
                        var states = elem.Value;
                        // Appending the loop index keeps workflow parameter names apart when their
                        // cleaned names collide. The parameter joins @params only when the
                        // workflow has states; otherwise it is discarded.
                        var workflowParam = createDbParameter(workflow + i, workflow);
                        var p = states.Select(s => createDbParameter(s, s)).ToArray();
                        if (p.Length > 0)
                        {
                            // Example: workflow "Review" with the single state "Draft" adds
                            // "(WORKFLOW_NAME = @Review0_x AND STATE_NAME IN (@Draft_y))".
                            whereClause += "(WORKFLOW_NAME = " + workflowParam.ParameterName + " AND " + "STATE_NAME IN (" + p.Select(x => x.ParameterName).Aggregate((a, b) => a + "," + b) + "))";
                            @params.Add(workflowParam);
                            @params.AddRange(p);
                            addOR = true;
                        }
                    }
                    whereClause += ")";
                }
                whereClause += ")";
                // For a row the caller does not own, the state permissions and the team
                // permissions must both hold.
                whereClause += " AND ";

                //Teams
                whereClause += "(";
                whereClause += "(";
                // These flags are written as literal 1 = 1 or 1 = 0 rather than as parameters.
                // With permissionNonTeams true, rows without TEAM_NAMES pass; with
                // permissionAllTeams true, every row that has TEAM_NAMES passes.
                whereClause += "TEAM_NAMES IS NULL AND 1 = " + (permissionNonTeams ? "1" : "0");
                whereClause += ")";
                whereClause += " OR ";
                whereClause += "(";
                whereClause += "TEAM_NAMES IS NOT NULL AND 1 = " + (permissionAllTeams ? "1" : "0");
                whereClause += ")";
                if (permissionTeams.Length > 0)
                {
                    whereClause += " OR ";
                    whereClause += "(";
                    bool addOr = false;
                    for (int i = 0; i < permissionTeams.Length; i++)
                    {
                        if (addOr) whereClause += " OR ";
                        // The pattern wraps the team in commas, so team "A" becomes "%,A,%". It
                        // matches a TEAM_NAMES value containing ",A,", but not one containing only
                        // ",AB,".
                        var param = createDbParameter("teamParam" + permissionTeams[i], "%," + permissionTeams[i] + ",%");
                        whereClause += "(";
                        whereClause += "TEAM_NAMES like " + param.ParameterName;
                        whereClause += ")";
                        @params.Add(param);
                        addOr = true;
                    }
                    whereClause += ")";
                }
                whereClause += ")";
                whereClause += ")";
            }
            // This closes the parenthesis opened before the owner clause. The query-set
            // restriction below is therefore ANDed with the whole permission expression and
            // narrows owned rows as well.
            whereClause += ")";

            //Query sets
            using (var model = GetDatabase())
            {
                // setType is the enum member's name as text, compared against the SET_TYPE values
                // of QuerySets.
                string setType = Enum.GetName(typeof(Extensions.QuerySetType), Extensions.QuerySetType.user);
                var qset = model.QuerySets;
                bool hasUserQuerySet = qset.Where(qs => qs.SET_TYPE == setType && qs.USER_NAME == permissionOwner).Count() > 0;
                // If the owner has a set of that type, results are limited to features joined to
                // any CP_TEMP_QUERYSET row for that user. If the owner has no such set, nothing is
                // added.
                if (hasUserQuerySet)
                {
                    DbParameter querySetParam = createDbParameter("querySetUserFilter", permissionOwner);
                    @params.Add(querySetParam);
                    whereClause += " AND FEATURE_ID IN( ";
                    whereClause += "SELECT FEATURE_ID FROM " + SchemaPrefix + "CP_TEMP_QUERYSET qs ";
                    whereClause += "JOIN " + SchemaPrefix + "CP_TEMP_QUERYSET_FEATURE f ";
                    whereClause += " ON qs.ID = f.SET_ID and qs.USER_NAME = " + querySetParam.ParameterName;
                    whereClause += ")";
                }
            }

            // The container pairs the WHERE text with exactly the parameters whose names appear in
            // it.
            return new SQLQueryContainer { Params = @params, SelectClause = selectClause, WhereClause = whereClause };
        }

        #region Schema and validation
        /// <summary>
        /// Get all the columns are in Cp_Browse_View and their respective types
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, Type> getViewColumns()
        {
            // The cached schema is reused for one minute. It is rebuilt when it is older than
            // that, or when nothing or an empty map is cached. These fields are shared by every
            // call on this instance.
            var timeOfThisCache = DateTime.Now - TimeSpan.FromMinutes(1);
            if (_latestSchemaCacheTime < timeOfThisCache || _cachedViewColumns == null || _cachedViewColumns.Count == 0)
            {
                using (var ctx = GetDatabase())
                {
                    ctx.Database.Connection.Open();
                    var cmd = CreateMidaLiaDbCommand(ctx.Database.Connection.CreateCommand(), true);
                    //Don't want to pull any rows, just the column definitions
                    switch (_dbType)
                    {
                        case Util.DatabaseType.Oracle:
                        case Util.DatabaseType.SqlServer:
                        case Util.DatabaseType.Postgres:
                        default:
                            // Every database type uses the same statement. "WHERE 1 = 0" returns
                            // no rows, but the reader still exposes the column names and CLR
                            // types.
                            cmd.CommandText = "select * from " + SchemaPrefix + "CP_BROWSE_VIEW WHERE 1 = 0";
                            break;
                    }
                    var reader = cmd.ExecuteReader();
                    // Read returns false here because there are no rows; the schema read below
                    // does not depend on it.
                    reader.Read();
                    int fieldCount = reader.VisibleFieldCount;

                    var result = Enumerable.Range(0, fieldCount).ToDictionary(i => reader.GetName(i).ToLower(), i => reader.GetFieldType(i));
                    // Keys are lowercased and the dictionary compares case-insensitively, so a
                    // lookup of "State_Name" finds "state_name".
                    Dictionary<string, Type> temp = new Dictionary<string, Type>(result, StringComparer.CurrentCultureIgnoreCase);

                    // The timestamp and map are set only after the reader succeeded, so a failing
                    // query leaves the previous cache in place.
                    _latestSchemaCacheTime = DateTime.Now;
                    _cachedViewColumns = temp;
                }
            }
            return _cachedViewColumns;
        }

        /// <summary>
        /// Make sure that we have a match for this column in cp_browse_view and avoid sql injection attack.
        /// Return the matching db column and the type of it.
        /// If there is no match, throw an exception
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        private KeyValuePair<string, Type> getColumnIfValidOrThrowException(string column, string permissionOwner)
        {
            var viewColumns = getViewColumns();
            //Ensure we aren't going to be supply an invalid field or be vulenerable to sql injection
            bool viewHasColumn = viewColumns.ContainsKey(column);
            // The column name is later concatenated into SQL text, so only names found in the
            // view's schema get through. Any other text, including text with spaces or quotes,
            // fails this lookup.
            if (!viewHasColumn)
            {
                // The 60-second hint matches the one-minute schema cache in getViewColumns.
                string message = "Column " + column + " does not exist in " + SchemaPrefix + "CP_BROWSE_VIEW. If this field was just added to the view, wait 60 seconds and try again.";
                message += "\r\nFrom User: " + permissionOwner;
                throw new FieldServerException(message);
            }
            // The returned key is the caller's spelling, not the view's, because the match ignored
            // case. That spelling is what gets written into the SQL.
            return new KeyValuePair<string, Type>(column, viewColumns[column]);
        }
        #endregion

        #region Querying Existing Values
        /// <summary>
        /// Grab unique values for a given colunm in the midalia table
        /// </summary>
        /// <returns></returns>
        public List<object> QueryUniqueFeatureValues(
            string column,
            IEnumerable<SingleValueFilter> filterValues,
            IEnumerable<RangeValueFilter> rangeFilters,
            IEnumerable<SingleValueFilter> excludeFilters,
            MultiValueFilter multiColumnFilter,
            string basicSearch,
            string permissionOwner,
            string[] permissionTeams,
            bool permissionAllTeams,
            bool permissionNonTeams,
            string[] permissionGlobalStates,
            IDictionary<string, string[]> permissionWorkflowStates)
        {
            //Defaults to empty list to avoid null reference exceptions
            filterValues = filterValues ?? new SingleValueFilter[] { };
            // basicSearch is not defaulted and is passed to BuildWhereClause as given.
            rangeFilters = rangeFilters ?? new RangeValueFilter[] { };
            excludeFilters = excludeFilters ?? new SingleValueFilter[] { };
            multiColumnFilter = multiColumnFilter ?? new MultiValueFilter();

            // The permission clause and the filter clause each carry their own parameters. The
            // merged Params list holds both, so every placeholder in the joined WHERE text has a
            // value.
            Func<SQLQueryContainer> getBaseQuery = () =>
            {
                var permissionQuery = getBrowseViewSQLusingPermissionFilters(permissionOwner, permissionTeams, permissionAllTeams, permissionNonTeams, permissionGlobalStates, permissionWorkflowStates);
                var filterQuery = BuildWhereClause(filterValues, rangeFilters, multiColumnFilter, excludeFilters, basicSearch);

                SQLQueryContainer baseQuery = new SQLQueryContainer
                {
                    SelectClause = permissionQuery.SelectClause,
                    WhereClause = permissionQuery.WhereClause + (string.IsNullOrEmpty(filterQuery.WhereClause) ? "" : " AND " + filterQuery.WhereClause),
                    Params = permissionQuery.Params.Union(filterQuery.Params).ToList()
                };
                return baseQuery;
            };

            //Clean the column name and see if it matches cp_browse_view columns
            var validColumn = getColumnIfValidOrThrowException(column, permissionOwner);
            // The column is validated before the base query is built, so an unknown column throws
            // before the query-set lookup touches the database.
            var queryParams = getBaseQuery();
            string query = String.Format(queryParams.SelectAndWhereClause, "DISTINCT " + validColumn.Key);

            //Retrieve from cp_browse_view
            using (var ctx = GetDatabase())
            {
                ctx.Database.Connection.Open();
                // executeStoredProcedure runs on this same opened connection before the SELECT.
                executeStoredProcedure(ctx);
                var cmd1 = CreateMidaLiaDbCommand(ctx.Database.Connection.CreateCommand(), true);
                cmd1.CommandText = query;
                cmd1.Parameters.AddRange(queryParams.Params.ToArray());
                var reader = cmd1.ExecuteReader();
                // Only the first field of each record is used, and database nulls are dropped, so
                // a column that is NULL on some visible rows contributes no null entry.
                var result = reader.Cast<DbDataRecord>().ToList().Select(rec => rec.GetValue(0)).Where(it => !(it is DBNull) && it != null).ToList();
                return result;
            }
        }

        /// <summary>
        /// Grab unique values for a given colunm in the midalia table after a basic search has been performed
        /// </summary>
        /// <returns></returns>
        public List<object> QueryUniqueFeatureValues(
            string column,
            object likeValue,
            string permissionOwner,
            string[] permissionTeams,
            bool permissionAllTeams,
            bool permissionNonTeams,
            string[] permissionGlobalStates,
            IDictionary<string, string[]> permissionWorkflowStates)
        {
            Func<SQLQueryContainer> getBaseQuery = () =>
            {
                return getBrowseViewSQLusingPermissionFilters(permissionOwner, permissionTeams, permissionAllTeams, permissionNonTeams, permissionGlobalStates, permissionWorkflowStates);
            };
            // An empty or "*" column means every view column: one DISTINCT query per column. All
            // results go into one flat list that can mix types and repeat values across columns.
            if (string.IsNullOrEmpty(column) || column == "*")
            {
                //Retrieve from cp_browse_view
                var cols = getViewColumns();
                List<object> retResult = new List<object>();

                foreach (var kvp in cols)
                {
                    // The base query is rebuilt on each pass so the LIKE parameter and clause of
                    // one column do not carry into the next. Each rebuild also draws new parameter
                    // names.
                    var queryParams = getBaseQuery();

                    // With a null likeValue no condition is added, and each query returns all
                    // distinct permitted values of that column.
                    if (likeValue != null)
                    {
                        var param = _factory.CreateParameter();
                        param.ParameterName = toDbParam("likeParam");
                        param.Value = likeValue;
                        queryParams.Params.Add(param);
                        queryParams.WhereClause = queryParams.WhereClause + " AND " + BuildCompareClause(kvp.Key, kvp.Value, "LIKE", param, true);
                    }

                    string query = String.Format(queryParams.SelectAndWhereClause, "DISTINCT " + kvp.Key);

                    // Each column opens and disposes its own context and connection.
                    using (var ctx = GetDatabase())
                    {
                        ctx.Database.Connection.Open();
                        var cmd1 = CreateMidaLiaDbCommand(ctx.Database.Connection.CreateCommand(), true);
                        cmd1.CommandText = query;
                        cmd1.Parameters.AddRange(queryParams.Params.ToArray());
                        var reader = cmd1.ExecuteReader();
                        var result = reader.Cast<DbDataRecord>().ToList().Select(rec => rec.GetValue(0)).Where(it => !(it is DBNull) && it != null).ToList();
                        retResult.AddRange(result);
                    }
                }
                return retResult;
            }
            else
            {
                //Clean the column name and see if it matches cp_browse_view columns
                var validColumn = getColumnIfValidOrThrowException(column, permissionOwner);
                var queryParams = getBaseQuery();

                if (likeValue != null)
                {
                    var param = _factory.CreateParameter();
                    param.ParameterName = toDbParam("likeParam");
                    param.Value = likeValue;
                    queryParams.Params.Add(param);
                    queryParams.WhereClause = queryParams.WhereClause + " AND " + BuildCompareClause(validColumn.Key, validColumn.Value, "LIKE", param, false);
                }


                string query = String.Format(queryParams.SelectAndWhereClause, "DISTINCT " + validColumn.Key);

                //Retrieve from cp_browse_view
                using (var ctx = GetDatabase())
                {
                    ctx.Database.Connection.Open();
                    // As in the filter overload, executeStoredProcedure runs on this connection
                    // before the SELECT.
                    executeStoredProcedure(ctx);
                    var cmd1 = CreateMidaLiaDbCommand(ctx.Database.Connection.CreateCommand(), true);
                    cmd1.CommandText = query;
                    cmd1.Parameters.AddRange(queryParams.Params.ToArray());
                    var reader = cmd1.ExecuteReader();
                    var result = reader.Cast<DbDataRecord>().ToList().Select(rec => rec.GetValue(0)).Where(it => !(it is DBNull) && it != null).ToList();
                    return result;
                }
            }
        }

        /// <summary>
        /// Gets the unique values for a list of given columns filtered by permissions
        /// </summary>
        /// <param name="permissionOwner"></param>
        /// <param name="permissionTeams"></param>
        /// <param name="permissionAllTeams"></param>
        /// <param name="permissionNonTeams"></param>
        /// <param name="permissionGlobalStates"></param>
        /// <param name="permissionWorkflowStates"></param>
        public Dictionary<string, List<object>> QueryUniqueFeatureValues(IEnumerable<string> columns, string permissionOwner, string[] permissionTeams, bool permissionAllTeams, bool permissionNonTeams, string[] permissionGlobalStates, IDictionary<string, string[]> permissionWorkflowStates)
        {
            // Each column is queried separately through the overload above, with no LIKE value. A
            // repeated column name makes ToDictionary throw. A "*" entry maps to the merged values
            // of all view columns.
            var result = columns.ToDictionary(c => c, c => QueryUniqueFeatureValues(c, null, permissionOwner, permissionTeams, permissionAllTeams, permissionNonTeams, permissionGlobalStates, permissionWorkflowStates));
            return result;
        }
        #endregion

        private DbParameter createDbParameter(string name, object value)
        {
            var param = _factory.CreateParameter();
            param.ParameterName = toDbParam(name);
            // A Guid? that holds a value boxes as a plain Guid, so this test is true for Guid
            // values and false for null.
            if (value is Guid?)
            {
                switch (_dbType)
                {
                    case DatabaseType.Oracle:
                        // On Oracle a Guid parameter is declared Binary. The other types leave
                        // DbType to be inferred from the value assigned below.
                        param.DbType = System.Data.DbType.Binary;
                        break;
                    case DatabaseType.SqlServer:
                    case DatabaseType.Postgres:
                        break;
                    default:
                        break;
                }
            }
            
            param.Value = value;
            return param;
        }

        /// <summary>
        /// Prepares a command: Oracle commands bind parameters by name, and the timeout is set to 60 seconds.
        /// </summary>
        /// <param name="startingCommand"></param>
        private DbCommand CreateMidaLiaDbCommand(DbCommand startingCommand, bool BindByName)
        {
            // BindByName matters only for Oracle's managed driver, whose commands otherwise bind
            // parameters by position. With it set, the named placeholders built above match values
            // by name, whatever the order of the Parameters collection.
            if (startingCommand is Oracle.ManagedDataAccess.Client.OracleCommand)
            {
                if (BindByName)
                {
                    ((Oracle.ManagedDataAccess.Client.OracleCommand)startingCommand).BindByName = true;
                }
            }

            // Every command prepared here waits up to 60 seconds, whatever the provider or the
            // BindByName flag.
            startingCommand.CommandTimeout = 60;
            return startingCommand;
        }
    }
}//END namespace
