/*
 * Holds one correction file's path-derived parts, caller-set processing options, log and summary
 * text, and results read back after post-processing. Setting Path splits it into directory, file
 * name, extension, trailing date text, file type and a sibling ".mer" merge path. Either Read
 * overload first pulls the time range, mean position, position count and H* flag from the SSF file
 * through a COM builder. It then asks PostProcessVertexes for vertex counts and reduces them to
 * one Status. ValidData becomes true only after a Read finishes without exception, and Read
 * returns false while Path is empty, so Path must be set first.
 */
using System;
using DralaRix;
using System.Runtime.InteropServices;

namespace TalraFen
{
    /// <summary>
    /// Fixes the COM class identifier so COM clients keep resolving this class to the same GUID.
    /// </summary>
    [GuidAttribute("DDC025B8-FEC3-4c7e-8243-8B14BCE00D87")]
    public class CorrectionFile : ICorrectionFile, IPostProccessingFileInfo
    {
        public string Path
        {
            get
            {
                return (m_strPath);
            }
            set
            {

                // Any exception from the string splitting is caught below, which resets some
                // fields and passes the same exception on to the caller.
                try
                {
                    m_strPath = value;
                    // An empty path clears the derived parts and marks the type unknown instead of
                    // failing.
                    if (m_strPath.Length == 0)
                    {
                        m_strFileName = "";
                        m_strExtension = "";
                        m_strDirectory = "";
                        m_strFileNameDate = "";
                        m_correction_file_type = CORRECTION_FILE_TYPE.UNKNOWN_TYPE;
                    }
                    else
                    {
                        // A path with no backslash gives index -1, so the Substring below throws;
                        // a file name with no dot makes the extension Substring throw the same
                        // way. Example "D:\A\run-1111-22-33.ssf": directory "D:\A", file name
                        // "run-1111-22-33.ssf", extension ".ssf".
                        int index = m_strPath.LastIndexOf('\\');
                        m_strDirectory = m_strPath.Substring(0, index);
                        m_strFileName = m_strPath.Substring(index + 1);
                        m_strExtension = m_strFileName.Substring(m_strFileName.LastIndexOf('.'));
                        m_strFileNameDate = m_strFileName.Substring(0, m_strFileName.LastIndexOf('.'));
                        // The name without its extension must be longer than 11 characters, one
                        // more than a dash plus a 10-character date, before the last 10 characters
                        // are taken. "run-1111-22-33" (14) yields "1111-22-33", while "1111-22-33"
                        // (10) yields "". The characters themselves are not checked.
                        if (m_strFileNameDate.Length <= ("-XXXX-XX-XX").Length)
                        {
                            m_strFileNameDate = "";
                        }
                        else
                        {
                            m_strFileNameDate = m_strFileNameDate.Substring(m_strFileNameDate.Length - ("XXXX-XX-XX").Length);
                        }
                        // Comparing upper-cased text makes ".ssf", ".Ssf" and ".SSF" all count as
                        // SSF files.
                        if (m_strExtension.ToUpper() == ".SSF")
                        {
                            m_correction_file_type = CORRECTION_FILE_TYPE.SSF_FILE;
                        }
                        else
                        {
                            m_correction_file_type = CORRECTION_FILE_TYPE.UNKNOWN_TYPE;
                        }
                        // The merge path keeps the directory and base name and swaps the
                        // extension, so "D:\A\run.ssf" becomes "D:\A\run.mer".
                        m_strMergePath = (m_strDirectory + "\\" + m_strFileName.Substring(0, m_strFileName.LastIndexOf('.'))) + ".mer";

                    }
                }
                catch (Exception ex)
                {
                    // The directory and date text are not reset here, so after a failure they may
                    // still hold values from an earlier path.
                    m_strPath = "";
                    m_strFileName = "";
                    m_strExtension = "";
                    m_correction_file_type = CORRECTION_FILE_TYPE.UNKNOWN_TYPE;
                    throw (ex);
                }
            }
        }

        public string MergePath
        {
            get
            {
                return (m_strMergePath);
            }
        }

        public string FileName
        {
            get
            {
                return (m_strFileName);
            }
        }

        public double RequiredHorizontalEstimatedAccuracy
        {
            get
            {
                return (m_dblRequiredHorizontalEstimatedAccuracy);
            }
            set
            {
                m_dblRequiredHorizontalEstimatedAccuracy = value;
            }
        }

        public double RequiredVerticalEstimatedAccuracy
        {
            get
            {
                return (m_dblRequiredVerticalEstimatedAccuracy);
            }
            set
            {
                m_dblRequiredVerticalEstimatedAccuracy = value;
            }
        }

