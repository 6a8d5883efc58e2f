using System;
using System.Web;
using System.Web.Mvc;
using GARRALIA.FieldServer.Web.Models;
using GARRALIA.FieldServer.Web.Controllers;
using GARRALIA.Project;

namespace GARRALIA.FieldServer.Web.Controllers
{
    [Authorize]
    public class KpiController : BaseController
    {
        private const string MODEL_SESSION_KEY = "last_kpi_model";

        /// <summary>
        /// Not calling this the ProjectStatusController
        /// Because we will ultimately want
        /// 1) It to show KPI of the currently logged in user at the beginning
        /// 2) Add more filter support on multiple indicators (minDateTime filter form fields
        ///     and ability to filter by a list of users)
        /// </summary>
        /// <returns></returns>
        [FieldServerAuthorizeAttribute(Permissions = "project_cache")]
        public ActionResult Index()
        {
            var model = new KpiViewModel();

            IFieldServerService service = ClientFactory.GetFieldServerClient();
            try
            {
                model.GetReportData(service, Session.GetMidaLiaToken());
                // The last report is kept in session so Print can render the same data without
                // querying again.
                Session[MODEL_SESSION_KEY] = model;
                return View(model);
            }
            catch (Exception ex)
            {
                AlertHelpers.AlertError(this, ex.Message);
                return RedirectToAction("Index", "Home");
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }

        /// <summary>
        /// Unlike the GET action, service errors here are not caught and propagate to the caller.
        /// </summary>
        [FieldServerAuthorizeAttribute(Permissions = "project_cache")]
        [HttpPost]
        public ActionResult Index(KpiViewModel model)
        {
            IFieldServerService service = ClientFactory.GetFieldServerClient();
            try
            {
                model.GetReportData(service, Session.GetMidaLiaToken());
                Session[MODEL_SESSION_KEY] = model;
                return View(model);
            }
            finally
            {
                ClientFactory.CloseClient(service);
            }
        }
        

        [FieldServerAuthorizeAttribute(Permissions = "project_cache")]
        public ActionResult Print()
        {
            // Holds null if no report was built in this session, and the view then gets a null
            // model.
            var model = Session[MODEL_SESSION_KEY];
            ViewBag.IsPrintView = true;
            // Print renders the Index view bare, without the site layout.
            ViewBag.SuppressLayout = true;
            return View("Index", model);
        }
        
		
    }
}
