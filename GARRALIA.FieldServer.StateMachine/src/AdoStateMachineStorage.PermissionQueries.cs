/*
 * Runs paged searches over the browse view, limited by permissions, and returns either whole
 * bundles or single feature states. Both query methods build their SQL from the same pieces. A
 * permission query comes from getBrowseViewSQLusingPermissionFilters and may be joined by AND to
 * the user filters from BuildWhereClause; its select clause carries a {0} slot that string.Format
 * later fills with a count or a ROW_NUMBER column list. Each method then opens one connection,
 * runs executeStoredProcedure on it first, and issues three commands in order: the filtered count,
 * the unfiltered count, and the page itself. BuildCompareClause writes a single comparison in
 * parentheses, with handling for the database type and for case.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Linq;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.StateMachine
{
    public partial class AdoStateMachineStorage : IStateMachineStorage, IDisposable
    {
        /// <summary>
        /// Returns one page of the bundles the permission filters allow, plus two counts:
        /// FilteredTotal with the user filters applied and Total without them. Each bundle is shown
        /// by its newest browse-view row, found through CP_NEWEST_BUNDLES on BUNDLE_ID and
        /// MAX_TIMESTAMP. Each row then gets its features and a processing-note flag from a second,
        /// separate context.
        /// </summary>
        public BundleResultSet QueryBundlesWithPermission(
            IEnumerable<SingleValueFilter> filterValues, IEnumerable<RangeValueFilter> rangeFilters,
            IEnumerable<SingleValueFilter> excludeFilters, MultiValueFilter multiColumnFilter, string basicSearch,
            string permissionOwner, string[] permissionTeams, bool permissionAllTeams, bool permissionNonTeams,
            string[] permissionGlobalStates, IDictionary<string, string[]> permissionWorkflowStates,
            string orderByColumnAndDirection, int page, int pageSize
        )
        {
            // Null filter collections become empty ones, so BuildWhereClause and the lambdas below
            // can enumerate them without null checks.
            filterValues = filterValues ?? new SingleValueFilter[0];
            rangeFilters = rangeFilters ?? new RangeValueFilter[0];
            excludeFilters = excludeFilters ?? new SingleValueFilter[0];
            multiColumnFilter = multiColumnFilter ?? new MultiValueFilter();

            // A null or empty sort falls back to TIMESTAMP, so the ROW_NUMBER window below always
            // gets an ORDER BY.
            orderByColumnAndDirection = !string.IsNullOrEmpty(orderByColumnAndDirection)
                ? orderByColumnAndDirection
                : "TIMESTAMP";
            permissionTeams = permissionTeams ?? new string[0];
            permissionGlobalStates = permissionGlobalStates ?? new string[0];
            permissionWorkflowStates = permissionWorkflowStates ?? new Dictionary<string, string[]>();

            // Of the permission arguments that can be null, the owner is the only one without an
            // empty default; the others were normalized above before this check.
            if (permissionOwner == null)
            {
                throw new ArgumentNullException($"{nameof(permissionOwner)} cannot be null");
            }

            // Builds the unfiltered permission query that selects distinct bundle IDs; it is used
            // only for Total. Each call builds a new container, because string.Format uses up the
            // {0} slot and a shared instance could not be formatted twice.
            Func<SQLQueryContainer> baseQueryContainer = () =>
                {
                    var basePermissionQuery = getBrowseViewSQLusingPermissionFilters(
                        permissionOwner, permissionTeams, permissionAllTeams, permissionNonTeams, permissionGlobalStates,
                        permissionWorkflowStates);
                    basePermissionQuery.SelectClause = string.Format(basePermissionQuery.SelectClause, "distinct BUNDLE_ID");
                    return basePermissionQuery;
                };

            // Builds the same permission query and appends the user filter WHERE with AND when
            // BuildWhereClause returns one. An empty filter clause leaves the permission WHERE
            // unchanged. Parameters from both sides are merged with Union, which drops entries
            // that are equal under the default comparer.
            Func<SQLQueryContainer> basePermissionWithFilterQueryContainer = () =>
                {
                    SQLQueryContainer basePermissionQuery = getBrowseViewSQLusingPermissionFilters(permissionOwner,
                        permissionTeams, permissionAllTeams, permissionNonTeams, permissionGlobalStates,
                        permissionWorkflowStates);
                    basePermissionQuery.SelectClause = string.Format(basePermissionQuery.SelectClause, "distinct BUNDLE_ID");

                    SQLQueryContainer filterWhereClause = BuildWhereClause(filterValues, rangeFilters, multiColumnFilter,
                        excludeFilters, basicSearch);

                    var queryContainer = new SQLQueryContainer
                    {
                        SelectClause = basePermissionQuery.SelectClause,
                        WhereClause = $"{basePermissionQuery.WhereClause}{(string.IsNullOrEmpty(filterWhereClause.WhereClause) ? "" : $" AND {filterWhereClause.WhereClause}")}",
                        Params = basePermissionQuery.Params.Union(filterWhereClause.Params).ToList()
                    };

                    return queryContainer;
                };

            // Wraps a distinct-bundle-ID query as a subquery, joins it to CP_NEWEST_BUNDLES and
            // then to CP_BROWSE_VIEW on the newest timestamp, so each permitted bundle gives its
            // latest browse-view row. The result has a fresh {0} slot and no WhereClause of its
            // own, because all filtering sits in the subquery. The subquery's parameter list is
            // passed on by reference.
            Func<SQLQueryContainer, SQLQueryContainer> filteredBundlesQueryContainer =
                (SQLQueryContainer browseViewClause) =>
                {
                    var filteredBundlesClause = new SQLQueryContainer();
                    string selectClause = "select {0} from " + SchemaPrefix +
                                          "CP_NEWEST_BUNDLES nb join( " +
                                          browseViewClause.SelectAndWhereClause +
                                          ") permissionBundles on nb.BUNDLE_ID = permissionBundles.BUNDLE_ID ";
                    selectClause += "join " + SchemaPrefix +
                                    "CP_BROWSE_VIEW bv on nb.BUNDLE_ID = bv.BUNDLE_ID AND nb.MAX_TIMESTAMP = bv.TIMESTAMP";
                    filteredBundlesClause.SelectClause = selectClause;
                    filteredBundlesClause.Params = browseViewClause.Params;
                    return filteredBundlesClause;
                };

            #region Build query strings

            using (var db = GetDatabase())
            {
                string orderByClause = "";
                // Keeps only the text before the first comma, quote or semicolon, then passes it
                // to ReplaceAny with the listed characters and a space. For example, "TIMESTAMP
                // DESC, USER_NAME" keeps "TIMESTAMP DESC". The value was defaulted above, so this
                // branch is always taken.
                if (!string.IsNullOrEmpty(orderByColumnAndDirection))
                {
                    //SQL Injection safety measure
                    string orderByColumn = orderByColumnAndDirection.Split(',', '\'', ';')[0]
                        .ReplaceAny("':;,./\\!@#$%^&*()[]{}|<>-=+`~", ' ');
                    orderByClause = " ORDER BY " + orderByColumn;
                }


                // Sets a 1-based, inclusive row window for the page, matched against ROW_NUM. Page
                // 3 with pageSize 20 gives begin 41 and end 60. Begin is also returned, so callers
                // know the number of the page's first row.
                int begin = ((page - 1) * pageSize) + 1;
                int end = (page * pageSize);

                string rowFilterBegin = "ROW_NUM >= " + begin;
                string rowFilterEnd = "ROW_NUM <= " + end;

                string filteredBundlesSQL = "";
                #region SQLSection

                // filteredTotal and filteredResults come from separate calls, so each starts with
                // its own {0} slot. One is formatted into a COUNT and the other into the
                // ROW_NUMBER list below.
                SQLQueryContainer filteredTotal = filteredBundlesQueryContainer(basePermissionWithFilterQueryContainer());
                filteredTotal.SelectClause = string.Format(filteredTotal.SelectClause, "COUNT(*) as FILTERED_TOTAL");
                SQLQueryContainer total = filteredBundlesQueryContainer(baseQueryContainer());
                total.SelectClause = string.Format(total.SelectClause, "COUNT(*) as TOTAL");
                SQLQueryContainer filteredResults = filteredBundlesQueryContainer(basePermissionWithFilterQueryContainer());

                // Only the three listed database types build a page query; for any other _dbType,
                // filteredBundlesSQL stays an empty string.
                switch (_dbType)
                {
                    case DatabaseType.Oracle:
                    case DatabaseType.EsriSQLServer:
                    case DatabaseType.Postgresql:

                        // ROW_NUMBER numbers the joined rows in sort order inside the CTE, and the
                        // outer SELECT keeps rows with ROW_NUM between begin and end. The
                        // numbering has to sit inside the CTE, because a WHERE cannot refer to a
                        // window column of its own SELECT.
                        filteredResults.SelectClause = string.Format(filteredResults.SelectClause, "ROW_NUMBER() OVER(" + orderByClause + ") as ROW_NUM, bv.*");
                        filteredBundlesSQL = "WITH MyBundles AS (";
                        filteredBundlesSQL += filteredResults.SelectAndWhereClause;
                        filteredBundlesSQL += ") SELECT * FROM MyBundles WHERE ";
                        filteredBundlesSQL += rowFilterBegin;
                        filteredBundlesSQL += " AND ";
                        filteredBundlesSQL += rowFilterEnd;
                        break;
                }
                #endregion

                // Begin and PageSize are set first and Bundles starts empty, so an exception below
                // still returns a result holding whatever counts had already been read.
                var results = new BundleResultSet {Begin = begin, PageSize = pageSize, Bundles = new List<Bundle>()};
                var bundleRows = new List<Bundle>();
                try
                {
                    #region Querying

                    // The connection is opened explicitly so that executeStoredProcedure, both
                    // counts and the reader all run in the same session.
                    db.Database.Connection.Open();
                    executeStoredProcedure(db);

                    var filteredTotalCommand = CreateMidaLiaDbCommand(db.Database.Connection.CreateCommand(), true);
                    filteredTotalCommand.CommandText = filteredTotal.SelectAndWhereClause;
                    filteredTotalCommand.Parameters.AddRange(filteredTotal.Params.ToArray());
                    // ExecuteScalar returns the single COUNT value, and Convert.ToInt32 accepts
                    // whatever numeric type the provider returns it as.
                    results.FilteredTotal = Convert.ToInt32(filteredTotalCommand.ExecuteScalar());

                    var totalCommand = CreateMidaLiaDbCommand(db.Database.Connection.CreateCommand(), true);
                    totalCommand.CommandText = total.SelectAndWhereClause;
                    totalCommand.Parameters.AddRange(total.Params.ToArray());
                    results.Total = Convert.ToInt32(totalCommand.ExecuteScalar());

                    var allBundlesCommand = CreateMidaLiaDbCommand(db.Database.Connection.CreateCommand(), true);
                    allBundlesCommand.CommandText = filteredBundlesSQL;
                    allBundlesCommand.Parameters.AddRange(filteredResults.Params.ToArray());
                    var bundles = allBundlesCommand.ExecuteReader();

                    while (bundles.Read())
                    {
                        var row = new Bundle();
                        // TIMESTAMP, USER_NAME and OWNER are cast directly and must not be NULL.
                        // MERGE_DATE maps NULL to DateTime.MinValue, and BUNDLE_NAME and
                        // TEAM_NAMES map NULL to null.
                        row.TimeStamp = (DateTime) bundles["TIMESTAMP"];
                        row.User = (string) bundles["USER_NAME"];
                        row.Owner = (string) bundles["OWNER"];
                        row.MergeDate = (bundles["MERGE_DATE"] == DBNull.Value
                            ? DateTime.MinValue
                            : (DateTime) bundles["MERGE_DATE"]);
                        // If convertToGuid cannot convert BUNDLE_ID, BundleId is left empty, and
                        // the row is still added but without features or a processing-note flag.
                        row.BundleId = convertToGuid(bundles["BUNDLE_ID"]).HasValue
                            ? convertToGuid(bundles["BUNDLE_ID"]).Value.ToString()
                            : string.Empty;
                        row.BundleType = (bundles["BUNDLE_NAME"] == DBNull.Value)
                            ? null
                            : (string) bundles["BUNDLE_NAME"];
                        row.TeamInfo = (bundles["TEAM_NAMES"] == DBNull.Value)
                            ? null
                            : (string) bundles["TEAM_NAMES"];
                        if (row.BundleId != "")
                        {
                            Guid bundleIdAsGuid = Guid.Parse(row.BundleId);
                            using (var db1 = GetDatabase()) // Need a new database connection to prevent a collection change from occuring during enumeration
                            {
                                // The feature IDs are loaded into a list, so the Contains below
                                // becomes a list-membership condition in the note query.
                                var bundleFeatures = db1.Current_Temp_Features.Where(it => it.BUNDLE_ID == bundleIdAsGuid);
                                var bundleFeatureIds = bundleFeatures.Select(it => it.FEATURE_ID).ToList();
                                // get all processing notes, we need them currently for every bundle because
                                // it is not known whether this bundle contains a processing note or not.
                                var processingNotes = db1.ProcessingNotes
                                    .Join(db1.Features, pNote => pNote.FEATURE_ID, feature => feature.ID,
                                        (pNote, feature) => new {ProcessingNoteId = pNote.ID, FeatureId = feature.ID})
                                    .Where(it => bundleFeatureIds.Contains(it.FeatureId)); // Only select the bundles we are working on
                                // Count runs the join in the database; a single match is enough to
                                // mark the bundle as having a processing note.
                                var numPNotes = processingNotes.Count();
                                var hasPNotes = numPNotes > 0;
                                row.HasProcessingNote = hasPNotes;
                                // ToList runs the newest-state query first, so Convert, which
                                // needs db1, works on loaded rows instead of being part of the
                                // query translation.
                                row.Features = NewestFeatureStates(db1)
                                    .Where(it => it.BUNDLE_ID == bundleIdAsGuid).ToList()
                                    .Select(it => it.Convert(db1, true)).ToList();
                            }
                        }
                        bundleRows.Add(row);
                    }
                    results.Bundles = bundleRows;
                    #endregion
                }
                catch (Exception e)
                {
                    // Any failure here, including one rethrown by executeStoredProcedure, is
                    // logged, and the partly filled result is returned instead of an exception.
                    Logger.LogError("Error while querying the browse features view",
                        e);
                }
                return results;
            }
            #endregion
        }

        /// <summary>
        /// Runs the optional SQL text configured as SQLToExecuteWithConnection on the caller's
        /// already open connection, before the browse queries, so any session settings it makes
        /// apply to them. An empty setting means nothing runs. A closed connection or a failing
        /// statement is logged and rethrown to the caller.
        /// </summary>
        private void executeStoredProcedure(AdoStateMachineStorageContainer db)
        {
            try
            {
                // This exception is thrown inside the try, so this case is also logged by the
                // catch below before it reaches the caller.
                if (db.Database.Connection.State != ConnectionState.Open)
                {
                    throw new Exception("Open connection required to execute custom stored procedure");
                }

                // The configuration is read from the IoC factory on every call.
                var systemDataConnection = Ioc.Factory.GetOrCreate<IInternalFieldServerService>().GetFieldServerConfiguration().SystemDataConnection;
               
                if (!string.IsNullOrEmpty(systemDataConnection.SQLToExecuteWithConnection))
                {
                    var command = db.Database.Connection.CreateCommand();
                    command.CommandText = systemDataConnection.SQLToExecuteWithConnection;
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                Logger.LogError($"Error executing custom stored procedure.", e);
                throw;
            }
        }

        /// <summary>
        /// Works like QueryBundlesWithPermission but pages single browse-view rows instead of
        /// bundles. There is no newest-bundle join, so every permitted row counts. Each row becomes
        /// a FeatureState with layer details from the map viewer configuration, and any extra
        /// columns go into CustomValues.
        /// </summary>
        public FeatureResultSet QueryFeatureStatesWithPermission(
            IEnumerable<SingleValueFilter> filterValues, IEnumerable<RangeValueFilter> rangeFilters,
            IEnumerable<SingleValueFilter> excludeFilters, MultiValueFilter multiColumnFilter, string basicSearch,
            string permissionOwner, string[] permissionTeams, bool permissionAllTeams, bool permissionNonTeams,
            string[] permissionGlobalStates, IDictionary<string, string[]> permissionWorkflowStates,
            string orderByColumnAndDirection, int page, int pageSize
        )
        {
            filterValues = filterValues ?? new SingleValueFilter[0];
            rangeFilters = rangeFilters ?? new RangeValueFilter[0];
            excludeFilters = excludeFilters ?? new SingleValueFilter[0];
            multiColumnFilter = multiColumnFilter ?? new MultiValueFilter();

            orderByColumnAndDirection = !string.IsNullOrEmpty(orderByColumnAndDirection)
                ? orderByColumnAndDirection
                : "TIMESTAMP";
            permissionTeams = permissionTeams ?? new string[0];
            permissionGlobalStates = permissionGlobalStates ?? new string[0];
            permissionWorkflowStates = permissionWorkflowStates ?? new Dictionary<string, string[]>();

            if (permissionOwner == null)
            {
                throw new ArgumentNullException($"{nameof(permissionOwner)} cannot be null");
            }

            // Unlike the bundle version, this returns the select clause with its {0} slot still
            // open, so it can become a COUNT for Total.
            Func<SQLQueryContainer> baseQueryContainer = () =>
                {
                    var basePermissionQuery = getBrowseViewSQLusingPermissionFilters(
                        permissionOwner, permissionTeams, permissionAllTeams, permissionNonTeams, permissionGlobalStates,
                        permissionWorkflowStates);
                    return basePermissionQuery;
                };

            // The permission WHERE is joined to the user filters with AND only when
            // BuildWhereClause returns a non-empty clause; parameters are merged with Union.
            Func<SQLQueryContainer> basePermissionWithFilterQueryContainer = () =>
                {
                    SQLQueryContainer basePermissionQuery = getBrowseViewSQLusingPermissionFilters(permissionOwner,
                        permissionTeams, permissionAllTeams, permissionNonTeams, permissionGlobalStates,
                        permissionWorkflowStates);

                    SQLQueryContainer filterWhereClause = BuildWhereClause(filterValues, rangeFilters, multiColumnFilter,
                        excludeFilters, basicSearch);

                    var queryContainer = new SQLQueryContainer
                    {
                        SelectClause = basePermissionQuery.SelectClause,
                        WhereClause = basePermissionQuery.WhereClause+ (string.IsNullOrEmpty(filterWhereClause.WhereClause) ? "" : $" AND {filterWhereClause.WhereClause}"),
                        Params = basePermissionQuery.Params.Union(filterWhereClause.Params).ToList()
                    };

                    return queryContainer;
                };

            #region Build query strings

            using (var db = GetDatabase())
            {
                string orderByClause = "";
                if (!string.IsNullOrEmpty(orderByColumnAndDirection))
                {
                    //SQL Injection safety measure
                    string orderByColumn = orderByColumnAndDirection.Split(',', '\'', ';')[0]
                        .ReplaceAny("':;,./\\!@#$%^&*()[]{}|<>-=+`~", ' ');
                    orderByClause = " ORDER BY " + orderByColumn;
                }


                int begin = ((page - 1) * pageSize) + 1;
                int end = (page * pageSize);

                string rowFilterBegin = "ROW_NUM >= " + begin;
                string rowFilterEnd = "ROW_NUM <= " + end;

                string filteredBundlesSQL = "";
                #region SQLSection

                // filteredResults and filteredTotal come from separate calls, so each keeps its
                // own {0} slot for its own format.
                SQLQueryContainer filteredResults = basePermissionWithFilterQueryContainer();
                SQLQueryContainer total = baseQueryContainer();
                total.SelectClause = string.Format(total.SelectClause, "COUNT(*) as TOTAL");
                SQLQueryContainer filteredTotal = basePermissionWithFilterQueryContainer();
                filteredTotal.SelectClause = string.Format(filteredTotal.SelectClause, "COUNT(*) as FILTERED_TOTAL");

                switch (_dbType)
                {
                    case DatabaseType.Oracle:
                    case DatabaseType.EsriSQLServer:
                    case DatabaseType.Postgresql:
                        // The column list names the schema-prefixed CP_BROWSE_VIEW, so it depends
                        // on the base select reading that view without an alias.
                        filteredResults.SelectClause = string.Format(filteredResults.SelectClause, "ROW_NUMBER() OVER(" + orderByClause + ") as ROW_NUM, " + SchemaPrefix + "CP_BROWSE_VIEW.*");
                        filteredBundlesSQL = "WITH MyFeatureStates AS (";
                        filteredBundlesSQL += filteredResults.SelectAndWhereClause;
                        filteredBundlesSQL += ") SELECT * FROM MyFeatureStates WHERE ";
                        filteredBundlesSQL += rowFilterBegin;
                        filteredBundlesSQL += " AND ";
                        filteredBundlesSQL += rowFilterEnd;
                        break;
                }
                #endregion

                var results = new FeatureResultSet {Begin = begin, PageSize = pageSize, Features = new List<FeatureState>()};
                var featureStateRows = new List<FeatureState>();
                try
                {
                    #region Querying

                    db.Database.Connection.Open();

                    executeStoredProcedure(db);

                    var filteredTotalCommand = CreateMidaLiaDbCommand(db.Database.Connection.CreateCommand(), true);
                    filteredTotalCommand.CommandText = filteredTotal.SelectAndWhereClause;
                    filteredTotalCommand.Parameters.AddRange(filteredTotal.Params.ToArray());
                    var filteredTotalCount = filteredTotalCommand.ExecuteScalar();
                    results.FilteredTotal =  Convert.ToInt32(filteredTotalCount);

                    var totalCommand = CreateMidaLiaDbCommand(db.Database.Connection.CreateCommand(), true);
                    totalCommand.CommandText = total.SelectAndWhereClause;
                    totalCommand.Parameters.AddRange(total.Params.ToArray());
                    var totalCount = totalCommand.ExecuteScalar();
                    results.Total = Convert.ToInt32(totalCount);

                    var filteredResultsCommand = CreateMidaLiaDbCommand(db.Database.Connection.CreateCommand(), true);
                    filteredResultsCommand.CommandText = filteredBundlesSQL;
                    filteredResultsCommand.Parameters.AddRange(filteredResults.Params.ToArray());
                    var featureStates = filteredResultsCommand.ExecuteReader();

                    // Layers are looked up by StaticKey, which each row refers to through
                    // TRACKED_FEATURE_NAME.
                    var mapViwerCOnfig = Ioc.Factory.GetOrCreate<IInternalFieldServerService>().GetMapViewerConfiguration();

                    // Map layers may share a StaticKey; the first of them is used.
                    var featureServiceDictionary = mapViwerCOnfig.FeatureServices.DistinctBy(fs => fs.StaticKey).ToDictionary(fs => fs.StaticKey, fs => fs);
                    // GetSchemaTable returns one row per result column with the column name first,
                    // so this list holds every column name in the page result, ROW_NUM included.
                    var bvColumns = featureStates.GetSchemaTable().Rows.Cast<DataRow>().Select(dr => dr.ItemArray[0].ToString()).ToList();

                    while (featureStates.Read())
                    {
                        var trackedFeatureName = (string)featureStates["TRACKED_FEATURE_NAME"];
                        // A name with no matching layer gets a placeholder service with an empty
                        // Id, so the row is still returned. For example, "Poles" gives LayerName
                        // "Missing(Poles)" and GeometryType "Unknown".
                        var fs = featureServiceDictionary.ContainsKey(trackedFeatureName) ? featureServiceDictionary[trackedFeatureName] : new FeatureService { Id = Guid.Empty, LayerName = "Missing(" + trackedFeatureName + ")", StaticKey = trackedFeatureName, GeometryType = "Unknown" };

                        var row = new FeatureState();
                        // FEATURESTATE_ID and PROJECTID use .Value, so a value convertToGuid
                        // cannot convert throws and ends the loop through the catch below.
                        // BundleId and State.Id stay nullable.
                        row.Id = convertToGuid(featureStates["FEATURESTATE_ID"]).Value;
                        row.FeatureServiceIdentifier = fs.StaticKey;
                        row.OID = (string) featureStates["PK_ID"];
                        row.State = new State {Id = convertToGuid(featureStates["STATE_ID"]), Name = (string) featureStates["STATE_NAME"]};
                        row.Timestamp = (DateTime) featureStates["TIMESTAMP"];
                        row.Metadata = (string) featureStates["METADATA"];
                        row.User = (string) featureStates["USER_NAME"];
                        row.ProjectId = convertToGuid(featureStates["PROJECTID"]).Value;
                        row.Owner = (string) featureStates["OWNER"];
                        row.MergeDate = (featureStates["MERGE_DATE"] == DBNull.Value
                            ? DateTime.MinValue
                            : (DateTime) featureStates["MERGE_DATE"]);
                        row.FeatureServiceDisplayName = fs.LayerName;
                        row.GeometryType = fs.GeometryType;
                        row.BundleId = convertToGuid(featureStates["BUNDLE_ID"]);
                        row.BundleType = (featureStates["BUNDLE_NAME"] == DBNull.Value)
                            ? null
                            : (string) featureStates["BUNDLE_NAME"];
                        row.SerializedTeamInfo = (featureStates["TEAM_NAMES"] == DBNull.Value)
                            ? null
                            : (string) featureStates["TEAM_NAMES"];

                        // Every column not in _staticColumns is copied by name into CustomValues,
                        // with DBNull turned into null; this is how extra browse-view columns
                        // reach callers.
                        row.CustomValues = bvColumns.Where(c =>
                            !_staticColumns.Contains(c)).ToDictionary(column => column,
                            column => featureStates[column] is DBNull ? null : featureStates[column]);

                        featureStateRows.Add(row);
                    }
                    results.Features = featureStateRows;
                    // The connection is closed only after every row has been read, since the
                    // reader depends on the open connection.
                    db.Database.Connection.Close();
                    #endregion
                }
                catch (Exception e)
                {
                    // As in the bundle query, errors are logged and the partly filled result is
                    // returned, so callers see no exception.
                    Logger.LogError("Error while querying the browse features view",
                        e);
                }

                return results;
            }
            #endregion
        }

        /// <summary>
        /// Writes one comparison as "(column oper parameter)" and adjusts both sides for Oracle
        /// type mismatches and for matching that ignores case. compareParam.Value must not be null,
        /// because its runtime type is compared with fieldType.
        /// </summary>
        public string BuildCompareClause(string column, Type fieldType, string oper, DbParameter compareParam, bool ignoreCase = false)
        {
            var columnClause = column;
            var paramName = compareParam.ParameterName;

            var isOracle = _dbType == DatabaseType.Oracle;
            var isGuid = fieldType == typeof(Guid);
            var isDateTime = fieldType == typeof(DateTime);
            var paramTypesMatch = fieldType == compareParam.Value.GetType();

            //oracle doesn't allow comparing guids to strings (aka in equals) because guid is a different type.
            //this is our workaround
            var oracleGuidConvert = isOracle && !paramTypesMatch && (isGuid || isDateTime);
            // For example, on Oracle a Guid field compared with a string value gives "cast(ID as
            // varchar)"; if the value is already a Guid, the column is left as it is.
            if (oracleGuidConvert)
            {
                columnClause = $"cast({column} as varchar)";
            }

            if (ignoreCase)
            {
                //Oracle automatically ignores case in query params, so only apply a upper filter for oracle if
                //we performing guid processing
                if (!isOracle || oracleGuidConvert || (!isGuid && !isDateTime))
                {
                    columnClause = $"UPPER({columnClause})";
                    paramName = $"UPPER({paramName})";
                }
            }

            return $"({columnClause} {oper} {paramName})";
            
        }
    }
}
