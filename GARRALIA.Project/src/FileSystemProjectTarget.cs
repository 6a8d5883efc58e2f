/*
 * Sets up a project target in a local folder and fills in the operations declared by
 * ProjectTargetBase. The constructor creates the root folder if needed and checks that it can be
 * written to. Projects and image sets are copied into fixed subfolders under that root by the
 * directory copier from FileSystem. Each copy is tagged with its own GUID, so progress and
 * cancellation reach only that copy, and the method waits until the copy ends. Projects are listed
 * by reading project.xml from each project subfolder.
 */
using System;
using System.Collections.Generic;
using System.IO;

using GARRALIA.Util;
using GARRALIA.Util.Async;

namespace GARRALIA.Project
{
    public class FileSystemProjectTarget : ProjectTargetBase
    {
        /// <summary>
        /// Root folder given to the constructor. Every other path this class uses is built below
        /// it.
        /// </summary>
        private readonly string _path;

        public FileSystemProjectTarget(string path)
        {
            this._path = path;

            // make sure we can access projectsPath
            try
            {
                // Creates the root folder first, so that the write probe below has a folder to
                // write into.
                if (!Directory.Exists(this._path))
                {
                    Directory.CreateDirectory(this._path);
                }

                // make sure we can write
                var filename = Path.Combine(this._path, Guid.NewGuid().ToString());
                File.WriteAllText(filename, "test");
                File.Delete(filename);
            }
            catch (Exception ex)
            {
                // Wraps any failure from creating the folder, writing or deleting, together with
                // the root path, and keeps the cause as the inner exception.
                throw new Exception("Could not create file system project target.  Could not create or access directory: " + this._path, ex);
            }
        }

