/*
 * Runs post-processing for one cached project as a command-line process and writes the result as
 * XML. Main parses "-key=value" and "-key value" arguments into a case-insensitive list and
 * requires cacheRoot and projectId. It then sets the cache paths on the Configuration singleton,
 * opens the project and checks that it is merged and post-processable. Next it runs PostProcessor
 * with settings loaded from the project root, or with defaults. Debug mode comes from a -debug
 * switch or a ".exe.debug" file next to the executable, is held in m_bDebug, and makes Output also
 * write to the event log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;

using GARRALIA.PostProcessing;
using GARRALIA.Project;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.PostProcess
{
    /// <summary>
    /// Program.
    /// </summary>
    class Program
    {
        #region Public Properties
        /// <summary>
        /// Is program in debug mode.
        /// </summary>
        public static bool DebugMode
        {
            // Main may set the flag while parsing arguments or after checking for the debug file,
            // so Output calls made before those points only write to the console.
            get { return m_bDebug; }
        }
        #endregion

        #region Program Entry Point
        private static void Main(string[] args)
        {
            try
            {
                // Configuration.Instance is read on the next line and throughout Main, so
                // initialization has to come first.
                Configuration.Initialize(SoftwareType.FieldServer, OEMType.GARRALIA, null, null);

                // Arguments are not parsed yet, so DebugMode is still false and this version line
                // is never logged.
                Output("PostProcessing Process Version: " + Configuration.Instance.Version.ToString());

                string loggerID = "Unknown";
                string sBaseProvider = null;

                //  Get the command-line parameters.
                SortedList<string, string> CommandLine = new SortedList<string, string>(StringComparer.CurrentCultureIgnoreCase);
                // sKey carries the most recent key across iterations, so bare values that follow a
                // key are attached to it.
                string sKey = null;
                foreach (string sKeyOrValue in args)
                {
                    string sValue = sKeyOrValue;
                    if (sValue.StartsWith("-"))
                    {
                        //if it's a value for a specified key, split off the value
                        if (sValue.Contains("="))
                        {
                            // Remove keeps the text before the first '='; trimming strips the
                            // leading dashes.
                            sKey = sValue.Remove(sValue.IndexOf('=')).Trim("-=".ToCharArray());
                            // For "-cacheRoot=C:\x", Substring gives "=C:\x" and the trim leaves
                            // "C:\x"; leading or trailing '=' and spaces are stripped too.
                            sValue = sValue.Substring(sValue.IndexOf('=')).Trim(" =".ToCharArray());
                        }
                        else
                        {
                            // A key with no '=' gets no entry of its own; the continue makes the
                            // following non-dash arguments its values, which also applies after
                            // -debug.
                            sKey = sValue.Trim("-=".ToCharArray());
                            if (sKey.ToUpper() == "DEBUG")
                            {
                                m_bDebug = true;
                            }
                            continue;
                        }
                    }
                    // Values that appear before any key are dropped, because sKey is still null.
                    if (!string.IsNullOrEmpty(sKey))
                    {
                        if (!CommandLine.ContainsKey(sKey))
                        {
                            // Every value gets a trailing space, which is why later reads call
                            // Trim.
                            CommandLine.Add(sKey, sValue + " ");
                        }
                        else
                        {
                            // Repeated values accumulate, so "-x a b" stores "a b ".
                            CommandLine[sKey] = CommandLine[sKey] + sValue + " ";
                        }
                    }
                }

                //  Verify that we have the parameters that we need to get started.
                if (!CommandLine.ContainsKey("cacheRoot") ||
                    !CommandLine.ContainsKey("projectId"))
                {
                    // Exits with no message when either required argument is missing.
                    Environment.ExitCode = 1;
                    return;
                }

                //  See if the programmer is forcing us into Debug Mode.
                if (!m_bDebug)
                {
                    string commandLine = Environment.CommandLine;
                    // Takes the text up to the first ".exe" (case-sensitive) and drops anything up
                    // to an opening quote, so "\"C:\app\PP.exe\" -x" gives "C:\app\PP" and then
                    // "C:\app\PP.exe.debug".
                    int iExe = commandLine.IndexOf(".exe");
                    if (iExe >= 0)
                    {
                        string processName = commandLine.Substring(0, iExe);
                        int iPos = processName.IndexOf("\"");
                        if (iPos >= 0)
                        {
                            processName = processName.Substring(iPos + 1);
                        }
                        processName = processName + ".exe.debug";
                        if (File.Exists(processName))
                        {
                            m_bDebug = true;
                        }
                    }
                }

                Configuration.Instance.CacheRoot = CommandLine["cacheRoot"].Trim();
                // Both cache paths are set before the project is opened below.
                Configuration.Instance.ProjectCacheDirectory = Path.Combine(Configuration.Instance.CacheRoot, "ProjectCache");

                if (CommandLine.ContainsKey("LoggerId"))
                {
                    // Not trimmed, so the logged ID keeps its trailing space.
                    loggerID = CommandLine["LoggerId"];
                }
                if (CommandLine.ContainsKey("baseProvider"))
                {
                    sBaseProvider = CommandLine["baseProvider"].Trim();
                    // A value that is only whitespace is treated as no base provider.
                    if (string.IsNullOrEmpty(sBaseProvider.Trim()))
                    {
                        sBaseProvider = null;
                    }
                }

                if (CommandLine.ContainsKey("PostProcessingStationsDir"))
                {
                    // Without this argument, the line below prints whatever AppSettings already
                    // holds.
                    Configuration.Instance.AppSettings = CommandLine["PostProcessingStationsDir"].Trim();
                }

                Output("Post processing stations loaded from: " + Configuration.Instance.AppSettings);
                Output("Project Cache: " + CommandLine["cacheRoot"]);
                Output("Project ID: " + CommandLine["projectId"].Trim());
                Output("Logger Id: " + loggerID);
                Output("Base Provider: " + sBaseProvider);

                // A malformed projectId makes the Guid constructor throw, which ends in exit code
                // 1067 below.
                ProjectModel project = ProjectModel.Open(new Guid(CommandLine["projectId"].Trim()));
                if (project == null)
                {
                    Logger.LogError("PostProcessProject()\nOriginal Logger EventID: " + loggerID + "\nProject not found in cache");
                    Environment.ExitCode = 1;
                    return;
                }
                ProjectController controller = new ProjectController(project);
                // Refreshes IsPostProcessable before it is read in the next check.
                controller.UpdateModelIsPostProcessable();
                if (!project.IsMerged || !project.IsPostProcessable)
                {
                    // we were called for the wrong state
                    Logger.LogError("PostProcessProject()\nOriginal Logger EventID: " + loggerID + "\nProject not yet merged or not post-processable.");
                    // Returns without setting Environment.ExitCode, unlike the other early exits.
                    return;
                }

                string sPostProcessingSettingsFile;
                // The result path is taken before PrepareForPostProcessing runs, from the
                // project's post-processing directory.
                string sPostProcessingResultFile = System.IO.Path.Combine(controller.GetDirectory(GeoDbProjectDirectory.PostProcess), "PPResult.xml");
                // Runs before the settings file is looked up and the arguments are built from the
                // project.
                controller.PrepareForPostProcessing();

                sPostProcessingSettingsFile = Path.Combine(controller.RootPath, "PostProcessingSettings.xml");
                PostProcessor.DebugMode = DebugMode;
                PostProcessor post = new PostProcessor();
                PostProcessingSettings settings;
                if (File.Exists(sPostProcessingSettingsFile))
                {
                    // A Load that returns null also falls back to defaults.
                    settings = PostProcessingSettings.Load(sPostProcessingSettingsFile) ?? new PostProcessingSettings();
                }
                else
                {
                    // Without a settings file in the project folder (031 saves one there), default settings are used
                    // rather than failing.
                    settings = new PostProcessingSettings();
                }
                PostProcessingArgs postProcessingArgs = PostProcessingArgs.Create(project, true, sBaseProvider);
                // Settings are copied after Create, so they are included in the arguments passed
                // to the invocation.
                settings.CopyTo(postProcessingArgs);
                PostProcessingResult result = post.PostProcessProject.Invoke(postProcessingArgs);
                Logger.LogEvent(
                    "PostProcessProject()\n" +
                    "Original Logger EventID: " + loggerID + "\n" +
                    "Post-processing completed: \"" + project.CPName + "\" (ID: " + project.ID + ").",
                    Logger.EventID.BackgroundProcessComplete, Logger.Category.Segment);

                //  Create a serializer for the PostProcessingResult object.
                XmlSerializer xsResult = new XmlSerializer(typeof(PostProcessingResult));

                //  If the XML file with the result of the post-processing already
                //  exists, delete it.  These results are for this run only.
                if (File.Exists(sPostProcessingResultFile))
                {
                    // File.OpenWrite does not truncate an existing file, so a longer earlier
                    // result would leave stale trailing bytes without this delete.
                    File.Delete(sPostProcessingResultFile);
                }

                //  Create the file stream for the XML file with the result.
                using (System.IO.FileStream FileResult = System.IO.File.OpenWrite(sPostProcessingResultFile))
                {
                    //  Serialize the results to the result XML file.
                    xsResult.Serialize(FileResult, result);
                }

                // Written with Console.WriteLine rather than Output, so it is never logged even in
                // debug mode.
                Console.WriteLine("Complete, result written to: " + sPostProcessingResultFile);
            }
            catch (Exception ex)
            {
                Output("Unexpected exception: " + ex.ToString());
                // Every exception from initialization, parsing, opening or post-processing ends
                // here with the same exit code.
                Environment.ExitCode = 1067;
                return;
            }
        }
        #endregion

        #region Private
        #region Output
        /// <summary>
        /// Writes information to the console or a log.
        /// </summary>
        /// <param name="text">Text of the message.</param>
        private static void Output(string text)
        {
            // Always prints; event-log entries are added only while debug mode is on.
            Console.WriteLine(text);
            if (DebugMode)
            {
                Logger.LogEvent(text, System.Diagnostics.EventLogEntryType.Information,
                    Logger.EventID.UpdateFolder, Logger.Category.Segment);
            }
        }
        #endregion

        /// <summary>
        /// Static and false until Main sets it; it is never reset.
        /// </summary>
        private static bool m_bDebug = false;
        #endregion
    }
}
