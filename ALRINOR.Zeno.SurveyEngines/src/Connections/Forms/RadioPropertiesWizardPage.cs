/*
 * Lets the user edit the radio source of a realtime profile: the device kind, how the device is
 * reached (Bluetooth or COM), the RTK data format, the reference antenna and an optional base
 * station ID. SetObjects finds the IRealtimeProfile among the objects it is given, caches its
 * connections and selects the matching combo items. Those selections fire the SelectedIndexChanged
 * handlers, which write back into the profile, so the handlers run both on load and on user edits.
 * Changing the device kind replaces the profile's Device object and moves controls, using Y
 * positions captured at construction. Deactivate checks the base station ID against a limit that
 * depends on the data format, then stores it.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using ALRINOR.Zeno.Forms;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.SurveyEngines;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.Wizards.Bluetooth;
using ALRINOR.Zeno.Wizards.ComPort;
using ALRINOR.Zeno.Wizards.RadioWizard;
using ComPortConnection = ALRINOR.Zeno.Ports.ComPortConnection;

namespace ALRINOR.Zeno.Connections.Forms
{
    internal partial class RadioPropertiesWizardPage : Form, IWizardPage
    {
        #region Members

        /// <summary>
        /// Object array given to SetObjects, passed unchanged to the Bluetooth and channel
        /// sub-pages so they edit the same profile.
        /// </summary>
        private object[] m_arrObjects;
        /// <summary>
        /// Holds the base station ID while the checkbox is unchecked, so checking it again brings
        /// the earlier text back.
        /// </summary>
        private string m_strID = "";
        /// <summary>
        /// Designer Y positions of the reference antenna and data format rows, captured before any
        /// move so the external/beacon layout can be restored after the internal layout shifted the
        /// rows up.
        /// </summary>
        private int m_nRefAntennaYLoc;
        private int m_nDataFormatYLoc;
        /// <summary>
        /// One instance is kept and reused for every Contains, Insert and Remove on cmbRefAntenna.
        /// Its null value makes cmbRefAntenna_SelectedIndexChanged store an empty antenna name.
        /// </summary>
        private ListItem m_lstItemAutomatic;
        private IRealtimeProfile m_rtProfile;
        private RadioConnection m_radioConnection;
        /// <summary>
        /// COM and Bluetooth connections are cached separately, so switching the connection type
        /// away and back reuses the earlier object and its settings instead of a new default one.
        /// </summary>
        private ComPortConnection m_comPortConnection;
        private BluetoothConnection m_bluetoothConnection;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region Constructors

        public RadioPropertiesWizardPage()
        {
            // InitializeComponent must run first because SetUIValues reads the designer locations
            // of the labels.
            InitializeComponent();
            SetUIValues();

            // DropDownList blocks typed text, so SelectedItem is always one of the added list
            // items or null, which the casts in the handlers depend on.
            cmbDevice.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbRefAntenna.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbConnection.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbRtkDataFormat.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        #endregion

        #region Implementation

        private void SetUIValues()
        {
            try
            {
                // These are read before any handler has moved the rows, so they keep the designer
                // layout.
                m_nRefAntennaYLoc = lblRefAntenna.Location.Y;
                m_nDataFormatYLoc = lblRtkDataFormat.Location.Y;

                tpxDevice.Image = Resource.Properties;
                tpxDevice.DisabledImage = Resource.DisabledProperties;

                tpxConn.Image = Resource.Properties;
                tpxConn.DisabledImage = Resource.DisabledProperties;

                // Only External and Beacon are offered here. Adding items does not change the
                // selection, so no handler fires during construction.
                cmbDevice.Items.Add(AppUtilities.GetRadioDeviceTypeListItem(RadioDeviceType.External));
                cmbDevice.Items.Add(AppUtilities.GetRadioDeviceTypeListItem(RadioDeviceType.Beacon));

                cmbConnection.Items.Add(AppUtilities.GetDeviceConnectionTypeListItem(RealtimeDeviceConnectionType.Bluetooth, RealtimeProfileType.Receive));
                cmbConnection.Items.Add(AppUtilities.GetDeviceConnectionTypeListItem(RealtimeDeviceConnectionType.COM, RealtimeProfileType.Receive));

                EnumListItem[] arrListItems = AppUtilities.GetRTKDataFormatListItems();
                foreach (EnumListItem listItem in arrListItems)
                {
                    cmbRtkDataFormat.Items.Add(listItem);
                }

                //  Automatic might not be in the list if the user caused the list to be recreated.
                m_lstItemAutomatic = new ListItem(null, "Automatic");
                // Automatic goes in before the antennas here.
                // cmbRtkDataFormat_SelectedIndexChanged later removes it or puts it back at index
                // 0.
                if (!cmbRefAntenna.Items.Contains(m_lstItemAutomatic))
                {
                    cmbRefAntenna.Items.Add(m_lstItemAutomatic);
                }

                ListItem[] arrAntennas = AppUtilities.GetReferenceAntennaList();
                foreach (ListItem item in arrAntennas)
                {
                    cmbRefAntenna.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        private void SetDeviceConnection()
        {
            try
            {
                //  If it is a CGR, it really has no port to set.
                if (m_rtProfile.Device is CGRRadio)
                {
                    return;
                }

                // Maps the chosen combo entry to a connection type, then attaches the cached
                // object of that type, creating it on first use.
                RealtimeDeviceConnectionType eType = AppUtilities.GetDeviceConnectionTypeEnumValue((EnumListItem)cmbConnection.SelectedItem);
                if (eType == RealtimeDeviceConnectionType.COM)
                {
                    if (m_comPortConnection == null)
                    {
                        m_comPortConnection = new ComPortConnection();
                    }
                    m_rtProfile.Device.DeviceConnection = m_comPortConnection;
                }
                else if (eType == RealtimeDeviceConnectionType.Bluetooth)
                {
                    if (m_bluetoothConnection == null)
                    {
                        m_bluetoothConnection = new BluetoothConnection();
                    }
                    m_rtProfile.Device.DeviceConnection = m_bluetoothConnection;
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        /// <summary>
        /// The panel is hosted inside another container. Once it has a grandparent, that outer
        /// control's text becomes the radio settings title.
        /// </summary>
        private void pnlPage_ParentChanged(object sender, EventArgs e)
        {
            try
            {
                if (pnlPage.Parent != null && pnlPage.Parent.Parent != null)
                {
                    pnlPage.Parent.Parent.Text = Resource.RadioConnSettings;
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        private void tpxConn_Click(object sender, EventArgs e)
        {
            try
            {
                EditPropertiesWizardDialog editDlg = null;

                IRealtimeDeviceConnection connection = m_rtProfile.Device.DeviceConnection;
                if (connection.Type == RealtimeDeviceConnectionType.COM)
                {//  Port Setup
                    // The dialog edits a clone, so Cancel leaves the profile's COM settings
                    // unchanged. On OK the clone replaces both the cache and the device
                    // connection.
                    ComPortSettingsWizardPage comSettings = new ComPortSettingsWizardPage();
                    ComPortConnection cpOriginalSettings = (ComPortConnection)connection;
                    ComPortConnection cpModifiedSettings = (ComPortConnection)cpOriginalSettings.Clone();
                    comSettings.PortSettings = (ComPortConnection)cpModifiedSettings;
                    editDlg = new EditPropertiesWizardDialog(comSettings);
                    editDlg.Text = Resource.ComPortSettings;
                    if (editDlg.Run() == DialogResult.OK)
                    {
                        m_comPortConnection = cpModifiedSettings;
                        m_rtProfile.Device.DeviceConnection = cpModifiedSettings;
                    }
                }
                else if (connection.Type == RealtimeDeviceConnectionType.Bluetooth)
                {
                    // The Bluetooth page works on the shared objects array rather than a copy. On
                    // OK the cached Bluetooth connection is attached to the device again.
                    BTDevicesWizardPage btSettings = new BTDevicesWizardPage();
                    btSettings.IsPropertyPage = true;
                    btSettings.SetObjects(m_arrObjects);
                    editDlg = new EditPropertiesWizardDialog(btSettings);
                    editDlg.Text = Resource.RadioProperties;
                    if (editDlg.Run() == DialogResult.OK)
                    {
                        m_rtProfile.Device.DeviceConnection = m_bluetoothConnection;
                    }

                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        private void tpxDevice_Click(object sender, EventArgs e)
        {
            try
            {
                // Only an internal device opens the channel page. The dialog result is not used,
                // because that page edits the profile through the shared objects.
                if (m_radioConnection.DeviceType == RadioDeviceType.Internal)
                {
                    RadioChannelSelectionWizardPage channelSettings = new RadioChannelSelectionWizardPage();
                    channelSettings.SetObjects(m_arrObjects);
                    EditPropertiesWizardDialog editDlg = new EditPropertiesWizardDialog(channelSettings);
                    editDlg.Text = Resource.RadioProperties;
                    editDlg.Run();
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        private void cmbConnection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also runs when SetObjects or cmbDevice_SelectedIndexChanged sets the selection in
            // code.
            SetDeviceConnection();
        }

        private void cmbRtkDataFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The chosen format goes straight into the correction settings. With RTCA_V104 the
                // reference antenna is forced to Automatic, put back at the top if it is missing.
                // Any other format removes Automatic, and if that leaves nothing selected the
                // first antenna is chosen. For example, switching from RTCA_V104 to CMR with
                // Automatic selected gives SelectedIndex -1, which then becomes 0.
                RTKDataFormat eRTKDataFormat = AppUtilities.GetRTKDataFormatEnumValue((EnumListItem)cmbRtkDataFormat.SelectedItem);
                if (m_radioConnection != null)
                {
                    m_radioConnection.RealtimeCorrectionSettings.DataFormat = eRTKDataFormat;
                }

                //  Establish automatic reference antenna if present.
                bool bHasAutomatic = cmbRefAntenna.Items.Contains(m_lstItemAutomatic);
                if (eRTKDataFormat == RTKDataFormat.RTCA_V104)
                {
                    if (!bHasAutomatic)
                    {
                        cmbRefAntenna.Items.Insert(0, m_lstItemAutomatic);
                    }
                    cmbRefAntenna.SelectedItem = m_lstItemAutomatic;
                }
                else if (eRTKDataFormat != RTKDataFormat.RTCA_V104)
                {
                    if (bHasAutomatic)
                    {
                        cmbRefAntenna.Items.Remove(m_lstItemAutomatic);
                        if (cmbRefAntenna.SelectedIndex < 0)
                        {
                            cmbRefAntenna.SelectedIndex = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        private void cmbDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The device kind is written first because the branches below test it.
                m_radioConnection.DeviceType = AppUtilities.GetRadioDeviceTypeEnumValue((EnumListItem)cmbDevice.SelectedItem);
                IRealtimeDeviceConnection deviceConnection = m_rtProfile.Device.DeviceConnection;

                // For an internal device the connection row is hidden. The data format row moves
                // up to the connection row's Y and the antenna row moves up to the data format
                // row's original Y. The device becomes a CGRRadio.
                if (m_radioConnection.DeviceType == RadioDeviceType.Internal)
                {//  Hide connection combo
                    cmbConnection.Visible = false;
                    lblConnection.Visible = false;
                    tpxConn.Visible = false;
                    tpxDevice.Visible = true;
                    lblRtkDataFormat.Location = new Point(lblRtkDataFormat.Location.X, lblConnection.Location.Y);
                    cmbRtkDataFormat.Location = new Point(cmbRtkDataFormat.Location.X, lblConnection.Location.Y);

                    lblRefAntenna.Location = new Point(lblRefAntenna.Location.X, m_nDataFormatYLoc);
                    cmbRefAntenna.Location = new Point(cmbRefAntenna.Location.X, m_nDataFormatYLoc);

                    if (!(m_rtProfile.Device is CGRRadio))
                    {
                        m_rtProfile.Device = new CGRRadio();
                    }
                }
                else
                {
                    cmbConnection.Visible = true;
                    lblConnection.Visible = true;
                    tpxConn.Visible = true;
                    tpxDevice.Visible = false;
                    // Puts both rows back at their designer positions.
                    lblRtkDataFormat.Location = new Point(lblRtkDataFormat.Location.X, m_nDataFormatYLoc);
                    cmbRtkDataFormat.Location = new Point(cmbRtkDataFormat.Location.X, m_nDataFormatYLoc);

                    lblRefAntenna.Location = new Point(lblRefAntenna.Location.X, m_nRefAntennaYLoc);
                    cmbRefAntenna.Location = new Point(cmbRefAntenna.Location.X, m_nRefAntennaYLoc);
                    cmbConnection.Visible = true;
                    lblConnection.Visible = true;
                    tpxDevice.Visible = false;

                    if (m_radioConnection.DeviceType == RadioDeviceType.External)
                    {
                        // An External choice needs a plain Radio. An existing Radio (not a beacon
                        // or CGR) is kept, along with its settings.
                        if ((m_rtProfile.Device is BeaconRadio) ||
                            (m_rtProfile.Device is CGRRadio))
                        {
                            m_rtProfile.Device = new Radio();
                        }
                        cmbRtkDataFormat.Enabled = true;
                    }
                    else if (m_radioConnection.DeviceType == RadioDeviceType.Beacon)
                    {
                        if (!(m_rtProfile.Device is BeaconRadio))
                        {
                            m_rtProfile.Device = new BeaconRadio();
                        }
                        // A beacon has a fixed data format. Setting SelectedItem in code still
                        // fires cmbRtkDataFormat_SelectedIndexChanged, so the correction settings
                        // and antenna list follow the change.
                        cmbRtkDataFormat.Enabled = false;
                        cmbRtkDataFormat.SelectedItem = AppUtilities.GetRTKDataFormatListItem(AppUtilities.BeaconDataFormat);
                    }

                    // A newly created device has no connection choice yet, so the first entry
                    // (Bluetooth, as added in SetUIValues) is used. Setting the index raises the
                    // connection handler. The call below covers the case where the index was
                    // already set and no event fired.
                    if (cmbConnection.SelectedIndex < 0)
                    {
                        cmbConnection.SelectedIndex = 0;
                    }

                    SetDeviceConnection();
                }
                // Every branch may have replaced the device, so the same RadioConnection is
                // attached again. This keeps device kind, data format, antenna and ID across
                // device swaps.
                m_rtProfile.Device.SourceConnection = m_radioConnection;
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        private void cmbRefAntenna_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The name is cleared first, so Automatic, or any entry whose value is not an
                // IGNSSAntenna, leaves an empty name.
                m_radioConnection.RealtimeCorrectionSettings.ReferenceAntennaName = "";
                ListItem listItem = (ListItem)cmbRefAntenna.SelectedItem;
                IGNSSAntenna antenna = listItem.Value as IGNSSAntenna;
                if (antenna != null)
                {
                    m_radioConnection.RealtimeCorrectionSettings.ReferenceAntennaName = antenna.Name;
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        /// <summary>
        /// Runs on user clicks only. Unchecking saves the text and clears the box, so Deactivate,
        /// which reads only the text, stores an empty ID.
        /// </summary>
        private void cbxUseBaseStationID_Click(object sender, EventArgs e)
        {
            if (cbxUseBaseStationID.Checked)
            {
                lblBaseStationID.Enabled = true;
                tbxBaseStationID.Enabled = true;
                tbxBaseStationID.Text = m_strID;
            }
            else
            {
                lblBaseStationID.Enabled = false;
                tbxBaseStationID.Enabled = false;
                m_strID = tbxBaseStationID.Text;
                tbxBaseStationID.Text = "";
            }
        }

        private void tbxBaseStationID_KeyDown(object sender, KeyEventArgs e)
        {
            // Suppresses every key except the top-row and keypad digits and the listed editing and
            // navigation keys. Typed input is therefore limited to digits, which Deactivate parses
            // as an integer.
            e.SuppressKeyPress = (e.KeyCode != Keys.NumLock &&
                                  e.KeyCode != Keys.Back &&
                                  e.KeyCode != Keys.Delete &&
                                  e.KeyCode != Keys.Left &&
                                  e.KeyCode != Keys.Right &&
                                  e.KeyCode != Keys.End &&
                                  e.KeyCode != Keys.Home &&
                                  (e.KeyCode < Keys.D0 ||
                                   e.KeyCode > Keys.D9) &&
                                  (e.KeyCode < Keys.NumPad0 ||
                                   e.KeyCode > Keys.NumPad9));
        }

        #endregion

        #region IWizardPage Members

        public IWizard Wizard
        {
            // The page reports no wizard of its own. It is shown as a single property page inside
            // a host dialog.
            get { return null; }
        }

        public IntPtr WindowHandle
        {
            // The handle and the Parent setter both belong to the inner panel, not the form, so
            // the host embeds the panel and the form itself is never shown.
            get { return pnlPage.Handle; }
        }

        public Control Parent
        {
            set { pnlPage.Parent = value; }
        }

        public bool HasWizard()
        {
            return false;
        }

        public void SetObjects(object[] arrObject)
        {
            // Only IRealtimeProfile entries are used. If there are several, the last one processed
            // sets the state.
            m_arrObjects = arrObject;

            foreach (object current in m_arrObjects)
            {
                if (current is IRealtimeProfile)
                {
                    m_rtProfile = (IRealtimeProfile)current;
                    IRealtimeDevice device = m_rtProfile.Device;
                    IRealtimeDeviceConnection deviceConnection = device.DeviceConnection;
                    m_radioConnection = (RadioConnection)device.SourceConnection;
                    // The connection is selected before the device kind, so the device handler's
                    // SetDeviceConnection sees the profile's own connection type.
                    switch (deviceConnection.Type)
                    {
                        case RealtimeDeviceConnectionType.COM:
                            m_comPortConnection = (ComPortConnection)deviceConnection;
                            cmbConnection.SelectedItem = AppUtilities.GetDeviceConnectionTypeListItem(RealtimeDeviceConnectionType.COM, RealtimeProfileType.Receive);
                            break;
                        case RealtimeDeviceConnectionType.Bluetooth:
                            m_bluetoothConnection = (BluetoothConnection)deviceConnection;
                            cmbConnection.SelectedItem = AppUtilities.GetDeviceConnectionTypeListItem(RealtimeDeviceConnectionType.Bluetooth, RealtimeProfileType.Receive);
                            break;
                    }
                    cmbDevice.SelectedItem = AppUtilities.GetRadioDeviceTypeListItem(m_radioConnection.DeviceType);

                    // The antenna name is read before the format is selected, because the format
                    // handler's Automatic handling changes the antenna selection and that handler
                    // overwrites the stored name. The stored antenna is then selected last, so it
                    // wins.
                    string strRefAntennaName = m_radioConnection.RealtimeCorrectionSettings.ReferenceAntennaName;
                    cmbRtkDataFormat.SelectedItem = AppUtilities.GetRTKDataFormatListItem(m_radioConnection.RealtimeCorrectionSettings.DataFormat);
                    cmbRefAntenna.SelectedItem = AppUtilities.GetReferenceAntennaListItem(strRefAntennaName);

                    m_strID = m_radioConnection.BaseStationID;
                    // Setting Checked in code does not raise Click, so the enabled states are set
                    // here directly. An empty or null stored ID means the checkbox starts
                    // unchecked.
                    bool bUseID = !string.IsNullOrEmpty(m_strID);
                    tbxBaseStationID.Text = m_strID;
                    cbxUseBaseStationID.Checked = bUseID;
                    lblBaseStationID.Enabled = bUseID;
                    tbxBaseStationID.Enabled = bUseID;
                }
            }
        }

        public void Activate()
        { }

        public bool Deactivate(PageNavigationType eType)
        {
            // An empty ID skips validation and is stored as empty. The navigation type is not
            // used.
            string strID = tbxBaseStationID.Text;
            if (!string.IsNullOrEmpty(strID))
            {
                int max = 0;
                // The upper bound depends on the selected format. For example, "40" fails under
                // RTCM_V30 (max 31) but passes under CMR (max 1023). A format not listed leaves
                // max at 0, so only "0" passes.
                switch (AppUtilities.GetRTKDataFormatEnumValue((EnumListItem)cmbRtkDataFormat.SelectedItem))
                {
                    case RTKDataFormat.RTCA_V21:
                    case RTKDataFormat.RTCM_V2X:
                    case RTKDataFormat.RTCM_V30:
                        max = 31;
                        break;
                    case RTKDataFormat.CMR:
                    case RTKDataFormat.CMRplusplus:
                    case RTKDataFormat.CMRplusplus_v2:
                    case RTKDataFormat.CMRplus:
                        max = 1023;
                        break;
                    case RTKDataFormat.RTCA_V104:
                        max = 4095;
                        break;
                }

                int val = -1;
                try
                {
                    // If parsing fails, val stays at -1 and the range check below rejects it.
                    val = int.Parse(strID);
                }
                catch
                {
                }
                if (val < 0 || val > max)
                {
                    string strError = Resource.MsgInvalidBaseStationID;
                    try
                    {
                        // The range text is inserted into the resource message. If formatting
                        // throws, the unformatted message is shown instead.
                        strError = string.Format(strError, string.Format("0 >= ID <= {0}", max));
                    }
                    catch
                    { }

                    MessageBox.Show(strError, Resource.ProfileProperties, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1);
                    // Returns false before the ID is stored, so the connection keeps its previous
                    // ID.
                    return false;
                }
            }
            m_radioConnection.BaseStationID = strID;

            return true;
        }


        #endregion
    }
}
