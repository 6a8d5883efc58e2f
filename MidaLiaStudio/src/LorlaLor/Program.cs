/*
 * Entry point of the Studio desktop program. It sets up error handling and configuration, parses
 * the command-line switches, and can encrypt the connection strings of a CSN file in place. It
 * then shows a splash screen, checks out an ArcGIS license when configured to, builds a
 * ProjectEditor from the input file and checks the product license. Last, it either writes the
 * editor's transfer definition to XML or runs the editor window. A console is allocated only when
 * output is needed, tracked by showedConsole; validation failures return 1, and exceptions caught
 * at the outer level end with a return of 0.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Runtime.InteropServices;
using MidaLia.Licensing;
using GARRALIA.DataInterchangeUI;
using GARRALIA.DataInterchangeUI.Editor;
using GARRALIA.Util;
using GARRALIA.Util.Threading;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.ArcGIS;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Project;

namespace LorlaLor
{
    static class Program
    {
        /// <summary>
        /// Bound under another name so the AllocConsole wrapper can catch the binding exceptions;
        /// the native call returns false when the process already has a console.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "AllocConsole")]
        static extern bool AllocConsoleNative();

        // Where kernel32 has no AllocConsole (Mono), the program's own console is used.
        static bool AllocConsole()
        {
            // Both exceptions surface on the first call, when the runtime cannot resolve the
            // library or its entry point.
            try { return AllocConsoleNative(); }
            catch (EntryPointNotFoundException) { return false; }
            catch (DllNotFoundException) { return false; }
        }

        private static readonly int[] _validLicenseTypes = {24, 44, 21, 41, 22, 42};

        /// <summary>
        /// Windows Forms and the COM components it hosts need a single-threaded apartment; the int
        /// return becomes the process exit code.
        /// </summary>
        [STAThread]
        static int Main()
        {
            UnhandledExceptionHandler.RegisterWithApplication(true);
            // Must run before anything reads Configuration.OEM or Configuration.Instance, which
            // the usage text, message boxes and license model all use.
            Configuration.Initialize(
                SoftwareType.Studio,
                OEMType.MidaLia,
                null,
                null);
            // The project UI views are WPF, which Mono does not load: Studio goes on without them.
            try { RegistrationList.RegisterStuff(); }
            catch (FileNotFoundException e) { Logger.LogWarning("Project UI views not registered: " + e.Message); }
            // Set only by a successful allocation, so if AllocConsole returns false, a later
            // branch will try again.
            bool showedConsole = false;
            try
            {
                string inputFileName = null;
                string outputFileName = null;
                bool overwrite = false;
                bool logging = false;
                bool forceDiscrete = false;
                bool encryptConnectionStrings = false;
                bool debug = false;

                #region Parse command line arguments
                try
                {
                    string[] parameters = Environment.GetCommandLineArgs();
                    parameters[0] = null; //remove the path of this excecutable from the list before parsing

                    foreach (string parameter in parameters)
                    {
                        if (parameter == null) continue;

                        // A switch is an argument that starts with "/" and names no existing file;
                        // a path starting with "/" that does not exist is treated as an unknown
                        // switch and ends the program with 1.
                        if (parameter.StartsWith("/") && !File.Exists(parameter)) // on Linux a file path may start with "/"
                        {
                            if (parameter == "/?")
                            {
                                // Usage is printed and the program waits for a key, then returns 1
                                // before any UI or file work.
                                if (!showedConsole) showedConsole = AllocConsole();
                                Console.WriteLine(Configuration.OEM.StudioName + " Version: " + Configuration.Instance.Version);
                                Console.WriteLine("Usage:");
                                Console.WriteLine("\"" + Configuration.OEM.ShortName + "Studio.exe\" [CSN File Name] [/export=\"OutputFileName.xml\"] [/overwrite] [/verbose] [/forceDiscrete] [/encryptConnectionStrings]");
                                Console.ReadKey();
                                return 1;
                            }
                            else if (parameter.StartsWith("/export=") &&
                                     parameter.Length > "/export=".Length)
                            {
                                // Example: /export="out.xml" loses its 8-character prefix, leaving
                                // "out.xml", and the quotes are trimmed to give out.xml. A bare
                                // /export= fails the length test and ends as an unknown switch.
                                outputFileName = parameter.Substring("/export=".Length).TrimStart('"').TrimEnd('"');
                            }
                            else if (parameter.StartsWith("/overwrite")) overwrite = true;
                            else if (parameter.StartsWith("/verbose")) logging = true;
                            else if (parameter.StartsWith("/forceDiscrete")) forceDiscrete = true;
                            else if (parameter.StartsWith("/encryptConnectionStrings")) encryptConnectionStrings = true;
                            else if (parameter.StartsWith("/debug")) debug = true;
                            else
                            {
                                if (!showedConsole) showedConsole = AllocConsole();
                                Console.WriteLine("Unknown switch: " + parameter);
                                Console.ReadKey();
                                return 1;
                            }
                        }
                        else inputFileName = parameter;
                    }
                }
                catch (Exception ex)
                {
                    // Parse errors are reported in a message box rather than on the console;
                    // ExitCode is set as well as the return value.
                    MessageBox.Show(
                        "Error parsing command line arguments.\r\n" + ex.ToString(),
                        Configuration.OEM.StudioName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    Environment.ExitCode = 1;
                    return 1;
                }
                #endregion

                if (debug)
                {
                    // The box comes before Debugger.Launch so that a remote debugger can be
                    // attached before execution goes on.
                    MessageBox.Show("Click OK to continue debugging. If debugging remote process, please attach before hitting ok.", "Debug", MessageBoxButtons.OK);
                    System.Diagnostics.Debugger.Launch();
                }

                #region if encrypt connection string option is selected - update csn file
                // The CSN file is rewritten in place and the program then goes on to open it
                // normally; only a missing name or file stops it here.
                if (encryptConnectionStrings)
                {
                    if (!showedConsole) showedConsole = AllocConsole();

                    if (string.IsNullOrEmpty(inputFileName))
                    {
                        Console.WriteLine("No CSN Specified.");
                        return 1;
                    }

                    if (!File.Exists(inputFileName))
                    {
                        Console.WriteLine("File not found.");
                        return 1;
                    }

                    XmlDocument doc = new XmlDocument();
                    doc.Load(inputFileName);
                    // Only Database elements that are direct children of the root element are
                    // visited.
                    foreach (XmlNode node in doc.DocumentElement.SelectNodes("Database"))
                    {
                        if (node is XmlElement)
                        {
                            XmlElement el = (XmlElement)node;

                            bool encrypt = true; //if loading .CSN file created in an older version of CPS encrypt on the fly
                            if (el.HasAttribute("EncryptConnectionString"))
                            {
                                // Boolean.Parse accepts only true or false, ignoring case; any
                                // other value throws, which the outer catch reports as an unknown
                                // error.
                                encrypt = Boolean.Parse(el.GetAttribute("EncryptConnectionString"));
                            }

                            //if encrypt attribute is true OR attribute doesn't exist
                            if (encrypt)
                            {
                                // Elements whose flag is False keep their connection string as it
                                // is; the others are replaced with the value from
                                // Database.EncryptConnectionString and marked True.
                                el.SetAttribute("ConnectionString", Database.EncryptConnectionString(el.GetAttribute("ConnectionString")));
                                el.SetAttribute("EncryptConnectionString", Boolean.TrueString);
                            }
                        }
                    }
                    doc.Save(inputFileName);
                }
                #endregion


                // Start the user interface
                Application.EnableVisualStyles();
                // Windows Forms requires this call before the first window is created, so it must
                // come before the splash screen.
                Application.SetCompatibleTextRenderingDefault(false);
                // Now show splash screen
                try
                {
                    // A failure to show the splash screen is reported but does not stop startup.
                    SplashScreen.ShowSplash( 3 );
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        "Error showing splash screen:\r\n" + ex.ToString(),
                        Configuration.OEM.StudioName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }

                //Check out an Esri license from an esri level specified in the 
                //cpsconfig.xml
                EsriLicenseSelectionForm eslsForm = new EsriLicenseSelectionForm();
                // When the setting is off, no checkout is attempted and the program runs
                // standalone.
                if(eslsForm.AlwaysCheckOutLicenseFromConfig) 
                {
                    try
                    {
                        // Levels are tried in order, and the first one available is initialized;
                        // if none is available, nothing is checked out and nothing is logged.
                        if (ArcGisLicenseManager.LicenseLevelAvailable(ArcGisLicenseLevel.Editor))
                        {
                            ArcGisLicenseManager.Initialize(ArcGisLicenseLevel.Editor);
                            Logger.LogEvent("Studio checked out " + ArcGisLicenseLevel.Editor + " ESRI license.");
                        }
                        else if (ArcGisLicenseManager.LicenseLevelAvailable(ArcGisLicenseLevel.Editor))
                        {
                            ArcGisLicenseManager.Initialize(ArcGisLicenseLevel.Editor);
                            Logger.LogEvent("Studio checked out " + ArcGisLicenseLevel.Editor + " ESRI license."); 
                        }
                        else if (ArcGisLicenseManager.LicenseLevelAvailable(ArcGisLicenseLevel.Reader))
                        {
                            ArcGisLicenseManager.Initialize(ArcGisLicenseLevel.Reader);
                            Logger.LogEvent("Studio checked out " + ArcGisLicenseLevel.Reader + " ESRI license.");
                        }
                    }
                    
                    //try other liscence levels if user can not get arc info
                    catch(Exception ex) 
                    {
                        // If the first attempt throws, Editor then Reader are tried once more; a
                        // second exception is logged and Studio runs without a license.
                        Logger.LogWarning("Esri license checkout failed. Studio will now try to check out an Editor license");
                        try
                        {
                            if (ArcGisLicenseManager.LicenseLevelAvailable(ArcGisLicenseLevel.Editor))
                            {
                                ArcGisLicenseManager.Initialize(ArcGisLicenseLevel.Editor);
                                Logger.LogEvent("Studio checked out " + ArcGisLicenseLevel.Editor + " ESRI license.");
                            }
                            else if (ArcGisLicenseManager.LicenseLevelAvailable(ArcGisLicenseLevel.Reader))
                            {
                                ArcGisLicenseManager.Initialize(ArcGisLicenseLevel.Reader);
                                Logger.LogEvent("Studio checked out " + ArcGisLicenseLevel.Reader + " ESRI license.");
                            }
                        }
						catch
						{
							//Failed to get an esri license of any type so just run in standalone mode
							Logger.LogWarning("Studio could not checkout an ESRI license. Running in standalone mode");						
						}
                    }
                    
                }
                else
                {
                    Logger.LogEvent("MidaLia Studio is configured to not check out an Esri license. Running in standalone mode.");
                }
                
                //Clean up the old project cache files before starting up
                if(Configuration.Instance.ProjectCacheDuration > 0)
                    ProjectModel.CleanupOldProjectsAsync(Configuration.Instance.ProjectCacheDuration);

                // Now create editor
					ProjectEditor editor;
					// inputFileName stays null when no file argument was given.
					editor = new ProjectEditor( inputFileName );

                // The license model is filled from the machine's configuration values.
                LicenseInfoController licController = new LicenseInfoController(
                    new MidaLia.Licensing.LicenseInfoModel()
                    {
                        LicenseAgreementNumber = Configuration.Instance.LicenseNumber,
                        RegisteredName = Configuration.Instance.LicenseCompanyName,
                        MachineID = Configuration.Instance.MachineID,
                        MachineName = Configuration.Instance.MachineName
                    }//contruct a licence controller with data from the machine.
                );

                    // Launch the license info form if the license is not valid for this editor and versions.
                    if (!licController.IsValid(editor.GetType().Assembly.GetName().Version, 1, 7))
                    {
                        // Cancel throws, so the outer catch logs the error and the method returns
                        // 0 without opening the editor.
                        LicenseInfo licenseInfoForm = new LicenseInfo(Configuration.OEM.StudioName + " License", editor.GetType().Assembly.GetName().Version, ProductFlag.Studio);
                        if (licenseInfoForm.ShowDialog() == DialogResult.Cancel)
                            throw new Exception("MidaLia license is not valid!");
                    }
                    // With /export the solution is written to the XML file instead of opening the window.
                    if (outputFileName != null)
                    {
                        if (!showedConsole) showedConsole = AllocConsole();
                        // An existing output file is kept unless /overwrite was given; the program
                        // then returns 1.
                        if (File.Exists(outputFileName) && !overwrite)
                        {
                            Console.WriteLine("File already exists (use /overwrite to replace it): " + outputFileName);
                            return 1;
                        }
                        XMLWriter writer = new XMLWriter(editor.TransferDef);
                        // With /verbose, each status message from the writer is echoed to the
                        // console.
                        if (logging) writer.WriteStatusUpdated += delegate(Status status) { Console.WriteLine(status.Message); };
                        // In export mode the editor window is never shown; after the write,
                        // control reaches thread cleanup and a return of 0.
                        writer.Write(null, null, TransferDefExportType.Standard, outputFileName, forceDiscrete);
                    }
                    else
                    Application.Run( editor );

            }
            catch ( Exception e ) 
            {
                // The same notice goes to a message box and to standard error, and the exception
                // is logged; execution then falls through to cleanup.
                MessageBox.Show("An unknown error has occured.  Additional information has been recorded in the " + Configuration.OEM.ShortName + " application Event Log.", Configuration.OEM.ShortName);
                System.Console.Error.Write("An unknown error has occured.  Additional information has been recorded in the " + Configuration.OEM.ShortName + "application Event Log.");
                Logger.LogError( "Studio exited unexpectedly.", e );            
            }
            // This is reached after a normal run and after a caught exception; the early returns
            // of 1 leave before it.
            ThreadManager.destroyThreads();
            return 0;
        }
    }
}
