/*
 * Manages the on-disk cache folder of one project: it derives the folder paths from the project's
 * ID, creates and deletes those folders, and finds, copies or deletes the project's .ssf files. It
 * also records merge and post-processing results on the model and writes the model to Project.xml.
 * Every path is rebuilt from Model.ID and ProjectCacheDirectory each time it is read, so the
 * controller keeps no path state of its own. The model's IsRetrieved and IsPostProcessed flags
 * pick which folder holds the current data: Export, Return or PostProcessed. Each successful Save
 * raises the static ProjectControllerSaved event under a lock shared by all controllers.
 */
using System;
using System.IO;
using System.Threading;
using GARRALIA.Util;

namespace GARRALIA.Project
{
    public class ProjectController
    {
        /// <summary>
        /// Static, so one set of handlers hears saves from every controller instance; it is raised
        /// at the end of each Save that writes Project.xml, with a null sender and the saving
        /// controller in the event args.
        /// </summary>
        public static ProjectSavedEventHandler ProjectControllerSaved;
        /// <summary>
        /// Shared by all instances, so two controllers saving at once call the handlers one after
        /// the other.
        /// </summary>
        static object _projectControllerLock = new object();
        #region Properties
        public ProjectModel Model { get; private set; }
        /// <summary>
        /// RootPath is computed from this value on every read, so changing it moves all later file
        /// operations, but the constructor only created the folder for the value it was given.
        /// </summary>
        public string ProjectCacheDirectory { get; set; }
        /// <summary>
        /// Uses the global cache directory from Configuration.
        /// </summary>
        public ProjectController(ProjectModel model)
            : this(model, Configuration.Instance.ProjectCacheDirectory)
        { }
        public ProjectController(ProjectModel model, string projectCacheDirectory)
        {
            Model = model;
            ProjectCacheDirectory = projectCacheDirectory;
            // A failure to create the root folder is only logged; the controller is still built
            // and later file operations may fail instead.
            try
            {
                if (!Directory.Exists(RootPath))
                    Directory.CreateDirectory(RootPath);
            }
            catch (Exception e)
            {
               Logger.LogWarning(@"Project Controller: Couldn't create directory: " + RootPath + Environment.NewLine + e);
            }
            
        }

        /// <summary>
        /// The project cache root path. Use this to manually setup zip containers.
        /// </summary>
        /// <param name="projectID">The project id</param>
        /// <returns>A directory that contains the project</returns>
        public static string ProjectRootPath(Guid projectID)
        {
            // The trailing separator lets callers append subfolder names by plain string
            // concatenation.
            return Path.Combine(Configuration.Instance.ProjectCacheDirectory, projectID.ToString() + Path.DirectorySeparatorChar);
        }
        /// <summary>
        /// The project cache root path. Use this to manually setup zip containers.
        /// </summary>
        /// <param name="projectID">The project id</param>
        /// <param name="cacheDirectory">The cache root path.</param>
        /// <returns></returns>
        public static string ProjectRootPath(Guid projectID, string cacheDirectory)
        {
            // With a cache directory of C:\cache this gives C:\cache\<guid>\, and the trailing
            // separator is what lets the Export, Return and PostProcessed properties append their
            // names by plain concatenation.
            return Path.Combine(cacheDirectory, projectID.ToString() + Path.DirectorySeparatorChar);
        }
        public string RootPath
        {
            // Unlike the one-argument static overload, this uses the instance's
            // ProjectCacheDirectory rather than the global configuration.
            get { return ProjectRootPath(Model.ID, ProjectCacheDirectory); }
        }

        private string GeoDbExportRootPath
        {
            get { return RootPath + "Export" + Path.DirectorySeparatorChar; }
        }

        private string GeoDbRetrievalRootPath
        {
            get { return RootPath + "Return" + Path.DirectorySeparatorChar; }
        }

        private string GeoDbPostProcessRootPath
        {
            get { return RootPath + "PostProcessed" + Path.DirectorySeparatorChar; }
        }

        public string FormsSubDirectory { get { return "$$$Forms" + Path.DirectorySeparatorChar; } }
        public string FontsSubDirectory { get { return "$$$Fonts" + Path.DirectorySeparatorChar; } }
        

