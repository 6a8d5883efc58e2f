/*
 * Runs differential correction of a GeoDb project through the SSFPostProcessing engine, and
 * separately merges an externally corrected shapefile back into a project. Callers go through the
 * PostProcessProject wrapper, which calls PostProcessProjectImp, which sends both supported
 * post-processing types to PostProcessSSF. That method takes a license, opens the project
 * database, sets up the engine, picks base stations when none are named, and starts the engine. It
 * then blocks until the engine's Complete event fires, merges the corrections, maps the file
 * status to a message, saves and returns a result. The license is released on every exit after it
 * was obtained. Static members probe and hold licenses, read the engine version and list base data
 * sources through a lazily created shared engine.
 */
using System;
using System.Threading;
using TalraFen;
using GARRALIA.GeoDb;
using System.Runtime.InteropServices;
using GARRALIA.Project;
using GARRALIA.Util;
using System.IO;
using GARRALIA.Util.Async;
using DralaRix;
using System.Windows.Forms;

namespace GARRALIA.PostProcessing
{
/// <summary>
/// Wrapper class around SSFPostProcessing
/// </summary>
public class PostProcessor
{
    /// <summary>
    /// Static backing field, so one debug setting applies to every PostProcessor in the process.
    /// </summary>
    private static bool m_bDebugMode = false;
    public static bool DebugMode {
        get {return m_bDebugMode;}
        // The setter also pushes the value into SSFPostProcessing.DebugMode. The getter reads only
        // this copy, so setting the engine flag directly is not seen here.
        set {
            m_bDebugMode = value;
            SSFPostProcessing.DebugMode = m_bDebugMode;
        }
    }
    /// <summary>
    /// Reports only whether the engine's host application is installed, as answered by
    /// AutoPostProcess; no license is checked.
    /// </summary>
    public static bool CanRunAutoPostProcess {
        get { return AutoPostProcess.PathfinderOfficeIsInstalled; }
    }
    /// <summary>
    /// Probes licensing by checking a license out and, on success, releasing it at once. A failed
    /// checkout has nothing to release, so each read leaves the license state as it was.
    /// </summary>
    public static bool CanCheckoutLicense {
        get{
            if (SSFPostProcessing.GetLicense() == SSFPostProcessing.LICENSE_STATUS.SUCCESS) {
                SSFPostProcessing.ReleaseLicense();
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// On SUCCESS the caller holds the license and must pair this call with CheckinLicense.
    /// </summary>
    public static SSFPostProcessing.LICENSE_STATUS CheckoutLicense() {
        return SSFPostProcessing.GetLicense();
    }
    public static void CheckinLicense() {
        SSFPostProcessing.ReleaseLicense();
    }
    /// <summary>
    /// Creates a COM export object only to read its Version, then frees it with
    /// FinalReleaseComObject so the COM reference is not held until finalization. On any exception
    /// the property returns an error text in place of the version.
    /// </summary>
    public static string PFO_VERSION {
        get {
            try {
                MelsaVex.Export export = new MelsaVex.Export();
                string version = export.Version;
                Marshal.FinalReleaseComObject(export);
                return version;
            }
            catch (Exception e) {
                return "Error creating export object: " + e.ToString();
            }
        }
    }
    /// <summary>
    /// Engine used only by BaseProviderGroups to list base data sources; it is created on first use
    /// and kept for the life of the process.
    /// </summary>
    private static SSFPostProcessing _baseProviderGroupPostProcessing;

    /// <summary>
    /// Callers run post-processing through this wrapper, which hands PostProcessProjectImp a handle
    /// used for progress updates and cancellation checks.
    /// </summary>
    public readonly AsyncMethodWrapper<PostProcessingResult, PostProcessingArgs> PostProcessProject;


    #region Construction
    /// <summary>
    /// Constructor
    /// </summary>
    public PostProcessor()
    {
        PostProcessProject = new AsyncMethodWrapper<PostProcessingResult, PostProcessingArgs>(PostProcessProjectImp);
    }

    #endregion //Construction

    #region Auto postprocess
    public static string[] BaseProviderGroups {
        get {
            // The first read initializes the engine with zero window handles, no metadata options,
            // HAE altitude, an empty geoid name and no vertex tracker. Later reads reuse it.
            if (_baseProviderGroupPostProcessing == null) {
                _baseProviderGroupPostProcessing = new SSFPostProcessing();
                _baseProviderGroupPostProcessing.Init(IntPtr.Zero,
                                                      IntPtr.Zero,
                                                      IntPtr.Zero,
                                                      null,
                                                      PFOExportConfig.ALTITUDE_MEASURED_FROM.HAE,
                                                      "",
                                                      null);
            }
            return _baseProviderGroupPostProcessing.BaseDataSources();
        }
    }

    /// <summary>
    /// Lets the user pick a base data source for the first correction file. On accept, the choice
    /// is written to args.BaseStationGroupName, so PostProcessSSF uses it instead of choosing
    /// stations automatically. On cancel it returns false and leaves args unchanged.
    /// </summary>
    public static bool SelectBaseProviderWithUI(IntPtr windowHandle, PostProcessingArgs args)
    {
        // Built without a database; only the first correction file's HStar data, latitude and
        // longitude feed the dialog.
        CorrectionFile correction_file = args.ToParameters().icorrectionfiles.CorrectionFile(0);
        SSFPostProcessing postProcessor = new SSFPostProcessing();
        try {
            postProcessor.Init(IntPtr.Zero,
                               IntPtr.Zero,
                               IntPtr.Zero,
                               new DralaRix.GPSMetadataOptions(),
                               args.AltitudeMeasuredFrom,
                               args.GeoidName,
                               new DralaRix.PostProcessVertexes());
            // Filled in by the dialog through the ref argument.
            string premium_base_data_source = "";
            if (postProcessor.ShowSelectBaseDataSourceDialog(windowHandle,
                                                             correction_file.HStarData,
                                                             args.UseMultipleHStarProviders,
                                                             correction_file.Latitude,
                                                             correction_file.Longitude,
                                                             ref premium_base_data_source)) {
                args.BaseStationGroupName = premium_base_data_source;
                return true;
            }
            return false;
        }
        finally {
            // A new engine is made per call and disposed on every exit, including an exception
            // from the dialog.
            postProcessor.Dispose();
        }
    }

    #region Private implementation


    /// <summary>
    /// Post-process an SSF file
    /// </summary>
    private PostProcessingResult PostProcessSSF(AsyncMethodWrapperHandle<PostProcessingResult, PostProcessingArgs> h,
        PostProcessingArgs args)
    {
        ProjectController project = new ProjectController(args.Project);
        // Checked before the try block, so a license failure returns a cancel result with no
        // database opened, no engine created and nothing to release.
        SSFPostProcessing.LICENSE_STATUS license_status = SSFPostProcessing.GetLicense();
        if (license_status != SSFPostProcessing.LICENSE_STATUS.SUCCESS) {
            return PostProcessingResult.CancelResult(
                "Pathfinder Office License Error: \nCould not get license: " + license_status.ToString());
        }
        // From here on, the outer finally disposes this engine and releases the license on every
        // exit.
        SSFPostProcessing post_processor = new SSFPostProcessing();
        GeoDb.Project db = null;
        try {
            // These locals are captured by the event handlers registered below; the Complete
            // handler writes them and signals the event.
            AutoResetEvent post_process_finished = new AutoResetEvent(false);
            bool postProcessingSuccess = false;
            string postProcessMessage = null;
            POST_PROCESSING_STATUS post_processing_statusReturn = POST_PROCESSING_STATUS.UNKNOWN;
            int iRetryReturn = 0;
            bool bHStarDataReturn = false;
            string progress_log = "";

            db = new GeoDb.Project();
            // Opens the copy of the project database kept in the project's post-process directory,
            // under its CPName.
            db.Open(project.GetDirectory(GeoDbProjectDirectory.PostProcess), args.Project.CPName, "");
            h.FireUpdate("Initializing post-processing engine.", 0);
            PostProcessVertexes post_process_vertexes = new PostProcessVertexes();
            // Passes the open database's native pointer, narrowed to int through
            // IntPtrTypeMatcher, to the vertex tracker.
            post_process_vertexes.InitFromProject((int)(IntPtrTypeMatcher)db.NativePtr);

            // The same PostProcessVertexes instance is queried later by VertexStatusSummary for
            // this run's vertex counts.
            post_processor.Init(IntPtr.Zero,
                                IntPtr.Zero,
                                IntPtr.Zero,
                                new DralaRix.GPSMetadataOptions(),
                                args.AltitudeMeasuredFrom,
                                args.GeoidName,
                                post_process_vertexes);
            // Only correction file 0 of the parameters built from this database gets a base source
            // here.
            SSFPostProcessing.POST_PROCESSSING_PARAMS settings = args.ToParameters(db);
            CorrectionFile correction_file = settings.icorrectionfiles.CorrectionFile(0);
            // A name already set, for example by SelectBaseProviderWithUI, is used as it is; only
            // null or empty triggers automatic selection.
            string correct_file_base_source = args.BaseStationGroupName;
            if (String.IsNullOrEmpty(correct_file_base_source)) {
                try {
                // The 0 argument skips no station. MaxDistance, MinIntegrityIndex and
                // AcceptUnknownIntegrities limit which stations qualify.
                correct_file_base_source = post_processor.AutomaticallySelectBaseStations(correction_file,
                                                                                          args.NumBaseStationsInHStarGroup,
                                                                                          args.UseMultipleHStarProviders,
                                                                                          0,
                                                                                          args.MaxDistance,
                                                                                          args.MinIntegrityIndex,
                                                                                          args.AcceptUnknownIntegrities);
                }
                catch (Exception ex) {
                    // A selection failure ends the run with a cancel result. The finally blocks
                    // still close the database, dispose the engine and release the license.
                    Logger.LogError("Error auto-selecting base data sources",ex);
                    return PostProcessingResult.CancelResult(
                        "Exception selecting base data sources.  See log for exception details.",
                        ex.ToString());
                }
            }
            
            // correction_file is the object held inside settings, so this assignment changes what
            // the engine is started with.
            correction_file.BaseFile = correct_file_base_source;
            // The handlers capture these variables rather than their values, so Complete sets
            // whichever event is assigned here and WaitOne waits on that same one.
            post_process_finished = new AutoResetEvent(false);
            postProcessingSuccess = false;
            postProcessMessage = null;
            post_processing_statusReturn = POST_PROCESSING_STATUS.UNKNOWN;
            iRetryReturn = 0;
            bHStarDataReturn = false;
            // Header for the progress log; each AddToProgressLog message is appended after it with
            // a CRLF.
            progress_log = "Differential correction started on project: " +
                                                          args.Project.DisplayName +
                                                          " at " +
                                                          DateTime.Now.ToString() + "\r\n";
            
            post_processor.AddToProgressLog += delegate(string message) {
                progress_log = progress_log + message + "\r\n";
            };

            // Turns the engine's step into a heading line placed before its message and forwards
            // the percent through h.FireUpdate. A step not in the switch gets no heading.
            post_processor.Progress += delegate(PROGRESS_STEP progress_step, int iProgressPercent, string strMessage) {
                string step="";
                switch (progress_step) {
                case PROGRESS_STEP.DIFF_CORRECTING:
                    step = "Differential Correction\n";
                    break;
                case PROGRESS_STEP.DOWNLOAD_BASE_DATA:
                    step = "Downloading Base Data\n";
                    break;
                case PROGRESS_STEP.EXPORTING:
                    step = "Exporting Data\n";
                    break;
                case PROGRESS_STEP.INIT:
                    step = "Initializing Pathfinder Office\n";
                    break;
                case PROGRESS_STEP.PROJECT_CORRECTION:
                    step = "Merging\n";
                    break;
                case PROGRESS_STEP.SAVING_CORRECTIONS:
                    step = "Saving Corrections\n";
                    break;
                }
                h.FireUpdate(step + strMessage, iProgressPercent);

            };
            // Copies the engine's outcome into the captured locals before calling Set, so the
            // thread released from WaitOne reads this run's values.
            post_processor.Complete += delegate(
                POST_PROCESSING_STATUS post_processing_status,
                int iRetry,
                bool bHStarData,
                bool bSuccess,
                string strMessage) {
                post_processing_statusReturn = post_processing_status;
                iRetryReturn = iRetry;
                bHStarDataReturn = bHStarData;
                postProcessingSuccess = bSuccess;
                postProcessMessage = strMessage;
                post_process_finished.Set();
            };

            // Stays UNEXPECTED_ERROR unless CorrectProject runs; this value becomes the status of
            // the returned result.
            POST_PROCESSING_STATUS post_status = POST_PROCESSING_STATUS.UNEXPECTED_ERROR;
            try {
                // When requested, modified flags are cleared before the engine starts.
                if (args.ResetModifiedFlagsB4PP) {
                    db.ResetModifiedFlags();
                }
                try {
                    // Returning here still passes through both finally blocks, which close the
                    // database, dispose the engine and release the license.
                    if (h.IsCancelled) {
                        return PostProcessingResult.CancelResult("Cancelled by user.");
                    }

                    // Each pass starts the engine, waits for Complete and merges the result into
                    // the project. Another pass runs only when no HStar data was used, the merge
                    // reports PROJECT_MISSING_CORRECTION_DATA_ERROR, and the retry count reported
                    // by the engine is at most iNumSingleBaseStationRetries. For example, with a
                    // limit of 2, a reported iRetry of 3 ends the loop.
                    settings.iRetry = 0;
                    do {
                        // A failed start throws, and the catch below turns that into a cancel
                        // result carrying the file log.
                        if (!post_processor.Start(settings))
                            throw new ApplicationException("Unable to start post-processing");

                        // Waits with no timeout, so cancellation is seen only after the engine
                        // reports completion.
                        post_process_finished.WaitOne();
                        if (h.IsCancelled) {
                            return PostProcessingResult.CancelResult("Cancelled by user.");
                        }
                        if (postProcessingSuccess) {
                            post_status = post_processor.CorrectProject(db);
                            // The engine's reported retry count is fed back, so both the loop test
                            // and the next Start use it.
                            settings.iRetry = iRetryReturn;
                        }
                        else {
                            // Engine failure ends the run with the engine's message plus the first
                            // file's log and status.
                            return PostProcessingResult.ErrorResult("Error post-processing: " + postProcessMessage,
                                                                    correction_file.Log,
                                                                    (PostProcessingStatus)correction_file.Status);
                        }
                    } while (!bHStarDataReturn &&
                                post_status == POST_PROCESSING_STATUS.PROJECT_MISSING_CORRECTION_DATA_ERROR &&
                                settings.iRetry <= settings.iNumSingleBaseStationRetries);
                }
                catch (Exception ex) {
                    // Any exception in the start and merge loop becomes a cancel result, not an
                    // error result.
                    return PostProcessingResult.CancelResult("Exception during post-processing: " + ex.ToString(),
                                                                correction_file.Log);
                }

                // Filled by reference from the vertex tracker; only some of these counts reach the
                // message and the result.
                uint numVertices = 0;
                uint notNeeded = 0;
                uint notProcessed = 0;
                uint outOfTolerance = 0;
                uint processed = 0;
                uint deleted = 0;
                uint excluded = 0;
                uint rapidProcessed = 0;
                uint estimated = 0;
                uint rapidEstimated = 0;
                uint rapidOutOfTolerance = 0;
                uint precisionOutOfTolerance = 0;
                post_process_vertexes.VertexStatusSummary(ref numVertices, ref notNeeded, ref notProcessed, ref outOfTolerance, ref processed, ref deleted, ref excluded, ref rapidProcessed, ref estimated, ref rapidEstimated, ref rapidOutOfTolerance, ref precisionOutOfTolerance);

                String msg = "";
                // The message and success flag come from the first file's Status, not from
                // post_status, which goes only to the debug log and the result status. For
                // example, OUT_OF_TOLERANCE with outOfTolerance 5 and processed 15 reports
                // FormatPercent(5, 20), which is "25.00%".
                switch (correction_file.Status) {
                case POST_PROCESSING_STATUS.BASE_DATA_ERROR:
                    msg += "**************************\r\nBase Data Error:\r\n\r\nCorrection Log:\r\n";
                    postProcessMessage= "Error Post-Processing: Base Data Error.";
                    postProcessingSuccess = false;
                    break;
                case POST_PROCESSING_STATUS.DIFF_CORRECTION_ERROR:
                    msg += "**************************\r\nDifferential Correction Error:\r\n\r\nCorrection Log:\r\n";
                    postProcessMessage = "Error Post-Processing: Differential Correction Error.";
                    postProcessingSuccess = false;
                    break;
                case POST_PROCESSING_STATUS.OUT_OF_TOLERANCE:
                    msg += "**************************\r\nProcessing successful:\r\n\r\nCorrection Log:\r\n";
                    postProcessMessage = 
                        string.Format("Post-Processing Successful - Warning, {0} data was out of tolerance.",
                                      FormatPercent(outOfTolerance, outOfTolerance + processed));
                    postProcessingSuccess = true;
                    break;
                case POST_PROCESSING_STATUS.FINAL_COMPLETE:
                    msg += "**************************\r\nProcessing successful:\r\n\r\nCorrection Log:\r\n";
                    postProcessMessage = "Post-Processing Successful";
                    postProcessingSuccess = true;
                    break;
                case POST_PROCESSING_STATUS.PARTIAL:
                    msg += "**************************\r\nData partially post-processed:\r\n\r\nCorrection Log:\r\n";
                    // The percentage is the share not processed among not-processed plus processed
                    // vertices; 0 of both gives "none".
                    postProcessMessage =
                        string.Format("Post-Processing Successful - Warning, {0} of the data was not processed",
                                      FormatPercent(notProcessed, notProcessed + processed));
                    postProcessingSuccess = true;
                    break;
                case POST_PROCESSING_STATUS.PROJECT_CORRECTION_ERROR:
                    msg += "**************************\r\nError merging changes into project:\r\n\r\nCorrection Log:\r\n";
                    postProcessMessage = "Error Post-Processing: Project Correction Error.";
                    postProcessingSuccess = false;
                    break;
                case POST_PROCESSING_STATUS.PROJECT_MISSING_CORRECTION_DATA_ERROR:
                    msg += "**************************\r\nError merging changes into project:\r\n\r\nCorrection Log:\r\n";
                    postProcessMessage = "Error Post-Processing: Project Missing Correction Data Error.";
                    postProcessingSuccess = false;
                    break;
                case POST_PROCESSING_STATUS.UNPROCESSED:
                    msg += "**************************\r\nData was not processed:\r\n\r\nCorrection Log:\r\n";
                    postProcessMessage = "Error Post-Processing: Data not processed.";
                    postProcessingSuccess = false;
                    break;
                case POST_PROCESSING_STATUS.UNEXPECTED_ERROR:
                    msg += "**************************\r\nData was not processed.  Unexpected error:\r\n\r\nCorrection Log:\r\n";
                    postProcessMessage = "Error Post-Processing: Unexpected error.";
                    postProcessingSuccess = false;
                    break;
                default:
                    // An unlisted status gets no banner line, only the raw status value.
                    msg += "Unknown status: " + correction_file.Status;
                    postProcessMessage = "Unknown file status: " + correction_file.Status;
                    postProcessingSuccess = false;
                    break;
                }

                // The merge table's read-only flag is cleared before the database is saved.
                post_process_vertexes.SetMergeTableReadOnlyFlag(false);

                db.Save();

                // Every table named METADATA in every database is saved with AllowCBNAdd cleared.
                // The bit is then set again only in memory, after the save.
                for (int i = 0; i < db.NumDatabases; i++) {
                    DBase database = db.GetDatabase(i);
                    for (int j = 0; j < database.NumTables; j++) {
                        DbTable tbl = database.GetTable(j);
                        if (tbl.Name == TableNames.METADATA) {
                            bool bModified = tbl.Modified;
                            TableFlags flags = tbl.Flags;
                            flags &= ~TableFlags.AllowCBNAdd;
                            tbl.Flags = flags;
                            tbl.Save();
                            flags |= TableFlags.AllowCBNAdd;
                            tbl.Flags = flags;
                        }
                    }
                }

                if (DebugMode) {
                    string logMessage = "PostProcessor::PostProcessingSettings -- ";
                    logMessage += "postProcessingSuccess = " + postProcessingSuccess;
                    // Counts are logged only when the tracker reported at least one vertex.
                    if (numVertices == 0) {
                        logMessage += ", no vertices to post-process";
                    }
                    else {
                        logMessage += ", notNeeded = " + notNeeded;
                        logMessage += ", notProcessed = " + notProcessed;
                        logMessage += ", outOfTolerance = " + outOfTolerance;
                        logMessage += ", processed = " + processed;
                        logMessage += ", deleted = " + deleted;
                        logMessage += ", result = " + postProcessMessage;
                        logMessage += ", status = " + post_status;
                    }
                    Logger.LogEvent(logMessage, System.Diagnostics.EventLogEntryType.Information,
                                    Logger.EventID.AppLegacy,
                                    Logger.Category.ProjectMgmt);
                }

                // The summary is the status banner, a CRLF, then the first correction file's
                // Summary; the status is post_status cast to PostProcessingStatus.
                return new PostProcessingResult(
                    postProcessingSuccess,
                    notNeeded,
                    notProcessed,
                    outOfTolerance,
                    processed,
                    deleted,
                    postProcessMessage,
                    msg + "\r\n" + correction_file.Summary,
                    (PostProcessingStatus)post_status
                    );
            }
            finally {
                try {
                    // Any error from closing is swallowed so the result already built, or the
                    // exception in flight, is not replaced.
                    db.Close();
                }
                catch {
                }
            }
        }
        finally {
            // Closes the database when base station selection or engine setup ends the run
            // before the inner try; errors are swallowed as there.
            if (db != null && db.IsOpen) {
                try {
                    db.Close();
                }
                catch {
                }
            }
            // Disposing the engine and releasing the license here pair with the GetLicense call
            // made before the try.
            if (post_processor != null) {
                post_processor.Dispose();
                post_processor = null;
            }
            SSFPostProcessing.ReleaseLicense();
        }
    }


    /// <summary>
    /// Both post-processing types take the same path through PostProcessSSF; any other type throws
    /// InvalidOperationException.
    /// </summary>
    private PostProcessingResult PostProcessProjectImp(
        AsyncMethodWrapperHandle<PostProcessingResult, PostProcessingArgs> h,
        PostProcessingArgs args)
    {

        // The controller is built only to read the project's post-processing type.
        ProjectController project = new ProjectController(args.Project);

        if (DebugMode) {
            Logger.LogEvent("Starting Post-processing", System.Diagnostics.EventLogEntryType.Information, Logger.EventID.AppLegacy, Logger.Category.ProjectMgmt);
        }

        if (project.PPType == PostProcessingType.TrimblePFO) {
            return PostProcessSSF(h, args);
        }
        if (project.PPType == PostProcessingType.AlrinorLGO) {
            return PostProcessSSF(h, args);
        }
        throw new InvalidOperationException("Project is not post processible!");
    }

    #endregion //Private implementation
    #endregion //Auto postprocess

    
    /// <summary>
    /// A zero denominator gives "none". Otherwise it formats numerator*100/denominator with two to
    /// three decimals, so 1 of 8 gives "12.50%" and 1 of 3 gives "33.333%".
    /// </summary>
    private string FormatPercent(uint numerator, uint denominator)
    {
        if (denominator == 0) {
            return "none";
        }
        return String.Format("{0:##0.00#}%", ((numerator * 100.0) / denominator));
    }


    #region Re-correct

    /// <summary>
    /// Returns the first file in the $$$PPData folder under the base directory whose path ends in
    /// ".ssf" or ".m00", or "" when none match. Directory.GetFiles throws if that folder does not
    /// exist.
    /// </summary>
    internal static string FirstSSFFilePathFromBaseDirectory(string geoDbBaseDirectory, string projectName)
    {
        string ppDataDirectory = geoDbBaseDirectory + "\\$$$PPData";
        string[] files = Directory.GetFiles(ppDataDirectory);
        foreach (string file in files) {
            if (file.EndsWith(".ssf") || file.EndsWith(".m00")) {
                return file;
            }
        }
        return "";
    }

    /// <summary>
    /// Merges an already corrected point shapefile into the project. The shapefile's three parts
    /// are copied into the folder that holds the first SSF file, and the engine corrects the
    /// project's vertices from that copy. The result reports success only for PP_SUCCESS.
    /// </summary>
    public PostProcessingResult ImportCorrectionFiles(string cpProjectName,
                                                      string geoDbBaseDirectory,
                                                      string pointGeFullyQualifiedPath,
                                                      double requiredHAccuracy,
                                                      double requiredVAccuracy,
                                                      bool resetModifiedFlagsB4PP)
    {
        GeoDb.Project db = new GeoDb.Project();
        // Opened before the try, so if Open throws, the finally below does not run.
        db.Open(geoDbBaseDirectory, cpProjectName, "");
        try {
            if (resetModifiedFlagsB4PP) {
                db.ResetModifiedFlags();
            }
            int numVertices = 0;
            int numDeleted = 0;
            PostProcess pp = new PostProcess();
            pp.RequiredHorizontalEstimatedAccuracy = requiredHAccuracy;
            pp.RequiredVerticalEstimatedAccuracy = requiredVAccuracy;

            PostProcessVertexes post_process_vertexes = new PostProcessVertexes();
            GPSMetadataOptions metadata_options = new GPSMetadataOptions();
            // The staging folder is the folder of the first SSF or M00 file, with a trailing
            // backslash so file names can be appended.
            string stagePath = Path.GetDirectoryName(FirstSSFFilePathFromBaseDirectory(geoDbBaseDirectory, cpProjectName)) + @"\";
            pp.Init((int)(IntPtrTypeMatcher)db.NativePtr, metadata_options, post_process_vertexes, stagePath, cpProjectName);
            string inputDir = Path.GetDirectoryName(pointGeFullyQualifiedPath) + @"\";
            string inputShpFilename = Path.GetFileNameWithoutExtension(pointGeFullyQualifiedPath);
            
            // The .shx, .shp and .dbf files are copied, overwriting older copies; CorrectVertexes
            // is given only the base name without an extension.
            File.Copy(inputDir + inputShpFilename + ".shx", stagePath + inputShpFilename + ".shx", true);
            File.Copy(inputDir + inputShpFilename + ".shp", stagePath + inputShpFilename + ".shp", true);
            File.Copy(inputDir + inputShpFilename + ".dbf", stagePath + inputShpFilename + ".dbf", true);

            // Reads the staged layer as geographic WGS 84 with zone 0, and fills in deleted and
            // vertex counts by reference.
            PP_STATUS status = pp.CorrectVertexes(
                (int)(IntPtrTypeMatcher)db.NativePtr,
                inputShpFilename,
                GPS_PROJECTION.PROJECTION_GEOGRAPHIC,
                GPS_DATUM.DATUM_WGS_84,
                0,
                ref numDeleted,
                ref numVertices);
            // Only PP_SUCCESS yields success, marked ManualComplete. Invalid projection, datum or
            // zone all map to Unprocessed.
            PostProcessingStatus processingStatus = PostProcessingStatus.UnexpectedError;
            string message;
            bool bSuccess;
            switch(status) {
            case PP_STATUS.PP_3D_CORRECTION_LAYER_REQUIRED:
                message = "This data requires the corrected shape file to have 3-d data.  Please re-export your corrected data with the coordinates set to XYZ.";
                bSuccess = false;
                processingStatus = PostProcessingStatus.Unprocessed;
                break;
            case PP_STATUS.PP_INVALID_PROJECTION:
            case PP_STATUS.PP_INVALID_DATUM:
            case PP_STATUS.PP_INVALID_ZONE:
                message = "Unexpected, pdz post-processing error.";
                bSuccess = false;
                processingStatus = PostProcessingStatus.Unprocessed;
                break;
            case PP_STATUS.PP_UNEXPECTED_ERROR:
                message = "Unexpected error while post-processing.";
                bSuccess = false;
                processingStatus = PostProcessingStatus.UnexpectedError;
                break;
            case PP_STATUS.PP_CORRECTION_LAYER_MISSING:
                message = "Correction layer missing.";
                bSuccess = false;
                processingStatus = PostProcessingStatus.ProjectMissingCorrectionDataError;
                break;
            case PP_STATUS.PP_SUCCESS:
                message = string.Format("Post-processing complete, {0} vertexes processed.", numVertices);
                bSuccess = true;
                processingStatus = PostProcessingStatus.ManualComplete;
                break;
            default:
                message = "Unknown processing status: " + status;
                bSuccess = false;
                processingStatus = PostProcessingStatus.UnexpectedError;
                break;
            }

            // The merge table's read-only flag is cleared before the save, as in PostProcessSSF.
            post_process_vertexes.SetMergeTableReadOnlyFlag(false);

            db.Save();
            // Vertex counts become processed and deleted, and the other counts are zero.
            // Convert.ToUInt32 throws OverflowException for a negative count.
            return new PostProcessingResult(
                bSuccess,
                0,
                0,
                0,
                Convert.ToUInt32(numVertices),
                Convert.ToUInt32(numDeleted),
                message,
                null,
                processingStatus);
        }
        finally {
            // Closes the database on every exit after Open, including failed file copies.
            if (db != null) {
                db.Close();
            }
        }
    }

    public SsfPostProcessResult PostProcessSsf(string ssfFileName, bool autoSelectBaseStations)
    {
        throw new Exception("Not implemented");
    }

    public SsfPostProcessResult PostProcessSsf(string ssfFileName, string baseStationGroupName)
    {
        throw new Exception("Not implemented");
    }

    #endregion //Re-correct
    }
}
