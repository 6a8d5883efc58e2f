/*
 * Writes an event, a warning and an error that all carry a unique marker. It then reads the log
 * file, which is named after the configured event source and stored in the log folder, and checks
 * the line format and the returned IDs.
 */
using System;
using System.IO;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.Util
{
    public class LoggerTests
    {
        [Fact]
        public void Entries_AreWrittenToTheConfiguredLogFolder()
        {
            // Logging needs Configuration, which can be initialized only once per process.
            UtilTestSetup.EnsureConfigured();
            // The "N" format gives 32 hex digits with no dashes, so the marker matches only this
            // run's lines in a file that may hold earlier output.
            string marker = Guid.NewGuid().ToString("N");

            string eventId = Logger.LogEvent("event " + marker, Logger.EventID.GET_DATA_REQUEST, Logger.Category.GetData);
            string warningId = Logger.LogWarning("warning " + marker);
            string errorId = Logger.LogError("error " + marker, new InvalidOperationException("inner " + marker));

            string file = Path.Combine(Configuration.Instance.LogDirectory, Configuration.Instance.EventSource + ".log");
            string log = File.ReadAllText(file);
            // Levels are padded to the width of ERROR, so "INFO" is followed by two spaces before
            // the bracketed ID.
            Assert.Contains("INFO  [" + eventId + "] GET_DATA_REQUEST/GetData: event " + marker, log);
            Assert.Contains("WARN  [" + warningId + "]", log);
            Assert.Contains("ERROR [" + errorId + "]", log);
            // The inner exception's message is written to the file as well.
            Assert.Contains("inner " + marker, log);
            Assert.NotEqual(eventId, warningId);
            // UnhandledExceptionHandler names its screenshot after the error's ID.
            Assert.Equal(-1, errorId.IndexOfAny(Path.GetInvalidFileNameChars()));
        }
    }
}