        public long DownloadSize
        {
            get
            {
                // A retrieved and post-processed project measures PostProcessed, a retrieved but
                // not post-processed one measures Return, and a project that is not retrieved
                // measures Export.
                string retrieveDir = Model.IsRetrieved ? Model.IsPostProcessed ? GeoDbPostProcessRootPath : GeoDbRetrievalRootPath : GeoDbExportRootPath;

                if (!Directory.Exists(retrieveDir)) return 0;

                // Only the chosen folder's subfolders are measured, so files lying directly inside
                // it add nothing to the total.
                string[] geoDbRetrieveDirectories = Directory.GetDirectories(retrieveDir);
                long bytes = 0;

                foreach (string fromPath in geoDbRetrieveDirectories)
                {
                    bytes += FileSystem.DirectorySize(fromPath, false);
                }
                return bytes;
            }
        }

        public string GetDirectory(GeoDbProjectDirectory directory)
        {
            switch (directory)
            {
                case GeoDbProjectDirectory.Export:
                    return GeoDbExportRootPath;
                case GeoDbProjectDirectory.Retrieve:
                    return GeoDbRetrievalRootPath;
                case GeoDbProjectDirectory.PostProcess:
                    return GeoDbPostProcessRootPath;
            }

            // Any other enum value gives an empty string, not an exception.
            return "";
        }


        private string SSFDirectory { get { return "$$$PPData" + Path.DirectorySeparatorChar; } }
        private string MergeTable { get { return @"$$PPMerge.gdt"; } }
        /// <summary>
        /// The relative path of a .ssf in a .gdb folder structure, possibly with a .g00, .g01, etc. extension.
        /// </summary>
        private string SsfRelativePath { get { return "PPData" + Path.DirectorySeparatorChar + (String.IsNullOrEmpty(Model.CPName) ? Model.Name : Model.CPName); } }
        /// <summary>
        /// The relative path of a .ssf in a .gdb folder structure, possibly with a .g00, .g01, etc. extension.
        /// </summary>
        private string OldSsfRelativePath { get { return "PPData" + Path.DirectorySeparatorChar + "Trimble" + Path.DirectorySeparatorChar + (String.IsNullOrEmpty(Model.CPName) ? Model.Name : Model.CPName); } }
        public string ProjectDefinitionPath { get { return RootPath + "Project.xml"; } }


        #endregion Properties

        #region Methods


        /// <summary>
        /// Creates Export and Return, plus $$$Forms and $$$Fonts inside Export; the PostProcessed
        /// folder is not created here.
        /// </summary>
        public void CreateProjectDirectories()
        {
            if (!Directory.Exists(GeoDbExportRootPath))
                Directory.CreateDirectory(GeoDbExportRootPath);

            if (!Directory.Exists(GeoDbRetrievalRootPath))
                Directory.CreateDirectory(GeoDbRetrievalRootPath);

            if (!Directory.Exists(GeoDbExportRootPath + FormsSubDirectory))
                Directory.CreateDirectory(GeoDbExportRootPath + FormsSubDirectory);

            if (!Directory.Exists(GeoDbExportRootPath + FontsSubDirectory))
                Directory.CreateDirectory(GeoDbExportRootPath + FontsSubDirectory);
        }

        public void CleanUpExportDirectory()
        {
            try
            {
                // Deletes Export and everything under it; failures are logged, not thrown, so
                // callers cannot tell whether the folder is gone.
                if (Directory.Exists(GetDirectory(GeoDbProjectDirectory.Export)))
                    Directory.Delete(GetDirectory(GeoDbProjectDirectory.Export), true);
            }
            catch (Exception e)
            {
                Logger.LogError(@"Could not cleanup projectcache export directory.", e);
            }
        }

        public void PrepareForPostProcessing()
        {
            try
            {
                // Copies the Return folder into PostProcessed; unlike the cleanup methods, a
                // failure here is logged and then rethrown wrapped in a new exception.
                FileSystem.CopyDirectory(GetDirectory(GeoDbProjectDirectory.Retrieve), GetDirectory(GeoDbProjectDirectory.PostProcess));
            }
            catch (Exception e)
            {
                Logger.LogError(@"Could not prepare project for post-processing.", e);
                throw new Exception(@"Cannot prepare project for post-processing.", e);
            }
        }

