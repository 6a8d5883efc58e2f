#region Using directives

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using InTheHand.Net.Sockets;

using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using log4net;

using ALRINOR.Zeno.Connections.Bluetooth;
using ALRINOR.Zeno.Forms;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.SurveyEngines;
using ALRINOR.Zeno.UIControls;


#endregion

namespace ALRINOR.Zeno.Wizards.Bluetooth
{
    /// <summary>
    /// Wizard page to search & select BTDevice
    /// </summary>
    internal class BTDevicesWizardPage : Form, IWizardPage
    {
        #region Designer fields

        private System.ComponentModel.IContainer components = null;
        private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.ListBox lbxBTDevices;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Label lblMsg;

        #endregion

        #region Private fields

        /// <summary>
        /// The logger is static and kept out of XML serialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private bool m_bFirstSearch = true;
        /// <summary>
        /// Upper limit on the number of devices requested from one discovery run.
        /// </summary>
        private const int c_nMaxDevices = 50;
        private bool m_bDeviceFound = false;
        private Guid m_guidBTServiceID = new Guid();
        private bool m_bIsPropertyPage = false;
        private object[] m_arrObjects = null;
        private BluetoothDevice m_btDevice = null;
        private BluetoothConnection m_btConnection = new BluetoothConnection();
        private List<BluetoothDeviceInfo> m_lstBtDeviceInfo = null;
        private List<BluetoothDevice> m_lstBtDevices = new List<BluetoothDevice>();
        private RealtimeProfileType m_eRtProfileType = default(RealtimeProfileType);
        private BluetoothDevice[] m_arrPairedBTDevices = null;
        
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public BTDevicesWizardPage()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Overrides of Form

        /// <summary>
        /// Releases the unmanaged resources used by the Form and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BTDevicesWizardPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.lblMsg = new System.Windows.Forms.Label();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnSearch = new System.Windows.Forms.Button();
            this.lbxBTDevices = new System.Windows.Forms.ListBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.lblMsg);
            this.pnlPage.Controls.Add(this.btnRemove);
            this.pnlPage.Controls.Add(this.btnSearch);
            this.pnlPage.Controls.Add(this.lbxBTDevices);
            this.pnlPage.Controls.Add(this.lblTitle);
            this.pnlPage.Name = "pnlPage";
            // 
            // lblMsg
            // 
            resources.ApplyResources(this.lblMsg, "lblMsg");
            this.lblMsg.Name = "lblMsg";
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // lbxBTDevices
            // 
            resources.ApplyResources(this.lbxBTDevices, "lbxBTDevices");
            this.lbxBTDevices.Name = "lbxBTDevices";
            this.lbxBTDevices.SelectedIndexChanged += new System.EventHandler(this.lbxBTDevices_SelectedIndexChanged);
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // BTDevicesWizardPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "BTDevicesWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Implementation of IWizardPage

        /// <summary>
        /// Flag : True if searched device found
        /// </summary>
        public bool DeviceFound
        {
            get { return m_bDeviceFound; }
            set
            {
                m_bDeviceFound = value;

                // The wording depends on whether this is a property page, because there the
                // passkey dialog may follow on Next.
                if (m_bDeviceFound)
                {
                    // Device found
                    lblTitle.Text = Resource.BTDeviceFound;
                    lblMsg.Text = m_bIsPropertyPage ?
                        Resource.BTSelectDeviceOk :
                        Resource.BTSelectDevice;
                }
                else
                {
                    // No device found
                    if (m_bFirstSearch)
                    {
                        lblTitle.Text = Resource.SearchBTDevices;
                        m_bFirstSearch = false;
                    }
                    else
                    {
                        lblTitle.Text = Resource.BTDeviceNotFound;
                    }
                    lblMsg.Text = Resource.BTDeviceEnsureAvailability;
                }
            }
        }

        /// <summary>
        /// IsPropertyPage
        /// </summary>
        public bool IsPropertyPage
        {
            get { return m_bIsPropertyPage; }
            set { m_bIsPropertyPage = value; }
        }