        public string Directory
        {
            get
            {
                return (m_strDirectory);
            }
        }

        public string FileNameDate
        {
            get
            {
                return (m_strFileNameDate);
            }
        }

        public string Device
        {
            get
            {
                return (m_strDevice);
            }
            set
            {
                m_strDevice = value;
            }
        }

        public string Project
        {
            get
            {
                return (m_strProject);
            }
            set
            {
                m_strProject = value;
            }
        }

        /// <summary>
        /// This class never fills this value from disk; it only holds what the caller assigns.
        /// </summary>
        public DateTime DateModified
        {
            get
            {
                return (m_datetime);
            }
            set
            {
                m_datetime = value;
            }
        }

        public CORRECTION_FILE_TYPE Type
        {
            get
            {
                return (m_correction_file_type);
            }
        }

        public bool PostProcess
        {
            get
            {
                return (m_bPostProcess);
            }
            set
            {
                m_bPostProcess = value;
            }
        }

        public BASE_FILE_LOCATION BaseFileLocation
        {
            get
            {
                return (m_base_file_location);
            }
            set
            {
                m_base_file_location = value;
            }
        }

        public string BaseFile
        {
            get
            {
                return (m_strBaseFile);
            }
            set
            {
                m_strBaseFile = value;
            }
        }

        /// <summary>
        /// Callers may set this, but each successful Read overwrites it with the status derived
        /// from the vertex counts.
        /// </summary>
        public POST_PROCESSING_STATUS Status
        {
            get
            {
                return (m_status);
            }
            set
            {
                m_status = value;
            }
        }

        #region IPostProccessingFileInfo Members

        /// <summary>
        /// Cleared at the start of every Read and set only when that Read reaches its end, so a
        /// failed Read always leaves this false.
        /// </summary>
        public bool ValidData
        {
            get { return (m_bValidPostProcessingFileInfo); }
        }

        public bool HStarData
        {
            get { return (m_bHStarData); }
        }

        public int NumPositions
        {
            get { return (m_iNumPositions); }
        }

        /// <summary>
        /// StartTime and StopTime are converted from the SSF's first and last position times in
        /// ReadSSFInfo; they stay at their defaults until a Read runs.
        /// </summary>
        public DateTime StartTime
        {
            get { return (m_datetimePPFileStartTime); }
        }

        public DateTime StopTime
        {
            get { return (m_datetimePPFileStopTime); }
        }

        public double Latitude
        { 
            get { return(m_dblPPFileLatitude);} 
        }

        public double Longitude
        {
            get { return (m_dblPPFileLongitude); }
        }

        /// <summary>
        /// Each call builds a new PostProcessVertexes, opened from the project folder and name, and
        /// hands it to the caller.
        /// </summary>
        public PostProcessVertexes VertexInfo(string strProjectPath, string strProjectName)
        {
            PostProcessVertexes vertexes = new DralaRix.PostProcessVertexes();
            vertexes.InitFromProjectPathAndName(strProjectPath, strProjectName);
            return (vertexes);
        }

        public PostProcessVertexes VertexInfo(IntPtr pproject)
        {
            PostProcessVertexes vertexes = new DralaRix.PostProcessVertexes();
            // The explicit IntPtr-to-int conversion throws OverflowException when the pointer
            // value does not fit in 32 bits.
            vertexes.InitFromProject((int)pproject);
            return (vertexes);
        }

