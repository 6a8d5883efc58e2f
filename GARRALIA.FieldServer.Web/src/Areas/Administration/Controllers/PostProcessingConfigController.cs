/*
 * Shows and saves the field server's post-processing configuration. The GET Edit fetches the
 * configuration and replaces null lists with empty ones before rendering. The POST Edit strips
 * empty rows, reduces start times to distinct hour and minute values, sends the result back with
 * the session token and redirects to the index page. Each action releases its client through
 * ClientFactory.CloseClient in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using GARRALIA.FieldServer.Web.Controllers;
using GARRALIA.Util;
using System.Linq;

namespace GARRALIA.FieldServer.Web.Areas.Administration.Controllers
{
    [Authorize]
    public class PostProcessingConfigController : BaseController
    {
        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult Index()
        {
            var fsClient = ClientFactory.GetFieldServerClient();
            try
            {
                var ret = fsClient.GetPostProcessingConfiguration(Session.GetMidaLiaToken());
                return View(ret);
            }
            finally
            {
                ClientFactory.CloseClient(fsClient);
            }
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        public ActionResult Edit()
        {
            var fsClient = ClientFactory.GetFieldServerClient();
            try
            {
                var config = fsClient.GetPostProcessingConfiguration(Session.GetMidaLiaToken());

                // Null lists are replaced with empty ones so the view receives a list for each
                // section even when the service returns none.
                if (config.ScheduledPostProcessingProjectSelectionFilter == null)
                {
                    config.ScheduledPostProcessingProjectSelectionFilter = new System.Collections.Generic.List<StringKeyValuePair>();
                }
                if (config.ScheduledPostProcessingStartTimes == null)
                {
                    config.ScheduledPostProcessingStartTimes = new System.Collections.Generic.List<DateTime>();
                }
                if (config.ExcludedBaseStations == null)
                {
                    config.ExcludedBaseStations = new System.Collections.Generic.List<string>();
                }
                return View(config);
            }
            finally
            {
                ClientFactory.CloseClient(fsClient);
            }
        }

        [FieldServerAuthorize(Permissions = "advanced_configuration")]
        [HttpPost]
        public ActionResult Edit(PostProcessingConfiguration config)
        {
            // A filter row is dropped only when both key and value are empty, so a row with just
            // one side filled is kept.
            config.ScheduledPostProcessingProjectSelectionFilter.RemoveAll(f => string.IsNullOrEmpty(f.Key) && string.IsNullOrEmpty(f.Value));

            config.ExcludedBaseStations.RemoveAll(f => string.IsNullOrEmpty(f));

            // Only time matters so reset year month day to 1
            // Use distinct to get rid of duplicate start times
            config.ScheduledPostProcessingStartTimes = config.ScheduledPostProcessingStartTimes.Select(f => new DateTime(1, 1, 1, f.Hour, f.Minute, 0)).Distinct().ToList();
            
            var fsClient = ClientFactory.GetFieldServerClient();
            try
            {
                fsClient.SetPostProcessingConfiguration(Session.GetMidaLiaToken(), config);
            }
            finally
            {
                ClientFactory.CloseClient(fsClient);
            }

            return RedirectToAction("index");
        }

    }
}
