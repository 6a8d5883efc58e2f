using GARRALIA.FieldServer.Exceptions;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using GARRALIA.Util;
using System.Threading;

namespace GARRALIA.FieldServer.StateMachine
{
    /// <summary>
    /// This class stores state information to Oracle
    /// for each feature passed to it.
    /// </summary>
    /// <remarks>
    /// Because this originally used old-style ADO.NET types instead of ORM exclusively, it's not as simple as rewriting
    /// all these methods. Many of these data types and database structures have been adjusted naively into C# types, to
    /// minimize the amount of conversions necessary on retrieval, as well as to remove the burden on having to define
    /// the value of static enum fields in the database and in the code.
    /// 
    /// For example,
    /// FEATURE.MD_FEATURE_TYPE is declared a SPEC_ID in the database, but is an enum in the C# type and it is always 
    /// String.
    /// FEATURESPEC.TYPE is declared a SPEC_ID in the database, but is an enum in the C# and it is always 
    ///     VERSIONED = 0, NON_VERSIONED = 1, STATIC_TABLE = 2
    /// </remarks>
    public partial class AdoStateMachineStorage : IStateMachineStorage, IDisposable
    {
        public void MarkOutOfSync(State state = null, Guid? featureId = null, Workflow workflow = null, string staticKey = null, Guid? bundleId = null)
        {
            try
            {
                var timeEntered = DateTime.Now;
                TimeSpan elapsedTime = TimeSpan.Zero;

                // Every path that buffers, flushes or queries out-of-sync records runs under this
                // lock, so the buffer is only read or cleared by one caller at a time and the
                // activity stopwatch is read and restarted as one step.
                lock (_stopwatch)
                {
                    elapsedTime = _stopwatch.Elapsed;
                    // Only a bare feature id with every other filter empty takes the buffered
                    // path; any other combination goes straight to a database query.
                    if (featureId != null && state == null && workflow == null && String.IsNullOrEmpty(staticKey) && bundleId == null)
                    {
                        // High performance caching buffer feature out of sync updates since they are the most common operation on the server.
                        // Cache them in a dictionary that only allows distinct keys. First-in wins, we don't want to update the timestamp.
                        // Only set the timestamp once.
                        if (!outOfSyncFeatureIds.ContainsKey(featureId.Value))
                        {
                            // The first timestamp recorded for a feature is kept; later calls for
                            // the same id before a flush leave the buffer untouched.
                            outOfSyncFeatureIds[featureId.Value] = timeEntered;

                            // Only bulk update if there are enough to update.
                            if (outOfSyncFeatureIds.Count >= maxFeatureIdCacheSize)
                            {
                                // The flush runs only when the buffer has reached
                                // maxFeatureIdCacheSize, and only if the sync worker is idle or
                                // the buffer has grown past the hard limit.
                                bool updateBufferedFeatures = false;

                                // Wait briefly.
                                var everythingWasReady = _signalFresherNotInProgress.WaitOne(TimeSpan.FromSeconds(5));

                                // If the Out Of Sync thread was working, and there are even more features in the buffer than the max limit, then flag the features out of sync now.
                                // This may result in longer operations, but this way we don't continuously fill up the buffer forever if the thread isn't working.
                                // Alternatively make the max buffer size 1 and keep updating them as they come in.
                                // This will have the effect of making the operation as slow as the original "MarkOutOfSync" method.
                                var limitExceeded = (outOfSyncFeatureIds.Count >= maxFeatureIdCacheSize * 1.15);

                                // If the worker stays busy for the whole 5 second wait and the
                                // buffer is still below 115% of its size, nothing is written and
                                // the ids stay buffered for a later call. For example, with a size
                                // of 1000 a forced flush needs 1150 entries.
                                updateBufferedFeatures = everythingWasReady || limitExceeded;
                                if (updateBufferedFeatures)
                                {
                                    // The earlier wait timed out, so the worker is still running.
                                    // This waits with no time limit, holding the lock, until the
                                    // worker sets the not-in-progress signal.
                                    if (!everythingWasReady)
                                    {
                                        // Wait until the thread changes the signal.
                                        _signalFresherNotInProgress.WaitOne();
                                    }
                                    // Do not wait for short time to see if the thread was in operation,
                                    // since we know we will update this one now or update them later,
                                    // its not "extra work".

                                    //Database interaction is not thread-safe, do it in a limited lock scope.
                                    using (var database = GetDatabase())
                                    {
                                        // The whole buffer is written in one batch with the
                                        // first-seen timestamps, then cleared only after
                                        // SaveChanges succeeds. If the save throws, the ids stay
                                        // buffered and the error is only logged.
                                        var existing = this.outOfSyncFeatureIds.Select(it => new OUT_OF_SYNC_FEATURE()
                                        {
                                            FEATURE_ID = it.Key,
                                            TIME_ENTERED = it.Value
                                        }).ToList();

                                        database.OutOfSyncFeatures.AddRange(existing);

                                        database.SaveChanges();

                                        outOfSyncFeatureIds.Clear();
                                    }
                                }
                            }
                        }
                    }
                    // Low performance legacy operations of marking out of sync for queries and other operations.
                    else
                    {
                        // Filtered marking waits with no time limit for the sync worker to finish,
                        // so its inserts never overlap a running synchronization.
                        _signalFresherNotInProgress.WaitOne();
                        // Use this state if it's being used...
                        var stateId = ((state == null) ? ((Guid?)null) : (state.Id));

                        var workflowName = (workflow == null) ? null : workflow.Name;
                        // An empty key is turned into null so that the query below treats it as
                        // "no filter" rather than matching an empty name.
                        staticKey = String.IsNullOrEmpty(staticKey) ? null : staticKey;

                        {
                            using (var database = GetDatabase())
                            {
                                // Each null filter is skipped. With every filter null, every
                                // current feature is marked out of sync.
                                var matchingFeaturesQuery = from f in database.Current_Features
                                                            where
                                                                // FEATURE_STATES match
                                                                (stateId == null || f.STATE_ID == stateId)
                                                                    &&

                                                                    // FEATURE_DETAILS match
                                                                ((featureId == null || f.FEATURE_ID == featureId)
                                                                        &&
                                                                    (workflowName == null || f.WORKFLOW_NAME == workflowName)
                                                                        &&
                                                                    (staticKey == null || f.TRACKED_FEATURE_NAME == staticKey)
                                                                        &&
                                                                    (bundleId == null || f.BUNDLE_ID == bundleId)
                                                                )
                                                            select f;

                                // Only the ids are loaded, and every matching feature gets the
                                // same timestamp, the one taken when this call was entered.
                                var matchingFeatureIds = matchingFeaturesQuery.Select(f => f.FEATURE_ID).ToList();
                                var matchingRecords = matchingFeatureIds.Select(id => new OUT_OF_SYNC_FEATURE()
                                {
                                    FEATURE_ID = id,
                                    TIME_ENTERED = timeEntered
                                }).ToList();

                                database.OutOfSyncFeatures.AddRange(matchingRecords);
                                database.SaveChanges();
                            }
                        }
                    }
                    // The quiet-period clock restarts only when this call arrives less than 5
                    // seconds after the last activity. Once 5 seconds have passed, the clock is
                    // left running so that CheckTimer can still see the gap and trigger a sync.
                    if (elapsedTime <= TimeSpan.FromSeconds(5))
                    {
                        _stopwatch.Restart();
                    }
                }

                // The timer check runs on the thread pool because CheckTimer can loop and sleep
                // until the quiet period ends, and that must not hold up the caller.
                ThreadPool.QueueUserWorkItem(del =>
                {
                    CheckTimer();
                });
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so callers never learn that marking did not
                // happen.
                Logger.LogError("Error flagging features out of sync.", e);
            }
        }