        /// <summary>
        /// This method will fill in all the attributes of the post processing file information
        /// except for log and summary information
        /// </summary>
        /// <param name="strProjectPath">The path to where all the sdr files are located</param>
        /// <param name="strProjectName">The project name so that we can open the vertex database
        /// for determining output status</param>
        /// <returns></returns>
        public bool Read(string strProjectPath, string strProjectName)
        {
            try
            {
                // Cleared first so that any early return or caught exception below leaves the info
                // marked invalid.
                m_bValidPostProcessingFileInfo = false;

                // A null strProjectName throws here, and the catch below turns that into a false
                // result.
                if ((m_strPath.Length < 1) || (strProjectName.Length < 1))
                {
                    return (false);
                }

                // SSF attributes are read before the vertex summary, so an unreadable SSF file
                // ends the Read without touching Status.
                ReadSSFInfo();

                UInt32 numVerts = 0;
                UInt32 numVertsProcessed = 0;
                UInt32 numVertsAccepted = 0;
                UInt32 numVertsOx = 0;
                UInt32 numVertsFinalccepted = 0;
                UInt32 numVertsFinalOx = 0;
                UInt32 numVertsFinalProcessCompleteNotAccepted = 0;
                UInt32 numVertsRefSatIdChanged = 0;
                UInt32 numVertsCorrectionFlags = 0;
                UInt32 numVertsAlreadyProcessed = 0;
                UInt32 numVertsNeverRecievedRemote = 0;
                UInt32 numFinalVerts = 0;
                PostProcessVertexes ppVertexes = this.VertexInfo(strProjectPath, strProjectName);
                // Only the total, accepted, out-of-tolerance and final-accepted counts feed the
                // status decision; the other counts are fetched but not used.
                ppVertexes.VertexStatusSummary(ref numVerts, ref numVertsProcessed, ref numVertsAccepted,
                        ref numVertsOx, ref numVertsFinalccepted, ref numVertsFinalOx,
                        ref numVertsFinalProcessCompleteNotAccepted, ref numVertsRefSatIdChanged,
                        ref numVertsCorrectionFlags, ref numVertsAlreadyProcessed, ref numVertsNeverRecievedRemote, ref numFinalVerts);
                // The temporary table is closed once the counts have been copied into locals.
                ppVertexes.CloseTempTable();

                // Branch order matters. Counts (total 5, final accepted 5, others 0) give
                // FINAL_COMPLETE. (5, all others 0) gives UNPROCESSED, and so does (5, accepted 3,
                // out-of-tolerance 0, final accepted 0). (5, accepted 2, out-of-tolerance 1) gives
                // OUT_OF_TOLERANCE. (5, accepted 3, final accepted 2, out-of-tolerance 0) gives
                // PARTIAL.
                if (numVerts == 0)
                {
                    m_status = POST_PROCESSING_STATUS.FINAL_COMPLETE;
                }
                else if ((numVertsAccepted == 0) && (numVertsOx == 0) && (numVertsFinalccepted > 0))
                {
                    m_status = POST_PROCESSING_STATUS.FINAL_COMPLETE;
                }
                else if ((numVertsFinalccepted == 0) && (numVertsOx == 0))
                {
                    m_status = POST_PROCESSING_STATUS.UNPROCESSED;
                }
                else if (numVertsOx > 0)
                {
                    m_status = POST_PROCESSING_STATUS.OUT_OF_TOLERANCE;
                }
                else
                {
                    m_status = POST_PROCESSING_STATUS.PARTIAL;
                }

                m_bValidPostProcessingFileInfo = true;

                return (true);
            }
            catch (Exception)
            {
                return (false);
            }
        }

        /// <summary>
        /// Same steps as the path-based overload, but the vertexes come from an existing project
        /// pointer, so no project name is checked.
        /// </summary>
        public bool Read(IntPtr pproject)
        {
            try
            {
                m_bValidPostProcessingFileInfo = false;

                if (m_strPath.Length < 1)
                {
                    return (false);
                }

                ReadSSFInfo();

                UInt32 numVerts = 0;
                UInt32 numVertsProcessed = 0;
                UInt32 numVertsAccepted = 0;
                UInt32 numVertsOx = 0;
                UInt32 numVertsFinalccepted = 0;
                UInt32 numVertsFinalOx = 0;
                UInt32 numVertsFinalProcessCompleteNotAccepted = 0;
                UInt32 numVertsRefSatIdChanged = 0;
                UInt32 numVertsCorrectionFlags = 0;
                UInt32 numVertsAlreadyProcessed = 0;
                UInt32 numVertsNeverRecievedRemote = 0;
                UInt32 numFinalVerts = 0;
                PostProcessVertexes ppVertexes = this.VertexInfo(pproject);
                ppVertexes.VertexStatusSummary(ref numVerts, ref numVertsProcessed, ref numVertsAccepted,
                        ref numVertsOx, ref numVertsFinalccepted, ref numVertsFinalOx,
                        ref numVertsFinalProcessCompleteNotAccepted, ref numVertsRefSatIdChanged,
                        ref numVertsCorrectionFlags, ref numVertsAlreadyProcessed, ref numVertsNeverRecievedRemote, ref numFinalVerts);

                if (numVerts == 0)
                {
                    m_status = POST_PROCESSING_STATUS.FINAL_COMPLETE;
                }
                else if ((numVertsAccepted == 0) && (numVertsOx == 0) && (numVertsFinalccepted > 0))
                {
                    m_status = POST_PROCESSING_STATUS.FINAL_COMPLETE;
                }
                else if ((numVertsFinalccepted == 0) && (numVertsOx == 0))
                {
                    m_status = POST_PROCESSING_STATUS.UNPROCESSED;
                }
                else if (numVertsOx > 0)
                {
                    m_status = POST_PROCESSING_STATUS.OUT_OF_TOLERANCE;
                }
                else
                {
                    m_status = POST_PROCESSING_STATUS.PARTIAL;
                }

                m_bValidPostProcessingFileInfo = true;

                return (true);
            }
            catch (Exception)
            {
                return (false);
            }
        }
        #endregion

