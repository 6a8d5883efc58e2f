using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using GARRALIA.Project;
using GARRALIA.FieldServer.Web.Common.Api;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Web.Areas.Rest_v1.Controllers
{
    /// <summary>
    /// Controller which  provides REST (http://en.wikipedia.org/wiki/Representational_state_transfer ) functionality for
    /// accessing FieldServer Features. 
    /// </summary>
    public class FieldServerController : Controller
    {
        // pings the field server to see if it is making successful HTTP requests
        public ActionResult Ping()
        {
            return Json(new PingResponse<bool>(true), JsonRequestBehavior.AllowGet);
        }

        // returns server info properties for the Field Server
        public ActionResult ServerInfo()
        {
            var fieldServerClient = ClientFactory.GetFieldServerClient();
            var psmClient = ClientFactory.GetStateMachineClient();
            var userManagementClient = ClientFactory.GetUserManagementClient();

            try
            {
                var info = fieldServerClient.GetServerInfo();
   
                var psmInfo = psmClient.GetServerInfo();
   
                info.CurrentOperation = psmInfo.CurrentOperation;
                info.ServiceIsInitializing = psmInfo.ServiceIsInitializing;   
                
                // this check is performed because some of the method calls could generate errors that the client should not see
                // due to security concerns. For example, if the client makes a call that has the details of a file on the server, and the 
                // file doesn't exist, it would generate an error. However, we don't want to return error information that would allow
                // them to scan our file directories
                //here if the client is admin return full server info error
                var midaLiaToken = Extensions.GetMidaLiaToken(Session);
                if (userManagementClient.TokenUserHasPermission(midaLiaToken, "administrator"))
                {
                    info.StartupErrors.AddRange(psmInfo.StartupErrors);
                }
               
                return Json(new FieldServerInfo(info), JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
                ClientFactory.CloseClient(psmClient);
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        // returns an array of strings containing the Solution Names that are downloadable with the specified MidaLia Token
        public ActionResult GetDownloadableSolutions(string token)
        {
            var client = ClientFactory.GetFieldServerClient();

            try
            {
                var names = client.GetDownloadableSolutions(token);
                return Json(names, JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }

        // returns an array of strings containing the Solution Names that are uploadable with the specified MidaLia Token
        public ActionResult GetUploadableSolutions(string token)
        {
            var client = ClientFactory.GetFieldServerClient();

            try
            {
                var names = client.GetUploadableSolutions(token);
                return Json(names, JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }

        // returns the SelectionCriteria that can be used to select ProjectModels from the Field Server
        public ActionResult GetRequiredSelectionCriteria(string token, string solutionName)
        {
            var client = ClientFactory.GetFieldServerClient();

            try
            {
                var selectionCriteria = client.GetRequiredSelectionCriteria(token, solutionName);
                return Json(selectionCriteria, JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }       

        public ActionResult PostProcessProject(string token, Guid projectId)
        {       
            var fieldServerClient = ClientFactory.GetFieldServerClient();

            try
            {
                fieldServerClient.PostProcessProject(token, projectId);
                return Json(new EmptyResponse(), JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
            }
        }

        public ActionResult PostProcessProjects(string token, int? minimumAgeHours, int? maximumAgeHours)
        {
            var projectModelParams = typeof(ProjectModel).GetProperties().Select(p => p.Name);
            var queryParams = new System.Collections.Generic.List<StringKeyValuePair>();
            foreach (var key in Request.QueryString.Keys)
                if (projectModelParams.Contains(key))
                    queryParams.Add(new StringKeyValuePair() { Key = (string)key, Value = Request.QueryString[(string)key] });

            var fieldServerClient = ClientFactory.GetFieldServerClient();

            try
            {
                fieldServerClient.PostProcessProjects(
                    token, queryParams,
                    minimumAgeHours ?? 24,
                    maximumAgeHours ?? 720);
                return Json(new EmptyResponse(), JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
            }
        }        

        public ActionResult GetCurrentPostProcessingQueue(string token)
        {      
            var fieldServerClient = ClientFactory.GetFieldServerClient();

            try
            {
                var queue = fieldServerClient.GetCurrentPostProcessingQueue(token);
                return Json(queue, JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
            }
        }

        public ActionResult RemoveProjectFromPostProcessingQueue(string token, Guid projectId)
        {
            var fieldServerClient = ClientFactory.GetFieldServerClient();

            try
            {
                fieldServerClient.RemoveProjectFromPostProcessingQueue(token, projectId);
                return Json(new EmptyResponse(), JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
            }
        }

        public ActionResult ClearPostProcessingQueue(string token)
        {
            var fieldServerClient = ClientFactory.GetFieldServerClient();

            try
            {
                fieldServerClient.ClearPostProcessingQueue(token);
                return Json(new EmptyResponse(), JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
            }
        }

        public ActionResult GetCurrentPostProcessingProject(string token)
        {
            var fieldServerClient = ClientFactory.GetFieldServerClient();

            try
            {
                var projectId = fieldServerClient.GetCurrentPostProcessingProject(token);
                return Json(projectId, JsonRequestBehavior.AllowGet);
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
            }
        }

        public class FieldServerInfo : ServerInfo
        {            
            public bool ServiceResponding { get; set; }

            public FieldServerInfo(ServerInfo info)
            {   
                // copy all info in base digest ServerInfo
                info.CopyPropertiesTo(this);
                ServiceResponding = Classes.ServiceAdmin.ServiceResponding();
            }
        }
    } // class
} // namespace
