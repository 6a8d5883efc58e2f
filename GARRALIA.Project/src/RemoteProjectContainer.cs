/*
 * Stores projects and image sets inside a .crpc zip file. The zip holds a container.ini whose
 * first line is the format version, project folders under Projects/<id> and image set folders
 * under ImageSets/<name>. The constructor either opens and checks an existing file or creates a
 * new one with the current version. Every list, copy and remove operation reopens the zip by path,
 * accepts only version 1.0 and throws InvalidDataException for any other version. Copying a
 * project in first saves its Project.xml to the cache and strips thumbs.db files, then zips the
 * whole project cache folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GARRALIA.Util;
using GARRALIA.Util.Zip;
using System.IO;
using GARRALIA.Util.Async;

namespace GARRALIA.Project
{
    public class RemoteProjectContainer : ProjectTargetBase
    {
        /// <summary>
        /// Chooses whether the constructor keeps an existing container file or deletes it first.
        /// </summary>
        public enum CrpcAddMode
        {
            /// <summary>
            /// if file exists, it gets overwritten. else a new file is created
            /// </summary>
            Overwrite,
            /// <summary>
            /// if file exists, append to file. else create new file.
            /// </summary>
            Append
        }

        public const string CRPC_EXTENSION = ".crpc";
        protected const string CRPC_INI_PATH = "container.ini";
        /// <summary>
        /// Written into container.ini of new files, and the only major.minor version (1.0) the
        /// operations accept.
        /// </summary>
        protected static readonly System.Version CRPC_VERSION = new Version("1.0.0.0");
        protected const string CRPC_PROJECT_PATH = "Projects/"; // have to use forward slashes for zip lib
        protected const string CRPC_IMAGESET_PATH = "ImageSets/";

        /// <summary>
        /// Each operation opens the zip anew from this path; no open zip is held between calls.
        /// </summary>
        protected string _zipFileName;
        /// <summary>
        /// Read once in the constructor, so later operations check this stored value rather than
        /// the file.
        /// </summary>
        protected System.Version _zipFileVersion;
        /// <summary>
        /// Used both to write and to read container.ini.
        /// </summary>
        protected System.Text.Encoding _stringEncoder = System.Text.Encoding.UTF8;

        /// <summary>
        /// The default mode keeps and validates an existing file.
        /// </summary>
        public RemoteProjectContainer(string crpcPath)
            : this(crpcPath, CrpcAddMode.Append)
        {
        }

        /// <summary>
        /// An existing file without a readable container.ini, or whose first line is not a valid
        /// version, fails with an exception and no object is made.
        /// </summary>
        public RemoteProjectContainer(string crpcPath, CrpcAddMode mode)
        {
            _zipFileName = crpcPath;
            if (File.Exists(_zipFileName) && mode == CrpcAddMode.Overwrite)
                File.Delete(_zipFileName);
            // if the file exists (since we deleted it above if we're overwriting)
            if (File.Exists(_zipFileName))
            {
                // open it up and check it's a valid crpc
                ZipFile zipFile = new ZipFile(_zipFileName);
                // it has to have a certain ini file
                string ini;
                try
                {
                    // Any failure while reading the entry, such as a missing container.ini, is
                    // reported as InvalidDataException.
                    ini = _stringEncoder.GetString(zipFile.GetEntry(CRPC_INI_PATH));
                }
                catch
                {
                    throw new InvalidDataException("Invald CRPC (ini error)");
                }
                // it has to have a version
                var parts = ini.Split('\n');
                if (parts.Length < 1)
                    throw new InvalidDataException("Invalid CRPC (ini error)");

                // Only the first line is parsed; later lines are ignored.
                _zipFileVersion = new Version(parts[0]);

            }
            else
            {
                // A new container's folder is created first so the zip can be written there.
                if (!Directory.Exists(Path.GetDirectoryName(_zipFileName)))
                    Directory.CreateDirectory(Path.GetDirectoryName(_zipFileName));

                ZipFile zip = new ZipFile(_zipFileName);
                var ini = CRPC_VERSION.ToString();
                // Cloned so the static version object is never shared with this instance.
                _zipFileVersion = (Version)CRPC_VERSION.Clone();
                zip.AddToZip(_stringEncoder.GetBytes(ini), CRPC_INI_PATH);
            }
        }

        public string RpcPath
        {
            get { return _zipFileName; }
            // Changing the path sends later operations to another file, but the version read at
            // construction stays in force.
            set { _zipFileName = value; }
        }

        public override IEnumerable<ProjectModel> Projects
        {
            get
            {
                int major = _zipFileVersion.Major;
                if (major == 1)
                {
                    int minor = _zipFileVersion.Minor;
                    if (minor == 0)
                    {
                        var zip = new ZipFile(_zipFileName);
                        var projects = new List<ProjectModel>();
                        foreach (var name in zip.EntryNames)
                        {
                            // Any entry whose name ends in Project.xml, in any case and at any
                            // depth, is parsed as a project; entries are read in zip order.
                            if (name.EndsWith("Project.xml", StringComparison.CurrentCultureIgnoreCase))
                            {
                                var p = ProjectModel.FromXml(zip.GetEntryStream(name));
                                projects.Add(p);
                            }
                        }

                        return projects;
                    }
                    else
                        throw new InvalidDataException("Unsupported crpc version.");
                }
                else
                    throw new InvalidDataException("Unsupported crpc version.");
            }
        }

        public override List<string> ImageSets
        {
            get
            {
                int major = _zipFileVersion.Major;
                if (major == 1)
                {
                    int minor = _zipFileVersion.Minor;
                    if (minor == 0)
                    {
                        var zip = new ZipFile(_zipFileName);
                        var names = new List<string>();
                        foreach (var name in zip.EntryNames)
                        {
                            // The folder name that holds the .set file is taken as the set's name:
                            // ImageSets/Aerial/a.set gives "Aerial". Each .set entry adds one
                            // name, so a folder with two .set files appears twice.
                            if (name.EndsWith(".set", StringComparison.CurrentCultureIgnoreCase))
                                names.Add(Path.GetFileName(Path.GetDirectoryName(name)));
                        }

                        return names;
                    }
                    else
                        throw new InvalidDataException("Unsupported crpc version.");
                }
                else
                    throw new InvalidDataException("Unsupported crpc version.");
            }
        }

        protected override ProjectModel CopyProjectToCacheImp(AsyncMethodWrapperHandle<ProjectModel, ProjectModel> h, ProjectModel project)
        {
            int major = _zipFileVersion.Major;
            if (major == 1)
            {
                int minor = _zipFileVersion.Minor;
                if (minor == 0)
                {
                    // Checked against Projects, which reparses every Project.xml in the zip.
                    if (!Projects.Contains(project.ID))
                        throw new FileNotFoundException("Project not found in file");

                    var pc = new ProjectController(project);

                    // The zipped folder Projects/<id> is extracted into this project's cache root
                    // folder.
                    CopyDirectoryFromFile(CRPC_PROJECT_PATH + project.ID, pc.RootPath);

                    return project;
                }
                else
                    throw new InvalidDataException("Unsupported crpc version.");
            }
            else
                throw new InvalidDataException("Unsupported crpc version.");
        }

        /// <summary>
        /// Fails if the project is already in the file, so a project is never written over in
        /// place; RemoveProject has to come first.
        /// </summary>
        protected override VoidType CopyProjectFromCacheImp(AsyncMethodWrapperHandle<VoidType, ProjectModel> h, ProjectModel project)
        {
            int major = _zipFileVersion.Major;
            if (major == 1)
            {
                int minor = _zipFileVersion.Minor;
                if (minor == 0)
                {
                    if (Projects.Contains(project.ID))
                        throw new InvalidOperationException("Project already in file.");

                    var pc = new ProjectController(project);

                    // save stream to export directory in project controller
                    pc.Save();

                    // remove all thumbs.db files from project directory. zip will complain otherwise because thumbs.db are sometimes locked
                    foreach (var thumb in Directory.GetFiles(pc.RootPath, "thumbs.db", SearchOption.AllDirectories))
                    {
                        // A thumbs.db that cannot be deleted is only logged, and the copy still
                        // goes ahead.
                        try { File.Delete(thumb); }
                        catch (Exception e)
                        {
                            Logger.LogError(@"Could not delete " + thumb + @".", e);
                        }
                    }

                    // Everything under the project's cache root, including Project.xml, goes into
                    // Projects/<id>.
                    CopyDirectoryToFile(pc.RootPath, CRPC_PROJECT_PATH + project.ID);
                    return VoidType.Value;
                }
                else
                    throw new InvalidDataException("Unsupported crpc version.");
            }
            else
                throw new InvalidDataException("Unsupported crpc version.");
        }

        protected override VoidType RemoveProjectImp(AsyncMethodWrapperHandle<VoidType, ProjectModel> h, ProjectModel project)
        {
            int major = _zipFileVersion.Major;
            if (major == 1)
            {
                int minor = _zipFileVersion.Minor;
                if (minor == 0)
                {
                    if (!Projects.Contains(project.ID))
                        throw new InvalidOperationException("Project not found in file");

                    // Removes the whole Projects/<id> folder from the zip.
                    DeleteDirectoryFromFile(CRPC_PROJECT_PATH + project.ID);

                    return VoidType.Value;
                }
                else
                    throw new InvalidDataException("Unsupported crpc version.");
            }
            else
                throw new InvalidDataException("Unsupported crpc version.");
        }

        protected override ImageSet GetImageSetImp(AsyncMethodWrapperHandle<ImageSet, string> h, string imageSetName) 
        {
            int major = _zipFileVersion.Major;
            if (major == 1)
            {
                int minor = _zipFileVersion.Minor;
                if (minor == 0)
                {
                    // The ImageSets list is rebuilt from the zip entries on each call.
                    if (!ImageSets.Contains(imageSetName))
                        throw new FileNotFoundException("Image set not in file.");

                    ImageSet ret = new ImageSet(imageSetName);

                    // The ImageSet constructor supplies the destination folder that the zipped
                    // folder is extracted into.
                    CopyDirectoryFromFile(CRPC_IMAGESET_PATH + imageSetName, ret.Path);

                    ret.Name = imageSetName;
                    // Marked valid without checking the extracted files.
                    ret.IsValid = true;
                    return ret;
                }
                else
                    throw new InvalidDataException("Unsupported crpc version.");
            }
            else
                throw new InvalidDataException("Unsupported crpc version.");
        }

        protected override VoidType PutImageSetImp(AsyncMethodWrapperHandle<VoidType, ImageSet> h, ImageSet imageSet)
        {
            int major = _zipFileVersion.Major;
            if (major == 1)
            {
                int minor = _zipFileVersion.Minor;
                if (minor == 0)
                {
                    // Names are compared as given, so a set whose name differs only in case counts
                    // as a new set.
                    if (ImageSets.Contains(imageSet.Name))
                        throw new InvalidOperationException("Image set already in file.");

                    CopyDirectoryToFile(imageSet.Path, CRPC_IMAGESET_PATH + imageSet.Name);
                    return VoidType.Value;
                }
                else
                    throw new InvalidDataException("Unsupported crpc version.");
            }
            else
                throw new InvalidDataException("Unsupported crpc version.");
        }

        protected override VoidType RemoveImageSetImp(AsyncMethodWrapperHandle<VoidType, string> h, string imageSetName)
        {
            int major = _zipFileVersion.Major;
            if (major == 1)
            {
                int minor = _zipFileVersion.Minor;
                if (minor == 0)
                {
                    if (!ImageSets.Contains(imageSetName))
                        throw new FileNotFoundException("Image set not in file.");

                    DeleteDirectoryFromFile(CRPC_IMAGESET_PATH + imageSetName);

                    return VoidType.Value;
                }
                else
                    throw new InvalidDataException("Unsupported crpc version.");
            }
            else
                throw new InvalidDataException("Unsupported crpc version.");
        }

        protected void CopyDirectoryToFile(string sourceDirectory, string zipDirectory)
        {
            // A missing source folder throws before the zip is opened, so the zip is left
            // unchanged.
            if (!Directory.Exists(sourceDirectory))
                throw new DirectoryNotFoundException(sourceDirectory + " not found");

            var zip = new ZipFile(_zipFileName);
            zip.AddToZip(sourceDirectory, zipDirectory);
        }

        protected void CopyDirectoryFromFile(string zipDirectory, string destinationDirectory)
        {
            var zip = new ZipFile(_zipFileName);
            // Extracts only the entries under zipDirectory into destinationDirectory.
            zip.Extract(destinationDirectory, zipDirectory);
        }

        protected void DeleteDirectoryFromFile(string zipDirectory)
        {
            var zip = new ZipFile(_zipFileName);
            zip.Remove(zipDirectory);
        }
    }
}
