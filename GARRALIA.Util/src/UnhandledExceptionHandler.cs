/*
 * Installs one handler for both process-wide unhandled exceptions and exceptions on the Windows
 * Forms UI thread. Each exception is logged; when UI is enabled, the primary screen is also saved
 * as a JPEG named by the string the logger returns, and a message box tells the user whether the
 * application will close. Failures inside the handler either show a raw message box or exit the
 * application.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;

namespace GARRALIA.Util {
    public class UnhandledExceptionHandler {
        static bool _registered = false;
        static bool _enableUI = false;
        static object _locker = new object();

        public static void RegisterWithApplication(bool enableUI) {
            lock (_locker) {
                // The guard attaches the handlers once, while _enableUI is overwritten on every
                // call, so the last call's choice applies.
                if (!_registered) {
                    AppDomain.CurrentDomain.UnhandledException += UnhandledException;
                    Application.ThreadException += Application_ThreadException;
                    // Routes UI-thread exceptions to ThreadException; Windows Forms requires this
                    // call before the first window is created and throws otherwise.
                    Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                }
                _registered = true;
                _enableUI = enableUI;
            }
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e) {
            // UI-thread exceptions caught here do not end the process, so they are passed on as
            // not terminating, which selects the "you can continue" text.
            UnhandledException(sender, new UnhandledExceptionEventArgs(e.Exception, false));
        }

        public static bool Registered {
            get {
                return _registered;
            }
        }

        static void UnhandledException(object sender, UnhandledExceptionEventArgs e) {
            try {
                // The cast requires the thrown object to be an Exception; anything else throws
                // here and lands in the outer catch.
                string dateTime = Logger.LogError("An unhandled exception occured.", (Exception)e.ExceptionObject);

                //take a screenshot
                if (_enableUI) {
                    string screenshotDirectory = Path.Combine(Configuration.Instance.LogDirectory, "ExceptionScreenShots");
                    try {
                        // Only the primary screen is captured, sized to its bounds.
                        Bitmap theImage = new Bitmap(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height, PixelFormat.Format32bppArgb);
                        Graphics graphics = Graphics.FromImage(theImage);
                        graphics.CopyFromScreen(Screen.PrimaryScreen.Bounds.X, Screen.PrimaryScreen.Bounds.Y, 0, 0, Screen.PrimaryScreen.Bounds.Size, CopyPixelOperation.SourceCopy);

                        if (!Directory.Exists(screenshotDirectory)) {
                            Directory.CreateDirectory(screenshotDirectory);
                        }
                        // The file name is the string returned by LogError plus ".jpg", which ties
                        // the image to its log entry.
                        theImage.Save(Path.Combine(screenshotDirectory, dateTime + ".jpg"), ImageFormat.Jpeg);
                    } catch {
                    }

                    // The final sentence is chosen by IsTerminating: closing for process-level
                    // crashes, continuing for UI-thread ones.
                    string message =
                        "An unexpected error has occured in this application.\r\n" +
                        ((Exception)e.ExceptionObject).Message + "\r\n" +
                        "Details of the error have been logged to the event log\r\n\r\n" +
                        "A screenshot has also been captured and saved to:\n" +
                        (Path.Combine(screenshotDirectory, dateTime + ".jpg")) + "\n" +
                        "If this problem persists, please contact MidaLia support with the files listed above.\r\n\r\n" +
                        (e.IsTerminating ? "This error is severe. The application will close." : "\r\nYou can continue using the application, but saving your work is recommended.");

                    MessageBox.Show(message, Configuration.OEM.ShortName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            } catch (Exception ex) {
                // With UI disabled, a failure inside the handler ends the application instead of
                // showing anything.
                if (_enableUI) {
                    MessageBox.Show("Unexpected exception in unhandled exception handler:\n" + ex.ToString());
                } else {
                    Application.Exit();
                }
            }
        }
    }
}
