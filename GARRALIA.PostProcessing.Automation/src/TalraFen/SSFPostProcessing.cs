using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Diagnostics;
using DiffCorr;
using PFOCorrectCommonLib;
using PFOCorrectControllerLib;
using PFOCorrectUILib;
using GARRALIA.Util;
using GARRALIA.GeoDb;
using GARRALIA.PostProcessing.Automation;
using DralaRix;
using Export = MelsaVex.Export;

namespace TalraFen
{
    /// <summary>
    /// GARRALIA SSF File Post Processing
    /// </summary>
    public partial class SSFPostProcessing : IDisposable
    {
        /// <summary>
        /// Text that must sit immediately before a base data path in the correction summary for
        /// DeleteBadBaseFiles to delete that file. Matching it tells the parser exactly where the
        /// path begins, so only a path reported as unreadable is removed.
        /// </summary>
        private const string BAD_BASE_DATA_PREFIX = "Unable to extract base data from ";
        /// <summary>
        /// Either sentence marks where the trailing explanation starts after a reported path.
        /// DeleteBadBaseFiles cuts the summary text at the first one it finds, trying BAD_BASE_DATA
        /// before BAD_BASE_DATA2, before it searches for the file extension.
        /// </summary>
        private const string BAD_BASE_DATA = "This file may contain empty or corrupted base data files.", BAD_BASE_DATA2 = "This file may be empty, or corrupted,";

        /// <summary>
        /// Line prefix in the properties file. ReadSSFProperties takes whatever follows the first
        /// colon on a matching line as the last download date, and WriteSSFProperties writes this
        /// key followed by the short date.
        /// </summary>
        private const string LAST_DOWN_DATE_KEY = "Date: ";
        /// <summary>
        /// Joined to Configuration.Instance.AppSettings to form the full path that is read at load
        /// and rewritten after every base provider list download.
        /// </summary>
        private const string PROPERTIES_FILE_NAME = "SSFPostProcessing.txt";

        /// <summary>
        /// Handlers run on whichever thread raises the event, which for runs launched by Start or
        /// StartAutoPickBasestations is a worker thread, so subscribers that touch UI controls have
        /// to marshal to the UI thread themselves.
        /// </summary>
        public event SSFPostProcessing_ProjectProgress ProjectProgress;
        public event SSFPostProcessing_Progress Progress;
        public event SSFPostProcessing_Complete Complete;
        public event SSFPostProcessing_AddToProgressLog AddToProgressLog;
        /// <summary>
        /// Raised from the finally block of AutoPickBasestations with the selected provider or
        /// group name, or with an empty string when selection threw or found nothing.
        /// </summary>
        public event SSFPostProcessing_AutoPickBaseStationComplete AutoPickBaseStationComplete;

        /// <summary>
        /// The file most recently handed to DifferentialCorrectionSingleBase; the engine and export
        /// callbacks write their log and summary text into it. It is null until the first
        /// correction has started.
        /// </summary>
        public CorrectionFile CorrectionFile { get { return m_correctionfile; } }

        #region Public Static Methods

        /// <summary>
        /// Win32 call that marks a window's client area for repainting; passing IntPtr.Zero for
        /// prect invalidates the whole client area, and bErase asks for the background to be erased
        /// too.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern int InvalidateRect(IntPtr hwnd, IntPtr prect, bool bErase);

        /// <summary>
        /// PFO debug mode
        /// </summary>
        public static bool DebugMode
        {
            // Static, so setting it on any instance turns on the detailed Information event log
            // entries written by every instance in the process.
            get { return m_bDebugMode; }
            set { m_bDebugMode = value; }
        }

        /// <summary>
        /// GetLicense reports its outcome with these values, and their declaration order gives the
        /// numeric values listed in its doc comment.
        /// </summary>
        public enum LICENSE_STATUS
        {
            UNEXPECTED_ERROR,
            LICENSE_UNAVAILABLE,
            SUCCESS
        };

        /// <summary>
        /// Get PFO license.
        /// </summary>
        /// <returns>
        /// 0 => Failed attempting to use Trimble Post-processing Engine.  See event log.
        /// 1 => Trimble license insufficient, not able to use Trimble Post-processing Engine.
        /// 2 => Success.
        /// </returns>
        public static LICENSE_STATUS GetLicense()
        {
            // Reference-counted: the first successful call creates the static Export object that
            // holds the license, and every successful call, first or not, adds one to
            // m_iRefCountLicenseLock. Each success must be matched by one ReleaseLicense call, or
            // the license stays held for the life of the process.
            try
            {
                // Used as a license lock to limit post-processing to 1 thread at a time
                if (m_exportLicenseLock == null)
                {
                    // Creating this non-usable Trimble PFO Export object causes Pro XRT to use a license.
                    // When this license is taken, no one else can use it until we release it.
                    m_exportLicenseLock = new Export();
                }
                // Reached only after construction succeeded, so a constructor that throws leaves
                // the count unchanged. Two successful calls leave the count at 2 with a single
                // shared Export object.
                m_iRefCountLicenseLock++;

                return LICENSE_STATUS.SUCCESS;
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                Logger.LogError("Exception getting PFO license", e);
                // ErrorCode is a signed HRESULT, so it is reinterpreted as uint before it can be
                // compared against the large unsigned constants in the cases below.
                switch ((uint)e.ErrorCode)
                {
                    case 2147942405: // System Error 5 has occurred. Access is denied.
                    {
                        Logger.LogError("Could not get PFO license.  Current identity: " + Thread.CurrentPrincipal.Identity.Name, e);
                        return LICENSE_STATUS.UNEXPECTED_ERROR;
                    }
                    case 2148007941: // There are no more licenses available for PFO/PFOOffice   
                    {
                        return LICENSE_STATUS.LICENSE_UNAVAILABLE;
                    }                            
                }
                // Any other COM failure code falls through to a generic error, with the exception
                // already logged above.
                return LICENSE_STATUS.UNEXPECTED_ERROR;
            }
            catch (Exception e)
            {
                // Non-COM failures, such as a missing or unregistered component, are logged with
                // the current thread identity and reported as an unexpected error.
                Logger.LogError("Could not get PFO license.  Current identity: " + Thread.CurrentPrincipal.Identity.Name, e);
                return LICENSE_STATUS.UNEXPECTED_ERROR;
            }
        }

        /// <summary>
        /// Release the post-processing engine license.
        /// </summary>
        public static void ReleaseLicense()
        {
            // Only the last outstanding holder releases the COM object. With a count of 2 the
            // first call just drops it to 1; the next call takes the else branch, releases the
            // object and resets the count to 0. A call made when nothing is held also takes the
            // else branch and only zeroes the fields.
            if (m_iRefCountLicenseLock > 1)
            {
                m_iRefCountLicenseLock--;
            }
            else
            {
                if (m_exportLicenseLock != null)
                {
                    // FinalReleaseComObject drops every runtime reference to the object at once,
                    // so the license it holds is given back now instead of whenever the garbage
                    // collector runs.
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(m_exportLicenseLock);
                }
                m_exportLicenseLock = null;
                m_iRefCountLicenseLock = 0;
            }
        }

        /// <summary>
        /// Looks up the engine's base data folder in three stages: the BaseDataLocalFolder value
        /// under the Working key; failing that, the BaseDirectory of the first project subkey whose
        /// value contains "Default"; failing both, an empty string. The getter returns an empty
        /// string rather than throwing.
        /// </summary>
        internal static string PFOBaseDataLocalFolder
        {                        
            get
            {
                string basedataLocalFolder = "";

                try
                {
                    
                    #region Try Registry Working Key

                    try
                    {
                        using (Microsoft.Win32.RegistryKey pfoSubKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Trimble\Pathfinder\Office\PFOCorrectApp\Working"))
                        {
                            if (pfoSubKey == null)
                            {
                                // Turns a missing key into the same exception that a missing value
                                // produces, because GetValue returns null and ToString then
                                // throws; both cases are caught below and fall through to the
                                // project-key search.
                                throw new NullReferenceException();
                            }
                            basedataLocalFolder = pfoSubKey.GetValue("BaseDataLocalFolder").ToString();
                        }
                        return basedataLocalFolder;
                    }
                    catch (NullReferenceException)
                    {
                        // continue on to try the next method
                    }
                    catch (Exception) 
                    {
                        // continue on to try the next method
                    }

                    #endregion


                    #region Try Registry Project Key For 1st PFO Project

                    // Second stage: walk the project subkeys in the order GetSubKeyNames returns
                    // them and take the first BaseDirectory that contains "Default", compared
                    // case-sensitively.
                    string[] projectKeys = null;
                    string projectsKeyPath = @"Software\Trimble\Pathfinder\Common\Projects";

                    using (Microsoft.Win32.RegistryKey pfoSubKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(projectsKeyPath))
                    {
                        // With no projects key at all there is nothing left to try, so the getter
                        // returns at once without reaching the outer catch.
                        if (pfoSubKey == null)
                        {
                            // nothing to try, return blank
                            return "";
                        }
                        projectKeys = pfoSubKey.GetSubKeyNames();
                    }
                    foreach (string key in projectKeys)
                    {
                        string subKeyPath = projectsKeyPath + "\\" + key;
                        using (Microsoft.Win32.RegistryKey pfoProjectSubKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKeyPath))
                        {
                            // A project subkey without a BaseDirectory value makes GetValue return
                            // null and ToString throw, which jumps to the outer catch below
                            // instead of moving on to the next subkey.
                            basedataLocalFolder = pfoProjectSubKey.GetValue("BaseDirectory").ToString();
                            if (basedataLocalFolder.Contains("Default"))
                            {
                                return basedataLocalFolder;
                            }
                        }
                    }

                    #endregion

                    return "";
                }
                catch (Exception)
                {

                    // Runs the same project-key scan again when the first attempt threw; if this
                    // one throws too, the innermost catch returns an empty string.
                    try
                    {

                        #region Try Registry Project Key For 1st PFO Project

                        string[] projectKeys = null;
                        string projectsKeyPath = @"Software\Trimble\Pathfinder\Common\Projects";

                        using (Microsoft.Win32.RegistryKey pfoSubKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(projectsKeyPath))
                        {
                            projectKeys = pfoSubKey.GetSubKeyNames();
                        }
                        foreach (string key in projectKeys)
                        {
                            string subKeyPath = projectsKeyPath + "\\" + key;
                            using (Microsoft.Win32.RegistryKey pfoProjectSubKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKeyPath))
                            {
                                basedataLocalFolder = pfoProjectSubKey.GetValue("BaseDirectory").ToString();
                                if (basedataLocalFolder.Contains("Default"))
                                {
                                    return basedataLocalFolder;
                                }
                            }
                        }

                        #endregion

                        return "";
                    }
                    catch (Exception)
                    {
                        return "";
                    }

                }

            }        
        }


        #endregion

        #region Properties

        /// <summary>
        /// Flag to correct the project as part of post-processing
        /// </summary>
        public bool CorrectProjectAsPartOfPostProcessing
        {
            // Start copies this flag into POST_PROCESSSING_PARAMS when the run begins, so changing
            // it afterwards has no effect on a run already in progress. It starts as true from the
            // field initializer.
            get { return m_bCorrectProjectAsPartOfPostProcessing; }
            set { m_bCorrectProjectAsPartOfPostProcessing = value; }
        }

        #endregion

        #region Private Post Processing Event Methods

