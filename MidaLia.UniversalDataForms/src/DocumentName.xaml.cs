/*
 * Shows a modal dialog that asks for a document name and hands the entered text back through a ref
 * argument. DoModal sets the owner and the initial text, then blocks in ShowDialog. The OK and
 * Cancel handlers set DialogResult, which ends the dialog. While the dialog loads, it makes the
 * text box single-line, fits the Keyboard element to the primary screen, scales the buttons and
 * the window once by the shared window scale, and places the window just inside the application's
 * top-left corner.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Windows.Forms;


namespace MidaLia.UniversalDataForms
{
    /// <summary>
    /// Interaction logic for DocumentName.xaml
    /// </summary>
    public partial class DocumentName : Window
    {
        /// <summary>
        /// Set after the first scaling so that a repeated Loaded event cannot multiply the sizes
        /// again.
        /// </summary>
        bool m_bRescaled = false;
        /// <summary>
        /// Holds the caller's name on entry, gets the text box contents when OK is clicked, and is
        /// copied back to the caller by DoModal.
        /// </summary>
        string m_strDocumentName = "";
        bool m_bRequirePictureName = false;

        public DocumentName()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The text is stored before it is checked, so a rejected OK still overwrites
        /// m_strDocumentName with the empty text. Only a zero length is rejected, so a name of one
        /// space passes.
        /// </summary>
        private void butttonOK_Click(object sender, RoutedEventArgs e)
        {
            m_strDocumentName = textInput.Text;
            if (m_bRequirePictureName && (m_strDocumentName.Length == 0))
            {
                System.Windows.MessageBox.Show(MidaLia.UniversalDataForms.Properties.Resources.DocumentNameRequiredMsg, MidaLia.UniversalDataForms.Properties.Resources.DocumentNameRequiredTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                textInput.Focus();
                return;
            }
            // Setting DialogResult to true makes ShowDialog in DoModal return true.
            DialogResult = true;
            Close();
        }

        private void butttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// If the user cancels without having clicked OK first, the caller gets its own string back
        /// unchanged. If an OK was rejected before the cancel, the caller gets the empty text
        /// instead.
        /// </summary>
        public bool DoModal(IntPtr ipParent, bool bRequirePictureName, ref string strDocumentName)
        {
            // Callers such as the camera capture dialog pass IntPtr.Zero, and the dialog is then
            // shown without a native owner.
            if (ipParent != IntPtr.Zero)
            {
                WindowInteropHelper wih = new WindowInteropHelper(this);
                wih.Owner = ipParent;
            }

            m_strDocumentName = strDocumentName;
            m_bRequirePictureName = bRequirePictureName;
            textInput.Text = m_strDocumentName;
            // Blocks until OK succeeds, Cancel is clicked or the window is closed. Closing the
            // window any other way leaves DialogResult unset, and ShowDialog then returns false.
            bool bRet = (bool)ShowDialog();
            strDocumentName = m_strDocumentName;
            return bRet;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A document name is kept to one line, and Return does not insert a line break.
            textInput.MaxLines = 1;
            textInput.AcceptsReturn = false;

            // Starts the Keyboard element at 1080x480 and shrinks the side that overflows the
            // primary screen. On a 768x1024 portrait screen, fFact is 1080/768 = 1.40625, so the
            // width becomes 768 and the height becomes 480*1.40625 = 675.
            if (Keyboard != null)
            {
                Keyboard.VerticalAlignment = VerticalAlignment.Bottom;
                Keyboard.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                Keyboard.Width = 1080.0;
                Keyboard.Height = 480.0;
                double fDesktopHeight = System.Windows.SystemParameters.PrimaryScreenHeight;
                double fDesktopWidth = System.Windows.SystemParameters.PrimaryScreenWidth;
                if (fDesktopWidth < fDesktopHeight)
                {
                    if (Keyboard.Width > fDesktopWidth)
                    {
                        double fFact = Keyboard.Width / fDesktopWidth;
                        Keyboard.Width = fDesktopWidth;
                        Keyboard.Height *= fFact;
                    }
                }
                else
                {
                    // On a landscape screen only the height is checked. For a screen 400 high,
                    // fFact is 1.2, so the height becomes 400 and the width becomes 1296, which
                    // the clamp below then cuts to the screen width.
                    if (Keyboard.Height > fDesktopHeight)
                    {
                        double fFact = Keyboard.Height / fDesktopHeight;
                        Keyboard.Height = fDesktopHeight;
                        Keyboard.Width *= fFact;
                    }
                }

                // These final clamps keep both sides within the screen, whichever branch ran
                // above.
                if (Keyboard.Height > fDesktopHeight)
                {
                    Keyboard.Height = fDesktopHeight;
                }
                if (Keyboard.Width > fDesktopWidth)
                {
                    Keyboard.Width = fDesktopWidth;
                }

                Keyboard.VerticalOffset = -100.0;
                Keyboard.HorizontalOffset = 10.0;
            }


            if (false == m_bRescaled)
            {
                double fRescaled = GARRALIA.Maplib.RescaleWindow.Scaling.WindowScaleX;

                // Scaling only ever enlarges the window. At a factor of 1.5, a 75-wide button
                // becomes 112.5 and a margin of 10 becomes 15.
                if (fRescaled > 1)
                {
                    double fTemp = buttonOK.Height;
                    buttonOK.Height *= fRescaled;
                    buttonOK.Width *= fRescaled;
                    Thickness ptTemp = buttonOK.Margin;
                    ptTemp.Left *= fRescaled;
                    ptTemp.Right *= fRescaled;
                    ptTemp.Top *= fRescaled;
                    ptTemp.Bottom *= fRescaled;
                    buttonOK.Margin = ptTemp;

                    fTemp = buttonCancel.Height;
                    buttonCancel.Height *= fRescaled;
                    buttonCancel.Width *= fRescaled;
                    ptTemp = buttonCancel.Margin;
                    ptTemp.Left *= fRescaled;
                    ptTemp.Right *= fRescaled;
                    ptTemp.Top *= fRescaled;
                    ptTemp.Bottom *= fRescaled;
                    buttonCancel.Margin = ptTemp;

                    fTemp = textInput.Margin.Bottom;
                    ptTemp = textInput.Margin;
                    ptTemp.Left *= fRescaled;
                    ptTemp.Right *= fRescaled;
                    ptTemp.Top *= fRescaled;
                    ptTemp.Bottom *= fRescaled;
                    textInput.Margin = ptTemp;

                    Height *= fRescaled;
                    Width *= fRescaled;
                    FontSize *= fRescaled;
                }

                // The offset also scales: with a factor of 1.5 and the main window at (100,50),
                // the dialog goes to Left 115, Top 65.
                Point ptTopLeft = GetApplicationTopLeft();
                Top = ptTopLeft.Y + (10.0 * fRescaled);
                Left = ptTopLeft.X + (10.0 * fRescaled);

                m_bRescaled = true;
                // The window is kept above the host application, and the text box gets focus so
                // that typing can start at once.
                Topmost = true;
                textInput.Focus();
            }
        }

        /// <summary>
        /// Returns a Point structure that represents the top-left of the application
        /// </summary>
        /// <returns></returns>
        private Point GetApplicationTopLeft()
        {
            UIElement uiMainWindow = null;
            // This (10,10) is returned whenever no host window position can be found.
            Point ptTopLeft = new Point(10,10);

            // There is no WPF Application, so the dialog is hosted from Windows Forms. The
            // position then comes from the process's main window.
            if(System.Windows.Application.Current == null)
            {
                // silence warning
                string me = System.Windows.Forms.Application.ProductName;
                IntPtr hWnd = Process.GetCurrentProcess().MainWindowHandle;
                // FromHandle yields null when the handle is not a Windows Forms control of this
                // process, and the default point is then kept.
                Form form = (System.Windows.Forms.Form)System.Windows.Forms.Control.FromHandle(hWnd);
                if (form != null)
                {
                    System.Drawing.Point ptDesktop = form.DesktopLocation;
                    ptTopLeft.X = ptDesktop.X;
                    ptTopLeft.Y = form.DesktopLocation.Y;
                }
                return (ptTopLeft);
            }
            // A null MainWindow fails the type test below and leaves the default point.
            uiMainWindow = System.Windows.Application.Current.MainWindow;
            if (uiMainWindow is Window)
            {
                Window ctlMainWindow = (Window)uiMainWindow;
                ptTopLeft.X = ctlMainWindow.Left;
                ptTopLeft.Y = ctlMainWindow.Top;
            }

            return (ptTopLeft);
        }
    }
}
