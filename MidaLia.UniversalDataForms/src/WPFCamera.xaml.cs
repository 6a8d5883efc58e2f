using System;
using System.Linq;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.InteropServices;

using Camera_NET;
using System.Windows.Interop;
using System.Diagnostics;

namespace MidaLia.UniversalDataForms
{
    /// <summary>
    /// Interaction logic for WPFCamera.xaml
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("B816DA26-2010-4088-A34A-2B0F8FA57C24")]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(_IWPFCameraEvents))]
    public partial class WPFCamera : Window, IWPFCamera
    {
        bool m_bInitialized = false;
        bool m_bRescaled = false;

        /// <summary>
        /// Reused as a scratch value while filling the list; after a selection it holds the
        /// selected camera, which GetResolution reads.
        /// </summary>
        CameraDeviceItem m_cameradeviceitem;

        /// <summary>
        /// Set to null in Closing after it is disposed, so the window cannot be shown again once it
        /// has been closed.
        /// </summary>
        CameraChoice _CameraChoice = new CameraChoice();

        #region CameraDeviceItem Class

        /// <summary>
        /// Combo box item for a camera: ToString supplies the display text, and the device supplies
        /// the moniker used to open the camera.
        /// </summary>
        public struct CameraDeviceItem
        {
            public string strName;
            public DirectShowLib.DsDevice dsdevice;

            public override string ToString()
            {
                return (strName);
            }
        }


        #endregion


        string m_strPictureName = "";

        string m_strPicturePath = "";

        bool m_bPromptForPictureName;
        bool m_bRequirePictureName;

        string m_strProjectName = "";

        string m_strCameraResolution = "";



        public WPFCamera()
        {
            InitializeComponent();
        }

        #region COM Functions

        /// <summary>
        /// Pops-up the camera control dialog as a modal dialog
        /// Must call this function using window of the main application as owner.
        /// </summary>
        /// <param name="ipParent">Parent window handle</param>
        /// <param name="strProjectName">Used for suggested picture filenames: 
        ///     _{0:yyyyMMdd_HHmmss}" is appended to this parameter</param>
        /// <param name="bPromptForPictureName">If true prompts for each image name if 
        ///     false generates image name automatically</param>
        /// <param name="bRequirePictureName">If true prompts for each image name until 
        ///     a name is entered. Otherwise user may enter blank names and this function 
        ///     will still return true</param>
        /// <param name="strCameraResolution">Specifies the desired camera input resolution. A null string 
        ///     or invalid request will result in the largest available image size being selected</param>
        /// <param name="strPicturePath">Picture capturing folder. Note: Not folder for opening a previously 
        ///     taken image</param>
        /// <param name="strPictureName">[Out] The picture name entered by the user if 
        ///     bPromptForPictureName is set to true. 
        ///     If bPromptForPictureName is false this field will contain the auto-generated picture name.</param>
        /// <returns>True if a new image was saved in m_strPicturePath otherwise false</returns>
        public bool DoModal(IntPtr ipParent, string strProjectName, bool bPromptForPictureName, bool bRequirePictureName, string strCameraResolution,
            string strPicturePath, ref string strPictureName)
        {
            WindowInteropHelper wih = new WindowInteropHelper(this);
            wih.Owner = ipParent;

            m_strPicturePath = strPicturePath;
            m_bPromptForPictureName = bPromptForPictureName;
            m_bRequirePictureName = bRequirePictureName;
            m_strProjectName = strProjectName;

            m_strCameraResolution = strCameraResolution;

            // Populate the camera-choice combobox

            comboCamera.Items.Clear();

            FillCameraList();

            // Returns true only when a picture was saved and the window closed itself with
            // DialogResult = true. Closing the window any other way gives false.
            bool bRet = (bool) ShowDialog();

            strPictureName = m_strPictureName;

            return (bRet);
        }

        #endregion


        private void FillCameraList()
        {
            comboCamera.Items.Clear();
            _CameraChoice.UpdateDeviceList();
            foreach (DirectShowLib.DsDevice dev in _CameraChoice.Devices)
            {
                // The struct is copied when it is added, so overwriting the shared field each time
                // still leaves one separate item per device.
                m_cameradeviceitem.dsdevice = dev;
                m_cameradeviceitem.strName = dev.Name;
                comboCamera.Items.Add(m_cameradeviceitem);
            }
        }

        private void buttonCapture_Click(object sender, RoutedEventArgs e)
        {
            // A capture needs an open camera; without one the click does nothing.
            if (false == camera.CameraCreated)
            {
                return;
            }

            comboCamera.IsEnabled = false;
            buttonCapture.IsEnabled = false;

            this.Cursor = System.Windows.Input.Cursors.Wait;



            System.Drawing.Bitmap bitmap = null;

            try
            {
                // Snap a shot
                bitmap = camera.SnapshotSourceImage();
            }
            catch (Exception ex)
            {
                throw (ex);
            }

            // When no frame is available the controls are enabled again and the dialog stays open
            // for another try.
            if (null == bitmap)
            {
                comboCamera.IsEnabled = true;
                buttonCapture.IsEnabled = true;
                this.Cursor = null;
                return;
            }
            else
            {
                this.Cursor = null;
            }

            // The name dialog is opened without an owner handle.
            DocumentName DocNameDlg = new DocumentName();
            string strPictureName = "";
            string strFilename;

            if (m_bPromptForPictureName)
            {
                // Cancelling the name prompt cancels the whole camera dialog and discards the
                // snapshot.
                if (false == DocNameDlg.DoModal(IntPtr.Zero, m_bRequirePictureName, ref m_strPictureName))
                {
                    comboCamera.IsEnabled = true;
                    buttonCapture.IsEnabled = true;
                    m_strPictureName = "";
                    DialogResult = false;
                    Close();
                    return;
                }
            }
            else
            {
                strFilename = m_strProjectName;
                if (strFilename.Length == 0)
                {
                    // Auto names are the project name, or "Snapshot", followed by a timestamp. The
                    // HH field uses a 24-hour clock; e.g. "Site_20240101_031500".
                    strFilename = "Snapshot_{0:yyyyMMdd_HHmmss}";
                }
                else
                {
                    strFilename += "_{0:yyyyMMdd_HHmmss}";
                }
                m_strPictureName = String.Format(strFilename, DateTime.Now); 
            }

            strPictureName = m_strPictureName;
            // The ".jpg" suffix is added only when the name does not already end in ".jpg" or
            // ".JPG"; other mixed-case forms get a second suffix.
            if (false == strPictureName.EndsWith(".jpg") && (false == strPictureName.EndsWith(".JPG"))
                )
            {
                strPictureName += ".jpg";
            }

            string strSaveFilepath = m_strPicturePath + System.IO.Path.DirectorySeparatorChar + strPictureName;

            // Save(string) writes the file in the bitmap's own raw format, not a format chosen
            // from the extension. An existing file with the same name is overwritten.
            bitmap.Save(strSaveFilepath);

            bitmap.Dispose();

            comboCamera.IsEnabled = true;
            buttonCapture.IsEnabled = true;

            DialogResult = true;
            Close();
        }

        private void comboCamera_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes made while the list is filled, or before Loaded, must not open a
            // camera. Loaded starts the first preview itself once this flag is set.
            if (false == m_bInitialized)
            {
                e.Handled = false;
                return;
            }
            CameraDeviceItem cdi;

            cdi = (CameraDeviceItem)comboCamera.SelectedItem;
            InitializePreview(cdi);
            buttonCapture.IsEnabled = camera.CameraCreated;
        }

        private void InitializePreview(CameraDeviceItem cameradeviceitem)
        {
            // With no selection the camera is closed and left closed.
            if (comboCamera.SelectedIndex < 0)
            {
                camera.CloseCamera();
                return;
            }

            m_cameradeviceitem = (CameraDeviceItem)comboCamera.SelectedItem;

            camera.CloseCamera();


            // The parameter is not used; the device is always taken from the current combo
            // selection.
            SetCamera(m_cameradeviceitem.dsdevice.Mon);
        }

        /// <summary>
        /// Picks the resolution whose text matches the requested "WIDTHXHEIGHT" format, e.g.
        /// "1280X720", which splits at the last capital X into width 1280 and height 720. An exact
        /// match returns straight away. Otherwise the widest mode is chosen, with ties broken by
        /// height. Lower-case "x", a missing part, or a value above Int16 range means no resolution
        /// was requested.
        /// </summary>
        private Resolution GetResolution
        {
            get
            {
                if (false == camera.CameraCreated)
                    return null;


                ResolutionList ListResolutions =
                        Camera.GetResolutionList(m_cameradeviceitem.dsdevice.Mon);
                if (ListResolutions == null) return null;

                int iGlobalHeight = 0;
                int iGlobalWidth = 0;
                bool bRequestedResolution = false;

                if (!String.IsNullOrEmpty(m_strCameraResolution))
                {
                    try
                    {
                        int i = m_strCameraResolution.LastIndexOf("X");
                        if (i > 0)
                        {
                            iGlobalWidth = Convert.ToInt16(m_strCameraResolution.Substring(0, i));
                            iGlobalHeight = Convert.ToInt16(m_strCameraResolution.Substring(i + 1));
                            bRequestedResolution = true;
                        }
                    }
                    catch (Exception)
                    {
                        iGlobalWidth = 0;
                        iGlobalHeight = 0;
                        bRequestedResolution = false;
                    }
                }

                Resolution res;
                int iLargestIndex = -1;
                int iLargestHeight = 0;
                int iLargestWidth = 0;
                for (int i = 0; i < ListResolutions.Count; i++)
                {
                    res = ListResolutions[i];
                    if (res.Width > iLargestWidth)
                    {
                        iLargestWidth = res.Width;
                        iLargestHeight = res.Height;
                        iLargestIndex = i;
                    }
                    else if (res.Width == iLargestWidth)
                    {
                        if (res.Height > iLargestHeight)
                        {
                            iLargestWidth = res.Width;
                            iLargestHeight = res.Height;
                            iLargestIndex = i;
                        }
                    }

                    // Handle requested width and height
                    if (bRequestedResolution)
                    {
                        if ((res.Width == iGlobalWidth) && (res.Height == iGlobalHeight))
                        {
                            return (ListResolutions[i]);
                        }
                    }
                }

                if (iLargestIndex < 0)
                    return null;

                return (ListResolutions[iLargestIndex]);
            }
        }


        private void SetCamera(System.Runtime.InteropServices.ComTypes.IMoniker camera_moniker)
        {
            try
            {
                camera.SetCamera(camera_moniker, null);
            }
            catch (Exception)
            {
                return;
            }

            if (!camera.CameraCreated)
            {
                return;
            }

            Resolution res = GetResolution;

            // The camera is first opened at its default resolution so the list can be read, then
            // reopened only when the chosen mode differs.
            if (camera.Resolution != res && res != null)
            {
                // If the requested resolution is somehow different than the resolution we requested, we should reset the camera.

                camera.CloseCamera();
                camera.SetCamera(camera_moniker, res);
            }

            camera.MixerEnabled = false;
        }



        // WPF form events: 



        /// <summary>
        /// Rescales the window, selects the preferred (rear) camera and starts the preview
        /// </summary>
        /// <param name="sender">Parameter not used</param>
        /// <param name="e">Parameter not used</param>
        private void WPFCamera1_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.Cursor ctmp = this.Cursor;
            buttonCapture.IsEnabled = false;
            comboCamera.IsEnabled = false;

            this.Cursor = System.Windows.Input.Cursors.Wait;

            if (false == m_bRescaled)
            {
                double fRescaled = GARRALIA.Maplib.RescaleWindow.Scaling.WindowScaleX;

                if (fRescaled > 1)
                {
                    double fTemp = buttonCapture.Height;
                    buttonCapture.Width *= fRescaled;
                    buttonCapture.Height *= fRescaled;

                    fTemp = comboCamera.Height;
                    comboCamera.Width *= fRescaled;
                    comboCamera.Height *= fRescaled;

                    fTemp = camera.Margin.Bottom;
                    Height *= fRescaled;
                    Width *= fRescaled;
                    FontSize *= fRescaled;
                }

                Point ptTopLeft = GetApplicationTopLeft();
                Top = ptTopLeft.Y + (10.0 * fRescaled);
                Left = ptTopLeft.X + (10.0 * fRescaled);
                m_bRescaled = true;
            }


            // The last camera whose name contains "Rear" or "rear" is preferred; when none
            // matches, index 0 is used.
            int iNumComboItems = comboCamera.Items.Count;
            int iPreferredIndex = 0;
            for (int iCameraIndex = 0; iCameraIndex < iNumComboItems; iCameraIndex++)
            {
                string strComboItem = comboCamera.Items[iCameraIndex].ToString();
                if (strComboItem.Contains("Rear") || strComboItem.Contains("rear"))
                {
                    iPreferredIndex = iCameraIndex;
                }
            }

            // Select the prferred item or the first item
            comboCamera.SelectedIndex = iPreferredIndex;

            m_bInitialized = true;
            // Called explicitly because setting SelectedIndex above happened while m_bInitialized
            // was still false, so the selection handler skipped it.
            InitializePreview(m_cameradeviceitem);
            Topmost = true;

            // Capture stays disabled when there is no camera or it failed to open, but the list is
            // enabled again so the user can pick another camera.
            if ((camera.CameraCreated) && (comboCamera.SelectedIndex >= 0))
            {
                buttonCapture.IsEnabled = true;
            }
            comboCamera.IsEnabled = true;
            this.Cursor = ctmp;
        }

        /// <summary>
        /// Returns a Point structure that represents the top-left of the application
        /// </summary>
        /// <returns></returns>
        private Point GetApplicationTopLeft()
        {
            UIElement uiMainWindow = null;
            Point ptTopLeft = new Point(10, 10); // a little offset from the corner 

            if (System.Windows.Application.Current == null)
            {
                // silence warning
                string me = System.Windows.Forms.Application.ProductName;
                IntPtr hWnd = Process.GetCurrentProcess().MainWindowHandle;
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
        /// Releases the camera and the device list. Because the choice object is disposed, a closed
        /// instance cannot be reused.
        /// </summary>
        private void WPFCamera1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            camera.CloseCamera();
            m_bInitialized = false;
            for (int i = 0; i < comboCamera.Items.Count; i++)
            {
                CameraDeviceItem item = (CameraDeviceItem)comboCamera.Items[i];
                comboCamera.Items[i] = null;
            }
            if (_CameraChoice != null)
            {
                _CameraChoice.Dispose();
                _CameraChoice = null;
            }
        }

    }
}
