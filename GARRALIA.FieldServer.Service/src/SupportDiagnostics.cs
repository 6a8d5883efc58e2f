/*
 * Each public method gathers one kind of system or process information and writes it to the file
 * path it is given, replacing any existing file: an event log as indented XML, the loaded
 * assemblies, runtime and environment facts, installed programs from the registry, and a CSV of
 * ready drives. The methods share no state and can be called in any order. Each builds its text in
 * memory or streams it, and any error from the system or from the file write reaches the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Microsoft.Win32;

namespace GARRALIA.FieldServer.Service
{
    /// <summary>
    /// Writes the diagnostic files of the support package (FieldServer.GetSupportPackage): event
    /// logs, loaded modules, environment, installed software and drives.
    /// </summary>
    internal static class SupportDiagnostics
    {
        /// <summary>Writes the entries of an event log as XML; a log that does not exist throws.</summary>
        public static void ExportEventLog(string logName, string fileName)
        {
            // Both the log and the writer are disposed even if enumeration throws. Disposing the
            // XmlWriter flushes it, so the file is complete only once the using block ends.
            using (var log = new EventLog(logName))
            using (var writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement("EventLog");
                writer.WriteAttributeString("Name", logName);
                foreach (EventLogEntry entry in log.Entries)
                {
                    writer.WriteStartElement("Entry");
                    // The round-trip "o" format keeps full tick precision and the local UTC
                    // offset, because TimeGenerated is local time.
                    writer.WriteAttributeString("Time", entry.TimeGenerated.ToString("o"));
                    writer.WriteAttributeString("Type", entry.EntryType.ToString());
                    writer.WriteAttributeString("Source", entry.Source);
                    // The EventID attribute takes InstanceId, the full identifier including
                    // qualifier bits, so it can be larger than the ID that Event Viewer shows for
                    // the same entry.
                    writer.WriteAttributeString("EventID", entry.InstanceId.ToString());
                    writer.WriteString(entry.Message);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>Lists the assemblies loaded in the service with their versions and locations.</summary>
        public static void ExportModuleInfo(string fileName)
        {
            var text = new StringBuilder();
            // Sorting by full name keeps the list in the same order from run to run. Dynamic
            // assemblies have no file and their Location throws, so an empty location is written
            // for them instead.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.FullName))
                text.AppendLine(assembly.FullName + "\t" + (assembly.IsDynamic ? "" : assembly.Location));
            File.WriteAllText(fileName, text.ToString());
        }

        /// <summary>
        /// Writes a header of OS, bitness, CLR version, machine, account, processor count and
        /// working directory, then a blank line, then every environment variable of this process as
        /// NAME=value.
        /// </summary>
        public static void ExportEnvironmentInfo(string fileName)
        {
            var text = new StringBuilder();
            text.AppendLine("OS: " + Environment.OSVersion);
            text.AppendLine("64-bit OS: " + Environment.Is64BitOperatingSystem + ", 64-bit process: " + Environment.Is64BitProcess);
            text.AppendLine("CLR: " + Environment.Version);
            text.AppendLine("Machine: " + Environment.MachineName);
            text.AppendLine("User: " + Environment.UserDomainName + "\\" + Environment.UserName);
            text.AppendLine("Processors: " + Environment.ProcessorCount);
            text.AppendLine("Current directory: " + Environment.CurrentDirectory);
            text.AppendLine();
            // GetEnvironmentVariables returns a Hashtable, so the variables come out in no fixed
            // order.
            foreach (System.Collections.DictionaryEntry variable in Environment.GetEnvironmentVariables())
                text.AppendLine(variable.Key + "=" + variable.Value);
            File.WriteAllText(fileName, text.ToString());
        }

        /// <summary>Lists the display names and versions under the registry's Uninstall keys.</summary>
        public static void ExportInstalledSoftwareList(string fileName)
        {
            var text = new StringBuilder();
            // The second path holds the entries of 32-bit programs on 64-bit Windows. Names are
            // not merged, so a program registered in both lists appears twice.
            foreach (var path in new[] { @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall" })
            {
                using (var key = Registry.LocalMachine.OpenSubKey(path))
                {
                    // On a system without the Wow6432Node branch the key is null and that path is
                    // skipped.
                    if (key == null)
                        continue;
                    foreach (var name in key.GetSubKeyNames())
                    {
                        using (var app = key.OpenSubKey(name))
                        {
                            // A subkey can disappear between listing and opening, which gives
                            // null. A DisplayName that is not a string counts as absent, and
                            // entries with no name are left out.
                            var displayName = app?.GetValue("DisplayName") as string;
                            // A missing DisplayVersion concatenates as an empty string, so the
                            // line ends with the name and a tab.
                            if (!string.IsNullOrEmpty(displayName))
                                text.AppendLine(displayName + "\t" + app.GetValue("DisplayVersion"));
                        }
                    }
                }
            }
            File.WriteAllText(fileName, text.ToString());
        }

        /// <summary>One CSV line per ready drive: name, type, format, total and free bytes.</summary>
        public static void ExportDriveInfo(string fileName)
        {
            // The header row carries its own CRLF, which matches the Windows line ending that
            // AppendLine adds to each data row.
            var text = new StringBuilder("Name,Type,Format,TotalSize,AvailableFreeSpace\r\n");
            // Only ready drives are listed, because DriveFormat and the size properties throw on a
            // drive that is not ready, such as an empty optical drive. Fields are not quoted, and
            // both sizes are in bytes.
            foreach (var drive in DriveInfo.GetDrives().Where(d => d.IsReady))
                text.AppendLine(string.Join(",", drive.Name, drive.DriveType, drive.DriveFormat, drive.TotalSize, drive.AvailableFreeSpace));
            File.WriteAllText(fileName, text.ToString());
        }
    }
}
