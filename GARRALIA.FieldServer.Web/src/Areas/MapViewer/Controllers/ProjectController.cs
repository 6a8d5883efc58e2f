/*
 * Serves the MapViewer area's project pages through ASP.NET MVC actions. The GET actions return
 * their default view without a model, except Print, which passes a new PrintViewModel. Each POST
 * action redirects to Index and falls back to its own view if an exception is thrown. A private
 * helper flattens a ProjectModel into a ProjectViewModel, copying nested post-processing and merge
 * details only when those objects are present.
 */
using GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Default;
using GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Project;
using GARRALIA.FieldServer.Web.Controllers;
using GARRALIA.Project;
using System;
using System.Web;
using System.Web.Mvc;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Controllers
{
    public class ProjectController : BaseController
    {
        // GET: MapViewer/Project
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Print is the only action here with the FieldServerAuthorize attribute.
        /// </summary>
        [FieldServerAuthorize]
        public ActionResult Print(Guid id)
        {
            // The view gets a newly constructed PrintViewModel with its default values.
            var printRequest = new PrintViewModel();

            return View(printRequest);
        }

        // GET: MapViewer/Project/Create
        public ActionResult Create()
        {
            return View();
        }

        // POST: MapViewer/Project/Create
        [HttpPost]
        public ActionResult Create(FormCollection collection)
        {
            try
            {
                // Redirecting after the POST sends the browser to a GET of Index.
                return RedirectToAction("Index");
            }
            catch
            {
                // Reached only if building the redirect throws; the view is then rendered without
                // a model.
                return View();
            }
        }

        // GET: MapViewer/Project/Edit/5
        public ActionResult Edit(Guid id)
        {
            return View();
        }

        // POST: MapViewer/Project/Edit/5
        [HttpPost]
        public ActionResult Edit(Guid id, FormCollection collection)
        {
            try
            {
                // Same shape as Create: a redirect to Index, with the view as the fallback.
                return RedirectToAction("Index");
            }
            catch
            {
                return View();
            }
        }

        // GET: MapViewer/Project/Delete/5
        public ActionResult Delete(Guid id)
        {
            return View();
        }

        // POST: MapViewer/Project/Delete/5
        [HttpPost]
        public ActionResult Delete(Guid id, FormCollection collection)
        {
            try
            {
                // Same redirect-with-fallback shape as Create and Edit.
                return RedirectToAction("Index");
            }
            catch
            {
                return View();
            }
        }

        private ProjectViewModel BuildProjectViewModel(ProjectModel project)
        {
            var result = new ProjectViewModel();

            result.Comment = project.Comment;
            // The view model's names differ from the source names: DownloadedName comes from
            // DisplayName, and UploadedOn (further down) from RetrievedDateTime.
            result.DownloadedName = project.DisplayName;
            result.DownloadedOn = project.DownloadedDateTime;
            result.ExportedOn = project.ExportedDateTime;
            result.ProjectId = project.ID;
            result.IsPostProcessingComplete = project.IsPostProcessed;
            result.IsPostProcessingEnabled = project.IsPostProcessable;
            result.MergedOn = project.MergedDateTime;
            result.PostProcessedOn = project.PostProcessedDateTime;
            // The status is stored in its string form rather than its original type.
            result.PostProcessingStatus = project.PostProcessingStatus.ToString();
            result.ProjectName = project.Name;
            result.Status = project.ProjectStatus;
            result.UploadedOn = project.RetrievedDateTime;
            result.UserName = project.User;

            // When PostProcessingResult is null, its log, message, count and nested merge fields
            // keep their default values.
            if (project.PostProcessingResult != null)
            {
                result.PostProcessingLog = project.PostProcessingResult.Log;
                result.PostProcessingMessage = project.PostProcessingResult.Message;
                result.NumberOfFeaturesProcessed = project.PostProcessingResult.NumVertexProcessed;

                // This merge result belongs to the post-processing result and fills the
                // PostProcessingMerge* fields, separate from project.MergeResult below.
                if (project.PostProcessingResult.MergeResult != null)
                {
                    result.PostProcessingMergeErrorData = project.PostProcessingResult.MergeResult.ErrorDataXml;
                    result.PostProcessingMergeLog = project.PostProcessingResult.MergeResult.Log;
                    result.PostProcessingMergeMessage = project.PostProcessingResult.MergeResult.Message;
                }
            }

            // The project's own merge result fills the Merge* fields and both record counts; when
            // it is null, these keep their defaults.
            if (project.MergeResult != null)
            {
                result.MergeErrorData = project.MergeResult.ErrorDataXml;
                result.MergeLog = project.MergeResult.Log;
                result.MergeMessage = project.MergeResult.Message;
                result.NumberOfFeaturesMerged = project.MergeResult.NumRecordsMerged;
                result.NumberOfRecords = project.MergeResult.NumRecords;
            }

            return result;
        }
    }
}