        /// <summary>
        /// Progress event accessor
        /// </summary>
        /// <param name="message">progress message</param>
        protected void RaiseProgressEvent(PROGRESS_STEP step, int percent, string message)
        {
            // Handler exceptions are swallowed so that a failing subscriber cannot break the
            // engine callback or the post-processing thread that is reporting progress.
            if (Progress != null)
            {
                try
                {
                    Progress(step, percent, message);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Project progress event accessor
        /// </summary>
        protected void RaiseProjectProgressEvent(PROGRESS_STEP step, int project, int numProjects, string message, CorrectionFile file)
        {
            // Same guard as RaiseProgressEvent; PostProcessing raises this once per file it
            // processes, passing the zero-based file index and the total file count.
            if (ProjectProgress != null)
            {
                try
                {
                    ProjectProgress(step, project, numProjects, message, file);
                }
                catch
                {
                    // not interested in delegation errors, suppress
                }
            }
        }

        /// <summary>
        /// Complete event accessor
        /// </summary>
        protected void RaiseCompleteEvent(POST_PROCESSING_STATUS post_processing_status, int iRetry, bool bHStarData, bool success, string message)
        {
            // Unlike the other raisers, exceptions thrown by the handler are not swallowed here,
            // but the finally block still signals m_threadLock. This is the only place the
            // post-processing lock is released, so it must run at the end of every run, or the
            // next Start would wait forever.
            try
            {
                if (Complete != null)
                {
                    Complete(post_processing_status, iRetry, bHStarData, success, message);
                }
            }
            finally
            {
                // Lets exactly one waiting or future Start call through, because the
                // AutoResetEvent resets itself as soon as WaitOne returns.
                m_threadLock.Set();
            }
        }

        /// <summary>
        /// Add to log event accessor
        /// </summary>
        /// <param name="message">the message</param>
        protected void RaiseAddToProgressLogEvent(string message)
        {
            // Log text is pushed to subscribers as it arrives; failures in the subscriber are
            // ignored so logging can never stop the correction.
            if (AddToProgressLog != null)
            {
                try
                {
                    AddToProgressLog(message);
                }
                catch
                {
                    // not much we can do here.
                }
            }
        }

        #endregion

        #region Public Readonly Properties

        /// <summary>
        /// Whether PFOffice is installed on the PC.
        /// </summary>
        public bool PFOfficeInstalled
        {
            // Reports whether the base provider manager exists. ReleaseCOMObjects sets it to null,
            // so after Dispose this returns false.
            get { return m_baseprovidermanager != null; }
        }

        /// <summary>
        /// Gets the BaseStationSettings object
        /// </summary>
        public BaseStationSettings BaseStationSettings
        {
            // AutomaticallySelectBaseStations reads BaseStations from this object without a null
            // check, so it has to be set before any automatic selection or single-base correction
            // runs. The public m_basestationsettings field refers to the same object.
            set
            {
                m_basestationsettings = null;
                m_basestationsettings = value;
            }
            get
            {
                return m_basestationsettings;
            }
        }
        #endregion

        #region IDisposable Member

        /// <summary>
        /// Dispose(bool) ignores its flag, so a finalized instance that was never disposed still
        /// calls ReleaseCOMObjects, from the finalizer thread.
        /// </summary>
        ~SSFPostProcessing()
        {
            Dispose(false);
        }

        /// <summary>
        /// Public dispose method
        /// </summary>
        public virtual void Dispose()
        {
            // After an explicit Dispose the finalizer is no longer needed, so it is suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected dispose method
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag is set before releasing anything, so repeated Dispose calls do nothing, and
            // the object counts as disposed even if a release throws.
            if (!_isDisposed)
            {
                _isDisposed = true;
                ReleaseCOMObjects();
            }
        }

        /// <summary>
        /// Release COM Objects
        /// </summary>
        public void ReleaseCOMObjects()
        {

            // Public and not guarded by _isDisposed; every field is set to null once released, so
            // a second call skips it. The static license lock is not touched here and is released
            // only through ReleaseLicense.
            if (m_export != null)
            {
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(m_export);
                m_export = null;
            }

            if (m_baseprovidermanager != null)
            {
                ReleaseComObject(m_baseprovidermanager);
                m_baseprovidermanager = null;
            }

            if (m_baseprovidergroupmanager != null)
            {
                ReleaseComObject(m_baseprovidergroupmanager);
                m_baseprovidergroupmanager = null;
            }

            if (m_baseprovidergrouparray != null)
            {
                ReleaseComObject(m_baseprovidergrouparray);
                m_baseprovidergrouparray = null;
            }

            if (m_tgaconfig != null)
            {
                ReleaseComObject(m_tgaconfig);
                m_tgaconfig = null;
            }

            if (m_gpsmetadataoptions != null)
            {
                ReleaseComObject(m_gpsmetadataoptions);
                m_gpsmetadataoptions = null;
            }
            if (m_postprocessvertexes != null)
            {
                ReleaseComObject(m_postprocessvertexes);
                m_postprocessvertexes = null;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows one of two pickers. For HStar data with multiple providers it shows the group
        /// dialog, preselecting the group named by strBaseDataSource when one exists; otherwise it
        /// shows the single-provider dialog using the single-base processing method. A selection
        /// writes its name into strBaseDataSource and returns true; with no selection the method
        /// returns false and the string keeps its old value.
        /// </summary>
        public bool ShowSelectBaseDataSourceDialog(IntPtr ipHandle, bool bHStarData, bool bUseMultipleHStarProviders, double dblLatitude, double dblLongitude, ref string strBaseDataSource)
        {
            BaseProviderGroup baseprovidergroup = null;
            BaseProviderSet baseproviderset = null;
            IBaseProviderGroupDialog pbaseprovidergroupdialog = null;
            BaseProviderSelectionDialog pbaseproviderselectiondialog = null;

            try
            {
                if (bHStarData && bUseMultipleHStarProviders == true)
                {
                    pbaseprovidergroupdialog = new BaseProviderGroupDialog();
                    pbaseprovidergroupdialog.SetCarrierType(tgaBaseCarrierType.tgaBaseCarrierTypeHStar);
                    pbaseprovidergroupdialog.SetDistanceUnits(tgaCorrectDistanceUnits.tgaCorrectDistanceUnitsMeters);
                    pbaseprovidergroupdialog.SetPosition(dblLatitude, dblLongitude);

                    // Send the INMARSAT base providers on..
                    pbaseprovidergroupdialog.BaseProviderGroups = m_baseprovidergrouparray;

                    // Preselection happens only for a non-empty name that matches an existing
                    // group; only in that case is the provider set handed to the dialog.
                    if (strBaseDataSource != null && strBaseDataSource.Length > 0)
                    {
                        // Look for a base data group internally first       
                        baseprovidergroup = m_baseprovidergrouparray.FindByName(strBaseDataSource);

                        if (baseprovidergroup != null)
                        {
                            pbaseprovidergroupdialog.BaseProviderSet = m_baseprovidermanager.BaseProviderSet;

                            pbaseprovidergroupdialog.SetSelectedBaseProviderGroup(baseprovidergroup);
                        }
                    }

                    // A null result is treated as no selection, and control falls through to the
                    // false return below.
                    baseprovidergroup = pbaseprovidergroupdialog.Show((int)ipHandle);

                    if (baseprovidergroup != null)
                    {
                        //If user selects a group, get the group name & return true.
                        strBaseDataSource = baseprovidergroup.Name;

                        return true;
                    }
                }
                else
                {
                    pbaseproviderselectiondialog = new BaseProviderSelectionDialog();
                    pbaseproviderselectiondialog.BaseProviderSet = m_baseprovidermanager.BaseProviderSet;
                    pbaseproviderselectiondialog.SetDistanceUnits(tgaCorrectDistanceUnits.tgaCorrectDistanceUnitsMeters);
                    pbaseproviderselectiondialog.SetPosition(dblLatitude, dblLongitude);
                    pbaseproviderselectiondialog.SetProcessingMethod(tgaCorrectProcessingMethod.tgaCorrectSingleBaseStation);

                    baseproviderset = pbaseproviderselectiondialog.Show((int)ipHandle, false);

                    // Only the first provider in the returned set is used, even if the dialog
                    // returned several.
                    if (baseproviderset != null && baseproviderset.Count > 0 && baseproviderset[0] != null)
                    {
                        // If the user selects a provider, get the provider name & return true.
                        strBaseDataSource = baseproviderset[0].Name;
                        return true;
                    }
                }
                // No provider selected
                return false;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                #region Release COM objects
                // Runs on every exit, including the true returns, releasing the runtime wrappers
                // of each COM object created here; the chosen name has already been copied into
                // strBaseDataSource.
                if (baseprovidergroup != null)
                {                    
                    ReleaseComObject(baseprovidergroup);
                }
                if (baseproviderset != null)
                {                    
                    ReleaseComObject(baseproviderset);
                }
                if (pbaseprovidergroupdialog != null)
                {
                    ReleaseComObject(pbaseprovidergroupdialog);
                }
                if (pbaseproviderselectiondialog != null)
                {
                    ReleaseComObject(pbaseproviderselectiondialog);
                }
                #endregion
            }
        }

        /// <summary>
        /// Determines whether an HSTAR or single-base datasource name exists in PFO yet
        /// </summary>
        /// <param name="baseDataSource">Data provider name, e.g. "WAAS"</param>
        public bool BaseDataSourceExists(string baseDataSource)
        {
            // A null group array means the instance has not been initialized, so the method throws
            // NotInitializedException rather than answering false.
            if (m_baseprovidergrouparray == null)
            {
                throw new NotInitializedException("SSFPostProcessing not initialized yet.");
            }

            // Group names are searched first, and the single-provider set is consulted only when
            // no group matched.
            bool bDataExists = (m_baseprovidergrouparray.FindByName(baseDataSource) != null);

            // check for single base provider *after* looking for group since groups with only one base provider are now that way in PFO.
            // i.e. "WAAS" is a single base provider as well as an hstar group.
            if (!bDataExists)
            {
                bDataExists = (m_baseprovidermanager.BaseProviderSet.FindByName(baseDataSource) != null);
            }

            return bDataExists;
        }

        //This function gets all base providers from pfo
        public string[] BaseDataSources()
        {
            // Lists group names only, while BaseDataSourceExists also accepts single-provider
            // names, so a name can pass that check without appearing in this list.
            if (m_baseprovidergrouparray == null)
            {
                throw new NotInitializedException("SSFPostProcessing not initialized yet.");
            }

            List<string> sources = new List<string>();

            foreach (BaseProviderGroup baseprovider in m_baseprovidergrouparray)
            {
                sources.Add(baseprovider.Name);
            }

            return sources.ToArray();
        }

        /// <summary>
        /// Automatically Selects the Basestation(s) using parameters from the basestation settings in settings file
        /// </summary>
        /// <param name="correctionfile">the file to be processed</param>
        /// <param name="iNumBaseStations">the number of base stations to use if the group created by auto-pick</param>
        /// <param name="bUseMultipleHStarProviders">a flag to indicate if multiple base providers should be used</param>
        /// <param name="iSingleBaseSkipCount">the skip count of base providers to use</param>
        /// <param name="dblMaxBaseStationDistance">the maximum base station distance</param>
        /// <param name="dblMinIntegrityIndex">the minimum integrity index</param>
        /// <param name="bAcceptUnknownIntegrities">flag to indicate is base with unknown integrities are allowed</param>
        /// <returns>the name of the giving base provider, blank if none</returns>
        public string AutomaticallySelectBaseStations(CorrectionFile correctionfile, 
            int iNumBaseStations, 
            bool bUseMultipleHStarProviders, 
            int iSingleBaseSkipCount, 
            double dblMaxBaseStationDistance, 
            double dblMinIntegrityIndex, 
            bool bAcceptUnknownIntegrities)
        {
            // Picks a base for one correction file. It first refreshes the provider list when
            // RequireBaseDataDownload says so. For HStar data with multiple providers it takes the
            // nearest providers that pass the filters, reuses an existing group with exactly those
            // members or saves a new one, and returns the group name. Otherwise it returns the
            // name of one acceptable provider, or an empty string if none qualifies. Any exception
            // is logged and rethrown.
            try
            {
                #region Optional Parameters

                // Only HStar data with multiple providers forms a group; every other case is
                // forced to one station, so a caller passing 3 for a non-HStar file still gets a
                // single provider.
                if (!correctionfile.HStarData || !bUseMultipleHStarProviders)
                {
                    iNumBaseStations = 1;
                }

                #endregion

                #region Debug Start

                string strMessage;
                if (DebugMode)
                {
                    strMessage = "SSFPostProcessing::AutomaticallySelectBaseStations -- ";
                    strMessage += "Correction File Name: \"" + correctionfile.FileName + "\"";
                    strMessage += ", iNumBaseStations = " + iNumBaseStations;
                    strMessage += ", bUseMultipleHStarProviders = " + bUseMultipleHStarProviders;
                    strMessage += ", iSingleBaseSkipCount = " + iSingleBaseSkipCount;
                    strMessage += ", dblMaxBaseStationDistance = " + dblMaxBaseStationDistance;
                    strMessage += ", dblMinIntegrityIndex = " + dblMinIntegrityIndex;
                    strMessage += ", bAcceptUnknownIntegrities = " + bAcceptUnknownIntegrities;
                    Logger.LogEvent(strMessage, EventLogEntryType.Information, Logger.EventID.PostProcessing, Logger.Category.PostProcessing);
                }

                #endregion


                #region Download base data

                // Download checks are month-based, so for the rest of the month the provider list
                // already held by the manager is used.
                bool bRequireBaseDataDownload = RequireBaseDataDownload();

                if (bRequireBaseDataDownload)
                {
                    if (DebugMode)
                    {
                        Logger.LogEvent("SSFPostProcessing::AutomaticallySelectBaseStations -- starting base provider list download.", EventLogEntryType.Information, Logger.EventID.PostProcessing, Logger.Category.PostProcessing);
                    }
                    // After a successful download the timestamp is stored in memory and written to
                    // the properties file, so later calls and later processes skip the download
                    // until the month changes.
                    m_baseprovidermanager.Download();

                    Logger.LogEvent("PostProcessProject()" + "\nBase provider list updated.", Logger.EventID.PostProcessingDownloadedBaseStations, Logger.Category.PostProcessing);

                    m_datetimeLastDownload = DateTime.Now;
                    WriteSSFProperties();
                }
                #endregion

                string strBaseFile = "";
                #region Do HStar Base Selection
                BaseProviderSet newbaseproviderset = null; // used for selection
                // HStar data with multiple providers disabled skips this block and is treated as
                // single-base selection below.
                if (correctionfile.HStarData)
                {
                    if (bUseMultipleHStarProviders)
                    {
                        BaseProviderSet baseproviderset = m_baseprovidermanager.BaseProviderSet;
                        
                        // sort by distance to get the closest base station to the correction file first
                        baseproviderset.SortByDistance(correctionfile.Latitude, correctionfile.Longitude); 

                        int iNumBaseProviders = baseproviderset.Count;
                        int iBaseStationsCounted = 0;
                        newbaseproviderset = new BaseProviderSetClass();
                        strBaseFile = "";
                        double tmp_distance = 0.0, tmp_integrity = 0.0;
                        bool bUnknownIntegrity = false;
                        bool bAcceptableBase = false;

                        BaseStationSettings.BaseStationList bslist = m_basestationsettings.BaseStations;
                        // A provider is kept only if its name does not contain "tutorial base
                        // files", the settings list approves it, it lies within the maximum
                        // distance and its integrity passes the rule below; the loop stops once
                        // iNumBaseStations providers are collected.
                        for (int i = 0; i < iNumBaseProviders; i++)
                        {
                            strBaseFile = baseproviderset[i].Name;
                            if (!strBaseFile.Contains("tutorial base files") && 
                                bslist.IsValidBaseStation(strBaseFile))
                            {
                                // Distance is divided by 1000, so dblMaxBaseStationDistance is in
                                // kilometres: a provider 25000 units away becomes 25.0 and is kept
                                // when the limit is 30.
                                tmp_distance = baseproviderset[i].Distance(correctionfile.Latitude, correctionfile.Longitude) / 1000.0; // convert to kilometers
                                if (tmp_distance <= dblMaxBaseStationDistance)
                                {
                                    tmp_integrity = baseproviderset[i].IntegrityIndex(correctionfile.Latitude, correctionfile.Longitude, tgaCorrectProcessingMethod.tgaCorrectSingleBaseStation);
                                    if (tmp_integrity > 100.0) // IntegrityIndex will return 999999 if integrity unknown
                                    {
                                        bUnknownIntegrity = true;
                                    }
                                    else
                                    {
                                        bUnknownIntegrity = false;
                                    }
                                    // Acceptance worked through with a minimum of 80: an index of
                                    // 85 passes, 70 fails, and an index above 100 is classed as
                                    // unknown and passes only when bAcceptUnknownIntegrities is
                                    // true. A known index can therefore never pass a minimum above
                                    // 100.
                                    if (tmp_integrity >= dblMinIntegrityIndex && !bUnknownIntegrity)
                                    {
                                        bAcceptableBase = true;
                                    }
                                    else
                                    {
                                        bAcceptableBase = false;
                                    }                                    
                                    if (bAcceptableBase || (bUnknownIntegrity && bAcceptUnknownIntegrities == true))
                                    {
                                        // we found an acceptable base.
                                        newbaseproviderset.Add(baseproviderset[i]);
                                        iBaseStationsCounted++;
                                        // Stops as soon as enough stations are collected, so
                                        // providers further away are never tested.
                                        if (iBaseStationsCounted >= iNumBaseStations)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        
                        // Fewer stations than requested is an error, not a smaller group: asking
                        // for 3 and finding 2 throws with the text "could find only 2 of 3", which
                        // the catch at the end logs and rethrows.
                        if (iBaseStationsCounted != iNumBaseStations)
                        {
                            string msg = "Automatic base station selection could find only ";
                            msg += iBaseStationsCounted;
                            msg += " of ";
                            msg +=iNumBaseStations;
                            msg += " base stations that meet the required maximum base distance and minimum integrity index.";
                            msg +="\n\nPlease check your configuration parameters or manually configure the base station(s).";
                            throw new ArgumentException(msg);
                        }


						#region Check to see if we have already downloaded basedata for this set of basestations
						// See if group of basestations already exist
						iNumBaseProviders = m_baseprovidergrouparray.Count;
						string currGroupName = "";
						// Looks for an existing group whose provider names are exactly the new
						// set, in any order. A group is considered only when its count equals
						// iNumBaseStations, and each of its members must appear among the new
						// providers, so {A,B,C} matches a selection of {C,A,B}.
						for (int i = 0; i < iNumBaseProviders; i++)
						{
							currGroupName = m_baseprovidergrouparray[i].Name;
							BaseProviderSet bpset = m_baseprovidergrouparray[i].Providers;
							int groupCount = bpset.Count;
							if (groupCount == iNumBaseStations)
							{
								string strTemp = "";
								for (int j = 0; j < groupCount; j++)
								{
                                    bool match = false;
									strTemp = bpset[j].Name;
									// Indexing the new set up to groupCount stays in range because
									// groupCount equals iNumBaseStations, which the check above
									// made equal to the number of providers collected.
									for (int k = 0; k < groupCount; k++)
									{
										if (strTemp == newbaseproviderset[k].Name)
										{
                                            match = true;
											break;
										}
                                    }
                                    // The first member without a match rules out this group, and
                                    // the scan moves on to the next group.
                                    if (!match)
                                    {
                                        break;
                                    }
                                    // Reaching the last member with every name matched means the
                                    // group already exists, so its name is returned and nothing
                                    // new is saved.
                                    if (j == groupCount - 1)
                                    {
                                        // we found a group identical to the desired basestations
                                        if (DebugMode)
                                        {
                                            string msg = "SSFPostProcessing::AutomaticallySelectBaseStations -- ";
                                            msg += "Using existing group: \"" + currGroupName + "\"";
                                            Logger.LogEvent(msg, EventLogEntryType.Information, Logger.EventID.PostProcessing, Logger.Category.PostProcessing);
                                        }
                                        return currGroupName;
                                    }
								}
							}
						}
						#endregion

						#region Create base group of the desirable basestations
                        // The new group is named after the nearest selected provider; a trailing
                        // "*" becomes "_", so "ABC*" gives "ABC_ Group 1", and "ABC" gives "ABC
                        // Group 1".
                        int iGroupIncrement = 1;
                        string strGroupName = newbaseproviderset[0].Name;
                        if (strGroupName.EndsWith("*"))
                        {
                            strGroupName = strGroupName.Remove(strGroupName.Length - 1);
                            strGroupName += "_";
                        }
                        strGroupName = strGroupName + " Group " + iGroupIncrement;

                        iNumBaseProviders = m_baseprovidergrouparray.Count;
                        // On a name clash the number is incremented and the name rebuilt from the
                        // first provider's name, so with "ABC Group 1" taken the candidate becomes
                        // "ABC Group 2".
                        for (int i = 0; i < iNumBaseProviders; i++)
                        {
                            string groupName = m_baseprovidergrouparray[i].Name;
                            if (groupName == strGroupName)
                            {
                                iGroupIncrement++;
                                strGroupName = newbaseproviderset[0].Name + " Group " + iGroupIncrement;
                                i = 0; // reset the test
                            }                            
                        }

                        // Finally we can create our basestation group
                        BaseProviderGroup newbaseprovidergroup = new BaseProviderGroupClass();
                        newbaseprovidergroup.Name = strGroupName;
                        newbaseprovidergroup.Providers = newbaseproviderset;
                        // Adding the group and then calling SaveGroups persists it, so a later
                        // call with the same stations finds it in the reuse check above instead of
                        // creating another.
                        m_baseprovidergrouparray.Add(newbaseprovidergroup);
                        m_baseprovidergroupmanager.SaveGroups();

                        if (DebugMode)
                        {
                            string msg = "SSFPostProcessing::AutomaticallySelectBaseStations -- ";
                            msg += "Using new group: \"" + strGroupName + "\"";
                            Logger.LogEvent(msg, EventLogEntryType.Information, Logger.EventID.PostProcessing, Logger.Category.PostProcessing);
                        }
                        return strGroupName; 
						#endregion
                    }
                }
                #endregion

                #region do Non-HStar Base Selection
                // Non-HStar correction files and devices don't enable multiple HStar Providers.

                // Not a group.  Single correction.
                BaseProviderSet baseproviderset1 = m_baseprovidermanager.BaseProviderSet;

                // sort by distance to get the closest base station to the correction file first
                baseproviderset1.SortByDistance(correctionfile.Latitude, correctionfile.Longitude);
                // Single-base pick: providers are walked nearest first and the
                // (iSingleBaseSkipCount + 1)th acceptable one is returned. Unlike the group
                // branch, no distance limit is applied here, only the name filter and the
                // integrity rule.
                int iNumBaseProviders1 = baseproviderset1.Count;
                BaseStationSettings.BaseStationList bslist1 = m_basestationsettings.BaseStations;
                bool bUnknownIntegrity1 = false;
                bool bAcceptableBase1 = false;
                int iItemsSkipped = 0;
                for (int i = 0; i < iNumBaseProviders1; i++)
                {
                    // The integrity index is computed for every provider, including those that the
                    // name filter then rejects.
                    double tmp_integrity1 = baseproviderset1[i].IntegrityIndex(correctionfile.Latitude, correctionfile.Longitude, tgaCorrectProcessingMethod.tgaCorrectSingleBaseStation);
                    if (!baseproviderset1[i].Name.Contains("tutorial base files") && bslist1.IsValidBaseStation(baseproviderset1[i].Name))
                    {                        
                        if (tmp_integrity1 > 100.0) // IntegrityIndex will return 999999 if integrity unknown
                        {
                            bUnknownIntegrity1 = true;
                        }
                        else
                        {
                            bUnknownIntegrity1 = false;
                        }
                        if (tmp_integrity1 >= dblMinIntegrityIndex && !bUnknownIntegrity1)
                        {
                            bAcceptableBase1 = true;
                        }
                        else
                        {
                            bAcceptableBase1 = false;
                        }                                    
                        if (bAcceptableBase1 || (bUnknownIntegrity1 && bAcceptUnknownIntegrities == true))
                        {
                            //we found an acceptable base.
                            if (iItemsSkipped < iSingleBaseSkipCount)
                            {
                                iItemsSkipped++;
                            }
                            else
                            {
                                strBaseFile = baseproviderset1[i].Name;
                                break;
                            }
                        }
                    }
                }

                if (DebugMode)
                {
                    strMessage = "SSFPostProcessing::AutomaticallySelectBaseStations -- ";
                    strMessage += "Provider Name: \"" + strBaseFile + "\"";
                    Logger.LogEvent(strMessage, EventLogEntryType.Information, Logger.EventID.PostProcessing, Logger.Category.PostProcessing);
                }

                #endregion

                // An empty string means no acceptable provider, or fewer acceptable providers than
                // the skip count; callers treat it as "no base station found".
                return strBaseFile;
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so a direct caller sees the exception, while
                // AutoPickBasestations catches it and reports an empty name.
                Logger.LogError("Unexpected Post-Processing Automatically Select Base Stations error.", ex);
                throw ex;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Callback function for handling progress events
        /// </summary>
        /// <param name="ProgressValue">Integer percentage of current task completed.</param>
        /// <param name="Operation">Progress Caption.</param>
        /// <param name="pCancel">IN - UserCancel flag.</param>
        private void cc_OnProgress(int ProgressValue, string Operation, ref bool pCancel)
        {
            try
            {
                // Hands the instance cancel flag back to the engine through pCancel before
                // forwarding the engine's percentage under the current progress step.
                pCancel = m_bCancel;
                RaiseProgressEvent(m_progress_step, ProgressValue, Operation);
            }
            catch (System.Threading.ThreadAbortException)
            {
                // The runtime raises ThreadAbortException again at the end of this catch, so the
                // abort still unwinds the thread; the helper only records the abort message once.
                HandleThreadAbortException(ref _postProcessingMessage);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Callback function for handling log events
        /// </summary>
        /// <param name="DetailLevel">Log detail level.</param>        
        private void cc_OnLog(tgaCorrectLogDetailLevel DetailLevel, string Description, ref bool pCancel)
        {
            try
            {
                // Sorts engine log lines by level. Informational lines go to the log and reset the
                // simulated percentage, progress lines advance it, and error lines also go to the
                // summary, where DeleteBadBaseFiles later looks for the paths of bad base files.
                switch (DetailLevel)
                {                    
                    case tgaCorrectLogDetailLevel.tgaCorrectLogInformational:
                        m_correctionfile.AddToLog(Description);
                        RaiseAddToProgressLogEvent(Description);
                        m_iProgressPercent = 0;
                        break;
                    case tgaCorrectLogDetailLevel.tgaCorrectLogProgress:
                        m_correctionfile.AddToLog(Description);
                        // DiffCorr sends this Comparing SatellitesInfo info in the Progress Log even though the Progress
                        // event handler does not get control.  It needs to be treated as such.
                        if (Description.Contains("Saving"))
                        {
                            RaiseProgressEvent(PROGRESS_STEP.SAVING_CORRECTIONS, m_iProgressPercent, Description);
                        }
                        else
                        {
                            RaiseProgressEvent(m_progress_step, m_iProgressPercent, Description);
                        }
                        RaiseAddToProgressLogEvent(Description);
                        // Simulated percentage for engine phases that give no numbers: successive
                        // progress lines report 0, 5, 10 … 95, after which the value goes to 100,
                        // is reset to 5 and the climb repeats.
                        m_iProgressPercent += 5;
                        if (m_iProgressPercent > 95)
                        {
                            m_iProgressPercent = 5;
                        }
                        break;                    
                    case tgaCorrectLogDetailLevel.tgaCorrectLogErrors:
                        m_correctionfile.AddToLog(Description);
                        m_correctionfile.AddToSummary(Description);
                        RaiseAddToProgressLogEvent(Description);
                        m_iProgressPercent = 0;                        
                        break;
                    default:
                        break;
                }

                // Keeps the cancel state that came back through pCancel, so the progress callback
                // and the single-base loops see the same flag.
                m_bCancel = pCancel;

            }
            catch (System.Threading.ThreadAbortException)
            {
                HandleThreadAbortException(ref _postProcessingMessage);
            }
            catch (Exception e)
            {
                // Other errors are reported as progress log text and not rethrown, so they never
                // reach the engine through the callback.
                RaiseAddToProgressLogEvent("Differential Correction Unexpected Error: " + e.Message);
            }
        }        

        /// <summary>
        /// Provider download progress is forwarded under the current step; the Cancel argument is
        /// left untouched, so a download cannot be cancelled from here.
        /// </summary>
        private void m_baseprovidermanager_OnProgress(int ProgressValue, string Operation, ref bool Cancel)
        {
            RaiseProgressEvent(m_progress_step, ProgressValue, Operation);
        }

        private void m_baseprovidermanager_OnLog(tgaCorrectLogDetailLevel DetailLevel, string Description, ref bool Cancel)
        {
            // Do Nothing
        }

        /// <summary>
        /// Export percentages arrive as short and widen to int for the shared progress event.
        /// </summary>
        private void m_export_Progress(short Percent, string Operation)
        {
            RaiseProgressEvent(m_progress_step, Percent, Operation);
        }

        private void m_export_Complete(bool Successful, MelsaVex.ExportStatistics Statistics, string Results, string MoreDetailsFileName)
        {
            // Both flags are set before the semaphore is released below, so PostProcessing, which
            // waits on that semaphore, reads the result of this export once its wait returns.
            m_bExportSucceeded = Successful;
            m_bExportCompleted = true;

            // Replace \n with \r\n because it doesn't happen automatically... it really should
            String strResults = Results.Replace("\n", "\r\n");

            string strMessage = "";
            // A successful export goes to the log only; a failure goes to the summary as well, so
            // it shows in the short report.
            if (Successful)
            {
                strMessage = strResults + "\r\n\r\nExport Completed Successfully\r\n";
                strMessage += "-------------------------------------";
                m_correctionfile.AddToLog(strMessage);
            }
            else
            {
                strMessage = "Export Failed";
                strMessage += "\r\n";
                strMessage += strResults + "\r\n\r\n";
                strMessage += "-------------------------------------";
                m_correctionfile.AddToLog(strMessage);
                m_correctionfile.AddToSummary(strMessage);
            }
            RaiseProgressEvent(m_progress_step, 100, strMessage);   // continue on event to complete

            // The semaphore is created with a count of zero and a maximum of one, so each export
            // must release it once and PostProcessing must consume it before the next release; a
            // second release without a wait in between throws SemaphoreFullException.
            m_exportSemaphore.Release();
        }


        /// <summary>
        /// Only detail levels 1 and 2 are copied to the correction file's log; level 0, any other
        /// value and TheTime are ignored.
        /// </summary>
        private void m_export_Log(short DetailLevel, DateTime TheTime, string Description)
        {
            /*
             * PFOLogMessageDetailInformation						= 0
             * PFOLogMessageDetailProgress							= 1
             * PFOLogMessageDetailErrors							= 2
             */
            switch (DetailLevel)
            {
                case 1:
                    m_correctionfile.AddToLog(Description);
                    break;
                case 2:
                    m_correctionfile.AddToLog(Description);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Vertex progress in whole percent using integer division: vertex 3 of 8 gives 3 * 100 / 8
        /// = 37, and a vertex count of zero reports 0 instead of dividing by zero. The message
        /// shows the vertex number counted from 1.
        /// </summary>
        private void postprocess_Progress(int lCurrentVertex, int lVertexCount)
        {
            try
            {
                int iPercent = 0;
                if (lVertexCount == 0)
                {
                    iPercent = 0;
                }
                else
                {
                    iPercent = lCurrentVertex * 100 / lVertexCount;
                }
                string strMessage = "Correcting Vertex " + (lCurrentVertex + 1) + " of " + lVertexCount;
                RaiseProgressEvent(m_progress_step, iPercent, strMessage);
            }
            catch (System.Threading.ThreadAbortException)
            {
                HandleThreadAbortException(ref _postProcessingMessage);
            }
            catch (Exception)
            {
                // ignore progress errors
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts the post-processing thread.
        /// </summary>
        /// <returns>true if the thread was started, false if not.</returns>
        public bool Start(ICorrectionFiles correctionfiles, int iNumBaseStationsInHStarGroup, bool bUseMultipleHStarProviders, int iNumSingleBaseStationRetries, double dblMaxBaseStationDistance, double dblMinIntegrityIndex, bool bAcceptUnknownIntegrities, string strExportName)
        {
            // Convenience overload: iRetry is left at 0, and the project correction flag is taken
            // from the instance property as it stands at this moment.
            SSFPostProcessing.POST_PROCESSSING_PARAMS ppParams = new SSFPostProcessing.POST_PROCESSSING_PARAMS();
            ppParams.bCorrectProjectInPostProcessing = m_bCorrectProjectAsPartOfPostProcessing;
            ppParams.icorrectionfiles = correctionfiles;
            ppParams.iNumBaseStationsInHStarGroup = iNumBaseStationsInHStarGroup;
            ppParams.dblMaxBaseDistance = dblMaxBaseStationDistance;
            ppParams.dblMinIntegrityIndex = dblMinIntegrityIndex;
            ppParams.bAcceptUnknownIntegrities = bAcceptUnknownIntegrities;
            ppParams.strExportName = strExportName;
            ppParams.iNumSingleBaseStationRetries = iNumSingleBaseStationRetries;
            ppParams.bUseMultipleHStarProviders = bUseMultipleHStarProviders;            
            return Start(ppParams);
        }

        public bool Start(SSFPostProcessing.POST_PROCESSSING_PARAMS ppParams)
        {
            m_bAbortMessageWrittenToLog = false;

            // Blocks the caller until the previous run's RaiseCompleteEvent signals the lock; the
            // event starts signalled, so the first Start passes straight through.
            m_threadLock.WaitOne();

            m_thread = new Thread(new ParameterizedThreadStart(PostProcessing), 1 << 20);  // 1 << 20 = 1048576 = 1 Mb
            m_thread.Name = "Post-Processing";
            if (m_thread == null)
            {
                return false;
            }

            // The struct is boxed when passed as the thread argument, so PostProcessing works on
            // its own copy and later changes by the caller do not reach it.
            m_thread.Start(ppParams);                
            return true;
        }

        /// <summary>
        /// Starts the automatic base station selection thread.
        /// </summary>
        /// <returns>true if the thread was started, false if not.</returns>
        public bool StartAutoPickBasestations(CorrectionFile correctionfile,
                                                    int iNumBaseStations, 
                                                    bool bUseMultipleHStarProviders, 
                                                    int iSingleBaseSkipCount, 
                                                    double dblMaxBaseStationDistance, 
                                                    double dblMinIntegrityIndex, 
                                                    bool bAcceptUnknownIntegrities,
                                                    bool bShowProgress)
        {
            // Uses a lock of its own, so an auto-pick run does not wait for a post-processing run,
            // and the two can share instance state such as the base provider group array at the
            // same time.
            m_bAbortMessageWrittenToLog = false;

            m_threadLockAutoPick.WaitOne();

            m_threadAutoPick = new Thread(new ParameterizedThreadStart(AutoPickBasestations));
            m_threadAutoPick.Name = "Auto Pick Basestations";
            if (m_threadAutoPick == null)
            {
                return false;
            }

            // Every field is assigned before the struct is boxed for the thread, as C# requires
            // before an unassigned local struct can be used.
            SSFPostProcessing.AUTO_PICK_BASESTATION_PARAMS parameters;

            parameters.correctionfile = correctionfile;
            parameters.bAcceptUnknownIntegrities = bAcceptUnknownIntegrities;
            parameters.dblMaxBaseStationDistance = dblMaxBaseStationDistance;
            parameters.dblMinIntegrityIndex = dblMinIntegrityIndex;
            parameters.iNumBaseStations = iNumBaseStations;
            parameters.iSingleBaseSkipCount = iSingleBaseSkipCount;
            parameters.bUseMultipleHStarProviders = bUseMultipleHStarProviders;            
            m_threadAutoPick.Start(parameters);
            return true;
        }

        /// <summary>
        /// Automatically Pick Basestations
        /// </summary>
        /// <param name="obData"></param>
        private void AutoPickBasestations(object obData)
        {
            // Starts empty so the completion event reports an empty name when selection throws.
            // The finally block raises AutoPickBaseStationComplete and then releases
            // m_threadLockAutoPick, letting the next StartAutoPickBasestations through.
            string strBaseFile = "";
            try
            {
                SSFPostProcessing.AUTO_PICK_BASESTATION_PARAMS parameters = (SSFPostProcessing.AUTO_PICK_BASESTATION_PARAMS)obData;

                strBaseFile = AutomaticallySelectBaseStations(parameters.correctionfile, 
                                                              parameters.iNumBaseStations, 
                                                              parameters.bUseMultipleHStarProviders, 
                                                              parameters.iSingleBaseSkipCount, 
                                                              parameters.dblMaxBaseStationDistance, 
                                                              parameters.dblMinIntegrityIndex, 
                                                              parameters.bAcceptUnknownIntegrities);
            }
            catch (Exception e)
            {
                Logger.LogError("SSFPostProcessing::AutoPickBasestations", e);
            }
            finally
            {
                if (AutoPickBaseStationComplete != null)
                {
                    AutoPickBaseStationComplete(strBaseFile);
                }
                m_threadLockAutoPick.Set();
            }
        }

        /// <summary>
        /// Cancels the post-processing thread.
        /// </summary>
        public void Cancel()
        {
            // Aborts the worker thread; the nested catch blocks route the ThreadAbortException
            // through HandleThreadAbortException, and the finally in PostProcessing still raises
            // Complete and releases the thread lock.
            if (m_thread != null)
            {
                m_thread.Abort();
            }
        }

        /// <summary>
        /// Indicates the post-processing's thread state.
        /// </summary>
        public System.Threading.ThreadState State
        {
            get
            {
                // Before the first Start there is no thread, so Unstarted is reported; afterwards
                // the state is that of the most recent thread, which reads Stopped once a run has
                // ended.
                if (m_thread == null)
                {
                    return System.Threading.ThreadState.Unstarted;
                }
                return m_thread.ThreadState;
            }
        }

        /// <summary>
        /// Return the post-processing error message.
        /// </summary>
        public string PostProcessingMessage
        {
            // Starts each run as "Unspecified Error" and ends as "Success", "Failure", the text of
            // an unexpected exception, a per-project failure line or the abort message.
            get { return _postProcessingMessage; }
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Worker thread body. For each file with PostProcess set and valid data it deletes old
        /// .cor output, then loops: correct, export, wait for the export to complete, rename the
        /// shapefile parts and optionally correct the project, retrying single-base work while the
        /// status calls for it. Some failures return at once, abandoning the remaining files. The
        /// final status is mapped to success or failure, and the finally block always raises
        /// Complete.
        /// </summary>
        private void PostProcessing(object obData)
        {
            #region Initial State
            // The run counts as failed unless it reaches the success cases of the status mapping
            // at the end, so an early return keeps "Unspecified Error" unless a branch set another
            // message.
            _postProcessSuccess = false;
            _postProcessingMessage = "Unspecified Error";
            int iRetry = 0;
            bool bHStarData = false;

            #endregion

            try
            {
                SSFPostProcessing.POST_PROCESSSING_PARAMS ppParams = (SSFPostProcessing.POST_PROCESSSING_PARAMS)obData;
                ICorrectionFiles icorrectionfiles = ppParams.icorrectionfiles;
                int iNumBaseStationsInHStarGroup = ppParams.iNumBaseStationsInHStarGroup;
                double dblMaxBaseDistance = ppParams.dblMaxBaseDistance;
                double dblMinIntegrityIndex = ppParams.dblMinIntegrityIndex;
                bool bAcceptUnknownIntegrities = ppParams.bAcceptUnknownIntegrities;
                string strExportName = ppParams.strExportName;
                int iNumSingleBaseStationRetries = ppParams.iNumSingleBaseStationRetries;                
                bool bUseMultipleHStarProviders = ppParams.bUseMultipleHStarProviders;

                #region Log Input Parameters

                if (DebugMode)
                {
                    string strMessage = "SSFPostProcessing::PostProcessing -- ";
                    strMessage += "Starting, number of correction files =  " + icorrectionfiles.Count;
                    strMessage += ", iNumBaseStationsInHStarGroup =  " + iNumBaseStationsInHStarGroup;
                    strMessage += ", dblMaxBaseDistance =  " + dblMaxBaseDistance;
                    strMessage += ", dblMinIntegrityIndex =  " + dblMinIntegrityIndex;
                    strMessage += ", bAcceptUnknownIntegrities =  " + bAcceptUnknownIntegrities;
                    strMessage += ", strExportName =  \"" + strExportName + "\"";
                    strMessage += ", iNumSingleBaseStationRetries =  " + iNumSingleBaseStationRetries;
                    strMessage += ", bUseMultipleHStarProviders =  " + bUseMultipleHStarProviders;
                    Logger.LogEvent(strMessage, EventLogEntryType.Information, Logger.EventID.PostProcessing, Logger.Category.PostProcessing);
                }

                #endregion
                CorrectionFile correctionfile = null;
                IPostProccessingFileInfo fileinfodata = null;

                #region Do Differential Correction
                // The file count is read once, when the loop starts.
                for (int iFile = icorrectionfiles.Count, iCorrFile = 0; iCorrFile < iFile; iCorrFile++)
                {
                    correctionfile = icorrectionfiles.CorrectionFile(iCorrFile);
                    if (DebugMode)
                    {
                        string strMessage = "SSFPostProcessing::PostProcessing -- ";
                        strMessage += "Correction file =  " + iCorrFile;
                        strMessage += ", Correction file name:  \"" + correctionfile.FileName + "\"";
                        strMessage += ", PostProcess =  " + correctionfile.PostProcess;
                        Logger.LogEvent(strMessage, EventLogEntryType.Information, Logger.EventID.PostProcessing, Logger.Category.PostProcessing);
                    }
                    // Files not marked for post-processing are skipped without any progress event.
                    if (correctionfile.PostProcess)
                    {
                        // The project name is passed as the progress message, and the file index
                        // is zero-based.
                        RaiseProjectProgressEvent(PROGRESS_STEP.INIT, iCorrFile, iFile, correctionfile.Project, correctionfile);
                        fileinfodata = (IPostProccessingFileInfo)correctionfile;

                        #region Post-Processing File
                        // Files whose data is not valid are skipped without a log entry or a
                        // status change.
                        if (fileinfodata.ValidData)
                        {
                            DeleteCORFiles(correctionfile);
                            InitWorkingSetProperties(icorrectionfiles.BaseDataDirectory, bUseMultipleHStarProviders && correctionfile.HStarData, correctionfile.Directory);

                            // Only the first file starts from the caller's retry number; every
                            // later file starts at 0. A value of 1 therefore makes the first file
                            // pick a new base at once, skipping the nearest acceptable station.
                            if (iCorrFile == 0)
                            {
                                iRetry = ppParams.iRetry;  //set in results form when retrying bad files.
                            }
                            else
                            {
                                iRetry = 0;
                            }

                            POST_PROCESSING_STATUS status = POST_PROCESSING_STATUS.UNKNOWN;
                            bHStarData = fileinfodata.HStarData;
                            // Retry loop for one file: single-base correction advances iRetry
                            // through the ref argument, and the loop repeats while it stays at or
                            // below the configured retry count.
                            do
                            {
                                if (DebugMode)
                                {
                                    string strMessage = "SSFPostProcessing::PostProcessing -- ";
                                    strMessage += "Starting Differential Correction, Retry = " + iRetry;
                                    Logger.LogEvent(strMessage, EventLogEntryType.Information, Logger.EventID.PostProcessing, Logger.Category.PostProcessing);
                                }
                                if (DifferentialCorrection(correctionfile, iNumBaseStationsInHStarGroup, bUseMultipleHStarProviders, ref iRetry, iNumSingleBaseStationRetries, dblMaxBaseDistance, dblMinIntegrityIndex, bAcceptUnknownIntegrities))
                                {
                                    // A false result from Export returns at once, so later files
                                    // are not processed, and the finally block reports completion.
                                    if (Export(strExportName, ref _postProcessingMessage))
                                    {
                                        if (m_exportSemaphore.WaitOne(60000, false)) // wait upto 1 minute for export to complete before timing out
                                        {
                                            // handle the cases where the call to export succeeded but flag getting changed might not have happened yet due to thread contention.
                                            for (int i = 0; i < 5; i++)
                                            {
                                                if (m_bExportSucceeded)
                                                {
                                                    break;
                                                }

                                                // backoff in increasing amounts
                                                Thread.Sleep(i * 1000);
                                            }

                                            if (m_bExportCompleted)
                                            {
                                                if (m_bExportSucceeded)
                                                {
                                                    // rename the shapefile files with the file date
                                                    if (correctionfile.FileNameDate.Length > 0)
                                                    {
                                                        string strShapefileName = m_export.OutputFiles.Substring(0, m_export.OutputFiles.IndexOf("\0")) + "\\Point_Ge";
                                                        string strNewShapefileName = m_export.OutputFiles.Substring(0, m_export.OutputFiles.IndexOf("\0")) + "\\Point_Ge-" + correctionfile.FileNameDate;
                                                        // The .dbf part decides: when it exists, all three
                                                        // parts are moved; when it is missing, the status
                                                        // becomes missing correction data, which the retry
                                                        // rules below treat as a reason to retry single-base
                                                        // processing.
                                                        if (File.Exists(strShapefileName + ".dbf"))
                                                        {
                                                            File.Move(strShapefileName + ".dbf", strNewShapefileName + ".dbf");
                                                            File.Move(strShapefileName + ".shp", strNewShapefileName + ".shp");
                                                            File.Move(strShapefileName + ".shx", strNewShapefileName + ".shx");
                                                            status = POST_PROCESSING_STATUS.UNKNOWN;
                                                        }
                                                        else
                                                        {
                                                            status = POST_PROCESSING_STATUS.PROJECT_MISSING_CORRECTION_DATA_ERROR;
                                                        }
                                                    }

                                                    // Project correction runs only when the shapefile
                                                    // step did not flag missing data and the run was
                                                    // started with project correction enabled; its
                                                    // result becomes the status examined by the retry
                                                    // rules.
                                                    if (status != POST_PROCESSING_STATUS.PROJECT_MISSING_CORRECTION_DATA_ERROR)
                                                    {
                                                        if (ppParams.bCorrectProjectInPostProcessing)
                                                        {
                                                            status = CorrectProject();
                                                        }                                                    
                                                    }
                                                }
                                                else
                                                {
                                                    Logger.LogError("Post-Processing Export Failure after Correction Completion");
                                                    correctionfile.AddToLog("\r\n-- Export Failure --");
                                                    correctionfile.AddToSummary("\r\n-- Export Failure --");
                                                    // An export that completed without success ends the
                                                    // whole run in HStar group mode or when retries are
                                                    // used up; in every other case control falls through
                                                    // to the retry rules with the status unchanged.
                                                    if ((bHStarData && bUseMultipleHStarProviders) || iRetry > iNumSingleBaseStationRetries)
                                                    {
                                                        // hStar export failure or iRetry exceeded
                                                        return;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                            	// The semaphore was signalled but the completed flag
                                            	// is false, so the run stops here.
                                            	Logger.LogError("Post-Processing Export Failure");
                                            	correctionfile.AddToLog("\r\n-- Export Failure --");
                                            	correctionfile.AddToSummary("\r\n-- Export Failure --");
                                    			return;
                                            }
                                        }
                                        else
                                        {
                                            // No completion within the wait ends the whole run;
                                            // the file's log still receives the completion marker.
                                            Logger.LogError("Post-Processing ExportTimeout");
                                            correctionfile.AddToLog("Export Timeout");
                                            correctionfile.AddToSummary("Export Timeout");
                                            correctionfile.AddToLog("\r\n-- Post-Processing Complete --");
                                            correctionfile.AddToSummary("\r\n-- Post-Processing Complete --");
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        return;
                                    }

                                    #region Re-try Processing
                                    // Retries apply only to single-base processing; HStar group
                                    // runs go straight to the completion marker.
                                    if (!bHStarData || !bUseMultipleHStarProviders)
                                    {
                                        // Retry when data was missing, when project correction
                                        // failed, or when project correction was requested and the
                                        // status is UNKNOWN or the enum's default value.
                                        if (status == POST_PROCESSING_STATUS.PROJECT_MISSING_CORRECTION_DATA_ERROR ||
                                            (status == POST_PROCESSING_STATUS.UNKNOWN && ppParams.bCorrectProjectInPostProcessing) ||
                                            status == POST_PROCESSING_STATUS.PROJECT_CORRECTION_ERROR ||
                                            (status == default(POST_PROCESSING_STATUS) && ppParams.bCorrectProjectInPostProcessing))
                                        {
                                            // With the limit passed, `continue` only re-checks the
                                            // while condition, which now fails: with 2 retries
                                            // allowed and iRetry at 3, the limit is logged and the
                                            // loop ends without the "Complete" marker.
                                            if (iRetry > iNumSingleBaseStationRetries)
                                            {
                                                correctionfile.AddToLog("\r\n-- Post-Processing Retry Limit --");
                                                correctionfile.AddToSummary("\r\n-- Post-Processing Retry Retry Limit --");
                                                if (iNumSingleBaseStationRetries > 1)
                                                {
                                                    // When more than one retry is allowed, the base file
                                                    // name is cleared, so the next time this file is
                                                    // corrected it picks a base again instead of reusing
                                                    // this one.
                                                    correctionfile.BaseFile = ""; // prevents projects from using the same base twice							
                                                }
                                            }
                                            else
                                            {
                                                correctionfile.AddToLog("\r\n-- Post-Processing Retry " + iRetry + " --");
                                                correctionfile.AddToSummary("\r\n-- Post-Processing Retry " + iRetry + " --");
                                            }
                                            // With retries left, the next pass runs single-base
                                            // correction with iRetry above 0, which forces a new
                                            // base pick skipping iRetry acceptable stations; at
                                            // iRetry 1 the nearest acceptable station is passed
                                            // over.
                                            continue;
                                        }
                                    }
                                    correctionfile.AddToLog("\r\n-- Post-Processing Complete --");
                                    correctionfile.AddToSummary("\r\n-- Post-Processing Complete --");
                                    // Leaves the retry loop for this file; the outer loop moves on
                                    // to the next file.
                                    break;
                                    #endregion
                                }
                                else
                                {
                                    // A failed correction stops the whole run, not just this file,
                                    // and sets a message naming the project and device.
                                    correctionfile.AddToLog("\r\n-- Post-Processing Failed --");
                                    correctionfile.AddToSummary("\r\n-- Post-Processing Failed, See Log for Details --");
                                    _postProcessingMessage = "Post-Processing for project \"" + correctionfile.Project + "\" and device \"" + correctionfile.Device + "\" failed.";                                
                                    return;
                                }
                            } while (iRetry <= iNumSingleBaseStationRetries);
                        }
                        #endregion
                    }
                }

                #endregion

                // Maps the last recorded status to the overall result. UNPROCESSED counts as
                // success only when the last export succeeded and project correction was not
                // requested; PARTIAL, OUT_OF_TOLERANCE and FINAL_COMPLETE count as success;
                // everything else is a failure.
                switch(m_post_processing_status)
                {
                    case POST_PROCESSING_STATUS.UNPROCESSED:
                    {
                        if (m_bExportSucceeded && !ppParams.bCorrectProjectInPostProcessing)
                        {
                            _postProcessSuccess = true;
                            _postProcessingMessage = "Success";
                        }
                        else
                        {
                            _postProcessingMessage = "Failure";
                        }
                    }
                        break;

                    case POST_PROCESSING_STATUS.UNKNOWN:
                        _postProcessingMessage = "Failure";
                        break;

                    case POST_PROCESSING_STATUS.DIFF_CORRECTION_ERROR:
                    case POST_PROCESSING_STATUS.PROJECT_CORRECTION_ERROR:
                    case POST_PROCESSING_STATUS.PROJECT_MISSING_CORRECTION_DATA_ERROR:
                    case POST_PROCESSING_STATUS.UNEXPECTED_ERROR:
                        _postProcessingMessage = "Failure";
                        break;

                    case POST_PROCESSING_STATUS.PARTIAL:
                    case POST_PROCESSING_STATUS.OUT_OF_TOLERANCE:
                    case POST_PROCESSING_STATUS.FINAL_COMPLETE:
                        _postProcessSuccess = true;
                        _postProcessingMessage = "Success";
                        break;

                    default:
                        _postProcessingMessage = "Failure";
                        break;
                }
                
            }
            catch (System.Threading.ThreadAbortException)
            {
                HandleThreadAbortException(ref _postProcessingMessage);
            }
            catch (Exception e)
            {
                // The message of an unexpected exception becomes the run's message shown to the
                // Complete handler.
                _postProcessingMessage = e.Message;
                Logger.LogError("SSFPostProcessing::PostProcessing", e);
            }
            finally
            {
                // Runs after normal completion, early returns, exceptions and aborts alike, so
                // Complete is always raised and m_threadLock is always released.
                RaiseCompleteEvent(m_post_processing_status, iRetry, bHStarData, _postProcessSuccess, _postProcessingMessage);
            }
        }

        /// <summary>
        /// Resets the status to UNPROCESSED for each attempt, then sends HStar data to group
        /// correction when multiple providers are enabled; everything else, including HStar data
        /// with that option off, uses single-base correction.
        /// </summary>
        private bool DifferentialCorrection(CorrectionFile correctionfile, int iNumBaseStationsInHStarGroup, bool bUseMultipleHStarProviders, ref int iRetry, int iNumSingleBaseStationRetries, double dblMaxBaseDistance, double dblMinIntegrityIndex, bool bAcceptUnknownIntegrities)
        {
            m_post_processing_status = POST_PROCESSING_STATUS.UNPROCESSED;

            IPostProccessingFileInfo fileinfodata = (IPostProccessingFileInfo)correctionfile;            
            if (fileinfodata.HStarData)
            {
                if (bUseMultipleHStarProviders)
                {
                    return DifferentialCorrectionHStar(correctionfile, iNumBaseStationsInHStarGroup, dblMaxBaseDistance, dblMinIntegrityIndex, bAcceptUnknownIntegrities);
                }
            }
            return DifferentialCorrectionSingleBase(correctionfile, ref iRetry, iNumSingleBaseStationRetries, dblMaxBaseDistance, dblMinIntegrityIndex, bAcceptUnknownIntegrities);
        }

        /// <summary>
        /// Writes the PFO configuration and properties to the debug output.
        /// </summary>
        private void OutputConfigurationAndProperties(string strPrefix, PFOConfiguration pfoc, PFOProperties pfop)
        {
            // Writes engine properties and configuration to the debug output. GetAllProperties
            // fills names and values as parallel arrays read by the same index, and for the
            // configuration only the item numbers are written. Debug.WriteLine calls are compiled
            // only in builds that define DEBUG.
            Array names = null;
            object values = null;
            if (pfop != null)
            {
                int iCount = ((ITGAProperties)pfop).Count;
                ((ITGAProperties)pfop).GetAllProperties(ref names, ref values);
                Array valueArray = (Array)values;
                // A space is added only after a non-empty prefix, so an empty prefix produces
                // lines that start with the property name.
                if (strPrefix.Length > 0)
                {
                    strPrefix += " ";
                }
                for (int i = 0; i < iCount; i++)
                {
                    Debug.WriteLine(strPrefix + names.GetValue(i) + " = " + valueArray.GetValue(i));
                }
            }
            if (pfoc != null)
            {
                for (int iCount = ((ITGAConfiguration)pfoc).ItemCount, i = 0; i < iCount; i++)
                {
                    Debug.WriteLine(strPrefix + "Configuration item " + i);
                }
            }
        }

		/// <summary>
		/// Single-base driver. It makes this file current for the callbacks, clears the log on a
		/// first attempt, then loops: delete old outputs, pick a base if none is set or the
		/// previous attempt failed on base data, run the core correction, and increment iRetry. A
		/// base-data failure left over after the loop, or a missing base name, returns false with
		/// BASE_DATA_ERROR.
		/// </summary>
		private bool DifferentialCorrectionSingleBase(CorrectionFile correctionfile, ref int iRetry, int iNumSingleBaseStationRetries, double dblMaxBaseDistance, double dblMinIntegrityIndex, bool bAcceptUnknownIntegrities)
        {
            try
            {
            	// Shared with the engine callbacks, the export callbacks and DeleteBadBaseFiles,
            	// all of which write into this file's log and summary.
            	m_correctionfile = correctionfile;

                #region Debug Start

                string strMessage;
                if (DebugMode)
                {
                    strMessage = "SSFPostProcessing::DifferentialCorrectionSingleBase -- ";
                    strMessage += ", Correction file name:  \"" + correctionfile.FileName + "\"";
                    strMessage += ", iRetry =  " + iRetry;
                    strMessage += ", iNumSingleBaseStationRetries =  " + iNumSingleBaseStationRetries;
                    strMessage += ", dblMaxBaseDistance =  " + dblMaxBaseDistance;
                    strMessage += ", dblMinIntegrityIndex =  " + dblMinIntegrityIndex;
                    strMessage += ", bAcceptUnknownIntegrities =  " + bAcceptUnknownIntegrities;
                    Logger.LogEvent(strMessage, EventLogEntryType.Information, Logger.EventID.PostProcessing, Logger.Category.PostProcessing);
                }

                #endregion

                #region Try DifferentialCorrectionSingleBase with every base station in range.

                // Log and summary are cleared only on the first attempt, so retry passes add to
                // the same record.
                if (iRetry == 0)
                {
                    m_correctionfile.Log = "";
                    m_correctionfile.Summary = "";
                }
                m_iProgressPercent = 0;
                m_progress_step = PROGRESS_STEP.INIT;
                RaiseProgressEvent(m_progress_step, 0, "Initializing");
                bool bSuccess = false;
                bool bBaseError = false;

                // as soon as we fail due to base data, alert to get new base data if there is a problem
                if (iRetry > 0)
                {
                    // PostProcessing starts a retry pass with iRetry above zero, so the base is
                    // picked again at once and the retry banner is written.
                    bBaseError = true;
                }

                // Attempt loop traced with 2 retries allowed and no base set: attempt 1 picks with
                // skip 0 and fails on base data, iRetry becomes 1; attempt 2 skips one station,
                // iRetry becomes 2; attempt 3 skips two, iRetry becomes 3, and the loop stops.
                // That is at most retries + 1 attempts, and any other outcome stops it earlier.
                do
                {
                    DeleteCORFiles(m_correctionfile);
                    DeleteExportFiles(m_correctionfile);
                    if (bBaseError)
                    {
                        m_correctionfile.AddToLog("");
                        m_correctionfile.AddToSummary(" ");
                        m_correctionfile.AddToLog("***** Base Retry: " + iRetry + " *****");
                        m_correctionfile.AddToSummary("***** Base Retry: " + iRetry + " *****");
                        m_correctionfile.AddToLog("");
                        m_correctionfile.AddToSummary(" ");
                    }
                    // not do this when iRetry == 0 because that is our first automatic pick from singlebase module
                    if (m_correctionfile.BaseFile == "" || bBaseError)
                    {
                        // Selection always asks for one station with multiple providers off, so
                        // the non-group branch is used, and the skip count equals the retry
                        // number.
                        m_progress_step = PROGRESS_STEP.DOWNLOAD_BASE_DATA;
                        RaiseProgressEvent(m_progress_step, 0, "Selecting Base Station");
                        // Automatically Select Base Stations
                        m_correctionfile.BaseFile = AutomaticallySelectBaseStations(m_correctionfile, 1, false, iRetry, dblMaxBaseDistance, dblMinIntegrityIndex, bAcceptUnknownIntegrities);
                    }
                    
                    // No selectable base ends this file at once with BASE_DATA_ERROR, without
                    // further attempts.
                    if (String.IsNullOrEmpty(m_correctionfile.BaseFile))
                    {
                        RaiseProgressEvent(m_progress_step, 100, "Could not find base station for base file.");
                        m_correctionfile.AddToLog("Could not find base station for base file.");
                        m_correctionfile.AddToSummary("Could not find base station for base file.");
                        m_correctionfile.Status = POST_PROCESSING_STATUS.BASE_DATA_ERROR;
                        return false;
                    }

                    // The core method sets bBaseError only when the provider could not be found or
                    // its base data could not be obtained; only those failures keep this loop
                    // going.
                    bSuccess = DifferentialCorrectionSingleBase(m_correctionfile.BaseFile, ref bBaseError);
                    iRetry++;
                } while (!m_bCancel && !bSuccess && bBaseError  && (iRetry <= iNumSingleBaseStationRetries));
                // A base-data failure still set after the loop means every allowed attempt failed
                // on base data.
                if (bBaseError)
                {
                    RaiseProgressEvent(m_progress_step, 100, "Could not find base data after " + iNumSingleBaseStationRetries + " retries");
                    m_correctionfile.AddToLog("Could not find base data after " + iNumSingleBaseStationRetries + " retries");
                    m_correctionfile.AddToLog("Please check base data source configuration and/or retry post-processing later.");
                    m_correctionfile.Status = POST_PROCESSING_STATUS.BASE_DATA_ERROR;
                    return false;
                }
                // Other failures, such as an unread base, a correction error or a cancel, return
                // false without a further attempt.
                if (!bSuccess)
                {
                    return false;
                }

                #endregion                
                
                return true;
            }
            catch (System.Threading.ThreadAbortException)
            {
                HandleThreadAbortException(ref _postProcessingMessage);
                return false;
            }
            catch (Exception e)
            {
                // Logged here and rethrown, so PostProcessing's general catch sets the run's
                // message from it.
                m_correctionfile.AddToLog("Correction Failed");
                m_correctionfile.Status = POST_PROCESSING_STATUS.UNEXPECTED_ERROR;
                Logger.LogError("SSFPostProcessing::DifferentialCorrectionSingleBase", e);
                throw e;
            }
        }

        /// <summary>
        /// One correction attempt against the named base provider. It builds rover segments from
        /// the SSF file, requires that a base was read, finds the provider, fetches its base data
        /// and reference position, runs the correction, and finally deletes any base files the
        /// summary reports as bad. bBaseError is set only when the provider is not found or its
        /// base data cannot be obtained.
        /// </summary>
        private bool DifferentialCorrectionSingleBase(string strBaseFile, ref bool bBaseError)
        {
            bBaseError = false;
            SessionSegmentSetBuilder pSessionSegmentSetBuilder = null;
            SessionSegmentSet psessionSegmentSetRover = null;
            BaseProviderManager pBaseProviderManager = null;
            BaseProviderSet baseproviderset = null;

            try
            {
                m_iProgressPercent = 0;
                m_progress_step = PROGRESS_STEP.INIT;
                RaiseProgressEvent(m_progress_step, 0, "Initializing");
                if (m_bCancel) { return false; }

                #region Create the Session Segments from the SSF Files

                pSessionSegmentSetBuilder = new SessionSegmentSetBuilder();
                // 7200 seconds is a two-hour gap, the same maximum gap that
                // CreateSessionSegmentsFromSSFFiles uses.
                pSessionSegmentSetBuilder.MaximumGapTime = 7200;
                pSessionSegmentSetBuilder.AddSSFFile(m_correctionfile.Path);
                tgaBaseCarrierType basecarriertype = default(tgaBaseCarrierType);
                bool bOneHertzComplete = false;
                bool bBaseRead = false;
                psessionSegmentSetRover = new SessionSegmentSet();
                pSessionSegmentSetBuilder.BuildSet(psessionSegmentSetRover, ref basecarriertype, ref bOneHertzComplete, ref bBaseRead);
                // Only bBaseRead is examined among the values BuildSet returns. A false value
                // fails with BASE_DATA_ERROR but leaves bBaseError false, so the caller makes no
                // further attempt.
                if (!bBaseRead)
                {
                    RaiseProgressEvent(m_progress_step, 100, "Base Data is not yet available");
                    m_correctionfile.AddToLog("Base Data is not yet available");
                    m_correctionfile.AddToLog("Try again later or if the GNSS is on turn it off and retry now");
                    m_correctionfile.AddToSummary("Base Data is not yet available");
                    m_correctionfile.AddToSummary("Try again later or if the GNSS is on turn it off and retry now");
                    m_correctionfile.Status = POST_PROCESSING_STATUS.BASE_DATA_ERROR;
                    return false;
                }

                #endregion

                #region Do the base data processing.
                m_correctionfile.AddToLog("Getting base data for station \"" + strBaseFile + "\"\n");
                m_correctionfile.AddToSummary("Getting base data for station \"" + strBaseFile + "\"\n");

                // Looks up the provider by name; a null result is handled as "Base File was not
                // Found" further down, which does ask the caller for another attempt.
                baseproviderset = m_baseprovidermanager.BaseProviderSet.FindByName(strBaseFile);

                if (baseproviderset != null)
                {
                    //Test for cancel
                    if (m_bCancel)
                    {
                        return false;
                    }

                    #region Get Base Data

                    int count = baseproviderset.Count;
                    // No provider in the set fails without asking for another attempt; more than
                    // one is only logged as a duplicate, and the first entry is used.
                    if (count < 1)
                    {
                        RaiseProgressEvent(m_progress_step, 100, "Could not find base data for \"" + strBaseFile + "\"");
                        m_correctionfile.AddToLog("Could not find base data for \"" + strBaseFile + "\"");
                        m_correctionfile.AddToLog("Please manually set the base data source and retry post-processing.");
                        m_correctionfile.Status = POST_PROCESSING_STATUS.BASE_DATA_ERROR;
                        return false;
                    }
                    else if (count > 1)
                    {
                        RaiseProgressEvent(m_progress_step, 100, "Duplicate base data for \"" + strBaseFile + "\"");
                        m_correctionfile.AddToLog("Duplicate base data for \"" + strBaseFile + "\"");
                        m_correctionfile.AddToLog("Please manually remove or rename the duplicate base data source.\n");
                    }

                    pBaseProviderManager = new BaseProviderManagerClass();
                    pBaseProviderManager.BaseProviderSet = baseproviderset;

                    bool bBaseFilesCompleted = false;

                    // The local base folder is built from the user's Documents folder, giving
                    // "<Documents>\GPS Projects\Default\Base".
                    string strPFODirPersonal = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
	                strPFODirPersonal += @"\GPS Projects\Default\";

                    string strCompCanonLocalBaseDir = strPFODirPersonal + @"Base";

                    // A null base data set means nothing could be fetched for this provider, which
                    // is handled below as a base-data failure.
                    BaseDataSet psessionSegmentSetBaseStationBase = InternetSearchForSingleBaseProcessing( baseproviderset[0], psessionSegmentSetRover, strCompCanonLocalBaseDir);
                    if (psessionSegmentSetBaseStationBase == null)
                    {
                        bBaseFilesCompleted = false;
                    }
                    else
                    {
                        bBaseFilesCompleted = true;
                        // The reference-position step decides the flag, overwriting the true set
                        // on the line above.
                        bBaseFilesCompleted = SetRefPosFromBaseProvider(psessionSegmentSetBaseStationBase, baseproviderset[0]);
                    }
                    #endregion

                    #region Do the differential correction processing.
                    if (bBaseFilesCompleted)
                    {
                        #region Diff Correct
                        m_progress_step = PROGRESS_STEP.DIFF_CORRECTING;
                        bBaseFilesCompleted = CorrectForSingleBaseProcessing(baseproviderset[0], psessionSegmentSetRover,
                                psessionSegmentSetBaseStationBase, tgaCorrectProcessingMethod.tgaCorrectSingleBaseStation,
                                m_correctionfile.Directory);

                        if (m_bCancel)
                        {
                            return false;
                        }

                        // A correction failure deletes the base files reported as bad and sets
                        // DIFF_CORRECTION_ERROR, but leaves bBaseError false, so the caller stops
                        // rather than trying another base.
                        if (!bBaseFilesCompleted)
                        {
                            DeleteBadBaseFiles();   // try to delete bad base files that are causing correction errors.

                            RaiseProgressEvent(m_progress_step, 100, "Differential Correction Failed.");
                            m_correctionfile.AddToLog("Differential Correction Failed");
                            m_correctionfile.AddToSummary("Differential Correction Failed");
                            m_correctionfile.Status = POST_PROCESSING_STATUS.DIFF_CORRECTION_ERROR;
                            return false;
                        }
                        #endregion
                    }
                    else
                    {
                        // Failing to obtain base data sets bBaseError, so the caller may try the
                        // next acceptable station.
                        bBaseError = true;
                        DeleteBadBaseFiles();   // try to delete bad base files that are causing base files errors.

                        RaiseProgressEvent(m_progress_step, 100, "Getting Base Data Failed.");
                        m_correctionfile.AddToLog("Getting Base Data Failed");
                        m_correctionfile.AddToLog("Try again later");
                        m_correctionfile.AddToSummary("Getting Base Data Failed");
                        m_correctionfile.AddToSummary("Try again later");
                        m_correctionfile.Status = POST_PROCESSING_STATUS.BASE_DATA_ERROR;
                        return false;
                    }
                    #endregion
                }
                else
                {
                    bBaseError = true;

                    DeleteBadBaseFiles();   // try to delete bad base files that are causing base files errors.

                    RaiseProgressEvent(m_progress_step, 100, "Base File was not Found.");
                    m_correctionfile.AddToLog("Base File was not Found");
                    m_correctionfile.AddToSummary("Base File was not Found");
                    m_correctionfile.Status = POST_PROCESSING_STATUS.BASE_DATA_ERROR;
                    return false;
                }
                #endregion

                // Runs after a successful correction too, so bad base files reported along the way
                // are still removed.
                DeleteBadBaseFiles();   // try to delete bad base files that are causing base files errors.
                
                return true;
            }
            catch (System.Threading.ThreadAbortException)
            {
                HandleThreadAbortException(ref _postProcessingMessage);
                return false;
            }
            catch (Exception e)
            {
                m_correctionfile.AddToLog("Correction Failed");
                m_correctionfile.Status = POST_PROCESSING_STATUS.UNEXPECTED_ERROR;
                Logger.LogError("SSFPostProcessing::DifferentialCorrectionSingleBase", e);
                throw e;
            }
            finally
            {
                #region Release COM objects
                // Releases the builder, the rover segments, the temporary manager and the found
                // provider set on every exit path, including returns and rethrown exceptions.
                if(pSessionSegmentSetBuilder!=null)
                {
                    ReleaseComObject(pSessionSegmentSetBuilder);
                }
                if(psessionSegmentSetRover!=null)
                {
                    ReleaseComObject(psessionSegmentSetRover);
                }
                if(pBaseProviderManager!=null)
                {
                    ReleaseComObject(pBaseProviderManager);
                }
                if (baseproviderset != null)
                {
                    ReleaseComObject(baseproviderset);
                }
                #endregion
            }
        }

        /// <summary>
        /// Deletes every file in the correction file's folder whose name ends in ".cor", comparing
        /// in lower case so ".COR" is removed too; subfolders are not searched. Errors are written
        /// to the current correction file and not rethrown.
        /// </summary>
        private void DeleteCORFiles(CorrectionFile cf)
        {
            try
            {
                if (cf == null)
                {
                    return;
                }
                string[] files = Directory.GetFiles(cf.Directory);
                foreach (string path in files)
                {
                    string file = path.ToLower();

                    if (file.EndsWith(".cor"))
                    {
                        File.Delete(path);
                        cf.AddToLog("Deleting: " + path);
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                HandleThreadAbortException(ref _postProcessingMessage);
            }
            catch (Exception e)
            {
                m_correctionfile.AddToLog("Deleting .cor Files Failed");
                m_correctionfile.Status = POST_PROCESSING_STATUS.UNEXPECTED_ERROR;
                Logger.LogError("SSFPostProcessing::DeleteCORFiles -- ", e);
            }
        }

        /// <summary>
        /// Removes shapefile parts (.shp, .dbf, .shx) from the correction file's folder before a
        /// new attempt, matching suffixes in lower case; errors are logged and not rethrown.
        /// </summary>
        private void DeleteExportFiles(CorrectionFile cf)
        {
            try
            {
                if (cf == null)
                {
                    return;
                }
                string[] files = Directory.GetFiles(cf.Directory);
                foreach (string path in files)
                {
                    string file = path.ToLower();

                    // A name can end in only one of the three suffixes, so each path is deleted at
                    // most once even though the three tests are independent.
                    if (file.EndsWith(".shp"))
                    {
                        File.Delete(path);
                        cf.AddToLog("Deleting: " + path);
                    }
                    if (file.EndsWith(".dbf"))
                    {
                        File.Delete(path);
                        cf.AddToLog("Deleting: " + path);
                    }
                    if (file.EndsWith(".shx"))
                    {
                        File.Delete(path);
                        cf.AddToLog("Deleting: " + path);
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                HandleThreadAbortException(ref _postProcessingMessage);
            }
            catch (Exception e)
            {
                m_correctionfile.AddToLog("Deleting .cor Files Failed");
                m_correctionfile.Status = POST_PROCESSING_STATUS.UNEXPECTED_ERROR;
                Logger.LogError("SSFPostProcessing::DeleteExportFiles -- ", e);
            }
        }

        /// <summary>
        /// Scans the current file's summary for each occurrence of m_strBaseDataLocalDirectory,
        /// cuts out the path that follows up to its archive extension, and deletes that file only
        /// when BAD_BASE_DATA_PREFIX immediately precedes it. Each deletion sets the file's status
        /// to BASE_DATA_ERROR and is logged in both log and summary.
        /// </summary>
        private void DeleteBadBaseFiles()
        {
            try
            {
                int nStart = m_correctionfile.Summary.IndexOf(m_strBaseDataLocalDirectory);
                // No mention of the base folder means there is nothing to delete.
                if (nStart < 0) { return; }

                string strBadBaseDataLine = m_correctionfile.Summary.Substring(nStart);
                int nEnd = 0;
                const int nIndexDirect = 4;
                int nBadBaseDataPrefixLength = BAD_BASE_DATA_PREFIX.Length;
                string strPrefix = "";
                bool bBadBaseDataPrefixMatched = false;
                while (strBadBaseDataLine.Length > 0)
                {
                    #region Check preceding characters for prefix
                    // The text just before the path must equal the prefix exactly, as in
                    // "...Unable to extract base data from <folder>\f.zip This file may...". A
                    // path too close to the start of the summary can never match.
                    if (nStart - nBadBaseDataPrefixLength < 0)
                    {
                        bBadBaseDataPrefixMatched = false;
                    }
                    else
                    {
                        strPrefix = m_correctionfile.Summary.Substring(nStart - nBadBaseDataPrefixLength, nBadBaseDataPrefixLength);
                        if (strPrefix == BAD_BASE_DATA_PREFIX)
                        {
                            bBadBaseDataPrefixMatched = true; // safe to delete, we know end file name boundaries 
                        }
                        else
                        {
                            bBadBaseDataPrefixMatched = false; // DANGER, could be deleting a good file if we are not careful.
                        }
                    }
                    #endregion

                    // The path text is cut where the explanation sentence begins, so the extension
                    // search below cannot run past the path into later text.
                    int nIndexStartNextMessage = strBadBaseDataLine.IndexOf(BAD_BASE_DATA);
                    if (nIndexStartNextMessage < 0) { nIndexStartNextMessage = strBadBaseDataLine.IndexOf(BAD_BASE_DATA2); }
                    if (nIndexStartNextMessage > 0)
                    {
                        strBadBaseDataLine = strBadBaseDataLine.Substring(0, nIndexStartNextMessage);
                    }

                    // Extensions are tried in order ".zip", ".EXE", then ".Z", case-sensitively,
                    // and the path keeps nEnd + 4 characters. For "C:\B\f.zip", ".zip" sits at
                    // index 6, giving 10 characters, the whole path. For ".Z" the index is moved
                    // back 2 first: in "C:\B\f.eph.Z", ".Z" is at 10, becomes 8, and 12 characters
                    // are kept, again the whole path.
                    nEnd = strBadBaseDataLine.IndexOf(".zip");
                    if (nEnd < 0)
                    {
                        nEnd = strBadBaseDataLine.IndexOf(".EXE");
                    }
                    if (nEnd < 0)
                    { //.sab.Z // .eph.Z
                        nEnd = strBadBaseDataLine.IndexOf(".Z");
                        if (nEnd > 0)
                        {
                            nEnd -= 2;
                        }
                    }
                    if (nEnd > 0)
                    {
                        strBadBaseDataLine = strBadBaseDataLine.Substring(0, nEnd + nIndexDirect);
                        // Without the confirmed prefix the path is not deleted, but the scan still
                        // moves past it to the next occurrence.
                        if (bBadBaseDataPrefixMatched)
                        {
                            // Look to delete bad base file on the machine here
                            try
                            {
                                if (File.Exists(strBadBaseDataLine))
                                {
                                    m_correctionfile.Status = POST_PROCESSING_STATUS.BASE_DATA_ERROR;
                                    m_correctionfile.AddToLog("Deleting Bad Base File: " + strBadBaseDataLine + "\r\n");
                                    m_correctionfile.AddToSummary("Deleting Bad Base File: " + strBadBaseDataLine + "\r\n");
                                    if (DebugMode)
                                    {
                                        string strMessage = "SSFPostProcessing::DeleteBadBaseFiles -- ";
                                        strMessage += "File: \"" + strBadBaseDataLine + "\"";
                                        Logger.LogEvent(strMessage, EventLogEntryType.Information, Logger.EventID.PostProcessing, Logger.Category.PostProcessing);
                                    }
                                    File.Delete(strBadBaseDataLine);
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.LogError("Failure checking existence of or deleting Base File Path: \"" + strBadBaseDataLine + "\"", ex);
                                // Rethrown to the outer catch, which logs the failure, sets
                                // UNEXPECTED_ERROR and ends the scan, so later bad files in the
                                // summary are left in place.
                                throw ex;
                            }
                        }
                        // The next search starts one character past the end of the cut path: with
                        // nStart 100 and nEnd 6 the path ends before 110, so the search resumes at
                        // 111. The index found in the remainder is shifted back by the offset to
                        // give a position in the full summary.
                        int nNextOffset = nStart + nEnd + 1 + nIndexDirect;
                        if (nNextOffset < m_correctionfile.Summary.Length)
                        {
                            nStart = m_correctionfile.Summary.Substring(nNextOffset).IndexOf(m_strBaseDataLocalDirectory);
                            if (nStart >= 0)
                            {
                                nStart += nNextOffset;
                                strBadBaseDataLine = m_correctionfile.Summary.Substring(nStart);
                            }
                            else
                            {
                                strBadBaseDataLine = ""; // force exit of while loop
                            }
                        }
                        else
                        {
                            strBadBaseDataLine = ""; // force exit of while loop
                        }
                    }
                    else
                    {
                        // An occurrence with no recognised extension ends the scan, even if later
                        // occurrences exist.
                        strBadBaseDataLine = ""; // force exit of while loop
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                HandleThreadAbortException(ref _postProcessingMessage);
            }
            catch (Exception e)
            {
                m_correctionfile.AddToLog("Deleting Bad Base Files Failed");
                m_correctionfile.Status = POST_PROCESSING_STATUS.UNEXPECTED_ERROR;
                Logger.LogError("SSFPostProcessing::DeleteBadBaseFiles -- ", e);
            }
        }

        public POST_PROCESSING_STATUS CorrectProject()
        {
            // Wraps the m_pproject handle in a Project and returns whatever status that overload
            // produces; PostProcessing uses the result to decide on retries.
            return CorrectProject(new Project(m_pproject));
        }

        /// <summary>
        /// Creates a SessionSegmentSet from SSF Files.
        /// </summary>
        /// <param name="roverFilePath">SSF File Name.</param>
        /// <returns></returns>
        private SessionSegmentSet CreateSessionSegmentsFromSSFFiles(string roverFilePath)
        {
            // Builds rover segments the same way as the core single-base method, with a two-hour
            // maximum gap, but discards the flags BuildSet returns; the caller takes over the
            // returned set and must release it.
            SessionSegmentSetBuilder pSessionSegmentSetBuilder = new SessionSegmentSetBuilder();
            pSessionSegmentSetBuilder.AddSSFFile(roverFilePath);

            SessionSegmentSet psessionSegmentSetRover = new SessionSegmentSet();

            // Maximum "Gap" time in seconds.
            pSessionSegmentSetBuilder.MaximumGapTime = 7200;

            tgaBaseCarrierType basecarriertype = default(tgaBaseCarrierType);
            bool bHasHStarData = false, bTimePeriodsValid = false;

            pSessionSegmentSetBuilder.BuildSet(psessionSegmentSetRover, ref basecarriertype, ref bHasHStarData, ref bTimePeriodsValid);

            return psessionSegmentSetRover;
        }


        public bool InitWorkingSetProperties(string strBaseDataLocalDirectory, bool bUseMultipleBaseProviders, string strOutputDirectory)
        {
            return true;
        }

        /// <summary>
        /// An abort unwinds through several nested catch blocks, and each calls this helper; the
        /// flag, reset by each Start call, keeps the abort message to one entry in the log and
        /// summary and sets the run's message only once.
        /// </summary>
        private void HandleThreadAbortException(ref string strMessage)
        {
            if (!m_bAbortMessageWrittenToLog)
            {
                strMessage = "Post-Processing was Aborted by User.";
                m_correctionfile.AddToLog(strMessage);
                m_correctionfile.AddToSummary(strMessage);
                m_bAbortMessageWrittenToLog = true;
            }
        }

        public bool ExportSetupExists(string strExportName)
        {
            // Setup names are read by index from 1 to NumberOfSetupNames and compared with exact,
            // case-sensitive equality; the temporary Export object is released on both the found
            // and the not-found return.
            Export pexport = new Export();
            for (short i = 1; i <= pexport.NumberOfSetupNames; i++)
            {
                if (pexport.GetSetupName(i) == strExportName)
                {
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(pexport);
                    return true;
                }
            }
            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(pexport);
            return false;
        }

        /// <summary>
        /// Determine if we should download base data now.  Base data is downloaded once a month.
        /// </summary>
        /// <returns></returns>
        private bool RequireBaseDataDownload()
        {
            // Compares year and month separately: a last download in month 12 of one year and now
            // in month 1 of the next gives true through the year test; months 3 and 5 of the same
            // year give true; the same month gives false. A date never loaded stays
            // DateTime.MinValue, year 1, so the first check always downloads.
            try
            {
                // Normally we can skip similar downloads for the same month we download base data
                DateTime dtNow;
                dtNow = new DateTime();
                dtNow = DateTime.Now;   // get now
                if(m_datetimeLastDownload.Year < dtNow.Year || m_datetimeLastDownload.Month < dtNow.Month)
                {
                    return true;
                }
                return false; // already downloaded this month
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Reads the last download date from the properties file; a missing file returns true and
        /// leaves the date unchanged. When several "Date: " lines exist, the last one parsed wins,
        /// and a line that fails to parse returns false, keeping the date from any earlier line.
        /// The date is written and parsed with the current culture, so both sides must run under
        /// the same culture settings.
        /// </summary>
        private bool ReadSSFProperties()
        {
            try
            {
                string strLine = "";

	            string propertyFilename = Path.Combine(Configuration.Instance.AppSettings, PROPERTIES_FILE_NAME);
                string propertyValue = "";

                // read the last download date if the file exists
                if (File.Exists(propertyFilename))
                {
                    using (StreamReader sr = new StreamReader(propertyFilename))
                    {
                        while (!sr.EndOfStream)
                        {
                            strLine = sr.ReadLine();
                    
                            // look for the last download date
				            if (strLine.StartsWith(LAST_DOWN_DATE_KEY))
				            {
					            // The key's own colon is the first one on the line, so everything
					            // after it, trimmed, is the date text.
					            propertyValue = strLine.Substring(strLine.IndexOf(':')+1).Trim();
                                m_datetimeLastDownload = Convert.ToDateTime(propertyValue);
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Rewrites the whole file with a single date line; failures are ignored, so the next
        /// process start would see the older date and download again.
        /// </summary>
        private void WriteSSFProperties()
        {
            try
            {
	            string propertyFilename = Path.Combine(Configuration.Instance.AppSettings, PROPERTIES_FILE_NAME);
                string strLine = "";
                using (StreamWriter sw = new StreamWriter(propertyFilename))
                {
                    // Only the date part is stored, which is enough because
                    // RequireBaseDataDownload compares only year and month.
                    strLine = LAST_DOWN_DATE_KEY + m_datetimeLastDownload.ToShortDateString();
                    sw.WriteLine(strLine);
                }
            }
            catch (Exception)
            {
                // ignore errors writing it out
            }
        }
        #endregion
        #region Private Members

        /// <summary>
        /// Source of the provider set used for selection and lookups; null means the instance is
        /// not set up, which PFOfficeInstalled reports.
        /// </summary>
        private BaseProviderManager m_baseprovidermanager;
        private IBaseProviderGroupManager m_baseprovidergroupmanager;
        /// <summary>
        /// Saved base provider groups; null makes BaseDataSourceExists and BaseDataSources throw,
        /// and automatic HStar selection adds new groups to it.
        /// </summary>
        private BaseProviderGroupArray m_baseprovidergrouparray;
        private PFOCorrectCommonLib.ITGAConfiguration m_tgaconfig;
        /// <summary>
        /// Export engine whose OutputFiles text gives the folder where the shapefile parts are
        /// renamed after a successful export.
        /// </summary>
        private MelsaVex.Export m_export;
        private CorrectionFile m_correctionfile;
        /// <summary>
        /// Simulated percentage advanced by cc_OnLog for engine phases that report no numbers of
        /// their own.
        /// </summary>
        private int m_iProgressPercent;
        /// <summary>
        /// Progress step tag attached by all callbacks to the progress events they forward; the
        /// correction methods change it as work moves between phases.
        /// </summary>
        private PROGRESS_STEP m_progress_step;
        /// <summary>
        /// Cancel state handed to the engine by cc_OnProgress and checked between the steps of
        /// single-base correction.
        /// </summary>
        private bool m_bCancel;
        private DralaRix.GPSMetadataOptions m_gpsmetadataoptions;
        private DralaRix.PostProcessVertexes m_postprocessvertexes;
        /// <summary>
        /// Status that PostProcessing maps to overall success or failure; DifferentialCorrection
        /// resets it to UNPROCESSED before each attempt.
        /// </summary>
        private POST_PROCESSING_STATUS m_post_processing_status;
        public BaseStationSettings m_basestationsettings;
        private Thread m_thread;
        private Thread m_threadAutoPick;
        /// <summary>
        /// Set by the export Complete callback before it releases m_exportSemaphore, and read by
        /// PostProcessing once its wait returns.
        /// </summary>
        private bool m_bExportSucceeded;
        private bool m_bExportCompleted;
        private bool m_bAbortMessageWrittenToLog;
        /// <summary>
        /// Year and month of the last provider list download, loaded by ReadSSFProperties and saved
        /// by WriteSSFProperties.
        /// </summary>
        private DateTime m_datetimeLastDownload;
        private IntPtr m_pproject;
        private static bool m_bDebugMode;
        private string _postProcessingMessage;
        private bool _postProcessSuccess;
        /// <summary>
        /// Static license lock and its reference count, shared by every instance; only GetLicense
        /// and ReleaseLicense change them.
        /// </summary>
        private static MelsaVex.Export m_exportLicenseLock;
        private static int m_iRefCountLicenseLock;
        protected bool _isDisposed;

        IntPtr m_hwndParent = IntPtr.Zero;
        IntPtr m_hwndMap = IntPtr.Zero;
        /// <summary>
        /// Both locks start signalled so the first Start and the first StartAutoPickBasestations
        /// pass at once; each then resets itself until the matching completion code signals it
        /// again.
        /// </summary>
        readonly AutoResetEvent m_threadLock = new AutoResetEvent(true);
        readonly AutoResetEvent m_threadLockAutoPick = new AutoResetEvent(true);
        /// <summary>
        /// Starts at zero, so PostProcessing's wait blocks until the export Complete callback
        /// releases it; its maximum of one allows a single pending completion.
        /// </summary>
        Semaphore m_exportSemaphore = new Semaphore(0, 1);
        /// <summary>
        /// Folder text searched for in the correction summary by DeleteBadBaseFiles to find
        /// reported base file paths.
        /// </summary>
        string m_strBaseDataLocalDirectory = "";
        bool m_bCorrectProjectAsPartOfPostProcessing = true;

        #endregion

        #region Public Structs
        /// <summary>
        /// Arguments for the auto-pick thread, boxed into an object when the thread starts and
        /// unboxed in AutoPickBasestations.
        /// </summary>
        public struct AUTO_PICK_BASESTATION_PARAMS
        {
            public CorrectionFile correctionfile;
            public int iNumBaseStations;
            public int iSingleBaseSkipCount;
            public double dblMaxBaseStationDistance;
            public double dblMinIntegrityIndex;
            public bool bAcceptUnknownIntegrities;
            public bool bUseMultipleHStarProviders;
        }
        /// <summary>
        /// Arguments for the post-processing thread; iRetry applies only to the first correction
        /// file of a run, and every later file starts at 0.
        /// </summary>
        public struct POST_PROCESSSING_PARAMS
        {
            public bool bCorrectProjectInPostProcessing;
            public ICorrectionFiles icorrectionfiles;
            public int iNumBaseStationsInHStarGroup;
            public double dblMaxBaseDistance;
            public double dblMinIntegrityIndex;
            public bool bAcceptUnknownIntegrities;
            public string strExportName;
            public int iNumSingleBaseStationRetries;
            public int iRetry;
            public bool bUseMultipleHStarProviders;
        }
        
        #endregion
    }
}