        public string ProjectsPath
        {
            // Combined with the root, for example C:\Data gives C:\Data\GARRALIAData\Projects\.
            // The separators are backslashes, and this path and ImageSetsPath end with one while
            // ImageSetsRegistrationPath does not.
            get { return Path.Combine(this._path, @"GARRALIAData\Projects\"); }
        }

        public string ImageSetsPath
        {
            get { return Path.Combine(this._path, @"GARRALIAData\Imagery\"); }
        }

        public string ImageSetsRegistrationPath
        {
            get { return Path.Combine(this._path, @"GARRALIAData\Mapsets"); }
        }

        #region Async Method Wrappers Implementation

        protected override ProjectModel CopyProjectToCacheImp(AsyncMethodWrapperHandle<ProjectModel, ProjectModel> h, ProjectModel project)
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }

        protected override VoidType CopyProjectFromCacheImp(AsyncMethodWrapperHandle<VoidType, ProjectModel> h, ProjectModel project)
        {
            var pc = new ProjectController(project);
            // Chooses the source folder from the project state: post-processed if retrieved and
            // post-processed, retrieved if only retrieved, and the export folder otherwise.
            var projDir = pc.GetDirectory(project.IsRetrieved ? (project.IsPostProcessed ? GeoDbProjectDirectory.PostProcess : GeoDbProjectDirectory.Retrieve) : GeoDbProjectDirectory.Export);

            // do all project copies in _projectsPath

            var destProjDir = Path.Combine(this.ProjectsPath, project.CPName);
            // Stops rather than merge into an existing folder. The check runs before any copying
            // begins.
            if (Directory.Exists(destProjDir))
            {
                throw new FieldAccessException("A project / directory by this name already exists.  Please delete " + destProjDir);
            }

            var copyInstanceID = Guid.NewGuid();
            var asyncCopier = FileSystem.CreateCopyDirectoryAsync();

            // Forwards only progress events whose UserState is this call's GUID, relaying their
            // message and percentage to the caller's handle.
            asyncCopier.ProgressChanged += (e) =>
                {
                    if (e.UserState.Equals(copyInstanceID))
                    {
                        h.FireUpdate(e.Message, e.ProgressPercentage);
                    }
                };

            // When the caller cancels through the handle, the cancel is passed to the copier for
            // this copy's GUID only.
            h.Cancelled += () =>
            {
                asyncCopier.Cancel(copyInstanceID);
            };

            // The argument array is in the order source, then destination. EndInvokeAsync blocks
            // this worker until the copy has finished.
            asyncCopier.InvokeAsync(new[] { projDir, destProjDir }, copyInstanceID);
            asyncCopier.EndInvokeAsync(copyInstanceID);

            return VoidType.Value;
        }

        protected override VoidType RemoveProjectImp(AsyncMethodWrapperHandle<VoidType, ProjectModel> h, ProjectModel project)
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }

        protected override ImageSet GetImageSetImp(AsyncMethodWrapperHandle<ImageSet, string> h, string imageSet)
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }

        protected override VoidType PutImageSetImp(AsyncMethodWrapperHandle<VoidType, ImageSet> h, ImageSet imageSet)
        {
            // The target folder is ImageSetsPath plus the image set's name. An existing folder is
            // refused before anything is copied.
            var destImageDir = Path.Combine(this.ImageSetsPath, imageSet.Name);

            if (Directory.Exists(destImageDir))
            {
                throw new ArgumentException("An imageset / directory by this name already exists. Please delete " + destImageDir);
            }

            var copyInstanceID = Guid.NewGuid();
            var asyncCopier = FileSystem.CreateCopyDirectoryAsync();

            asyncCopier.ProgressChanged += (e) =>
            {
                if (e.UserState.Equals(copyInstanceID))
                {
                    h.FireUpdate(e.Message, e.ProgressPercentage);
                }
            };

            h.Cancelled += () =>
            {
                asyncCopier.Cancel(copyInstanceID);
            };

            // Copies from the image set's own Path into the imagery folder, and returns only after
            // the copy has finished.
            asyncCopier.InvokeAsync(new[] { imageSet.Path, destImageDir }, copyInstanceID);
            asyncCopier.EndInvokeAsync(copyInstanceID);

            // write out our registration file
            if (!Directory.Exists(this.ImageSetsRegistrationPath))
            {
                Directory.CreateDirectory(this.ImageSetsRegistrationPath);
            }

            // Writes a registration file named after the image set, for example Area1.txt,
            // containing the relative path GARRALIAData\Imagery\Area1\master.set. This happens
            // only after the copy has returned.
            File.WriteAllText(Path.Combine(this.ImageSetsRegistrationPath, imageSet.Name) + ".txt", Path.Combine(Path.Combine(@"GARRALIAData\Imagery", imageSet.Name), @"master.set"));
            return VoidType.Value;
        }

        protected override VoidType RemoveImageSetImp(AsyncMethodWrapperHandle<VoidType, string> h, string imageSet)
        {
            throw new NotSupportedException("The method or operation is not implemented.");
        }
        #endregion

        /// <summary>
        /// Builds a new list on every read. No results are cached between calls.
        /// </summary>
        public override IEnumerable<ProjectModel> Projects
        {
            get
            {
                var projects = new List<ProjectModel>();
                // Only subfolders that contain project.xml are loaded. If ProjectsPath does not
                // exist yet, the list is empty.
                if (!Directory.Exists(this.ProjectsPath))
                {
                    return projects;
                }
                foreach (var dir in Directory.GetDirectories(this.ProjectsPath))
                {
                    if (File.Exists(Path.Combine(dir, "project.xml")))
                    {
                        // Each project.xml is opened and then closed again by the using block
                        // before the next folder is read. If FromXml throws, the exception leaves
                        // this getter and no list is returned.
                        using (var reader = File.Open(Path.Combine(dir, "project.xml"), FileMode.Open))
                        {
                            projects.Add(ProjectModel.FromXml(reader));
                        }
                    }
                }

                return projects;
            }
        }

        public override List<string> ImageSets
        {                   
             // Returns a new empty list on every read. So ContainsImageSet, which this class does
             // not override, returns false for every name.
             get { return new List<string>(); }
        }
    }
}