        public void SetMerged(MergeResult mergeResult)
        {
            // The result is stored even when null; a null result clears the merged flag and sets
            // the time to DateTime.MinValue without saving.
            Model.MergeResult = mergeResult;
            if (mergeResult == null)
            {
                Model.IsMerged = false;
                Model.MergedDateTime = DateTime.MinValue;
            }
            else
            {
                // The flag is sticky: it becomes true when there was nothing to merge (NumRecords
                // 0) or at least one record merged, and otherwise keeps its earlier value, so 10
                // records with 0 merged leave a previous true in place.
                Model.IsMerged |= Model.MergeResult.NumRecords == 0 || Model.MergeResult.NumRecordsMerged > 0;
                Model.MergedDateTime = DateTime.Now;
                // A new merge drops any earlier post-processing result, but IsPostProcessed is
                // left as it was.
                Model.PostProcessingResult = null;
                Save();
                
            }
        }

        public void SetPostProcessed(PostProcessingResult ppResult)
        {
            Model.PostProcessingResult = ppResult;
            if (ppResult == null)
            {
                Model.IsPostProcessed = false;
                Model.PostProcessedDateTime = DateTime.MinValue;
            }
            else
            {
                // Post-processed only if the processing itself succeeded and it also carries a
                // successful merge result.
                Model.IsPostProcessed = ppResult.Success && ppResult.MergeResult != null && ppResult.MergeResult.Success;
                Model.PostProcessedDateTime = DateTime.Now;
                Save();
            }
        }

        public void SetPostProcessMerged(MergeResult mergeResult)
        {
            // With no earlier post-processing result, a successful ManualComplete result with zero
            // vertex counts is made so the merge result has something to attach to.
            if (Model.PostProcessingResult == null)
            {
                Model.PostProcessingResult = new PostProcessingResult(success: true, numVertexNotNeeded: 0, numVertexNotProcessed: 0, 
                    numVertexOutOfTolerance: 0, numVertexProcessed: 0, numVertexDeleted: 0, message: "Manually Post-Processed", 
                    log: "Manually Post-Processed", status: PostProcessingStatus.ManualComplete);
            }

            Model.PostProcessingResult.MergeResult = mergeResult;
            // SetPostProcessed saves when the result is not null, so together with the next line
            // the model is written twice.
            SetPostProcessed(Model.PostProcessingResult);
            Save();
        }

        public void ExportSSF(string exportFileName)
        {
            // Returns silently without copying anything when PPType finds no post-processable
            // data.
            if (!IsPostProcessable) return;
            // this finds the SSF regardless of .SSF, .gXX, PPData\Trimble\ or PPData
            string filepath = GeoDbRetrievalRootPath + SSFDirectory;
            // A missing $$$PPData folder is treated as empty, so the search falls through to the
            // PPData paths below.
            string[] filenames = Directory.Exists(filepath) ? Directory.GetFiles(filepath) : new string[0];
            string extension = ".ssf";
            // An export name ending in .m00 makes the search look for a .m00 file instead of a
            // .ssf; the match is case-sensitive.
            if (exportFileName.EndsWith(".m00"))
                extension = ".m00";
            foreach (string filename in filenames)
            {
                if (filename.EndsWith(extension))
                {
                    // The first matching file in directory order wins and overwrites any existing
                    // export file.
                    File.Copy(filename, exportFileName, true);
                    return;
                }
            }
            // Falls back to PPData\<CPName or Name>.ssf, and otherwise to the older
            // PPData\Trimble\ location without checking that it exists.
            if (File.Exists(GeoDbRetrievalRootPath + SsfRelativePath + ".ssf"))
                File.Copy(GeoDbRetrievalRootPath + SsfRelativePath + ".ssf", exportFileName, true);
            else
                File.Copy(GeoDbRetrievalRootPath + OldSsfRelativePath + ".ssf", exportFileName, true);
        }

        public string GetRetrievedDeviceInfo()
        {
            // The second part is relative, so Path.Combine places it under the Retrieve
            // directory.
            string deviceInfoPath = Path.Combine(GetDirectory(GeoDbProjectDirectory.Retrieve), @"$$/DeviceInfo.json");
            if(File.Exists(deviceInfoPath))
            {
                return File.ReadAllText(deviceInfoPath);
            }
            // An empty string, not null, means no device info was retrieved.
            return "";
        }

        public void Delete()
        {
            try
            {
                // Any failure to delete the folder is ignored, and the model's ID and name below
                // are still cleared.
                if (Directory.Exists(RootPath))
                    Directory.Delete(RootPath, true);
            }
            catch
            {}

            // After this the model's ID is Guid.Empty, so RootPath for this controller now points
            // at the folder for the empty GUID.
            Model.ID = Guid.Empty;
            Model.Name = "";
        }

