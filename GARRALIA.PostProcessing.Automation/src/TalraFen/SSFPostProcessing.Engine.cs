/*
 * One correction file is driven through the correction engine here. Init must run first: it stores
 * the window, project and vertex handles and loads the base provider and group lists.
 * DifferentialCorrectionHStar fills the file's BaseFile with a provider group name if it is empty,
 * gathers each member's base data and smart-corrects the rover sessions into the file's directory.
 * Export then passes the .cor files in that directory to the export server, and CorrectProject
 * applies the exported points to the project and sets the final status. These steps share
 * m_correctionfile, m_progress_step and m_bCancel.
 */
using System;
using System.IO;
using DiffCorr;
using DralaRix;
using GARRALIA.Util;
using GARRALIA.GeoDb;
using GARRALIA.PostProcessing.Automation;
using Export = MelsaVex.Export;

namespace TalraFen
{
    /// <summary>
    /// The engine half of SSFPostProcessing: setting up the correction engine, finding base data,
    /// correcting, exporting the corrected data and correcting the project from the export.
    /// </summary>
    public partial class SSFPostProcessing
    {
        /// <summary>
        /// Keeps the handles and GPS objects and opens the base provider lists. Without the correction
        /// engine the provider manager stays null (PFOfficeInstalled is false) and an empty base station
        /// list is still made, so the settings dialogs have an object to edit.
        /// </summary>
        public void Init(IntPtr hwndParent, IntPtr hwndMap, IntPtr pproject, GPSMetadataOptions gpsmetadataoptions,
            PFOExportConfig.ALTITUDE_MEASURED_FROM altitude_measured_from, string strGeoidName, PostProcessVertexes postprocessvertexes)
        {
            m_hwndParent = hwndParent;
            m_hwndMap = hwndMap;
            m_pproject = pproject;
            m_gpsmetadataoptions = gpsmetadataoptions;
            m_postprocessvertexes = postprocessvertexes;
            m_strBaseDataLocalDirectory = PFOBaseDataLocalFolder;
            ReadSSFProperties();
            try
            {
                // An exception while starting or loading the engine leaves both managers null
                // instead of failing Init, so the base station settings below are still loaded.
                m_baseprovidermanager = new BaseProviderManagerClass();
                m_baseprovidermanager.OnProgress += m_baseprovidermanager_OnProgress;
                m_baseprovidermanager.OnLog += m_baseprovidermanager_OnLog;
                m_baseprovidermanager.Load();
                // The engine's provider manager also keeps the provider groups.
                m_baseprovidergroupmanager = (IBaseProviderGroupManager)m_baseprovidermanager;
                m_baseprovidergroupmanager.LoadGroups();
                m_baseprovidergrouparray = m_baseprovidergroupmanager.BaseProviderGroups;
            }
            catch (Exception e)
            {
                Logger.LogError("SSFPostProcessing::Init -- the correction engine could not be started.", e);
                m_baseprovidermanager = null;
                m_baseprovidergroupmanager = null;
            }
            m_basestationsettings = BaseStationSettings.Load(m_baseprovidermanager);
        }

