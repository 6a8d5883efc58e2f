/*
 * Keeps a table of each feature's latest state (CP_TEMP_CURRENT_FEATURE) and reads from it.
 * Feature ids that need a refresh are queued with a timestamp, either in memory or in
 * CP_TEMP_FEATURE_TO_SYNC. SynchronizeCurrentFeatures writes the in-memory entries to the
 * database, then replaces the stored rows for queued features with fresh rows from
 * CP_CURRENT_FEATURES. RebuildLatestFeatureStates empties both tables, queues every feature and
 * restarts the sync timer. The two query methods read through NewestFeatureStates and map each row
 * with ToFeatureState.
 */
using GARRALIA.Ioc;
using GARRALIA.Util;
using GARRALIA.FieldServer;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Linq;
using System.Threading;

namespace GARRALIA.FieldServer.StateMachine
{
    public partial class AdoStateMachineStorage : IStateMachineStorage, IDisposable
    {
        /// <summary>
        /// Returns the newest state of each feature that matches every filter given. A null
        /// argument leaves its condition out. When all arguments are null, the unfiltered
        /// NewestFeatureStates query is used instead.
        /// </summary>
        public IEnumerable<FeatureState> QueryFeatureStates(string featureServiceIdentifier, string username, Guid? stateId, string oid, DateTime? fromTime, DateTime? toTime, string owner, string team)
        {

            // Rows are copied into an array while the context is open, so the caller never runs a
            // query against a disposed context.
            FeatureState[] featureStates;
            using (var db = GetDatabase())
            {

                var stringStateId = stateId;
                // Decides later whether the filtered query or the plain query is run.
                bool noFilterParameters = featureServiceIdentifier == null && username == null && stateId == null && oid == null && fromTime == null && toTime == null && owner == null && team == null;

                // this is a quick work around because Oracle doesn't play nicely with the in-function
                var lookForStates = NewestFeatureStates(db).Where(it =>
                    (featureServiceIdentifier == null || it.FEATURE.FEATURESPEC.NAME == featureServiceIdentifier) &&
                    (username == null || it.USER_NAME == username) &&
                    (stateId == null || it.STATE_ID == stringStateId) &&
                    (oid == null || it.FEATURE.PK_ID== oid) &&
                    (fromTime == null || it.TIMESTAMP > fromTime) &&
                    (toTime == null || it.TIMESTAMP < toTime) &&
                    (owner == null || it.OWNER == owner) &&
                    (team == null || it.TEAM_NAMES.Contains(team)));

                // AsEnumerable makes the database return the rows first, so ToFeatureState runs in
                // memory on the fetched rows and is not translated to SQL.
                featureStates = (noFilterParameters ? NewestFeatureStates(db) : lookForStates).AsEnumerable().Select(ToFeatureState).ToArray();
               
            }

            return featureStates;
        }

        /// <summary>
        /// Returns the newest states for the given feature ids within one feature spec name. The
        /// spec name is matched exactly and is never treated as optional.
        /// </summary>
        public IEnumerable<FeatureState> GetFeatureStates(string featureServiceIdentifier, string[] oids)
        {
            FeatureState[] featureStates;
            using (var db = GetDatabase())
            {
               
               // The first ToArray runs the query, with oids.Contains acting as a membership test
               // on PK_ID. The second ToArray keeps the mapped results after the context is
               // disposed.
               featureStates = NewestFeatureStates(db)
                    .Where(it =>
                        it.FEATURE.FEATURESPEC.NAME == featureServiceIdentifier &&
                        oids.Contains(it.FEATURE.PK_ID))
                    .ToArray()
                    .Select(ToFeatureState)
                    .ToArray();

            }

            return featureStates;
        }

        public void UpdateLatestFeatureState(Guid featureId)
        {
        }

