/*
 * Application entry point: it registers the unhandled-exception handler, sets up configuration,
 * reads the startup area-of-interest and zoom options from the command line, shows the splash
 * screen, checks the license and then runs the main form. Any exception on that path is shown in a
 * message box, written to standard error and logged.
 */
using System;
using System.Windows.Forms;

using GARRALIA.Util;

using MidaLia.Licensing;

namespace GARRALIA.Imagery.Application {
    static class Program
    {
        private static readonly int[] _validLicenseTypes = new int[]
    {
        24,
        44,
        21,
        41,
        22,
        42,
    };

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            UnhandledExceptionHandler.RegisterWithApplication(true);
            // Must run before the license model below reads Configuration.Instance.
            Configuration.Initialize(
                SoftwareType.LanteLio,
                OEMType.None,
                null,
                null);

            try
            {
                bool bParsingAoiStartup = false;
                bool bParsingZoomStartup = false;
                bool bAoiStartup = false;
                bool bZoomStartup = false;
                int iZoomStartup = 18;
                // The first argument is the program path; with no flag pending it falls through
                // and is ignored. For "-S true -Z 12" the AOI option turns on and zoom 12 is
                // accepted.
                foreach (string strArg in Environment.GetCommandLineArgs())
                {
                    if (strArg == "-S")
                    {
                        bParsingAoiStartup = true;
                    }
                    else if (strArg == "-Z")
                    {
                        bParsingZoomStartup = true;
                    }
                    else
                    {
                        try
                        {
                            if (bParsingAoiStartup)
                            {
                                // Any value beginning with T or t turns the AOI startup on, and
                                // any other value turns it off, so a later -S overrides an earlier
                                // one.
                                if (strArg.StartsWith("T") || strArg.StartsWith("t"))
                                {
                                    bAoiStartup = true;
                                }
                                else
                                {
                                    bAoiStartup = false;
                                }
                            }
                            else if (bParsingZoomStartup)
                            {
                                // A non-number throws and keeps the earlier zoom; "-Z 20" stores
                                // 20 but leaves bZoomStartup false, and 20 is still passed to the
                                // main form.
                                iZoomStartup = Convert.ToInt32(strArg);
                                if (iZoomStartup <= 18 && iZoomStartup >= 8)
                                {
                                    bZoomStartup = true;
                                }
                            }
                        }
                        catch (Exception) { }
                        // Each flag takes exactly the one argument after it; a flag given last has
                        // no effect.
                        bParsingAoiStartup = false;
                        bParsingZoomStartup = false;
                    }
                }

                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

                try
                {
                    // A splash failure is only reported, and startup goes on.
                    SplashScreen.ShowSplash(3);
                }
                catch (Exception x)
                {
                    MessageBox.Show("Error showing splash screen:\r\n" + x.ToString(), "MidaLia Imagery Studio", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Built from the configuration values loaded above; the controller judges validity
                // from them.
                LicenseInfoController licController = new LicenseInfoController(
                    new LicenseInfoModel()
                    {
                        LicenseAgreementNumber = Configuration.Instance.LicenseNumber,
                        RegisteredName = Configuration.Instance.LicenseCompanyName,
                        MachineID = Configuration.Instance.MachineID,
                        MachineName = Configuration.Instance.MachineName
                    });

                // The license info form shows when the license is not valid for Imagery Studio and this version;
                // Cancel ends the application.
                if (!licController.IsValid(typeof(Program).Assembly.GetName().Version, (uint)ProductFlag.ImageStudio, 7))
                {
                    // Any result other than Cancel goes on to the main form without checking the
                    // license again.
                    if (new LicenseInfo().ShowDialog() == DialogResult.Cancel)
                        return;
                }

                // Blocks until the main form closes, so the outer catch also covers exceptions
                // that escape the message loop.
                System.Windows.Forms.Application.Run(new frmMain(bAoiStartup, bZoomStartup, iZoomStartup));
            }
            catch (Exception x)
            {
                MessageBox.Show("An exception has occured:\n" + x.ToString(), "MidaLia Imagery Studio", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Console.Error.Write("An exception has occured:\n" + x.ToString());
                Logger.LogError("MidaLia Imagery Studio exited unexpectedly.", x);
            }
        }
    }
}