        /// <summary>
        /// Restarts the sync timer. This prevents the update from happening and resets the 5 second counter.
        /// </summary>
        private void RestartSyncTimer()
        {
            // Sync timer guarantees that all operations within last x seconds of inactivity will get a final flush before SM is forwarded.
            lock (_stopwatch)
            {
                _stopwatch.Restart();
            }

            CheckTimer();
        }

        /// <summary>
        /// This method checks a concurrent stopwatch to see if the thread interval
        /// of 5 seconds has expired. If it has, then it signals the freshness thread to flush to the database
        /// Used to buffer these operations instead of constantly writing to the database.
        /// </summary>
        private void CheckTimer()
        {
            // Only one thread polls the timer at a time. Any other caller returns at once because
            // the running poll will signal the worker anyway.
            var didLock = System.Threading.Monitor.TryEnter(checkTimerLock);
            if (didLock == false)
            {
                return;
            }

            // Restart the operation timer so the "out of sync thread" doesn't immediately signal again.
            _lastFresherOperationTimer.Restart();

            // This loop polls every 250 ms and ends only when it signals the worker, so one caller
            // can stay here for a long time.
            while (true)
            {
                TimeSpan elapsedTime;
                TimeSpan elapsedOperationTime;

                // Lock both stopwatches because we're going to read and reset them to make sure we don't skip any time.
                lock (_stopwatch)
                {
                    elapsedTime = _stopwatch.Elapsed;
                    elapsedOperationTime = _lastFresherOperationTimer.Elapsed;

                    // Freshness algorithm: 
                    // if (5 seconds of activity is logged) or (too much time has elapsed between flagging out of sync records)
                    //      - Flag all outstanding "out of sync" records as READY.
                    // Thus the updateAutomated thread manages requests that occur within a 5 second window as
                    // a single batch. This prevents spurious calls and works best in heavy use scenarios.👍
                    //
                    // If the _maxElapsedTimeBetweenFresherOperations hasn't passed since last invocation of the 'fresher' method, 
                    // let it operate. This prevents updates from 'propagating' and never showing up in the db. 
                    // For example if this method runs between every call, without the time check it would never signal the fresher thread 
                    // when there are continuous calls keeping the stopwatch along the lines of every 4.912ish seconds apart.
                    if (elapsedTime > TimeSpan.FromSeconds(5) || elapsedOperationTime > _maxElapsedTimeBetweenFresherOperations)
                    {
                        // The in-progress flag is cleared before the start signal is set. That way
                        // any marking call that waits on it blocks until the worker finishes this
                        // run.
                        _signalFresherNotInProgress.Reset();
                        _signalFresherStart.Set();
                        // Reset, not Restart, stops the clock at zero. It stays stopped until the
                        // next activity restarts it.
                        _stopwatch.Reset();
                        break;
                    }
                }

                // Don't block the lock for too much time but wait a bit between checking again.
                System.Threading.Thread.Sleep(250);
            }

            // This is reached only after the loop breaks. An exception in the loop would leave
            // checkTimerLock held, and every later CheckTimer call would then return without
            // signalling.
            System.Threading.Monitor.Exit(checkTimerLock);
        }