        /// <summary>
        /// Rebuilds the cache from scratch. It clears the cached rows and the sync queue, then
        /// queues every CP_FEATURE id so the next synchronization pass refills the cache.
        /// </summary>
        public void RebuildLatestFeatureStates()
        {
            try
            {
                using (var db = GetDatabase())
                {
                    // Both tables are emptied before re-queueing, so no stale cached rows or old
                    // queue entries are left.
                    db.Database.ExecuteSqlCommand("DELETE FROM "+SchemaPrefix+"CP_TEMP_CURRENT_FEATURE");
                    db.Database.ExecuteSqlCommand("DELETE FROM "+SchemaPrefix+"CP_TEMP_FEATURE_TO_SYNC");

                    var currentTime = DateTime.Now;

                    var currentTimeParam = _factory.CreateParameter();
                    currentTimeParam.ParameterName = toDbParam("currentTime");
                    // Every queued row gets the same TIME_ENTERED, so one sync pass whose cutoff
                    // is at or after this time picks up all of them.
                    currentTimeParam.Value = DateTime.Now;


                    var insertSyncTimeSql = "INSERT INTO "+SchemaPrefix+"CP_TEMP_FEATURE_TO_SYNC (FEATURE_ID, TIME_ENTERED) SELECT ID, " + currentTimeParam.ParameterName + " as NOW FROM "+SchemaPrefix+"CP_FEATURE";
                    db.Database.ExecuteSqlCommand(insertSyncTimeSql, currentTimeParam);
                    // Restarts the timer so a synchronization pass follows and processes the newly
                    // queued features.
                    RestartSyncTimer();
                }
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, so callers still see the failure.
                Logger.LogError("Error in Rebuild Feature Cache", ex);
                throw;
            }
        }

