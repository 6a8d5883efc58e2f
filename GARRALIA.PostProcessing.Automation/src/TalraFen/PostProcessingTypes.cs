using System;
using System.Runtime.InteropServices;
using DralaRix;

namespace TalraFen
{
    /// <summary>The step a progress report belongs to.</summary>
    public enum PROGRESS_STEP
    {
        INIT,
        DOWNLOAD_BASE_DATA,
        DIFF_CORRECTING,
        PROJECT_CORRECTION,
        SAVING_CORRECTIONS,
        EXPORTING
    }

    /// <summary>
    /// Outcome of post-processing one file. The values are those of GARRALIA.Project.PostProcessingStatus,
    /// into which PostProcessor casts them for its results.
    /// </summary>
    public enum POST_PROCESSING_STATUS
    {
        UNPROCESSED = 0,
        PARTIAL = 1,
        OUT_OF_TOLERANCE = 2,
        FINAL_COMPLETE = 3,
        BASE_DATA_ERROR = 4,
        DIFF_CORRECTION_ERROR = 5,
        PROJECT_CORRECTION_ERROR = 6,
        PROJECT_MISSING_CORRECTION_DATA_ERROR = 7,
        UNEXPECTED_ERROR = 8,
        UNKNOWN = 9
    }

    public enum CORRECTION_FILE_TYPE
    {
        SSF_FILE,
        UNKNOWN_TYPE
    }

    /// <summary>Where a file's base data lies; no caller sets a value.</summary>
    public enum BASE_FILE_LOCATION
    {
    }

    public enum FILE_SEARCH_LOCATION
    {
        SEARCH_CURRENT_PROJECT,
        SEARCH_DOWNLOADED_PROJECTS,
        SEARCH_UPLOADS
    }

    public delegate void SSFPostProcessing_ProjectProgress(PROGRESS_STEP progress_step, int iProject, int iNumProjects, string strProjectName, CorrectionFile correctionfile);
    public delegate void SSFPostProcessing_Progress(PROGRESS_STEP progress_step, int iProgressPercent, string strMessage);
    public delegate void SSFPostProcessing_Complete(POST_PROCESSING_STATUS post_processing_status, int iRetry, bool bHStarData, bool bSuccess, string strMessage);
    public delegate void SSFPostProcessing_AddToProgressLog(string strMessage);
    public delegate void SSFPostProcessing_AutoPickBaseStationComplete(string strBaseName);
    public delegate void AutoPostProcess_ProjectDelegate(string strProject);
    public delegate void MidaLiaPPAutomation_ProjectDelegate(string strProject);

    /// <summary>COM entry point of the interactive post-processing dialog (AutoPostProcess).</summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAutoPostProcess
    {
        bool PathfinderOfficeInstalled { get; }
        PFO_INSTALLATION CheckPathfinderOfficeInstallation();
        bool ShowDialog(IntPtr hwndParent, IntPtr hwndMap, IntPtr pproject, GPSMetadataOptions gpsmetadataoptions, PostProcessVertexes postprocessvertexes, ICorrectionFiles icorrectionfiles);
    }

    /// <summary>COM entry point of the field application (MidaLiaPPAutomation).</summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMidaLiaPPAutomation
    {
        string CacheDirectory { get; set; }
        uint ProjectWindowsMessage { get; set; }
        bool ShowDialog(IntPtr hwndParent, IntPtr hwndMap, IntPtr pproject, GPSMetadataOptions gpsmetadataoptions, PostProcessVertexes postprocessvertexes, FILE_SEARCH_LOCATION file_search_location);
    }

    /// <summary>The enterprise part of MidaLiaPPAutomation: staging a project's correction data in Uploads.</summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMidaLiaEnterprisePPAutomation
    {
        bool CopyToUploads(string strProjectPath);
    }
}