        private void AutomaticSyncWorkerThead()
        {
            Logger.LogEvent("Starting feature sync worker thread.");
            while (!_exitAutomaticSynchronizationThread)
            {
                try
                {
                    // SM will call CheckTimer, which will Set the start signal after 5 seconds of no writes to storage.
                    bool isStartSignaled = _signalFresherStart.WaitOne(5000);
                    if (isStartSignaled)
                    {
                        SynchronizeCurrentFeatures();
                        // Setting this releases marking calls that are blocked waiting for the
                        // sync to finish.
                        _signalFresherNotInProgress.Set();
                    }
                }                
                catch (Exception e)
                {
                    Logger.LogError("Unexpected exception on state machine storage thread. (Synchronize Features)", e);
                    // The signal is set on failure too, otherwise waiting marking calls would
                    // block forever.
                    _signalFresherNotInProgress.Set();
                }
            }
            Logger.LogEvent("Exiting feature sync worker thread.");
        }

        // Feature State methods
        public FeatureState SetFeatureState(
            string featureServiceIdentifier, string oid, State state, string username,
            string stateChangeInfo, Guid projectId, string owner, Guid? bundleId)
        {
            // This is set only after the state row is built. The finally block marks the feature
            // out of sync even when the save or the conversion throws after that point.
            Guid? markThisIdOutOfSyncOnReturn = null;

            try
            {
                using (var database = GetDatabase())
                {
                    // Prepare the return value, but don't initiate the query until it's actually returned.
                    var featureState = new FeatureState
                    {
                        FeatureServiceIdentifier = featureServiceIdentifier
                        ,
                        OID = oid
                        ,
                        User = username
                        ,
                        State = state
                        ,
                        Metadata = stateChangeInfo
                        ,
                        ProjectId = projectId
                        ,
                        Owner = owner
                        ,
                        Timestamp = DateTime.Now
                        ,
                        BundleId = bundleId
                    };

                    // This section converts the FeatureState data to the database storage types.
                    var toStateId = state.Id;

                    // FEATURESTATE.ID, DATE_TIME_STAMP = is darn near guaranteed that we don't need this. We don't store a counter per-feature so the
                    // "count" of featurestates in the table per-feature (or across all features) is of no significance. It doesn't matter because we
                    // order by the timestamp.
                    var matchingStateQuery
                        = from it in database.States
                          where it.ID == toStateId
                          || it.NAME.ToLower() == state.Name.ToLower()
                          select it;

                    // A state is matched by id or by a case-insensitive name. If both exist on
                    // different rows, whichever comes first is used.
                    var matchingState = matchingStateQuery.FirstOrDefault();
                    if (matchingState == null)
                    {
                        throw new UnexpectedException("Could not set the feature to the new state because a state with name" +
                            state.Name + " or id " + state.Id + " could not be found");
                    }

                    var existingFeature = FEATURESTATE.CreateFrom(featureState, database);
                    markThisIdOutOfSyncOnReturn = existingFeature.FEATURE.ID;
                    database.FeatureStates.Add(existingFeature);

                    database.SaveChanges();

                    var converted = existingFeature.Convert(database, true);
                    return converted;
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Error in SetFeatureState", e);
                // Errors are logged and turn into a null return, not an exception.
                return null;
            }
            finally
            {
                // This runs after the database context is disposed, so the buffered path does not
                // nest inside this method's open context.
                if (markThisIdOutOfSyncOnReturn.HasValue && markThisIdOutOfSyncOnReturn.Value != Guid.Empty)
                {
                    MarkOutOfSync(null, markThisIdOutOfSyncOnReturn, null, null, null);
                }
            }
        }

        public FeatureState GetFeatureState(string featureServiceIdentifier, string oid)
        {
            using (var database = GetDatabase())
            {
                // Only the newest state per feature is considered, so at most one row is expected.
                // If there are more, the first one is taken.
                var allFeatureStates = NewestFeatureStates(database);

                var screenedForFeatures = from it
                                          in allFeatureStates
                                          where it.FEATURE.FEATURESPEC.NAME == featureServiceIdentifier
                                            && it.FEATURE.PK_ID == oid
                                          select it;

                // An empty result gives null rather than throwing.
                if (screenedForFeatures.Count() == 0)
                {
                    return null;
                }
                var onlyFeatureStates = screenedForFeatures.ToArray();
                var onlyFeatureState = onlyFeatureStates.Select(it => it.Convert(database, true)).First();
                return onlyFeatureState;
            }
        }

        public IEnumerable<FeatureState> GetHistory(string featureServiceIdentifier, string oid)
        {
            using (var database = GetDatabase())
            {
                var allFeatureStates = database.FeatureStates;

                var filteredForFeatures = from it
                                          in allFeatureStates
                                          where it.FEATURE.FEATURESPEC.NAME == featureServiceIdentifier
                                            && it.FEATURE.PK_ID == oid
                                          select it;

                // The rows are loaded into memory before Convert is called, because Convert needs
                // the context and cannot be turned into SQL. History is returned in database order
                // with no sorting applied here.
                var featureStates = filteredForFeatures.ToArray()
                    .Select(fsp => fsp.Convert(database))
                    .ToArray();
                return featureStates;
            }
        }

        public IEnumerable<ProcessingNote> GetProcessingNotes(string featureServiceIdentifier, string oid)
        {
            using (var database = GetDatabase())
            {
                var databaseNotes = GetAllProcessingNotes(database,
                    featureServiceIdentifier,
                    oid, true);

                // The notes are loaded into an array before the context is disposed, so the caller
                // never enumerates against a closed context.
                var notes = databaseNotes.ToArray();

                return notes;
            }
        }

    }
}
