/*
 * Helpers for workflow transition specs and feature states. The state helpers find, by reflection,
 * every State-typed property of a TransitionSpec subclass and treat it as a target state, then
 * combine these across a workflow's transitions. GetDataObjects groups feature states by feature
 * service and fetches their records, keyed by object id. QueryFeatureStatesAsEnumerable hides
 * paging by requesting page after page lazily as the caller enumerates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System;
using GARRALIA.Util;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using GARRALIA.FieldServer.MapViewer;
using ESRI.ArcGIS.SOAP;

namespace GARRALIA.FieldServer.StateMachine
{
    public static class StateMachineExtensions
    {
        /// <summary>
        /// The from-state is checked first with its own Equals. Then each public property whose
        /// declared type is exactly State is read by reflection and compared by Name, ignoring case
        /// under the current culture.
        /// </summary>
        public static bool UsesState(this TransitionSpec spec, string state)
        {
            if (spec.FromState.Equals(state)) return true;

            List<System.Reflection.PropertyInfo> toProps =
                spec.GetType()
                    .GetProperties()
                    .Where(the => the.PropertyType == typeof(State))
                    .ToList();

            return toProps.Any(
                prop =>
                    {
                        var value = (State)prop.GetValue(spec, null);

                        return value.Name.Equals(state, StringComparison.CurrentCultureIgnoreCase);
                    });

        }

        /// <summary>
        /// Collects the from-state plus every State-typed property value. Distinct here uses
        /// State's default equality, unlike the workflow version below, which passes
        /// State.Comparer.
        /// </summary>
        public static List<State> GetUsedStates(this TransitionSpec spec)
        {
            List<State> states = new List<State>();
            states.Add(spec.FromState);

            List<System.Reflection.PropertyInfo> toProps =
                spec.GetType()
                    .GetProperties()
                    .Where(prop => prop.PropertyType == typeof(State))
                    .ToList();

            foreach (var prop in toProps)
            {
                states.Add(prop.GetValue(spec, null) as State);
            }

            return states.Distinct().ToList();
        }

        public static List<State> GetStatesUsedInWorkflow(this Workflow workflow)
        {
            // A null workflow yields an empty list instead of throwing.
            if (workflow == null) return new List<State>();

            var states = workflow.Transitions
                .SelectMany(t => GetUsedStates(t))
                .Distinct(State.Comparer)
                .ToList();

            return states;
        }

        /// <summary>
        /// Returns a dictionary keyed by feature service identifier, each value mapping object-id
        /// strings to the fetched DataObject. For example, features (A,1), (A,2) and (B,7) give
        /// {A:{1,2}, B:{7}}. ToDictionary runs eagerly, so every query runs inside the try.
        /// </summary>
        public static Dictionary<string, Dictionary<string, DataObject>> GetDataObjects(this IEnumerable<FeatureState> features, MapViewerConfiguration mapConfig, IEnumerable<string> outfields = null, bool returnGeometry = false)
        {
            try
            {
                var test = features.ToList();
                var groups = features.GroupBy(the => the.FeatureServiceIdentifier);

                var results = groups.ToDictionary(
                    the => the.Key,
                    group =>
                    {
                        FeatureService svc = mapConfig.FeatureServices.FirstOrDefault(it => it.StaticKey == group.Key);

                        if (svc == null)
                        {
                            throw new Exception("Map Configuration did not have a feature service with static key : " + group.Key);
                        }
                        // Object ids must parse as integers, and a non-numeric OID throws. A
                        // feature service is queried once per group.
                        int[] oids = group.Select(the => int.Parse(the.OID)).ToArray();
                        var data = svc.Query(null, "", oids, outfields, returnGeometry: returnGeometry);

                        DataObjectTable table = svc.GetTableInfo();

                        string oidName = table.OIDPropName;

                        // The key comes from the property named by the table's OID column. A
                        // record without that property throws, and two records with the same OID
                        // make ToDictionary throw.
                        Dictionary<string, DataObject> dos = data.ToDictionary(
                            dataObject =>
                            {
                                var oidProp = dataObject.Properties.PropertyArray.FirstOrDefault(prop => prop.Key == oidName);

                                if (oidProp == null)
                                {
                                    throw new Exception("Did not find esri objectid property for feature " + group.Key + "object id column name: " + oidName);
                                }

                                var oid = oidProp.Value.ToString();

                                return oid;
                            },
                            dataObject => dataObject);

                        return dos;

                    });

                return results;
            }
            catch (Exception e)
            {
                // Each failure is logged and then rethrown with its original stack trace.
                Logger.LogError("Error in GetDataObjects", e);

                throw;
            }
        }

        /// <summary>
        /// If IStateMachine.QueryFeatureStates is called with a pageChunkSize greater than 1000, the service 
        /// will transparently loop the call at 1000 records per call (this is needed to circumvent certain
        /// arcgis server queryFeature limitations
        /// 
        /// In order to provide a consistent way for the user interfaces to act on the filtered set regardless
        /// of actual paging, the UI can call this extension method instead. 
        /// 
        /// Because of the deferred execution context, the resulting IEnumerable&lt;FeatureState&gt; can represent the
        /// total filtered set (to the max pageChunkSize you requested).  In reality, any number of actual
        /// Queries to arcgis may have been at any IEnumerable location.
        /// </summary>
        public static IEnumerable<FeatureState> QueryFeatureStatesAsEnumerable(this IStateMachineService service, string token, IEnumerable<SingleValueFilter> filterValues, IEnumerable<RangeValueFilter> rangeFilters, IEnumerable<SingleValueFilter> excludeValues, MultiValueFilter multiColumnFilter,
                                            string basicSearch, bool includeArchive, string orderByColumnAndDirection, int pageChunkSize = 500)
        {
            // As an iterator, nothing is queried until enumeration starts, and each later page is
            // fetched only when the caller reads past the previous one. With FilteredTotal 1200
            // and a chunk size of 500, pages 1, 2 and 3 are fetched, and the loop stops after page
            // 3 because 1500 is at least 1200. A total of 0 makes exactly one call.
            for (int pageIndex = 1; ; pageIndex++)
            {
                FeatureResultSet set = service.QueryFeatureStatesWithPermission(
                        token,
                        filterValues,
                        rangeFilters,
                        excludeValues,
                        multiColumnFilter,
                        basicSearch,
                        includeArchive,
                        orderByColumnAndDirection,
                        pageIndex,
                        pageChunkSize);

                foreach (FeatureState state in set.Features)
                {
                    yield return state;
                }

                // Stop once the pages fetched so far cover the filtered total.
                if ((pageIndex * pageChunkSize) >= set.FilteredTotal)
                {
                    break;
                }
            }
        }
    }
}
