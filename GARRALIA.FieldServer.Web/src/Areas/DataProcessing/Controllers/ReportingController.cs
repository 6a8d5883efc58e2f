/*
 * Serves the data processing metrics page and two jQuery DataTables JSON handlers built from
 * state-machine feature states. CWMMetrics fills the page's layer-name list from the map viewer
 * configuration. AgingDetailAjaxHandler counts features per upper-cased state name, optionally
 * limited to one layer's static key. TimeInProcessAjaxHandler walks each feature's state history
 * inside a date window and builds per-state StateMetric totals, then reports averages in days.
 * Each action opens its service clients first and closes them in finally, and a failure in a
 * handler is logged and answered with null.
 */
namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Controllers
{
    using GARRALIA.FieldServer.Web.Models.Shared;
    using System;
    using System.Linq;
    using System.Web.Mvc;
    using Models;
    using GARRALIA.FieldServer.MapViewer;
    using System.Collections.Generic;
    using GARRALIA.FieldServer.StateMachine;
    using GARRALIA.FieldServer.Web.Controllers;
    using GARRALIA.Util;

    /// <summary>
    /// A controller class that handles the data processing reports
    /// </summary>
    [Authorize]
    public class ReportingController : BaseController
    {
        /// <summary>
        /// Gets the CWM metrics page
        /// </summary>
        /// <returns>The page's view</returns>
        [FieldServerAuthorize]
        public ActionResult CWMMetrics()
        {
            // The model's constructor starts featureServices empty, so the view still gets a list
            // when the lookup below fails.
            CWMMetricsViewModel model = new CWMMetricsViewModel(); 
            IFieldServerService client = ClientFactory.GetFieldServerClient();

            try
            {
                List<FeatureService> features =
                    client.GetMapViewerConfiguration(this.Session.GetMidaLiaToken()).AllFeatureServices;

                // Several feature services can share a layer name; Distinct collapses them and the
                // names are sorted alphabetically for the dropdown.
                model.featureServices = features.Select(m => m.LayerName).Distinct().OrderBy(it => it).ToList();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception in CWM Metrics: " + e.Message);
            }
            finally
            {
                // Runs on success and failure alike, so the client is released even when the
                // configuration call throws.
                ClientFactory.CloseClient(client);
            }

            return View(model);
        }

        /// <summary>
        /// Datatable handler for GetFeatureInState table
        /// </summary>
        [FieldServerAuthorize(Permissions = "CAM_METRICS")]
        public ActionResult AgingDetailAjaxHandler(jQueryDataTableParamModel param)
        {
            IStateMachineService stateMachineService = ClientFactory.GetStateMachineClient();
            IFieldServerService fieldServerClient = ClientFactory.GetFieldServerClient();
            IUserManagementService userManagementService = ClientFactory.GetUserManagementClient();
            string selectedFeatureType = Request.QueryString["SelectedFeatureType"] != null ? Request.QueryString["SelectedFeatureType"] : "";
            string staticKey = null;

            SingleValueFilter featureServiceFilter = null;
            List<SingleValueFilter> svf = new List<SingleValueFilter>();

            try
            {
                if (!string.IsNullOrEmpty(selectedFeatureType))
                {
                    // The layer name chosen on the page is mapped back to its feature service's
                    // static key, which the filter below matches against the TRACKED_FEATURE_NAME
                    // column.
                    staticKey = fieldServerClient.GetMapViewerConfiguration(this.Session.GetMidaLiaToken()).
                        AllFeatureServices.FirstOrDefault(it => it.LayerName == selectedFeatureType).StaticKey;

                    featureServiceFilter = new SingleValueFilter() { ColumnName = "TRACKED_FEATURE_NAME", FilterValue = staticKey };
                    svf.Add(featureServiceFilter);
                }

                string token = this.Session.GetMidaLiaToken();
                // Requests page 1 with a page size of 10000000, so effectively all matching
                // records arrive in one call and paging is done in memory below.
                var records = stateMachineService.QueryFeatureStatesWithPermission(token, svf.ToArray(), null, null, null, null, true, null, 1, 10000000);

                // Names are upper-cased before grouping, so states differing only in letter case
                // share one row; three features in Open and two in OPEN give OPEN with count 5.
                var data = records.Features.GroupBy(it => it.State.Name.ToUpper()).Select(x => new { State = x.Key, FeaturesCount = x.Count() }).ToList();

                var filteredData = data.Skip(param.iDisplayStart).Take(param.iDisplayLength).OrderByDescending(it => it.FeaturesCount);

                List<string[]> result = filteredData.Select(it => new List<string> {
                        it.State,
                        it.FeaturesCount.ToString()
                    }.ToArray()).ToList();

                // These are the DataTables reply fields: sEcho is echoed back, iTotalRecords
                // counts all state groups, and iTotalDisplayRecords counts all state groups too.
                return Json(new
                {
                    sEcho = param.sEcho,
                    iTotalRecords = data.Count(),
                    iTotalDisplayRecords = data.Count(),
                    aaData = result
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                // Any exception is only logged, and execution falls through to the null return
                // after the clients are closed.
                Logger.LogError("Error in aging detail handler: " + e.Message);
            }
            finally
            {
                ClientFactory.CloseClient(stateMachineService);
                ClientFactory.CloseClient(fieldServerClient);
                ClientFactory.CloseClient(userManagementService);
            }

            return null;
        }

        /// <summary>
        /// Datatable handler for the time in process table
        /// </summary>
        /// <param name="param">The datatable paging parameters</param>
        /// <returns>The table rows as json</returns>
        [FieldServerAuthorize(Permissions = "CAM_METRICS")]
        public ActionResult TimeInProcessAjaxHandler(jQueryDataTableParamModel param)
        {
            IStateMachineService stateMachineService = ClientFactory.GetStateMachineClient();
            IFieldServerService fieldServerClient = ClientFactory.GetFieldServerClient();
            IUserManagementService userManagementService = ClientFactory.GetUserManagementClient();

            string selectedFeatureType = Request.QueryString["SelectedFeatureType"] != null ? Request.QueryString["SelectedFeatureType"] : "";
            string fromDate = Request.QueryString["FromDate"] != null ? Request.QueryString["FromDate"] : "";
            string toDate = Request.QueryString["ToDate"] != null ? Request.QueryString["ToDate"] : "";
            string initialLoad = Request.QueryString["IsInitialLoad"] != null ? Request.QueryString["IsInitialLoad"] : "";
            string staticKey = null;

            // Defaults give an open window: every history entry up to the current server time
            // passes unless FromDate or ToDate narrows it.
            DateTime minFilterDate = DateTime.MinValue;
            DateTime maxFilterDate = DateTime.Now;

            SingleValueFilter featureServiceFilter = null;
            List<SingleValueFilter> svf = new List<SingleValueFilter>();

            if (!string.IsNullOrEmpty(selectedFeatureType))
            {
                FeatureService fs = fieldServerClient.GetMapViewerConfiguration(this.Session.GetMidaLiaToken()).
                   AllFeatureServices.FirstOrDefault(it => it.LayerName == selectedFeatureType);

                if (fs == null)
                    staticKey = null;
                else
                {
                    staticKey = fs.StaticKey;
                    featureServiceFilter = new SingleValueFilter() { ColumnName = "TRACKED_FEATURE_NAME", FilterValue = staticKey };
                }
                
                svf.Add(featureServiceFilter);
            }

            try
            {
                if (!string.IsNullOrEmpty(fromDate))
                {
                    // DateTime.Parse uses the server culture, and text that cannot be parsed throws
                    // into the catch block below.
                    minFilterDate = DateTime.Parse(fromDate);
                }

                if (!string.IsNullOrEmpty(toDate))
                {
                    maxFilterDate = DateTime.Parse(toDate);
                }

                string token = this.Session.GetMidaLiaToken();
                IEnumerable<FeatureState> states = new List<FeatureState>();

                // IsInitialLoad equal to the exact text "true" skips the query and yields an empty
                // table; otherwise at most 500 feature states are read.
                if (initialLoad != "true")
                {
                    states = stateMachineService.QueryFeatureStatesAsEnumerable(token, svf.ToArray(), null, null, null, null, true, null, 500);
                }

                var metrics = new Dictionary<string, StateMetric>();

                foreach (var feature in states)
                {
                    // Each feature costs two service calls, one for its feature service and one
                    // for its history, so the 500 cap also bounds this loop.
                    FeatureService service = fieldServerClient.GetFeatureService(token, feature.FeatureServiceIdentifier);

                    // History is clipped to the inclusive date window and sorted oldest first,
                    // which the look-ahead logic below relies on.
                    var history = stateMachineService.GetHistory(token, service.Id, feature.OID).Where(it => it.Timestamp >= minFilterDate && it.Timestamp <= maxFilterDate).OrderBy(m => m.Timestamp);
                    var statesTraversed = history.ToArray();

                    // counter is the index of the current entry, and bundleTime carries time from
                    // consecutive repeats of one state into that state's single counted visit.
                    int counter = -1;
                    TimeSpan bundleTime = TimeSpan.Zero;
                    foreach (var state in statesTraversed)
                    {
                        counter++;
                        bool skipCount = false;
                        StateMetric old = new StateMetric();

                        if (counter < statesTraversed.Length - 1)
                        {
                            // Consecutive entries with the same State.Id form one visit; only the
                            // last entry of such a run is counted.
                            if (statesTraversed[counter + 1].State.Id == state.State.Id)
                            {
                                skipCount = true;
                            }
                        }

                        if (!skipCount)
                        {
                            TimeSpan diff = TimeSpan.Zero;

                            //For last state in the list use max filter date as the last timestamp
                            if (counter == statesTraversed.Length - 1)
                            {
                                // The final entry has no successor, so its duration runs up to
                                // maxFilterDate, which is now unless ToDate was given.
                                diff = maxFilterDate - state.Timestamp;
                            }
                            else if (counter < statesTraversed.Length - 1)
                            {
                                diff = statesTraversed[counter + 1].Timestamp - state.Timestamp;
                            }

                            // Min starts at TimeSpan.MaxValue and Max at TimeSpan.MinValue so the
                            // first duration recorded sets both.
                            if (!metrics.ContainsKey(state.State.Name.ToUpper()))
                                metrics.Add(state.State.Name.ToUpper(), new StateMetric() { Count = 0, Max = TimeSpan.MinValue, Min = TimeSpan.MaxValue, TotalTime = TimeSpan.Zero });

                            // StateMetric is a class, so old refers to the stored instance and the
                            // updates below change the dictionary entry directly.
                            metrics.TryGetValue(state.State.Name.ToUpper(), out old);

                            // Min and Max see only diff, the last segment of a visit, while
                            // TotalTime below also adds the time of earlier repeats.
                            if (diff < old.Min) old.Min = diff;
                            if (diff > old.Max) old.Max = diff;

                            old.Count += 1;

                            // Example: A at day 0, A at day 1, B at day 3, window ending day 5.
                            // Entry 0 is skipped and bundleTime becomes 1 day; entry 1 records
                            // diff 2 days and TotalTime 3 days for A; entry 2 records 2 days for
                            // B.
                            old.TotalTime += diff;
                            old.TotalTime += bundleTime;
                            bundleTime = TimeSpan.Zero;
                        }
                        else
                        {
                            TimeSpan diff = TimeSpan.Zero;

                            // A skipped entry is never the last one, so it always has a successor
                            // here.
                            if (counter < statesTraversed.Length - 1)
                            {
                                diff = statesTraversed[counter + 1].Timestamp - state.Timestamp;
                            }

                            bundleTime += diff;
                        }

                    }
                }

                // Count is at least 1 for every stored metric because entries are incremented
                // right after being added; in the example above A averages 3 days.
                var data = metrics.Select(x => new { STATE = x.Key, MIN = x.Value.Min, MAX = x.Value.Max, AVERAGE = x.Value.TotalTime.TotalDays / x.Value.Count }).OrderByDescending(m => m.AVERAGE).ToList();

                var filteredData = data.Skip(param.iDisplayStart).Take(param.iDisplayLength);

                // Each row is state name, then average, max and min in days with up to four
                // decimals, so 2.5 days shows as 2.5.
                List<string[]> result = filteredData.Select(it => new List<string> {
                        it.STATE,
                        it.AVERAGE.ToString("0.####"),
                        it.MAX.TotalDays.ToString("0.####"),
                        it.MIN.TotalDays.ToString("0.####")
                    }.ToArray()).ToList();

                // Both totals are the number of distinct state names, so DataTables pages over the
                // whole metric list.
                return Json(new
                {
                    sEcho = param.sEcho,
                    iTotalRecords = data.Count(),
                    iTotalDisplayRecords = data.Count(),
                    aaData = result
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                Logger.LogError("Error in aging detail handler: " + e.Message);
            }
            finally
            {
                ClientFactory.CloseClient(stateMachineService);
                ClientFactory.CloseClient(fieldServerClient);
                ClientFactory.CloseClient(userManagementService);
            }

            return null;
        }
    }

    /// <summary>
    /// Running per-state totals for the time-in-process table: number of visits, shortest and
    /// longest counted duration, and summed time across visits.
    /// </summary>
    public class StateMetric
    {
        public int Count { get; set; }
        public TimeSpan Min { get; set; }
        public TimeSpan Max { get; set; }
        public TimeSpan TotalTime { get; set; }
    }
}
