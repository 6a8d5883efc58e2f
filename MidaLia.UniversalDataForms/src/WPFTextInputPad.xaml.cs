/*
 * Provides a reusable, non-modal text entry window for COM clients. A client calls Init with the
 * title, length limit, line mode, on-screen keyboard choice and starting text, then calls
 * Show(true). The window is hidden, never closed: Enter hides it and raises Enter with the text,
 * while the Cancel button or a close attempt hides it and raises Cancel. Init sizes the Keyboard
 * element to fit the primary screen and scales and places the window only on its first call. Show
 * opens that keyboard when Init requested it.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WpfKb.Controls;

namespace MidaLia.UniversalDataForms
{
    /// <summary>
    /// Interaction logic for WPFTextInputPad.xaml
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("5DB074B6-3ED2-4EC9-8445-2204ACBE27B8")]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(_IWPFTextInputPadEvents))]
    public partial class WPFTextInputPad : Window, IWPFTextInputPad
    {

        /// <summary>
        /// Caps the text length, and in single-line mode also sets MaxLines.
        /// </summary>
        int m_iFieldLength;
        bool m_bMultilineInput;
        bool m_bRescaled = false;
        /// <summary>
        /// Stored by Init and read by Show(true) to decide whether the Keyboard opens.
        /// </summary>
        bool m_bUseOnScreenKeyboard = false;

        public WPFTextInputPad()
        {
            InitializeComponent();
        }

        /// <summary>
        /// May be called before each use. The text, limits and title are refreshed every time, but
        /// scaling and placement happen only once. strText must not be null, because its Length is
        /// read.
        /// </summary>
        public void Init(string strTitle, int iFieldLength, bool bMultilineInput, bool bUseOnScreenKeyboard, string strText)
        {
            m_iFieldLength = iFieldLength;
            m_bMultilineInput = bMultilineInput;
            m_bUseOnScreenKeyboard = bUseOnScreenKeyboard;
            if (textInput != null)
            {
                if (bMultilineInput)
                {
                    // Multiline mode allows any number of lines, and Return inserts a line break.
                    textInput.MaxLines = int.MaxValue;
                    textInput.AcceptsReturn = true;
                }
                else
                {
                    textInput.AcceptsReturn = false;
                    textInput.MaxLines = iFieldLength;
                }
                // WPF treats a MaxLength of 0 as no limit.
                textInput.MaxLength = iFieldLength;
                textInput.Text = strText;
                textInputPad.Title = strTitle;
                textInput.Focus();
                // Puts the caret after the existing text with nothing selected, so typing appends.
                textInput.SelectionStart = strText.Length;
                textInput.SelectionLength = 0;
            }
            if (Keyboard != null)
            {
                Keyboard.VerticalAlignment = VerticalAlignment.Bottom;
                Keyboard.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

                // The 1080x480 default is fitted to the primary screen. On a 768x1024 portrait
                // screen, fFact is 1.40625, so the width becomes 768 and the height becomes
                // 480/1.40625 ≈ 341.3, keeping the 9:4 shape.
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
                        Keyboard.Height /= fFact;
                    }
                }
                else
                {
                    // On a landscape screen 400 high, fFact is 1.2, so the height becomes 400 and
                    // the width becomes 1296, which the clamp below cuts to the screen width.
                    if (Keyboard.Height > fDesktopHeight)
                    {
                        double fFact = Keyboard.Height / fDesktopHeight;
                        Keyboard.Height = fDesktopHeight;
                        Keyboard.Width *= fFact;
                    }
                }

                // These clamps guarantee that both sides fit, whichever branch ran.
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

                // Only the Enter button, the height and the font grow here, not the window width.
                if (fRescaled > 1)
                {
                    double fTemp = butttonEnter.Height;
                    butttonEnter.Width *= fRescaled;
                    butttonEnter.Height *= fRescaled;

                    fTemp = textInput.Margin.Bottom;

                    Height *= fRescaled;
                    FontSize *= fRescaled;
                }

                Point ptTopLeft = GetApplicationTopLeft();
                // The window is placed 10 scaled units inside the host's top-left corner; with a
                // factor of 2 and the host at (0,0), it goes to (20,20).
                Top = ptTopLeft.Y + (10.0 * fRescaled);
                Left = ptTopLeft.X + (10.0 * fRescaled);

                m_bRescaled = true;
            }

        }


        /// <summary>
        /// Returns a Point structure that represents the top-left of the application
        /// </summary>
        /// <returns></returns>
        private Point GetApplicationTopLeft()
        {
            UIElement uiMainWindow = null;
            Point ptTopLeft = new Point(10,10);

            // Without a WPF Application, the host is a Windows Forms process, and its main form
            // gives the position.
            if(System.Windows.Application.Current == null)
            {
                // silence warning
                string me = System.Windows.Forms.Application.ProductName;
                IntPtr hWnd = Process.GetCurrentProcess().MainWindowHandle;
                // When the handle is not a Windows Forms control of this process, the default
                // (10,10) is kept.
                Form form = (System.Windows.Forms.Form)System.Windows.Forms.Control.FromHandle(hWnd);
                if (form != null)
                {
                    System.Drawing.Point ptDesktop = form.DesktopLocation;
                    ptTopLeft.X = ptDesktop.X;
                    ptTopLeft.Y = form.DesktopLocation.Y;
                }

                // in case we are alt-tabbed or something when we show the form, make sure the WPF items show over top of Win Forms stuff.
                ElementHost.EnableModelessKeyboardInterop(this); 
                return (ptTopLeft);
            }
            // Any MainWindow that is not a Window, including null, leaves the default point.
            uiMainWindow = System.Windows.Application.Current.MainWindow;
            if (uiMainWindow is Window)
            {
                Window ctlMainWindow = (Window)uiMainWindow;
                ptTopLeft.X = ctlMainWindow.Left;
                ptTopLeft.Y = ctlMainWindow.Top;
            }

            return (ptTopLeft);
        }

        /// <summary>
        /// Shows the window non-modally, so the caller keeps running and learns the outcome through
        /// the Enter or Cancel event. false only hides the window, so the same instance can be
        /// shown again.
        /// </summary>
        public void Show(bool bShow)
        {
            if (bShow)
            {
                this.Activate();
                this.Topmost = true;
                this.Focus();
                this.Show();

                // The keyboard follows the choice made in Init and is anchored to this window, so
                // its offsets are measured from here.
                Keyboard.IsOpen = m_bUseOnScreenKeyboard;
                Keyboard.PlacementTarget = this;

                textInput.Focus();
                textInput.SelectionStart = textInput.Text.Length;
                textInput.SelectionLength = 0;
            }
            else
            {
                this.Hide();
            }
        }



        [ComVisible(false)]
        public delegate void EnterHandler(string strText);
        /// <summary>
        /// Raised with the final text after the window has been hidden and the keyboard closed.
        /// </summary>
        public event EnterHandler Enter;

        [ComVisible(false)]
        public delegate void CancelHandler();
        /// <summary>
        /// Raised by the Cancel button and by any attempt to close the window.
        /// </summary>
        public event CancelHandler Cancel;

        private void butttonEnter_Click(object sender, RoutedEventArgs e)
        {
            Debug.WriteLine("Entering text! text = " + textInput.Text);
            Hide();
            Keyboard.IsOpen = false;
            if (Enter != null)
            {
                Enter(textInput.Text);
            }
        }

        private void textInputPad_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The close is cancelled so that the instance survives and can be shown again. Closing
            // is treated as a cancel.
            e.Cancel = true;
            Keyboard.IsOpen = false;
            Hide();
            if (Cancel != null)
            {
                Cancel();
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Debug.WriteLine("Cancelling text entry");
            Hide();
            Keyboard.IsOpen = false;
            if (Cancel != null)
            {
                Cancel();
            }
        }

        private void textInputPad_StateChanged(object sender, EventArgs e)
        {
            // Neither a maximized nor a minimized state is allowed to stay; both are reset to
            // Normal.
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
            }
            else if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }
        }

    }
}