        public void DeleteSsf()
        {
            // this finds the SSF regardless of .SSF, .gXX, PPData\Trimble\ or PPData
            string filepath = GeoDbRetrievalRootPath + SSFDirectory;
            string[] filenames = Directory.Exists(filepath) ? Directory.GetFiles(filepath) : new string[0];
            foreach (string filename in filenames)
            {
                // Removes every .ssf in $$$PPData; other files, such as the merge table, are kept.
                if (filename.EndsWith(".ssf"))
                {
                    File.Delete(filename);
                }
            }
            if (File.Exists(GeoDbRetrievalRootPath + SsfRelativePath + ".ssf"))
                File.Delete(GeoDbRetrievalRootPath + SsfRelativePath + ".ssf");
            else
                File.Delete(GeoDbRetrievalRootPath + OldSsfRelativePath + ".ssf");
        }


        public Stream GetLockingStream()
        {
            try
            {
                // File.OpenWrite opens or creates the file with no sharing, so while the caller
                // holds the stream a second open fails with an IOException; that exception is not
                // caught here, only UnauthorizedAccessException is. The caller owns the stream and
                // must dispose it to release the lock.
                return File.OpenWrite(Path.Combine(RootPath, @"PostProcessingLock.txt"));
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }


        public void UpdateModelIsPostProcessable()
        {
            // Copies the value computed from the files on disk into the model, so the model's flag
            // is only current as of the last call.
            Model.IsPostProcessable = IsPostProcessable;
        }

        public bool IsPostProcessable
        {
            get
            {
                return PPType != PostProcessingType.None;
            }
        }

        public PostProcessingType PPType
        {
            get
            {
                
                // this finds the SSF regardless of .SSF, .gXX, PPData\Trimble\ or PPData
                string filepath = GeoDbRetrievalRootPath + SSFDirectory;
                // Any .ssf in $$$PPData counts only when the $$PPMerge.gdt table sits in the same
                // folder; the table check does not depend on which .ssf was found.
                if(Directory.Exists(filepath))
                {
                    string[] filenames = Directory.GetFiles(filepath);
                    foreach (string filename in filenames)
                    {
                        if (filename.EndsWith(".ssf"))
                        {
                            string mergeTablePath = filepath + MergeTable;
                            if (File.Exists(mergeTablePath))
                            {
                                return PostProcessingType.TrimblePFO;
                            }
                        }
                    }
                }
                // Otherwise a matching .ssf and .mer pair is needed under either the current
                // PPData path or the older PPData\Trimble\ path; one file without the other gives
                // None.
                if ((File.Exists(GeoDbRetrievalRootPath + SsfRelativePath + ".ssf") && File.Exists(GeoDbRetrievalRootPath + SsfRelativePath + ".mer")) ||
                    (File.Exists(GeoDbRetrievalRootPath + OldSsfRelativePath + ".ssf") && File.Exists(GeoDbRetrievalRootPath + OldSsfRelativePath + ".mer")))
                    return PostProcessingType.TrimblePFO;
                return PostProcessingType.None;
            }
        }

        public void Save()
        {
            Thread.Sleep(1);
            // A lightweight model is never written; the call only logs a warning and raises no
            // saved event.
            if (Model.LightWeight)
            {
                Logger.LogWarning("Tried to save a project in lightweight mode. No changes made to the project.");
                return;
            }
            // Both checks name the same folder, because Project.xml sits directly in RootPath.
            if (!Directory.Exists(Path.GetDirectoryName(ProjectDefinitionPath)))
                Directory.CreateDirectory(Path.GetDirectoryName(ProjectDefinitionPath));
            if (!Directory.Exists(RootPath))
                Directory.CreateDirectory(RootPath);
            // Project.xml is fully replaced by the model's current XML on each save.
            var doc = Model.GetXmlDocument();
            doc.Save(ProjectDefinitionPath);

            // Handlers run only after the file is written, so they can read the saved Project.xml.
            OnProjectControllerSaving(new ProjectControllerSavingEventArgs() { Controller = this });
        }

        protected static void OnProjectControllerSaving(ProjectControllerSavingEventArgs args)
        {
            lock (_projectControllerLock)
            {
                // Handlers are called with a null sender; the saving controller is passed in the
                // args.
                if (ProjectControllerSaved != null)
                    ProjectControllerSaved(null, args);
            }
        }
        #endregion Methods

    }

    public class ProjectControllerSavingEventArgs : System.EventArgs
    {
        public ProjectController Controller { get; set; }
    }
}