        /// <summary>
        /// Gets and sets the BluetoothDevice object for this wizard page
        /// </summary>
        public BluetoothDevice Device
        {
            get { return m_btDevice; }
            set { m_btDevice = value; }
        }

        /// <summary>
        /// Gets and sets the BluetoothService GUID for this wizard page
        /// </summary>
        public Guid BluetoothServiceID
        {
            get { return m_guidBTServiceID; }
            set { m_guidBTServiceID = value; }
        }

        /// <summary>
        /// Gets the list of paired bluetooth devices.
        /// </summary>
        /// <returns>The list of paired Bluetooth devices.</returns>
        public List<BluetoothDevice> GetPairedDevices()
        {
            return m_lstBtDevices;
        }

        /// <summary>
        /// Bluetooth passkey dialog for Properties page
        /// </summary>
        private void ShowPasskeyPropertyDialog()
        {
            try
            {
                // The passkey dialog is needed only for a device that is not paired yet.
                bool bIsPaired = IsDevicePaired();
                if (bIsPaired)
                    return;

                IWizardPage btPasskeyPage = new BTPasskeyWizardPage();

                // The selected device goes at index 0, ahead of the objects this page received, so
                // the passkey page gets both. This requires SetObjects to have run; otherwise the
                // exception is swallowed and no dialog is shown.
                object[] arrObjects = new object[m_arrObjects.Length + 1];
                arrObjects[0] = m_btDevice;
                m_arrObjects.CopyTo(arrObjects, 1);

                btPasskeyPage.SetObjects(arrObjects);

                EditPropertiesWizardDialog dlg = new EditPropertiesWizardDialog(btPasskeyPage);
                dlg.Text = Resource.BluetoothProperties;
                dlg.Run();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Load the paried devices
        /// </summary>
        private void LoadPairedDevices()
        {
            // The cursor is saved so it can be restored in finally even if loading fails.
            Cursor currentCursor = Cursor.Current;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                lbxBTDevices.Items.Clear();
                m_lstBtDevices.Clear();

                // The paired list depends on the profile type. For any other type
                // m_arrPairedBTDevices keeps its earlier value, or stays null, and the foreach
                // then throws into the empty catch.
                if (m_eRtProfileType == RealtimeProfileType.InternalGSM ||
                        m_eRtProfileType == RealtimeProfileType.ExternalGSM)
                {
                    m_arrPairedBTDevices =
                            GNSSMeasurementEngine.PairedBluetoothDevicesManager.GetPairedModemDevices();
                }
                else if (m_eRtProfileType == RealtimeProfileType.Radio)
                {
                    m_arrPairedBTDevices =
                            GNSSMeasurementEngine.PairedBluetoothDevicesManager.GetPairedRadioDevices();
                }

                foreach (BluetoothDevice btDevice in m_arrPairedBTDevices)
                {
                    lbxBTDevices.Items.Add(btDevice.DeviceName);
                    m_lstBtDevices.Add(btDevice);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Cursor.Current = currentCursor;

                // Setting DeviceFound in finally updates the labels even when loading failed, in
                // which case an empty list counts as not found.
                DeviceFound = (lbxBTDevices.Items.Count > 0);
            }
        }

        /// <summary>
        /// Searches Bluetooth Devices
        /// </summary>
        private bool SearchBluetoothDevices()
        {
            bool bFound = false;

            try
            {
                lbxBTDevices.Items.Clear();
                m_lstBtDevices.Clear();

                ALRINOR.Zeno.Connections.Bluetooth.BluetoothClient client = new ALRINOR.Zeno.Connections.Bluetooth.BluetoothClient();
                using (client)
                {
                    // Cleared before scanning; ScanDevices fills it again only when the service ID
                    // is set.
                    m_lstBtDeviceInfo = null;

                    // ScanDevices returns null for an empty service GUID, so reading Length throws
                    // and the empty catch leaves bFound false with an empty list.
                    BluetoothDevice[] arrDevices = ScanDevices(c_nMaxDevices, m_guidBTServiceID);
                    bFound = (arrDevices.Length > 0);

                    foreach (BluetoothDevice btDevice in arrDevices)
                    {
                        lbxBTDevices.Items.Add(btDevice.DeviceName);
                        m_lstBtDevices.Add(btDevice);
                    }
                }
            }
            catch (Exception)
            {
            }

            return bFound;
        }

        /// <summary>
        /// Scans Bluetooth Device
        /// </summary>
        /// <param name="nMaxDevices">No of Max number of Devices</param>
        /// <param name="service">Bluetooth service ID</param>
        private BluetoothDevice[] ScanDevices(int nMaxDevices, Guid service)
        {
            // No service is selected until SetObjects has seen an InternalGSM, ExternalGSM or
            // Radio profile.
            if (service == Guid.Empty)
                return null;

            List<BluetoothDevice> lstDevices = new List<BluetoothDevice>();

            InTheHand.Net.Sockets.BluetoothClient client = new InTheHand.Net.Sockets.BluetoothClient();
            using (client)
            {
                BluetoothDeviceInfo[] arrDevices = client.DiscoverDevices(nMaxDevices);
                m_lstBtDeviceInfo = new List<BluetoothDeviceInfo>();
                for (int i = 0; i < arrDevices.Length; i++)
                {
                    BluetoothDeviceInfo btDevInfo = arrDevices[i];

                    // Check if the device has specified service record(s).
                    ServiceRecord[] arrSR = null;
                    // A device that fails its service query is treated as having no matching
                    // record and is skipped.
                    try
                    {
                        arrSR = btDevInfo.GetServiceRecords(service);
                    }
                    catch
                    { }

                    bool bHasSR = ((arrSR != null) && (arrSR.Length > 0));

                    if (bHasSR)
                    {
                        m_lstBtDeviceInfo.Add(btDevInfo);

                        // The port is taken from an endpoint for the dial-up networking service
                        // whatever service was searched, and is cast to a byte.
                        BluetoothEndPoint btep = new BluetoothEndPoint(btDevInfo.DeviceAddress, BluetoothServices.DialupNetworking);
                        BluetoothDevice m_btDevice = new BluetoothDevice(btDevInfo.DeviceName,
                                        btDevInfo.ClassOfDevice.ValueAsInt32,
                                        btDevInfo.DeviceAddress.ToInt64(),
                                        (byte)btep.Port,
                                        service);
                        if (btDevInfo != null)
                        {
                            m_btDevice.DeviceInfo = btDevInfo;
                            lstDevices.Add(m_btDevice);
                        }
                    }

                }
            }

            return lstDevices.ToArray();
        }

        /// <summary>
        /// Draws selection circle around the specified Bluetooth Device
        /// </summary>
        /// <param name="btDevice">Bluetooth Device</param>
        private void SelectDevice(BluetoothDevice btDevice)
        {
            try
            {
                // Matching is by address, so a device stored in the connection is selected even if
                // it is a different object from the one in the list.
                for (int i = 0; i < m_lstBtDevices.Count; i++)
                {
                    BluetoothDevice b = m_lstBtDevices[i];
                    if (btDevice.Address == b.Address)
                    {
                        lbxBTDevices.SelectedIndex = i;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Event triggerd when selecting Bluetooth Device on the list
        /// Selected index changed event handler
        /// </summary>
        private void lbxBTDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Both lists are filled and cleared together, so one index is valid for both. A
                // SelectedIndex of -1 clears the current selection.
                if (lbxBTDevices.SelectedIndex < 0)
                {
                    m_btDevice = null;
                    return;
                }

                if (lbxBTDevices.Items.Count <= 0)
                    return;

                if (m_lstBtDevices.Count <= 0)
                    return;

                m_btDevice = m_lstBtDevices[lbxBTDevices.SelectedIndex];

                m_btConnection.Device = m_btDevice;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Event "search Bluetooth Devices" button click
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            Cursor currentCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                DeviceFound = SearchBluetoothDevices();
            }
            catch
            {
            }
            finally
            {
                Cursor.Current = currentCursor;
            }
        }


        /// <summary>
        /// Remove the selected paired entry
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                if (lbxBTDevices.Items.Count <= 0)
                    return;

                int index = lbxBTDevices.SelectedIndex;

                if (index < 0)
                    return;

                // The list box entry is removed before the device is unpaired; if unpairing
                // throws, m_lstBtDevices keeps an entry the list box no longer shows, and later
                // indices no longer line up.
                lbxBTDevices.Items.RemoveAt(index);

                BluetoothDevice btDevice = m_lstBtDevices[index];

                // Radio devices are tracked as serial port entries in the paired manager and are
                // saved on Deactivate; other devices are unpaired directly.
                if (m_eRtProfileType == RealtimeProfileType.Radio)
                {
                    GNSSMeasurementEngine.PairedBluetoothDevicesManager.RemoveSerialPortDevice(btDevice.Address);
                }
                else
                {
                    btDevice.RemovePairedDevice();
                }
                m_lstBtDevices.RemoveAt(index);

                if (m_arrPairedBTDevices != null)
                {
                    List<BluetoothDevice> lstPaired = new List<BluetoothDevice>(m_arrPairedBTDevices);
                    lstPaired.RemoveAll(delegate(BluetoothDevice b) { return b.Address == btDevice.Address; });
                    m_arrPairedBTDevices = lstPaired.ToArray();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gets an instance of a wizard, that should be started after pressing the Finish button in this wizard.
        /// Return NULL if no wizard should be started next.
        /// </summary>
        public IWizard Wizard
        {
            get
            {
                // With no device selected, the next wizard shows a failure result page and only
                // the incoming objects are passed on.
                IWizardPage[] arrPages = null; // Next pages
                object[] arrObjects = null; // Objects to pass to next pages

                // If the device is not selected show the "no devices found" page.
                if (m_btDevice == null)
                {
                    BTResultWizardPage page = new BTResultWizardPage();
                    page.ConnectionSuccess = false;

                    arrPages = new IWizardPage[] { page };
                    arrObjects = m_arrObjects;
                }
                else
                {
                    // Determine if the device is already paired
                    bool bIsPaired = IsDevicePaired();

                    // Pass along all existing objects plus the BluetoothDevice that is selected.
                    List<object> lstObjects = new List<object>();
                    // The selected device is appended last, after the objects this page received.
                    lstObjects.AddRange(m_arrObjects);
                    lstObjects.Add(m_btDevice);

                    // A paired device skips passkey entry and goes straight to the success page.
                    if (bIsPaired)
                    {
                        // Already paired, do not show the passkey page
                        // Show the BT OK page
                        BTResultWizardPage page = new BTResultWizardPage();
                        page.ConnectionSuccess = true;
                        arrPages = new IWizardPage[] { page };
                    }
                    else
                    {
                        // Show the passkey page after selecting the BT Device
                        // Next page is the BT Passkey entry page
                        arrPages = new IWizardPage[] { new BTPasskeyWizardPage() };
                    }

                    arrObjects = lstObjects.ToArray();
                }

                return new Wizard("", arrPages, arrObjects);
            }
        }


        /// <summary>
        /// Determines is the device is already paired
        /// </summary>
        /// <returns>True if selected device is paired, False otherwise</returns>
        private bool IsDevicePaired()
        {
            bool bIsDevicePaired = false;

            try
            {
                // The check only looks at the array from the last LoadPairedDevices call; devices
                // paired since then count as unpaired.
                if (m_arrPairedBTDevices != null && m_arrPairedBTDevices.Length > 0)
                {
                    // Enumerate all the paired devices and compare to one selected.
                    foreach (BluetoothDevice btDevice in m_arrPairedBTDevices)
                    {
                        // If m_btDevice is null this throws, and the catch reports the device as
                        // not paired.
                        if (m_btDevice.Address == btDevice.Address)
                        {
                            // Yes, it's paired. Do not show the passkey page.
                            bIsDevicePaired = true;
                            break;
                        }
                    }
                }
            }
            catch
            {
                bIsDevicePaired = false;
            }

            return bIsDevicePaired;
        }


        /// <summary>
        /// Gets the handle of the window inside this page.
        /// </summary>
        public IntPtr WindowHandle
        {
            get 
            {
               return pnlPage.Handle;
            }
        }


        /// <summary>
        /// Set the parente window where page should be drawn.
        /// </summary>
        public Control Parent
        {
            set
            {
                pnlPage.Parent = value;
            }
        }

        /// <summary>
        /// Returns true if this wizard page has a sub wizard.
        /// </summary>
        public bool HasWizard()
        {
            return true;
        }

        /// <summary>
        /// Set objects of interest that are later used by the wizard
        /// </summary>
        public void SetObjects(object [] arrObject)
        {
            m_arrObjects = arrObject;

			// Unlike the internet page, this loop does not break, so when several profiles are
			// passed the last one wins. Each match reloads the paired list.
			foreach(object obj in m_arrObjects )
			{
                if (obj is IRealtimeProfile)
                {
                    // Get the Bluetooth connection of the device
                    m_btConnection = (BluetoothConnection)((IRealtimeProfile)obj).Device.DeviceConnection;
                    m_eRtProfileType = ((IRealtimeProfile)obj).Type;

                    // Set the BT service GUID
                    if (m_eRtProfileType == RealtimeProfileType.InternalGSM ||
                        m_eRtProfileType == RealtimeProfileType.ExternalGSM)
                    {
                        m_guidBTServiceID = BluetoothServices.DialupNetworking;
                    }
                    else if (m_eRtProfileType == RealtimeProfileType.Radio)
                    {
                        m_guidBTServiceID = BluetoothServices.SerialPort;
                    }

                    // Reset before loading so an empty paired list shows the search prompt rather
                    // than "not found".
                    m_bFirstSearch = true;

                    // Populate the list box with the paired devices
                    LoadPairedDevices();

                    // If device is already selected show it
                    BluetoothDevice btDevice = m_btConnection.Device;
                    // A device already stored in the connection is selected in the list when it is
                    // among the paired ones.
                    if (btDevice != null)
                        SelectDevice(btDevice);
                }
            }
        }

        /// <summary>
        /// is invoked after receiving the message WM_SHOWWINDOW to activate the passed in window.
        /// </summary>
        public void Activate()
        {
        }

        /// <summary>
        /// is invoked before receiving the WM_HIDEWINDOW message to allow the passed in window 
        /// to store the values, which is entered by the user to the appropriate object.
        /// </summary>
        public bool Deactivate(PageNavigationType eType)
        {
            try
            {
                // Check the forward navigation
                if (eType == PageNavigationType.Next)
                {
                    // Next is blocked only when devices are listed but none is chosen; with an
                    // empty list the page lets the user go on without a device.
                    if (lbxBTDevices.Items.Count > 0 && m_btDevice == null)
                    {
                        MessageBox.Show(Resource.MsgNoBTDeviceSelected,
                                        Resource.CapGNSSSettings,
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        return false;
                    }
                    else
                    {
                        // Save the selected device
                        m_btConnection.Device = m_btDevice;
                        // On a property page an unpaired device is paired right away through the
                        // passkey dialog, because no later wizard page follows.
                        if (m_bIsPropertyPage)
                        {
                            if (m_btConnection.Device != null)
                            {
                                ShowPasskeyPropertyDialog();
                            }
                        }
                    }

                }

                // Radio pairings are saved on any navigation direction, including Back, as long as
                // the code above did not throw.
                if (m_eRtProfileType == RealtimeProfileType.Radio)
                {
                    // Save paired devices
                    GNSSMeasurementEngine.PairedBluetoothDevicesManager.Save();
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }

            // Errors are logged and navigation still goes ahead.
            return true;
        }

        #endregion
    }
}