        /// <summary>
        /// This method reads the following information from the ssf for this file
        /// timeRange
        /// meanLatitude
        /// meanLongitude
        /// numPositions
        /// H* status
        /// base station id
        /// The times of the first and last points
        /// </summary>
        private void ReadSSFInfo()
        {
            // Starts as null so the finally block releases the COM object only if its construction
            // succeeded.
            DiffCorr.ISessionSegmentSetBuilder ssfBuilder = null;
            try
            {
                double firstPositionTime = 0.0;
                double lastPositionTime = 0.0;
                int iBaseStationId = 0;

                ssfBuilder = new DiffCorr.SessionSegmentSetBuilderClass();
                // The mean latitude, mean longitude, position count and H* flag are written
                // straight into the fields by reference; the base station id is read but not kept.
                ssfBuilder.GetSSFFileAttributes(m_strPath, ref firstPositionTime, ref lastPositionTime, ref m_dblPPFileLatitude,
                                                ref m_dblPPFileLongitude, ref m_iNumPositions, ref m_bHStarData, ref iBaseStationId);
                // The position times are seconds counted from this fixed epoch, so a first
                // position time of 3600.0 gives a start one hour after it.
                System.DateTime epoch = new DateTime(1980, 1, 6);
                m_datetimePPFileStartTime = epoch.AddSeconds(firstPositionTime);
                m_datetimePPFileStopTime = epoch.AddSeconds(lastPositionTime);
            }
            catch (Exception ex)
            {
                // Rethrowing passes the failure to Read, whose catch turns it into a false result.
                throw (ex);
            }
            finally
            {
                if (ssfBuilder != null)
                {
                    // FinalReleaseComObject drops every runtime reference to the COM builder at
                    // once, so it is released here rather than at garbage collection and must not
                    // be used afterwards.
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(ssfBuilder);
                }
            }

        }

        #region ICorrectionFile Members

        public string Log
        {
            get
            {
                return (m_strLog);
            }
            set
            {
                m_strLog = value;
            }
        }

        /// <summary>
        /// Each addition is followed by CRLF, so adding "a" then "b" gives "a\r\nb\r\n".
        /// </summary>
        public void AddToLog(string strLogAddition)
        {
            m_strLog = m_strLog + strLogAddition + "\r\n";
        }

        public string Summary
        {
            get
            {
                return (m_strSummary);
            }
            set
            {
                m_strSummary = value;
            }
        }

        /// <summary>
        /// Works like AddToLog, appending the text and then CRLF to the summary.
        /// </summary>
        public void AddToSummary(string strSummaryAddition)
        {
            m_strSummary = m_strSummary + strSummaryAddition + "\r\n";
        }

        #endregion

        #region Private attributes

        /// <summary>
        /// Holds the enum's default value until Path is first assigned.
        /// </summary>
        private CORRECTION_FILE_TYPE m_correction_file_type;
        /// <summary>
        /// Starts empty so Read's length check works before any Path has been set.
        /// </summary>
        private string m_strPath = "";
        private string m_strMergePath = "";
        private string m_strDirectory = "";
        private string m_strDevice = "";
        private string m_strProject = "";
        private string m_strFileName = "";
        private string m_strExtension = "";
        private string m_strFileNameDate = "";
        private DateTime m_datetime;
        private string m_strBaseFile = "";
        private BASE_FILE_LOCATION m_base_file_location;
        private bool m_bPostProcess;
        private POST_PROCESSING_STATUS m_status;
        private string m_strLog = "";
        private string m_strSummary = "";
        private double m_dblRequiredHorizontalEstimatedAccuracy;
        private double m_dblRequiredVerticalEstimatedAccuracy;

        // post processing file info
        private bool m_bValidPostProcessingFileInfo;
        private bool m_bHStarData;
        private int m_iNumPositions;       
        private DateTime m_datetimePPFileStartTime;
        private DateTime m_datetimePPFileStopTime;
        private double m_dblPPFileLatitude;
        private double m_dblPPFileLongitude;

        #endregion
        
    }
}
