/*
 * Runs a post-processing session for a host application through COM. It gathers correction (.ssf)
 * files from the location the caller chooses, shows the dialog through AutoPostProcess, and then
 * tidies up according to that location. CacheDirectory must be set before the uploads search or
 * CopyToUploads, because both build their paths from it. CopyToUploads copies a project's .ssf and
 * .gdt pair into a per-device, per-project folder under the cache's Uploads directory; an existing
 * copy with a different start time is first moved aside. Project notifications from the dialog go
 * either to subscribers of Project or to the parent window as a sent message, depending on the
 * search location.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using GARRALIA.GeoDb;
using DralaRix;
using ElraNix;
using GARRALIA.Util;

namespace TalraFen
{
    [Guid("E76B0F56-E87A-4ff1-9323-93D91DE69AF4")]
    [ComSourceInterfaces(typeof(_IMidaLiaPPAutomationEvents))]
    public class MidaLiaPPAutomation : IMidaLiaPPAutomation, IMidaLiaEnterprisePPAutomation
    {
        private const string SSF_FILE_SUBDIRECTORY = @"$$$PPData\";
        /// <summary>
        /// These relative parts are joined by plain string concatenation, so each carries a
        /// trailing backslash and CacheDirectory is expected to end with one; for example, a cache
        /// of C:\Cache\ gives C:\Cache\Uploads\.
        /// </summary>
        private const string DOWNLOADS_SUBDIRECTORY = @"Downloads\";
        private const string UPLOADS_SUBDIRECTORY = @"Uploads\";
        /// <summary>
        /// Only these two extensions survive the cleanups; every other file in the scanned folders
        /// is deleted.
        /// </summary>
        private const string SSF_EXT = ".ssf";
        private const string TABLE_EXT = ".gdt";

        /// <summary>
        /// Raised only when searching downloaded projects, and only when a client has subscribed.
        /// </summary>
        public event MidaLiaPPAutomation_ProjectDelegate Project;
        
        /// <summary>
        /// The working set of found files. It is handed to the dialog, and the next current-project
        /// search reads it to carry statuses forward.
        /// </summary>
        private CorrectionFiles m_correction_files = new CorrectionFiles();
        private string m_strCacheDirectory = "";
        private string m_strDownloadsDirectory = "";
        /// <summary>
        /// Derived from CacheDirectory; it is the root that CreateProjectUploadsDirectories builds
        /// under.
        /// </summary>
        private string m_strUnploadsDirectory = "";
        /// <summary>
        /// Set by CreateProjectUploadsDirectories to the deepest folder it creates and read by
        /// CopyToUploads to name the destination files.
        /// </summary>
        private string m_strUploadsTargetDirectory = "";
        /// <summary>
        /// Set by PPDataExists from the last segment of the project path and reused to name the
        /// copied files and the project folder.
        /// </summary>
        private string m_strProjectName = "";
        private Project m_project;
        private AutoPostProcess m_autopostprocess;
        private FILE_SEARCH_LOCATION m_file_search_location;
        /// <summary>
        /// The message ID sent to the parent window for uploads notifications; the host sets it
        /// before showing the dialog.
        /// </summary>
        private uint m_uiProjectWindowsMessage;
        private IntPtr m_hwndParent = IntPtr.Zero;

        public MidaLiaPPAutomation()
        {
            if (UnhandledExceptionHandler.Registered) 
            { UnhandledExceptionHandler.RegisterWithApplication(true); }
            // Shared configuration is initialized only if nothing else in the process has done so
            // already.
            if (!Configuration.Initialized)
            { Configuration.Initialize(SoftwareType.PostProcessingAutomation, OEMType.None, null, null); }
        }

        public string CacheDirectory
        {
            get { return m_strCacheDirectory; }
            // Setting the cache also recomputes the downloads and uploads folders, so a later
            // change updates all three together.
            set
            {
                m_strCacheDirectory = value;
                m_strDownloadsDirectory = m_strCacheDirectory + DOWNLOADS_SUBDIRECTORY;
                m_strUnploadsDirectory = m_strCacheDirectory + UPLOADS_SUBDIRECTORY;
            }
        }
        
        public uint ProjectWindowsMessage
        {
            get { return m_uiProjectWindowsMessage; } 
            set { m_uiProjectWindowsMessage = value; } 
        }
        
        /// <summary>
        /// Win32 SendMessage is synchronous: it returns only after the target window has processed
        /// the message.
        /// </summary>
        [DllImport("User32.dll")] 
        public static extern int SendMessage(IntPtr phwnd, uint uiMsg, ushort wParam, IntPtr lParam);

        /// <summary>
        /// Each call creates a new AutoPostProcess and Project wrapper and gathers files for the
        /// chosen location; if nothing is found, it shows a message and returns false. After the
        /// dialog closes with OK, the current-project case offers to delete temporary files. The
        /// uploads case opens the archive form when at least one file reached FINAL_COMPLETE. Any
        /// exception is shown in the exception form and yields false.
        /// </summary>
        public bool ShowDialog(IntPtr hwndParent, [In] IntPtr hwndMap, [In] IntPtr pproject, [In] GPSMetadataOptions gpsmetadataoptions, [In] PostProcessVertexes postprocessvertexes, FILE_SEARCH_LOCATION file_search_location)
        {
            try
            {
                m_autopostprocess = new AutoPostProcess();
                m_autopostprocess.Project += new AutoPostProcess_ProjectDelegate(m_autopostprocess_Project);
                
                // Wraps the host's native project pointer; the current-project search and the file
                // comparison in CopyFilePairToUploads read from it.
                m_project = new Project(pproject);

                m_file_search_location = file_search_location;
                m_hwndParent = hwndParent;

                if (!FindCorrectionFiles(file_search_location)) 
                {
                    MessageBox.Show("There is nothing to post-process.", "Post-Processing Status", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // The dialog works on m_correction_files, so the statuses it sets are the ones the
                // switch below inspects.
                if (!m_autopostprocess.ShowDialog(hwndParent, hwndMap, pproject, gpsmetadataoptions, postprocessvertexes, m_correction_files)) { return false; }

                switch (m_file_search_location)
                {
                    case FILE_SEARCH_LOCATION.SEARCH_CURRENT_PROJECT:
                        
                        DeleteTempFiles(m_correction_files);
                        
                        break;
                        
                    case FILE_SEARCH_LOCATION.SEARCH_UPLOADS:
                        CorrectionFile cf = null;
                        bool blStatusFinal = false;
                        // Stops at the first file with final status; one is enough to offer
                        // archiving of the set.
                        for( int i = 0; i < m_correction_files.Count; i++)
                        {
                            cf = m_correction_files.CorrectionFile(i);
                            if (cf.Status == POST_PROCESSING_STATUS.FINAL_COMPLETE) { blStatusFinal = true; break; }
                        }
                        
                        if (blStatusFinal)
                        {
                            frmArchiveCompletedCorrectionFiles fac = new frmArchiveCompletedCorrectionFiles();
                            fac.m_correction_files = m_correction_files;
                            fac.ShowDialog();
                        }
                        break;
                }

                return true;
            }
			catch (Exception e) 
			{
				frmSoftwareException fse = new frmSoftwareException();
				fse.m_exception = e;
                fse.StartPosition = FormStartPosition.CenterParent;
				fse.ShowDialog();
                fse.Dispose();
                return false;
			}
        }
        
        /// <summary>
        /// Works in two passes. The first scans each file's directory and stops as soon as any file
        /// is neither .ssf nor .gdt; only then is the user asked, once. On OK, the second pass
        /// deletes every such file in every listed directory. Example: a folder holding a.ssf,
        /// a.gdt and a.log triggers one prompt and deletes only a.log. A missing directory throws
        /// to the caller.
        /// </summary>
        private void DeleteTempFiles(CorrectionFiles cfs)
        {
            CorrectionFile cf;
            
            bool blDeleteAll = false;
            string fileExt = "";
            
            for( int j = 0; j < cfs.Count && !blDeleteAll; j++)
            {
                cf = cfs.CorrectionFile(j);
                
                string[] strFiles = Directory.GetFiles(cf.Directory);
                foreach(string strFile in strFiles)
                {
                    fileExt = Path.GetExtension(strFile).ToLower();
                    if ((fileExt != SSF_EXT) && (fileExt != TABLE_EXT))
                    { blDeleteAll = true; break; }
                }
            }

            if (blDeleteAll) 
            {
                string strMsg = "Click OK to delete all temporary log files in the post-processing data directory.";
                if (MessageBox.Show(strMsg, "Delete Log Files", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK )
                {
                    for( int i = 0; i < cfs.Count; i++)
                    {
                        cf = cfs.CorrectionFile(i);
                    
                        string[] strFiles = Directory.GetFiles(cf.Directory);
                        foreach(string strFile in strFiles)
                        {
                            fileExt = Path.GetExtension(strFile).ToLower();
                            if ((fileExt != SSF_EXT) && (fileExt != TABLE_EXT))
                            { File.Delete(strFile); }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Routes a project notification by the current search location: ignored for the current
        /// project, raised as Project for downloaded projects, and sent to the parent window for
        /// uploads, with the string as a BSTR in lParam and a wParam of 0.
        /// </summary>
        private void m_autopostprocess_Project(string strProject)
        {
            switch (m_file_search_location)
            {
                case FILE_SEARCH_LOCATION.SEARCH_CURRENT_PROJECT:
                    break;
                    
                case FILE_SEARCH_LOCATION.SEARCH_DOWNLOADED_PROJECTS:
                    if (Project != null) { Project(strProject); }
                    break;
                    
                case FILE_SEARCH_LOCATION.SEARCH_UPLOADS:
                    SendMessage(m_hwndParent, m_uiProjectWindowsMessage, (ushort)0x0, Marshal.StringToBSTR(strProject));
                    break;
            }
        }

        private bool FindCorrectionFiles(FILE_SEARCH_LOCATION file_search_location)
        {
            try
            {
                // Stored so that the notification handler and the cleanup switch in ShowDialog see
                // the same location.
                m_file_search_location = file_search_location;

                switch (m_file_search_location)
                {
                    case FILE_SEARCH_LOCATION.SEARCH_CURRENT_PROJECT:
                        return SetCurrentProjectCorrectionFiles();
                    case FILE_SEARCH_LOCATION.SEARCH_DOWNLOADED_PROJECTS:
                        return SetDownloadedProjectsCorrectionFiles();
                    case FILE_SEARCH_LOCATION.SEARCH_UPLOADS:
                        return SetUploadsCorrectionFiles();
                }
                
                // A location not listed in the switch finds nothing.
                return false;                
            }
            catch (Exception e)
            {
                Logger.LogError("Error finding correction files", e);
                return false;
            }
        }
        
        /// <summary>
        /// Returns false when the cache directory or the path is empty, when the folders cannot be
        /// created, or when anything throws. A project without its .ssf file in $$$PPData returns
        /// true with nothing copied. Example: C:\Data\Dev1\Proj copies Proj.ssf and Proj.gdt from
        /// C:\Data\Dev1\Proj\$$$PPData\ into the target folder built under the cache's
        /// Uploads\Dev1\Proj\.
        /// </summary>
        public bool CopyToUploads(string strProjectPath)
        {
            bool blCopied = false;
            
            try
            {
                if ((m_strCacheDirectory.Length == 0) || (strProjectPath.Length == 0)) { return false; }

                // Reset on every call. PPDataExists and then CreateProjectUploadsDirectories
                // refill them, and the file names below depend on that order.
                m_strUploadsTargetDirectory = "";
                m_strProjectName = "";

                if (PPDataExists(strProjectPath))
                {
                    blCopied = CreateProjectUploadsDirectories(strProjectPath);
                    if (!blCopied) { return blCopied; }

                    string strFile = m_strProjectName + SSF_EXT;
                    string strSourceFile = strProjectPath + @"\$$$PPData\" + strFile;
                    string strDestinationFile = m_strUploadsTargetDirectory + strFile;

                    strFile = m_strProjectName + TABLE_EXT;
                    string strSourceFileMerge = strProjectPath + @"\$$$PPData\" + strFile;
                    string strDestinationFileMerge = m_strUploadsTargetDirectory + strFile;

                    
                    return (CopyFilePairToUploads(strSourceFile, strSourceFileMerge, strDestinationFile, strDestinationFileMerge));
                }
                else { return true; }
            }
            catch (Exception ) { return false; }
        }
        
        /// <summary>
        /// If a correction file already sits at the destination, both files are read through the
        /// project. When their start times differ, the existing pair is moved aside with the old
        /// stop time; when they are equal, the files are simply overwritten. A destination with
        /// another extension returns false. Next, every file in the target folder that is neither
        /// .ssf nor .gdt is deleted, and both sources are copied with overwrite.
        /// </summary>
        private bool CopyFilePairToUploads(string strSourceCorrectionFile, string strSourceMergeFile, string strDestinationCorrectionFile, string strDestinationMergeFile)
        {
            string fileExt = "";
            
            string strDestDir = strDestinationCorrectionFile.Substring(0, strDestinationCorrectionFile.LastIndexOf('\\'));
            
            if (File.Exists(strDestinationCorrectionFile)) 
            {
                // The extension is taken from the last dot and compared case-sensitively.
                fileExt = strDestinationCorrectionFile.Substring(strDestinationCorrectionFile.LastIndexOf('.'));

                if (fileExt == SSF_EXT)
                {
                    CorrectionFile cfSrc = new CorrectionFile();
                    cfSrc.Path = strSourceCorrectionFile; 
                    cfSrc.Read(m_project.NativePtr);

                    CorrectionFile cfDest = new CorrectionFile();
                    cfDest.Path = strDestinationCorrectionFile;
                    cfDest.Read(m_project.NativePtr);

                    long startTime = cfDest.StartTime.Ticks;

                    if (cfSrc.StartTime != cfDest.StartTime)
                    {
                        frmArchiveCompletedCorrectionFiles.MoveFileAndTimeStamp(strDestinationCorrectionFile, strDestDir, cfDest.StopTime);
                        frmArchiveCompletedCorrectionFiles.MoveFileAndTimeStamp(strDestinationMergeFile, strDestDir, cfDest.StopTime);
                    }
                }
                else { return false; }
            }

            string[] strFiles = Directory.GetFiles(strDestDir);
            foreach(string strFile in strFiles)
            {
                fileExt = Path.GetExtension(strFile).ToLower();
                if ((fileExt != SSF_EXT) && (fileExt != TABLE_EXT))
                { File.Delete(strFile); }
            }
            
            File.Copy(strSourceCorrectionFile, strDestinationCorrectionFile, true);
            File.Copy(strSourceMergeFile, strDestinationMergeFile, true);

            return true;
        }
        
        /// <summary>
        /// As a side effect, records the project name from the last path segment; CopyToUploads
        /// relies on it even when this returns false.
        /// </summary>
        private bool PPDataExists(string strProjectPath)
        {
            string strSourceFile = strProjectPath + @"\$$$PPData\";
            
            m_strProjectName = strProjectPath.Substring(strProjectPath.LastIndexOf('\\') + 1);
            string strDataFile = strSourceFile + m_strProjectName + SSF_EXT;            
            
            if (System.IO.File.Exists(strDataFile)) { return true; }
            else { return false; }
        }
        
        /// <summary>
        /// The device name is taken from the project's parent folder. The method builds
        /// Uploads\&lt;device&gt;\&lt;project&gt;\PPData\, one more fixed folder below that, and an
        /// Archive folder inside the last one. CreateDirectory leaves existing folders alone, so
        /// repeated copies reuse the same tree. It returns true, and any failure throws to
        /// CopyToUploads.
        /// </summary>
        private bool CreateProjectUploadsDirectories(string strProjectPath)
        {
            Directory.CreateDirectory(m_strUnploadsDirectory);
            
            string strLocalDir = strProjectPath.Substring(0, strProjectPath.LastIndexOf('\\'));
            string strDevice = strLocalDir.Substring(strLocalDir.LastIndexOf('\\') + 1);

            m_strUploadsTargetDirectory = m_strUnploadsDirectory + strDevice + @"\";
            Directory.CreateDirectory(m_strUploadsTargetDirectory);

            m_strUploadsTargetDirectory = m_strUploadsTargetDirectory + m_strProjectName + @"\";
            Directory.CreateDirectory(m_strUploadsTargetDirectory);

            m_strUploadsTargetDirectory = m_strUploadsTargetDirectory + @"PPData\";
            Directory.CreateDirectory(m_strUploadsTargetDirectory);

            m_strUploadsTargetDirectory = m_strUploadsTargetDirectory + @"Trimble\";
            Directory.CreateDirectory(m_strUploadsTargetDirectory);

            Directory.CreateDirectory(m_strUploadsTargetDirectory + @"Archive\");
            
            return true;
        }
        
        /// <summary>
        /// Rebuilds the list from the .ssf files in the open project's $$$PPData folder. Returns
        /// false when no project is open or when no entry is matched or added.
        /// </summary>
        private bool SetCurrentProjectCorrectionFiles()
        {
            try
            {
                CorrectionFile cf = null;

                if (!m_project.IsOpen) { return false; }

                string strCurrentProjectPath = m_project.Directory;
                strCurrentProjectPath += @"\";
                cf = null;
                string strProjectName = "";
                strProjectName = m_project.Name;

                string strSSFFilePath = strCurrentProjectPath + SSF_FILE_SUBDIRECTORY;
                string[] strFiles = System.IO.Directory.GetFiles(strSSFFilePath);

                bool blRetVal = false;
                // The previous list is kept so that each file found again can take over its
                // status, matched on project name, the device "Local Machine" and the full path.
                CorrectionFiles cfsPrevious = m_correction_files;
                m_correction_files = new CorrectionFiles();
                
                foreach (string strFile in strFiles)
                {
                    if (strFile.EndsWith(SSF_EXT))
                    {
                        string strPath = strFile;
                        DateTime dtFile = File.GetLastWriteTime(strPath);
                        
                        bool blKnown = false;
                        POST_PROCESSING_STATUS status = POST_PROCESSING_STATUS.UNPROCESSED;
                        for (int i = 0; i < cfsPrevious.Count; i++)
                        {
                            cf = cfsPrevious.CorrectionFile(i);
                            if ((cf.Project == strProjectName) && (cf.Device == "Local Machine") && (cf.Path == strPath))
                            {
                                // A changed write time means the file was replaced after the
                                // earlier entry was made, so its status resets to UNPROCESSED
                                // before being carried over.
                                if (cf.DateModified != dtFile) { cf.Status = POST_PROCESSING_STATUS.UNPROCESSED; }
                                status = cf.Status;
                                blKnown = true;
                                blRetVal = true;
                            }
                        }
                        
                        // Every .ssf file found gets an entry, keeping the status of its earlier entry.

                        if (m_correction_files.AddNewCorrectionFile(ref cf))
                        {
                            cf.Project = strProjectName;
                            cf.Device = "Local Machine";
                            cf.Path = strPath;
                            cf.DateModified = dtFile;
                            cf.PostProcess = true;
                            // Each entry takes the project's current base data source.
                            cf.BaseFile = m_project.PPBaseDataSrc;
                            if (blKnown) { cf.Status = status; }
                            blRetVal = true;
                        }
                    }
                }
                
                return blRetVal;
            }
            catch (Exception e)
            {
                frmSoftwareException fse = new frmSoftwareException();
                fse.m_exception = e;
                fse.StartPosition = FormStartPosition.CenterParent;
                fse.ShowDialog();
                fse.Dispose();
                return false;
            }
        }
        
        private bool SetDownloadedProjectsCorrectionFiles()
        {
            try
            {
                return true;
            }
            catch (Exception e)
            {
                frmSoftwareException fse = new frmSoftwareException();
                fse.m_exception = e;
                fse.StartPosition = FormStartPosition.CenterParent;
                fse.ShowDialog();
                fse.Dispose();
                return false;
            }            
        }
        
        /// <summary>
        /// Walks Uploads\&lt;device&gt;\&lt;project&gt;\PPData\Trimble\ and adds one entry per .ssf
        /// file. A project without that folder throws, which ends the whole search with the error
        /// dialog.
        /// </summary>
        private bool SetUploadsCorrectionFiles()
        {
            try
            {
                // The list is emptied first, so no statuses carry over from earlier searches. An
                // empty Uploads tree still returns true.
                m_correction_files.DeleteAll();

                CorrectionFile cf = null;
                string[] strDevices = System.IO.Directory.GetDirectories(m_strCacheDirectory + UPLOADS_SUBDIRECTORY);
                foreach (string strDevice in strDevices)
                {
                    string strDeviceName = strDevice.Substring(strDevice.LastIndexOf('\\') + 1);

                    string[] strProjects = System.IO.Directory.GetDirectories(strDevice);
                    foreach (string strProject in strProjects)
                    {
                        string strSSFFilePath = strProject + @"\PPData\Trimble\";

                        string strProjectName = strProject.Substring(strProject.LastIndexOf('\\') + 1);
                        string filePath = strSSFFilePath + strProjectName + SSF_EXT;

                        string[] strFiles = System.IO.Directory.GetFiles(strSSFFilePath);
                        foreach (string strFile in strFiles)
                        {
                            // This extension test is case-sensitive, so a file ending in
                            // upper-case .SSF is skipped.
                            if (Path.GetExtension(strFile) == SSF_EXT)
                            {
                                m_correction_files.AddNewCorrectionFile(ref cf);

                                cf.Project = strProjectName;
                                cf.Device = strDeviceName;
                                cf.Path = strFile;
                                cf.DateModified = File.GetLastWriteTime(filePath);
                                cf.PostProcess = true;
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                frmSoftwareException fse = new frmSoftwareException();
                fse.m_exception = e;
                fse.StartPosition = FormStartPosition.CenterParent;
                fse.ShowDialog();
                fse.Dispose();
                return false;
            }            
        }
    }
}
