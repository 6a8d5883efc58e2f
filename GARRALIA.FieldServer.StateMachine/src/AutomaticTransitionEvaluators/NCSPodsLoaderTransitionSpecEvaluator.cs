/*
 * Pushes a bundle of features to a PODS Express Loader REST service as an automatic transition.
 * Evaluate lets only the bundle member with the lowest service identifier and OID act. It waits
 * until every member is in the spec's from-state, then calls the validate endpoint and, when that
 * reports no errors, the load endpoint. Both responses are JSON lists read into the nested
 * SimpleValidationItem and SimpleLoadStatistic classes. A successful load forces every bundle
 * member to the to-state, while validation errors or unsuccessful load counts force them all to
 * the failure state; an exception during either call instead returns the current state with an
 * explanatory message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using Npgsql;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.Util;
using System.Web.Script.Serialization;

namespace GARRALIA.FieldServer.StateMachine.AutomaticTransitionEvaluators
{
    public class NCSPodsLoaderTransitionSpecEvaluator : AutomaticTransitionEvaluator<NCSPodsLoaderTransitionSpec>
    {
        /// <summary>
        /// Evaluates the specified spec.
        /// </summary>
        /// <param name="spec">The specification.</param>
        /// <param name="service">The service.</param>
        public override AutomaticTransitionResult Evaluate(NCSPodsLoaderTransitionSpec spec, FeatureService service, FeatureState currentFeatureState)
        {
            // RRETRIEVE DEPENDENCIES
            var sm = (StateMachine)Ioc.Factory.GetOrCreate<IStateMachineService>();
            var storage = sm.Storage;

            // GET BUNDLE INFO
            var bundle = sm.GetBundledFeatureStates(currentFeatureState).ToList();
            var bundleKvp = sm.GetBundleKeyValuePair(currentFeatureState);

            // only allow the lowest id/oid to trigger the load.
            // so that the push will only fire once in the case of Gdb nodes
            if (currentFeatureState.BundleId == null)
            {
                // A feature with no bundle id returns ChangeState true with no NewState, and no
                // load is tried.
                return new AutomaticTransitionResult() { ChangeState = true, Metadata = "Feature does not have a bundle guid" };
            }

            var bundleId = currentFeatureState.BundleId.Value.ToString().TrimStart('{').TrimEnd('}');

            // Ordering by service identifier and then OID picks one fixed member of the bundle;
            // every other member returns ChangeState false, so only that member calls the
            // endpoints.
            var detail = bundle.OrderBy(the => the.FeatureServiceIdentifier).ThenBy(the => the.OID).FirstOrDefault();
            if (detail == null || currentFeatureState.FeatureServiceIdentifier != detail.FeatureServiceIdentifier || currentFeatureState.OID != detail.OID)
            {
                return new AutomaticTransitionResult() { ChangeState = false };
                // not the right feature. Wait until it comes through for processing
            }

            // The braces trimmed from the bundle id are added back here, so the URL segment
            // carries exactly one pair.
            var wrapperBundleId = "{" + bundleId + "}";
            var validateUrl = spec.PodsLoaderRestUrl.Trim('/') + "/api/expressloader/validate/" + wrapperBundleId;
            var loadUrl = spec.PodsLoaderRestUrl.Trim('/') + "/api/expressloader/load/" + wrapperBundleId;

            Logger.LogEvent("Beginning Pods load: " + bundleId + Environment.NewLine + validateUrl + Environment.NewLine + loadUrl);

            // This readiness check runs after the log line, so a bundle that is still waiting logs
            // a start message each time it is evaluated.
            if (!bundle.All(feature => feature.State.Id == spec.FromState.Id))
            {
                return new AutomaticTransitionResult() { ChangeState = false, Metadata = "Not all features ready for load. Waiting." };
            }

            // HANDLE VALIDATION
            var validationIsSuccessfull = true;
            HttpWebRequest request = null;
            var responseFromServer = string.Empty;
            var validationErrors = string.Empty;
            var validationWarnings = string.Empty;
            try
            {
                request = (HttpWebRequest)WebRequest.Create(validateUrl);
                // UseDefaultCredentials sends the process's default network credentials with the
                // request.
                request.UseDefaultCredentials = true;
                var response = request.GetResponse();
                using (var stream = new StreamReader(response.GetResponseStream()))
                {
                    responseFromServer = stream.ReadToEnd();
                }

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                var validationResult = serializer.Deserialize<List<SimpleValidationItem>>(responseFromServer);

                // Any item typed "error", in any case, fails validation; warnings alone let the
                // load go ahead.
                if (validationResult.Any(result => result.ItemType.Equals("error", StringComparison.CurrentCultureIgnoreCase)))
                {
                    validationIsSuccessfull = false;
                    Logger.LogWarning("PODS validation failed. Check Express Loader event log for more details.");

                    // Each error is serialized back to JSON and ended with CRLF; this Aggregate
                    // has no seed, which works here because at least one error is known to exist.
                    validationErrors = validationResult.Where(result => result.ItemType.Equals("error", StringComparison.CurrentCultureIgnoreCase))
                        .Select(result => serializer.Serialize(result) + "\r\n")
                        .Aggregate((a, b) => a + b);

                    if (validationErrors.Length > 0)
                    {
                        Logger.LogWarning("PODS validation errors:\r\n " + validationErrors);
                    };
                }

                // Warnings use a seeded Aggregate, so an empty set gives an empty string.
                validationWarnings = validationResult.Where(result => result.ItemType.Equals("warning", StringComparison.CurrentCultureIgnoreCase))
                    .Select(result => serializer.Serialize(result) + "\r\n")
                    .Aggregate(string.Empty, (a, b) => a + b);

                if (validationWarnings.Length > 0)
                {
                    Logger.LogWarning("PODS validation warnings:\r\n " + validationWarnings);
                }

            }
            catch (Exception ex)
            {
                validationIsSuccessfull = false;
                Logger.LogError("PODS validation. Unexpected exception at server", ex);
                // An exception during validation returns ChangeState true with the current state,
                // so no bundle member is moved to the failure state.
                return new AutomaticTransitionResult() { ChangeState = true, NewState = currentFeatureState.State, Metadata = "Unexpected problem connecting to Express Loader 'Validate' Service" };
            }

            // HANDLE LOAD
            var loadResult = string.Empty;
            var loadResultIsSuccessful = false;
            if (validationIsSuccessfull)
            {
                try
                {
                    request = (HttpWebRequest)WebRequest.Create(loadUrl);
                    request.UseDefaultCredentials = true;
                    var loadResponse = request.GetResponse();
                    using (var stream = new StreamReader(loadResponse.GetResponseStream()))
                    {
                        loadResult = stream.ReadToEnd();
                    }


                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    var validationResult = serializer.Deserialize<List<SimpleLoadStatistic>>(loadResult);

                    // Counts are summed over all statistic rows; rows (5,0) and (3,0) give 8
                    // succeeded and 0 failed, which counts as success, while rows whose successes
                    // total 0 do not.
                    var succeeded = validationResult.Select(res => res.SuccessCount).Aggregate((a, b) => a + b);
                    var failed = validationResult.Select(res => res.FailureCount).Aggregate((a, b) => a + b);

                    if (succeeded > 0 && failed == 0)
                    {
                        loadResultIsSuccessful = true;
                        Logger.LogEvent("Loaded data to PODS database: Total Records Succeeded: " + succeeded + ". Total Records Failed: " + failed, EventLogEntryType.Information);
                    }
                    else
                    {
                        Logger.LogError("Error loading data to PODS database: Total Records Succeeded: " + succeeded + ". Total Records Failed: " + failed);
                    }
                }
                catch (Exception ex)
                {
                    loadResultIsSuccessful = false;
                    Logger.LogError("PODS Load. Unexpected exception at server", ex);
                    // An exception during the load is handled like one during validation: the
                    // current state is returned and no member is moved.
                    return new AutomaticTransitionResult() { ChangeState = true, NewState = currentFeatureState.State, Metadata = "Unexpected problem connecting to Express Loader 'Load' Service" };
                }
            }

            // SET THE STATE OF ALL MAPPED ATTRIBUTES 
            if (loadResultIsSuccessful)
            {
                // Every bundle member, not only the one that triggered the load, is forced to
                // ToState with a message naming its service identifier, OID and bundle.
                foreach (var feature in bundle)
                {
                    var stateMessage = "Feature: (" + feature.FeatureServiceIdentifier + ", oid: " + feature.OID + ") in bundle (" + bundleId + ")";
                    sm.ForceSetFeatureState(feature.FeatureServiceIdentifier, feature.OID, spec.ToState, stateMessage + " loaded successfully", feature.ProjectId);
                }
                // ChangeState is false because the states were already set directly above.
                return new AutomaticTransitionResult() { ChangeState = false, Metadata = "Bundle: " + bundleId + " was loaded successfully" };
            }

            // This path covers validation errors, where the load was skipped and loadResult is
            // empty, and load counts that did not count as success.
            var failureMsg = "PODS load operation failed. Validation Results: Errors: " + validationErrors + " Warnings: " + validationWarnings + "\n\n Load Result :\r\n" + loadResult;
            foreach (var feaure in bundle)
            {
                sm.ForceSetFeatureState(feaure.FeatureServiceIdentifier, feaure.OID, spec.FailureState, failureMsg, feaure.ProjectId);
            }

            return new AutomaticTransitionResult() { ChangeState = false, Metadata = failureMsg };


        }


        /// <summary>
        /// Holds one validate response item; property names must match the JSON keys for
        /// JavaScriptSerializer to fill them, only ItemType is read directly, and whole items are
        /// serialized into the logged messages.
        /// </summary>
        private class SimpleValidationItem
        {
            public string Source { get; set; }
            public string SourceTable { get; set; }
            public string TargetTable { get; set; }
            public string ColumnName { get; set; }
            public string Message { get; set; }
            public string ItemType { get; set; }
            public long? RouteId { get; set; }
            public double? BeginMeasure { get; set; }
            public double? EndMeasure { get; set; }
        
    }

        /// <summary>
        /// Holds one load response row; only SuccessCount and FailureCount are read.
        /// </summary>
        private class SimpleLoadStatistic
        {
            public string SourceTableName { get; set; }
            public string TargetTableName { get; set; }
            public int SuccessCount { get; set; }
            public int FailureCount { get; set; }
        }
    }
}