        /// <summary>
        /// Corrects the file against a group of HStar providers: picks the group when none is set, gets
        /// each member's base data and runs the smart correction over all of them.
        /// </summary>
        private bool DifferentialCorrectionHStar(CorrectionFile correctionfile, int iNumBaseStationsInHStarGroup, double dblMaxBaseDistance, double dblMinIntegrityIndex, bool bAcceptUnknownIntegrities)
        {
            m_correctionfile = correctionfile;
            // The log and summary are cleared on each run, so they hold only this correction's
            // messages.
            m_correctionfile.Log = "";
            m_correctionfile.Summary = "";
            try
            {
                m_progress_step = PROGRESS_STEP.DOWNLOAD_BASE_DATA;
                // An empty BaseFile means no group has been chosen yet. The picked name is stored
                // back on the file, so a later run on the same file skips the selection.
                if (String.IsNullOrEmpty(m_correctionfile.BaseFile))
                {
                    RaiseProgressEvent(m_progress_step, 0, "Selecting Base Stations");
                    m_correctionfile.BaseFile = AutomaticallySelectBaseStations(m_correctionfile, iNumBaseStationsInHStarGroup, true, 0, dblMaxBaseDistance, dblMinIntegrityIndex, bAcceptUnknownIntegrities);
                }
                // Here BaseFile holds a provider group name, not a path. The lookup uses the group
                // list loaded by Init.
                BaseProviderGroup group = m_baseprovidergrouparray.FindByName(m_correctionfile.BaseFile);
                if (group == null)
                {
                    m_correctionfile.AddToLog("Base station group \"" + m_correctionfile.BaseFile + "\" was not found");
                    m_correctionfile.AddToSummary("Base station group \"" + m_correctionfile.BaseFile + "\" was not found");
                    m_correctionfile.Status = POST_PROCESSING_STATUS.BASE_DATA_ERROR;
                    return false;
                }
                SessionSegmentSet rover = CreateSessionSegmentsFromSSFFiles(m_correctionfile.Path);
                MultiBaseProviderData basedata = new MultiBaseProviderDataClass();
                BaseProviderSet providers = group.Providers;
                int iProvidersWithData = 0;
                // Cancellation stops the loop between providers. A member with no data, or with a
                // refused reference position, is skipped, and correction goes ahead as long as at
                // least one provider delivers. For example, in a group of three where one search
                // fails, correction runs against the other two.
                for (int i = 0; i < providers.Count && !m_bCancel; i++)
                {
                    BaseDataSet set = InternetSearchForSingleBaseProcessing(providers[i], rover, m_strBaseDataLocalDirectory);
                    if (set != null && SetRefPosFromBaseProvider(set, providers[i]))
                    {
                        basedata.Add(set, providers[i].Name);
                        iProvidersWithData++;
                    }
                }
                if (iProvidersWithData < 1)
                {
                    // Downloaded base files are cleared on both failure paths: when no provider
                    // delivers and when correction fails.
                    DeleteBadBaseFiles();
                    m_correctionfile.AddToLog("Getting Base Data Failed");
                    m_correctionfile.AddToSummary("Getting Base Data Failed");
                    m_correctionfile.Status = POST_PROCESSING_STATUS.BASE_DATA_ERROR;
                    return false;
                }
                m_progress_step = PROGRESS_STEP.DIFF_CORRECTING;
                CorrectProcessor processor = NewCorrectProcessor(m_correctionfile.Directory);
                // Smart correction is reached through the processor's ICorrectProcessor2
                // interface. It combines all providers' base data with a newly created
                // RequestedSolutionTypesClass.
                if (!((ICorrectProcessor2)processor).SmartCorrection(rover, basedata, new RequestedSolutionTypesClass()))
                {
                    DeleteBadBaseFiles();
                    m_correctionfile.AddToLog("Differential Correction Failed");
                    m_correctionfile.AddToSummary("Differential Correction Failed");
                    m_correctionfile.Status = POST_PROCESSING_STATUS.DIFF_CORRECTION_ERROR;
                    return false;
                }
                // A cancel raised during correction turns success into false without changing the
                // file's status.
                return !m_bCancel;
            }
            catch (System.Threading.ThreadAbortException)
            {
                // A thread abort is passed to HandleThreadAbortException together with
                // _postProcessingMessage by reference, and the method answers false.
                HandleThreadAbortException(ref _postProcessingMessage);
                return false;
            }
            catch (Exception e)
            {
                // An unexpected error marks the file and logs the exception before rethrowing it.
                // Callers then see UNEXPECTED_ERROR on the file as well as the exception.
                m_correctionfile.AddToLog("Correction Failed");
                m_correctionfile.Status = POST_PROCESSING_STATUS.UNEXPECTED_ERROR;
                Logger.LogError("SSFPostProcessing::DifferentialCorrectionHStar", e);
                throw e;
            }
        }

        /// <summary>
        /// Finds (locally first, else on the internet) the provider's base data for the rover's
        /// position times, into strLocalBaseDir. Returns null when none is found.
        /// </summary>
        private BaseDataSet InternetSearchForSingleBaseProcessing(BaseProvider baseprovider, SessionSegmentSet rover, string strLocalBaseDir)
        {
            m_progress_step = PROGRESS_STEP.DOWNLOAD_BASE_DATA;
            RaiseProgressEvent(m_progress_step, 0, "Searching for base data from \"" + baseprovider.Name + "\"");
            BaseDataManager basedatamanager = new BaseDataManagerClass();
            basedatamanager.OnProgress += cc_OnProgress;
            basedatamanager.OnLog += cc_OnLog;
            // The same period set drives both the search and the match below, so the returned set
            // covers the times that were searched.
            TimePeriodSet periods = rover.getPositionTimePeriodSet(7200);
            // A failed search or a cancel returns null, which the caller treats as a provider with
            // no data.
            if (!basedatamanager.BaseProviderSearch(baseprovider, periods, strLocalBaseDir, true) || m_bCancel)
            {
                return null;
            }
            return basedatamanager.MatchingBaseDataSet(periods);
        }

