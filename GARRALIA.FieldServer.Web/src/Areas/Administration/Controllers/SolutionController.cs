/*
 * Administration pages for server-side solutions: listing, viewing, publishing, uncaching and
 * deleting them through a field server client from ClientFactory, passing the session token on
 * every call. Each action that talks to the server closes its client in a finally block.
 * Publishing first uploads the file under a throwaway GUID name, reads back the server's
 * validation result and deletes that temporary copy. Only if validation succeeded does it publish
 * the same bytes under the requested name. Outcomes reach the user through AlertSuccess and
 * AlertError messages.
 */
namespace GARRALIA.FieldServer.Web.Areas.Administration.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Web.Mvc;
    using GARRALIA.FieldServer.Web.Areas.Administration.Models;
    using GARRALIA.FieldServer.Web.Controllers;
    using GARRALIA.Util;

    /// <summary>
    /// Authorize requires a signed-in user for every action, and each action also demands the
    /// solution_admin permission.
    /// </summary>
    [Authorize]
    public class SolutionController : BaseController
    {
        [FieldServerAuthorize(Permissions = "solution_admin")]
        public ActionResult Index()
        {
            var client = ClientFactory.GetFieldServerClient();
            var names = client.GetAllSolutions(Session.GetMidaLiaToken());
            try
            {
                var solutions = new List<SolutionInformation>();

                // A failure to read one solution's information is logged and skipped, so the list
                // holds only readable solutions; for example, three names with one failing give
                // two rows.
                foreach (var name in names)
                {
                    try
                    {
                        solutions.Add(client.GetSolutionInformation(Session.GetMidaLiaToken(), name));
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError("Error getting solution info for solution: " + name, ex);
                    }
                }

                return View(solutions);
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }

        [FieldServerAuthorize(Permissions = "solution_admin")]
        public ActionResult Publish()
        {
            // The GET form starts empty; the POST overload below handles submission.
            var model = new PublishSolutionModel();

            return View(model);
        }

        [HttpPost]
        [FieldServerAuthorize(Permissions = "solution_admin")]
        public ActionResult Publish(PublishSolutionModel model)
        {
            // The model's SolutionFile string is only checked for presence here; the file content
            // itself comes from Request.Files.
            if (string.IsNullOrEmpty(model.SolutionName) || string.IsNullOrEmpty(model.SolutionFile))
            {
                this.AlertError("Solution Name and Solution File are both required.");
                return View(model);
            }

            var client = ClientFactory.GetFieldServerClient();

            try
            {
                var solutionFile = Request.Files["SolutionFile"];

                // A missing upload re-shows the form without any alert.
                if (solutionFile == null)
                {
                    return View(model);
                }

                // EndsWith is case-sensitive here, so a name ending in ".CSN" is rejected.
                if (!solutionFile.FileName.EndsWith(".csn"))
                {
                    this.AlertError("Please choose a file that has a .csn extension");
                    return View(model);
                }

                // Validate first, by publishing to a random solution name
                var validationName = Guid.NewGuid().ToString();

                // The upload is copied into memory in 4000-byte chunks so the same bytes can be
                // published twice, once under the validation name and once under the real name.
                var solutionStream = new MemoryStream();
                var readBuffer = new byte[4000];
                int readCount;
                Stream readStream = solutionFile.InputStream;
                while ((readCount = readStream.Read(readBuffer, 0, 4000)) > 0)
                {
                    solutionStream.Write(readBuffer, 0, readCount);
                }
                readStream.Close();

                var solutionBytes = solutionStream.ToArray();

                // Publishing under a fresh GUID lets the server validate the file without
                // replacing any existing solution that has the requested name.
                client.PublishSolution(Session.GetMidaLiaToken(), validationName, solutionBytes);

                ValidationResult solutionInformation;

                // If the information cannot be read, the exception text becomes a failed
                // ValidationResult, so the code still reaches cleanup and the error message.
                try
                {
                    solutionInformation = client.GetSolutionInformation(Session.GetMidaLiaToken(), validationName).ValidationResult;
                }
                catch (Exception ex)
                {
                    solutionInformation = new ValidationResult
                    {
                        Successful = false,
                        ValidationText = "<strong>Exception:</strong><br /><br />" + ex.ToString(),
                    };
                }

                // The client is replaced before the delete; the new one is the instance that the
                // outer finally closes.
                ClientFactory.CloseClient(client);
                client = ClientFactory.GetFieldServerClient();

                try
                {
                    // A failed delete does not stop the publish; its text is appended to
                    // ValidationText and only appears if validation also failed.
                    client.DeleteSolution(Session.GetMidaLiaToken(), validationName);
                }
                catch (Exception ex)
                {
                    solutionInformation.ValidationText += ex.ToString();
                }

                // Only a successful validation publishes under model.SolutionName, then redirects
                // to the list with a success alert.
                if (solutionInformation.Successful)
                {
                    client.PublishSolution(Session.GetMidaLiaToken(), model.SolutionName, solutionBytes);
                    this.AlertSuccess("Solution successfully published.");
                    return RedirectToAction("Index", "Solution", new { area = "Administration" });
                }

                this.AlertError("<strong>Solution Invalid :</strong><br /><br />" + solutionInformation.ValidationText);
                return View(model);
            }
            catch (Exception ex)
            {
                // Any other exception, including one from the final publish, re-shows the form
                // with the full exception text.
                this.AlertError("<strong>Exception occured:</strong><br /><br />" + ex.ToString());
                return View(model);
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }

        [FieldServerAuthorize(Permissions = "solution_admin")]
        public ActionResult Details(string id)
        {
            // A blank id sends the user back to the list.
            if (string.IsNullOrWhiteSpace(id))
            {
                return RedirectToAction("Index");
            }

            var client = ClientFactory.GetFieldServerClient();

            try
            {
                var solutionInfo = client.GetSolutionInformation(Session.GetMidaLiaToken(), id);
                return View(solutionInfo);
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }

        [FieldServerAuthorize(Permissions = "solution_admin")]
        public ActionResult Uncache(string solutionName)
        {
            if (string.IsNullOrWhiteSpace(solutionName))
            {
                return RedirectToAction("Index");
            }

            var client = ClientFactory.GetFieldServerClient();

            try
            {
                // The cache is cleared before the information is re-read, and the Details view is
                // reused so the page shows the state after uncaching.
                client.UncacheSolution(Session.GetMidaLiaToken(), solutionName);
                var solutionInfo = client.GetSolutionInformation(Session.GetMidaLiaToken(), solutionName);
                return View("Details", solutionInfo);
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }

        [FieldServerAuthorize(Permissions = "solution_admin")]
        public ActionResult Delete(string id)
        {
            // A blank id throws here instead of redirecting, unlike Details and Uncache.
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new Exception("Unable to locate Solution.");
            }

            var client = ClientFactory.GetFieldServerClient();
            try
            {
                client.DeleteSolution(Session.GetMidaLiaToken(), id);
                this.AlertSuccess("Solution successfully deleted.");
                return RedirectToAction("Index", "Solution", new { area = "Administration" });
            }
            catch (Exception ex)
            {
                this.AlertError(ex.Message);
                // On failure the user goes back to the referring page, using only its path, so any
                // query string is dropped.
                return Redirect(Request.UrlReferrer.AbsolutePath);
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }
    }
}