        /// <summary>
        /// Runs under synchronizationLock, so only one synchronization pass runs at a time. Errors
        /// are logged and not passed to the caller.
        /// </summary>
        public void SynchronizeCurrentFeatures()
        {
            // The debug flag is read once and used for the whole pass.
            var debug = Factory.GetOrCreate<IInternalFieldServerService>().GetFieldServerConfiguration().EnableDebugLogging;
            //We should lock here to make sure nothing happens while we're trying to process this table
            lock (synchronizationLock)
            {
                try
                {
                    if (outOfSyncFeatureIds.Count > 0)
                    {
                        using (var db = GetDatabase())
                        {
                            DateTime dummy;
                            // Takes a snapshot first, so ids added while the save runs stay in
                            // memory for a later pass.
                            var featuresToAdd = outOfSyncFeatureIds.ToList();
                            var dbFeaturesToAdd = featuresToAdd.Select(it => new OUT_OF_SYNC_FEATURE { FEATURE_ID = it.Key, TIME_ENTERED = it.Value }).ToList();
                            db.OutOfSyncFeatures.AddRange(dbFeaturesToAdd);
                            db.SaveChanges();

                            // Entries are removed from memory only after SaveChanges succeeds. If
                            // the save fails, they stay queued for the next pass.
                            featuresToAdd.ForEach(id => outOfSyncFeatureIds.TryRemove(id.Key, out dummy));
                        }
                    }

                    using (var db = GetDatabase())
                    {
                        // Repeats until the queue table is empty, running one transaction per
                        // pass.
                        while (db.OutOfSyncFeatures.Count() > 0)
                        {
                            using (var tx = db.Database.BeginTransaction())
                            {
                                if (debug)
                                    GARRALIA.Util.Logger.LogEvent("Beginning sync.");
                                try
                                {
                                    //provide one consistent time everywhere
                                    var currentTime = DateTime.Now;
                                
                                    // Each command gets its own parameter object, even though all
                                    // of them share the same name and time.
                                    var syncTimeParam = createDbParameter("syncTimeParam", currentTime);
                                    var syncTimeParam2 = createDbParameter("syncTimeParam", currentTime);

                                    // The queue cleanup cutoff is five seconds earlier than the
                                    // refresh cutoff. For sync time T, features queued at or
                                    // before T are refreshed, but only entries at or before T−5s
                                    // are deleted. The newer entries are refreshed again on later
                                    // passes until they age past the cutoff.
                                    var oldTimeParam = createDbParameter("syncTimeParam", currentTime.Subtract(TimeSpan.FromSeconds(5)));

                                    var deleteOutOfSyncCurrentFeaturesSql = "";
                                    deleteOutOfSyncCurrentFeaturesSql += "DELETE FROM " + SchemaPrefix + "CP_TEMP_CURRENT_FEATURE WHERE FEATURE_ID in (";
                                    deleteOutOfSyncCurrentFeaturesSql += "SELECT FEATURE_ID FROM " + SchemaPrefix + "CP_TEMP_FEATURE_TO_SYNC WHERE TIME_ENTERED <= " + syncTimeParam.ParameterName;
                                    deleteOutOfSyncCurrentFeaturesSql += ")";

                                    var insertOutOfSyncRowsSql = "";
                                    insertOutOfSyncRowsSql += "INSERT INTO " + SchemaPrefix + "CP_TEMP_CURRENT_FEATURE ";
                                    insertOutOfSyncRowsSql += "(FEATURE_ID, PK_ID, TRACKED_FEATURE_NAME, FEATURESTATE_ID, TIMESTAMP, MERGE_DATE, OWNER, USER_NAME, METADATA, PROJECTID, BUNDLE_ID, STATE_ID, BUNDLE_NAME, STATE_NAME, WORKFLOW_NAME, TEAM_NAMES) ";
                                    insertOutOfSyncRowsSql += "SELECT ";
                                    insertOutOfSyncRowsSql += "c.FEATURE_ID, PK_ID, TRACKED_FEATURE_NAME, ID, TIMESTAMP, MERGE_DATE, OWNER, USER_NAME, METADATA, PROJECTID, BUNDLE_ID, STATE_ID, BUNDLE_NAME, STATE_NAME, WORKFLOW_NAME, TEAM_NAMES ";
                                    // DISTINCT lets a feature that is queued several times produce
                                    // only one fresh row.
                                    insertOutOfSyncRowsSql += "FROM (SELECT DISTINCT(FEATURE_ID) FROM " + SchemaPrefix + "CP_TEMP_FEATURE_TO_SYNC WHERE TIME_ENTERED <= " + syncTimeParam2.ParameterName + ") sync ";
                                    insertOutOfSyncRowsSql += "JOIN " + SchemaPrefix + "CP_CURRENT_FEATURES c ";
                                    insertOutOfSyncRowsSql += "ON c.FEATURE_ID = sync.FEATURE_ID";

                                    var deleteOutOfSyncSql = "DELETE FROM " + SchemaPrefix + "CP_TEMP_FEATURE_TO_SYNC WHERE TIME_ENTERED <= " + oldTimeParam.ParameterName;

                                    // The delete must run before the insert. Otherwise the
                                    // refreshed feature would have its old cached row next to its
                                    // new one.
                                    db.Database.ExecuteSqlCommand(deleteOutOfSyncCurrentFeaturesSql, syncTimeParam);
                                    if (debug)
                                        GARRALIA.Util.Logger.LogEvent("Deleting out of sync features from cp_temp_current_feature");

                                    db.Database.ExecuteSqlCommand(insertOutOfSyncRowsSql, syncTimeParam2);
                                    if (debug)
                                        GARRALIA.Util.Logger.LogEvent("Inserting fresh records from cp_current_features into cp_temp_current_feature");

                                    db.Database.ExecuteSqlCommand(deleteOutOfSyncSql, oldTimeParam);
                                    if (debug)
                                        GARRALIA.Util.Logger.LogEvent("Deleting out of sync feature records before with DATE_ENTERED prior to " + oldTimeParam.Value.ToString());

                                    // The delete, insert and queue cleanup are committed together,
                                    // so readers never see a feature removed but not yet
                                    // reinserted.
                                    tx.Commit();
                                }
                                catch (Exception ex)
                                {
                                    GARRALIA.Util.Logger.LogError(ex);
                                    // Rolls back this pass and rethrows. The outer catch logs the
                                    // error and ends the loop.
                                    tx.Rollback();
                                    throw;
                                }
                            }
                            // Pauses briefly between passes, so entries newer than the cleanup
                            // cutoff can age past it.
                            Thread.Sleep(100);
                        }
                    }
                }
                catch (Exception ex)
                {
                    GARRALIA.Util.Logger.LogError("Error synchronizing features", ex);
                }
            }
        }
    }
}