        /// <summary>
        /// Gives every base data file of the set the reference position it holds for the provider.
        /// False when the set is empty or the engine refuses a position.
        /// </summary>
        private bool SetRefPosFromBaseProvider(BaseDataSet basedataset, BaseProvider baseprovider)
        {
            try
            {
                int count = 0;
                // Each file's reference position is read and written back through the engine. An
                // exception here is logged on the file, and the provider is treated as having no
                // data.
                foreach (BaseData basedata in basedataset)
                {
                    PFOCorrectCommonLib.TimeCoord3D position = basedata.get_ReferencePosition();
                    basedata.set_ReferencePosition(ref position);
                    count++;
                }
                // An empty set gives false, so the provider is left out.
                return count > 0;
            }
            catch (Exception e)
            {
                m_correctionfile.AddToLog("Could not set the reference position of \"" + baseprovider.Name + "\": " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs the single-base correction; the corrected files go to strOutputDirectory.
        /// </summary>
        private bool CorrectForSingleBaseProcessing(BaseProvider baseprovider, SessionSegmentSet rover, BaseDataSet basedataset, tgaCorrectProcessingMethod method, string strOutputDirectory)
        {
            RaiseProgressEvent(m_progress_step, 0, "Correcting against \"" + baseprovider.Name + "\"");
            CorrectProcessor processor = NewCorrectProcessor(strOutputDirectory);
            // The processing method goes in as the first selection parameter, and the remaining
            // selection values are zeros and false.
            processor.SetSelectionParameters((int)method, 0, 0, 0, 0, false);
            // A cancel raised after Correct returns makes the result false even when the
            // correction itself succeeded.
            return processor.Correct(rover, basedataset) && !m_bCancel;
        }

        private CorrectProcessor NewCorrectProcessor(string strOutputDirectory)
        {
            CorrectProcessor processor = new CorrectProcessorClass();
            // Every processor sends its progress and log to the same cc_ handlers that the base
            // data manager uses.
            processor.OnProgress += cc_OnProgress;
            processor.OnLog += cc_OnLog;
            ((ICorrectProcessor3)processor).OutputFolder = strOutputDirectory;
            return processor;
        }

        /// <summary>
        /// Starts the export of the corrected files with the named setup. The export server reports
        /// its end through m_export_Complete, which releases m_exportSemaphore.
        /// </summary>
        private bool Export(string strExportName, ref string strMessage)
        {
            try
            {
                m_progress_step = PROGRESS_STEP.EXPORTING;
                RaiseProgressEvent(m_progress_step, 0, "Exporting");
                // The export server is created once and reused, so its three handlers are
                // subscribed only once across repeated exports.
                if (m_export == null)
                {
                    m_export = new Export();
                    m_export.Progress += m_export_Progress;
                    m_export.Log += m_export_Log;
                    m_export.ProcessingComplete += m_export_Complete;
                }
                // The flags are reset before each run, so the values m_export_Complete sets belong
                // to this export.
                m_bExportCompleted = false;
                m_bExportSucceeded = false;
                m_export.SetupName = strExportName;
                // Every file in the directory whose name ends in .cor, in any letter case, is
                // added. Subfolders are not searched.
                foreach (string file in Directory.GetFiles(m_correctionfile.Directory))
                {
                    if (file.ToLower().EndsWith(".cor")) { m_export.AddInputFile(file); }
                }
                // Returning true only means the export has started. Its outcome arrives later
                // through m_export_Complete.
                m_export.PerformExport(false, (int)m_hwndParent);
                return true;
            }
            catch (Exception e)
            {
                // Only failures to start the export reach this handler, and the message goes back
                // to the caller through strMessage.
                strMessage = "Export failed: " + e.Message;
                Logger.LogError("SSFPostProcessing::Export", e);
                return false;
            }
        }

        /// <summary>
        /// Applies the exported corrected positions (Point_Ge shapefile) to the project's vertexes and
        /// sets the file's status from the vertex counts.
        /// </summary>
        public POST_PROCESSING_STATUS CorrectProject(Project project)
        {
            m_progress_step = PROGRESS_STEP.PROJECT_CORRECTION;
            RaiseProgressEvent(m_progress_step, 0, "Correcting project \"" + m_correctionfile.Project + "\"");
            try
            {
                PostProcess postprocess = new PostProcess();
                postprocess.Progress += postprocess_Progress;
                postprocess.RequiredHorizontalEstimatedAccuracy = m_correctionfile.RequiredHorizontalEstimatedAccuracy;
                postprocess.RequiredVerticalEstimatedAccuracy = m_correctionfile.RequiredVerticalEstimatedAccuracy;
                // The native project pointer is converted through IntPtrTypeMatcher into the int
                // handle that PostProcess takes. The same handle is passed to both Init and
                // CorrectVertexes.
                int oh_pproject = (int)(IntPtrTypeMatcher)project.NativePtr;
                // The trailing separator lets the directory serve as a path prefix.
                postprocess.Init(oh_pproject, m_gpsmetadataoptions, m_postprocessvertexes, m_correctionfile.Directory + Path.DirectorySeparatorChar, project.Name);
                // When FileNameDate is set, it becomes a suffix after "Point_Ge-". Otherwise the
                // layer is plain Point_Ge.
                string strShape = m_correctionfile.FileNameDate.Length > 0 ? "Point_Ge-" + m_correctionfile.FileNameDate : "Point_Ge";
                int deleted = 0, processed = 0;
                // The exported points are read as geographic WGS 84. The deleted and processed
                // counts come back by reference for the log line.
                PP_STATUS pp_status = postprocess.CorrectVertexes(oh_pproject, strShape, GPS_PROJECTION.PROJECTION_GEOGRAPHIC, GPS_DATUM.DATUM_WGS_84, 0, ref deleted, ref processed);
                m_correctionfile.AddToLog("Project correction: " + pp_status + ", " + processed + " vertexes processed, " + deleted + " deleted.");
                // A missing correction layer gets its own status. Any other status other than
                // success becomes a generic project correction error.
                if (pp_status == PP_STATUS.PP_CORRECTION_LAYER_MISSING)
                {
                    m_correctionfile.Status = POST_PROCESSING_STATUS.PROJECT_MISSING_CORRECTION_DATA_ERROR;
                }
                else if (pp_status != PP_STATUS.PP_SUCCESS)
                {
                    m_correctionfile.Status = POST_PROCESSING_STATUS.PROJECT_CORRECTION_ERROR;
                }
                else
                {
                    uint n = 0, notNeeded = 0, unprocessed = 0, outOfTolerance = 0, done = 0, deletedCount = 0, to15cm = 0, to50cm = 0, to100cm = 0, to2m = 0, to5m = 0, over5m = 0;
                    m_postprocessvertexes.VertexStatusSummary(ref n, ref notNeeded, ref unprocessed, ref outOfTolerance, ref done, ref to15cm, ref to50cm, ref to100cm, ref to2m, ref to5m, ref over5m, ref deletedCount);
                    // Any out-of-tolerance vertex wins first. Otherwise, no unprocessed vertexes
                    // means FINAL_COMPLETE, and nothing done means UNPROCESSED. Everything else is
                    // PARTIAL. For example, 0 out of tolerance, 3 unprocessed and 5 done gives
                    // PARTIAL.
                    m_correctionfile.Status = outOfTolerance > 0 ? POST_PROCESSING_STATUS.OUT_OF_TOLERANCE
                        : unprocessed == 0 ? POST_PROCESSING_STATUS.FINAL_COMPLETE
                        : done == 0 ? POST_PROCESSING_STATUS.UNPROCESSED : POST_PROCESSING_STATUS.PARTIAL;
                }
            }
            catch (Exception e)
            {
                // Exceptions are not rethrown. The file is marked with a project correction error,
                // and the method still reports and returns its status.
                m_correctionfile.AddToLog("Project Correction Failed: " + e.Message);
                m_correctionfile.Status = POST_PROCESSING_STATUS.PROJECT_CORRECTION_ERROR;
                Logger.LogError("SSFPostProcessing::CorrectProject", e);
            }
            // The status is copied to m_post_processing_status, and a 100 percent progress event
            // is raised on every path, success or failure.
            m_post_processing_status = m_correctionfile.Status;
            RaiseProgressEvent(m_progress_step, 100, "Project correction: " + m_correctionfile.Status);
            return m_correctionfile.Status;
        }

        /// <summary>
        /// FinalReleaseComObject for engine objects; the managed stand-ins of absent servers are no COM
        /// objects and need no release.
        /// </summary>
        private static void ReleaseComObject(object o)
        {
            // Objects that are not COM objects are skipped, because FinalReleaseComObject throws
            // for them.
            if (System.Runtime.InteropServices.Marshal.IsComObject(o))
            {
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(o);
            }
        }
    }
}
