/*
 * Every public overload funnels into Log, which builds one line of text with an ID from NextID and
 * then asks GetLog for a logger. GetLog recomputes the log file path from Configuration on each
 * call and rebuilds the log4net repository only when that path differs from the last one, so a
 * changed log folder takes effect with the next entry. The stamp counter, the current logger and
 * its file are shared across threads: the stamp is advanced with compare-and-swap, and
 * reconfiguration runs under a lock.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace GARRALIA.Util
{
    /// <summary>
    /// Writes events, warnings and errors through log4net to a file in
    /// Configuration.Instance.LogDirectory named after the event source. Each call returns the
    /// entry's ID, a time stamp that is also safe as a file name (UnhandledExceptionHandler names
    /// its screenshot after it). Logging never throws: before Configuration is initialized, or if
    /// the file cannot be written, entries go to Trace only.
    /// </summary>
    public static class Logger
    {
        public enum EventID
        {
            GENERAL_INFORMATION,
            AppLegacy,
            BackgroundProcessComplete,
            UpdateFolder,
            cacheEntryOpened,
            CACHE_CLEANING,
            LAUNCHING_PROCESS,
            GET_DATA_REQUEST,
            PUT_DATA_REQUEST,
            OPENING_SOLUTION_TO_TRANSFORM,
            TRANSFER_COMPLETE,
            TRANSFER_COMPLETE_PUT,
            PROJECT_ADDED_TO_RPC,
            NOTIFY_CAM_OPERATION_COMPLETE,
            NOTIFY_CAM_OPERATION_COMPLETE_PUT,
            PROJECT_PULLED_FROM_QUEUE_FOR_PROCESSING,
            ABOUT_TO_PROCESS_PROJECT,
            FINISHED_PROCESS_PROJECT,
            POST_PROCESSING_FAILED,
            PostProcessing,
            PostProcessingDownloadedBaseStations,
            PPAutomationSettings
        }

        public enum Category
        {
            BusinessDebug,
            Configuration,
            GetData,
            PutData,
            PostProcessing,
            ProcessProject,
            ProjectMgmt,
            Segment,
            TransferDef
        }

        /// <summary>
        /// Guards _log and _logFile while the appender is replaced.
        /// </summary>
        static readonly object _locker = new object();
        static ILog _log;
        static string _logFile;
        /// <summary>
        /// Ticks of the last stamp handed out; only NextID changes it.
        /// </summary>
        static long _lastStamp;
        /// <summary>
        /// Kept per thread, so only a nested call on the thread that is reading the configuration
        /// is sent to Trace.
        /// </summary>
        [ThreadStatic] static bool _resolving;

        public static string LogEvent(string message)
        {
            return Log(message, EventLogEntryType.Information, EventID.GENERAL_INFORMATION, Category.BusinessDebug, null);
        }

        public static string LogEvent(string message, EventLogEntryType type)
        {
            return Log(message, type, EventID.GENERAL_INFORMATION, Category.BusinessDebug, null);
        }

        public static string LogEvent(string message, EventID eventID, Category category)
        {
            return Log(message, EventLogEntryType.Information, eventID, category, null);
        }

        public static string LogEvent(string message, EventLogEntryType type, EventID eventID, Category category)
        {
            return Log(message, type, eventID, category, null);
        }

        public static string LogWarning(string message)
        {
            return Log(message, EventLogEntryType.Warning, EventID.GENERAL_INFORMATION, Category.BusinessDebug, null);
        }

        public static string LogError(string message)
        {
            return Log(message, EventLogEntryType.Error, EventID.GENERAL_INFORMATION, Category.BusinessDebug, null);
        }

        public static string LogError(Exception exception)
        {
            // A null exception gives an entry with an empty message.
            return Log(exception == null ? "" : exception.Message, EventLogEntryType.Error, EventID.GENERAL_INFORMATION, Category.BusinessDebug, exception);
        }

        public static string LogError(string message, Exception exception)
        {
            return Log(message, EventLogEntryType.Error, EventID.GENERAL_INFORMATION, Category.BusinessDebug, exception);
        }

        static string Log(string message, EventLogEntryType type, EventID eventID, Category category, Exception exception)
        {
            string id = NextID();
            // For example, "[stamp] GENERAL_INFORMATION/BusinessDebug: text". An exception adds
            // its full ToString text on the next line.
            string text = string.Format("[{0}] {1}/{2}: {3}", id, eventID, category, message);
            if (exception != null)
                text += Environment.NewLine + exception;
            try
            {
                ILog log = GetLog();
                // Error and FailureAudit are written as errors, Warning as a warning, and every
                // other type as information.
                if (log == null)
                    Trace.WriteLine(type + " " + text);
                else if (type == EventLogEntryType.Error || type == EventLogEntryType.FailureAudit)
                    log.Error(text);
                else if (type == EventLogEntryType.Warning)
                    log.Warn(text);
                else
                    log.Info(text);
            }
            catch (Exception e)
            {
                // The entry still reaches Trace, and the ID is returned whether or not the write
                // succeeded.
                Trace.WriteLine("Logging failed: " + e.Message + Environment.NewLine + text);
            }
            return id;
        }

        /// <summary>
        /// Stamps are unique within the process: two entries in the same tick get consecutive
        /// ticks.
        /// </summary>
        static string NextID()
        {
            long now = DateTime.Now.Ticks, last, next;
            do
            {
                last = Interlocked.Read(ref _lastStamp);
                // Two calls that both read 1000 ticks: the first stores 1000, and the second finds
                // last at 1000 and stores 1001. If another thread changes _lastStamp between the
                // read and the exchange, the loop retries with the new value.
                next = Math.Max(now, last + 1);
            } while (Interlocked.CompareExchange(ref _lastStamp, next, last) != last);
            // Seven fraction digits print every tick, so consecutive ticks give distinct strings.
            return new DateTime(next).ToString("yyyyMMdd_HHmmss_fffffff");
        }

        /// <summary>
        /// (Re)configures the appender when the log folder changes, e.g. after CacheRoot is set.
        /// </summary>
        static ILog GetLog()
        {
            // Reading the log folder may itself log (a failing registry read); that entry goes to
            // Trace instead of recursing.
            if (_resolving || !Configuration.Initialized || Configuration.Instance == null)
                return null;
            string file;
            // Reset in finally so that a throwing read does not leave this thread's logging
            // diverted. The exception itself reaches the catch in Log.
            _resolving = true;
            try { file = Path.Combine(Configuration.Instance.LogDirectory, Configuration.Instance.EventSource + ".log"); }
            finally { _resolving = false; }
            lock (_locker)
            {
                // Only a changed path rebuilds the configuration; otherwise the cached logger is
                // returned.
                if (file != _logFile)
                {
                    Hierarchy hierarchy;
                    // The first call creates the named repository when getting it throws
                    // LogException, and later calls reuse it.
                    try { hierarchy = (Hierarchy)LogManager.GetRepository("GARRALIA.Util"); }
                    catch (LogException) { hierarchy = (Hierarchy)LogManager.CreateRepository("GARRALIA.Util"); }
                    // Drops the previous appender so entries stop going to the old file.
                    hierarchy.ResetConfiguration();
                    var layout = new PatternLayout("%date %-5level %message%newline");
                    layout.ActivateOptions();
                    // MinimalLock holds the file open only while each entry is written.
                    var appender = new FileAppender
                    {
                        File = file,
                        AppendToFile = true,
                        LockingModel = new FileAppender.MinimalLock(),
                        Layout = layout
                    };
                    appender.ActivateOptions();
                    hierarchy.Root.AddAppender(appender);
                    // All levels pass, so Info entries are written too.
                    hierarchy.Root.Level = Level.All;
                    hierarchy.Configured = true;
                    _log = LogManager.GetLogger("GARRALIA.Util", "GARRALIA");
                    // Set only after the appender is active. If setting it up throws, the stored
                    // path stays unchanged and the next call tries again.
                    _logFile = file;
                }
                return _log;
            }
        }
    }
}
