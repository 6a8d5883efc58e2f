/*
 * Provides a property page for editing the device and reference-station settings of a dial-up RTK
 * realtime profile. The constructor fills the combo boxes, and SetObjects then finds the
 * IRealtimeProfile among the objects passed in and selects the items that match it. Each
 * selection-changed handler writes its choice straight into the profile's device connection or its
 * DialUpConnection correction settings, so there is no separate commit step. SetObjects must run
 * before the user interacts, because the handlers dereference m_rtProfile and m_dialUpConnection;
 * any exception a handler raises is logged rather than rethrown. The controls live on pnlPage, and
 * WindowHandle and Parent expose that panel so a host can embed it instead of the form.
 */
using ALRINOR.Zeno.Forms;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Ports;
using ALRINOR.Zeno.SurveyEngines;
using ALRINOR.Zeno.Wizards.Bluetooth;
using ALRINOR.Zeno.Wizards.DialUp;
using ALRINOR.Zeno.Wizards.NewProfile;
using log4net;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ALRINOR.Zeno.Connections.Forms
{
    internal class DialupPropertiesWizardPage : System.Windows.Forms.Form, IWizardPage
    {
        /// <summary>
        /// Captured once when the page is created; tpxStation_Click writes edited stations back
        /// through it with UpdateStation.
        /// </summary>
        private DialUpStationManager m_dialUpStationManager = GNSSMeasurementEngine.DialUpStationManager;

        /// <summary>
        /// Kept from SetObjects and handed unchanged to the Bluetooth and PIN/PUK sub-pages, so
        /// they see the same profile.
        /// </summary>
        private object[] m_arrObjects;

        /// <summary>
        /// "Automatic" reference-antenna entry with a null value; it is present in cmbRefAntenna
        /// only while the RTK data format is MAC.
        /// </summary>
        private ListItem m_lstItemAutomatic;

        /// <summary>
        /// Null until SetObjects finds a profile; a handler that fires before then throws, and the
        /// exception is logged.
        /// </summary>
        private IRealtimeProfile m_rtProfile;

        /// <summary>
        /// "Automatic" network-type entry, added and removed together with m_lstItemAutomatic.
        /// </summary>
        private EnumListItem m_enItemNetTypeAuto;

        /// <summary>
        /// The profile device's source connection, cast in SetObjects; station selections and edits
        /// are written to it.
        /// </summary>
        private DialUpConnection m_dialUpConnection;

        /// <summary>
        /// Connection objects cached per device type, so switching the device type away and back
        /// reuses the same instance with its settings; SetObjects seeds the one matching the
        /// profile's current type.
        /// </summary>
        private ComPortConnection m_comPortConnection;

        private BluetoothConnection m_bluetoothConnection;

        private InternalGSMConnection m_internalGSMConnection;

        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private IContainer components;

        private ALRINOR.Zeno.UIControls.PanelEx pnlPage;

        private Label lblDevice;

        private Label lblDialupStation;

        private Label lblRtkDataFormat;

        private ComboBox cmbDevice;

        private ComboBox cmbStations;

        private ComboBox cmbRtkDataFormat;

        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxDevice;

        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxStation;

        private CheckBox chbUmts;

        private ComboBox cmbRefAntenna;

        private Label lblRefAntenna;

        private ComboBox cmbNetworkType;

        private Label lblNetworkType;

        /// <summary>
        /// Always null, consistent with HasWizard returning false.
        /// </summary>
        public IWizard Wizard
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the inner panel's handle rather than the form's, since the panel is the part a
        /// host embeds.
        /// </summary>
        public IntPtr WindowHandle
        {
            get
            {
                return this.pnlPage.Handle;
            }
        }

        /// <summary>
        /// Reparents only the panel, which raises pnlPage_ParentChanged and sets the host's
        /// caption.
        /// </summary>
        public System.Windows.Forms.Control Parent
        {
            set
            {
                this.pnlPage.Parent = value;
            }
        }

        /// <summary>
        /// Lists are filled before the styles are switched to DropDownList, which limits the user
        /// to the listed entries.
        /// </summary>
        public DialupPropertiesWizardPage()
        {
            this.InitializeComponent();
            this.SetUIValues();
            this.cmbDevice.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbStations.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbRefAntenna.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbRtkDataFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbNetworkType.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Adds Bluetooth as a device choice, and Internal GSM only when a modem is installed; only
        /// MAC1 stations are listed. The Automatic entries go in before the real ones, so they sit
        /// at index 0, the same position the data-format handler reinserts them at. Any exception
        /// is swallowed, so a failure partway leaves the later lists unfilled.
        /// </summary>
        private void SetUIValues()
        {
            try
            {
                this.cmbDevice.Items.Add(AppUtilities.GetDeviceConnectionTypeListItem(RealtimeDeviceConnectionType.Bluetooth, RealtimeProfileType.DialUpRTK));
                if (InternalGSMConnection.IsModemInstalled)
                {
                    this.cmbDevice.Items.Add(AppUtilities.GetDeviceConnectionTypeListItem(RealtimeDeviceConnectionType.InternalGSM, RealtimeProfileType.DialUpRTK));
                }
                DialUpStationManager dialUpStationManager = GNSSMeasurementEngine.DialUpStationManager;
                for (int i = 0; i < dialUpStationManager.Count; i++)
                {
                    DialUpStation dialUpStation = this.m_dialUpStationManager[i];
                    // A station of another connection type never appears in cmbStations, so
                    // SetObjects cannot select it.
                    if (dialUpStation.ConnectionType == RealtimeSourceConnectionType.MAC1)
                    {
                        this.cmbStations.Items.Add(dialUpStation);
                    }
                }
                EnumListItem[] rTKDataFormatListItems = AppUtilities.GetRTKDataFormatListItems();
                for (int i = 0; i < rTKDataFormatListItems.Length; i++)
                {
                    EnumListItem item = rTKDataFormatListItems[i];
                    this.cmbRtkDataFormat.Items.Add(item);
                }
                this.m_enItemNetTypeAuto = AppUtilities.GetRTKNetworkTypeListItem(RTKNetworkType.Automatic);
                // Prevents a duplicate Automatic entry if the list already holds it.
                if (!this.cmbNetworkType.Items.Contains(this.m_enItemNetTypeAuto))
                {
                    this.cmbNetworkType.Items.Add(this.m_enItemNetTypeAuto);
                }
                EnumListItem[] rTKNetworkTypeListItems = AppUtilities.GetRTKNetworkTypeListItems();
                for (int i = 0; i < rTKNetworkTypeListItems.Length; i++)
                {
                    EnumListItem networkTypeItem = rTKNetworkTypeListItems[i];
                    this.cmbNetworkType.Items.Add(networkTypeItem);
                }
                this.m_lstItemAutomatic = new ListItem(null, Resource.OptionAutomatic);
                if (!this.cmbRefAntenna.Items.Contains(this.m_lstItemAutomatic))
                {
                    this.cmbRefAntenna.Items.Add(this.m_lstItemAutomatic);
                }
                ListItem[] referenceAntennaList = AppUtilities.GetReferenceAntennaList();
                for (int i = 0; i < referenceAntennaList.Length; i++)
                {
                    ListItem antennaItem = referenceAntennaList[i];
                    this.cmbRefAntenna.Items.Add(antennaItem);
                }
                // These picture boxes act as buttons that open the device and station edit
                // dialogs.
                this.tpxDevice.Image = Resource.Properties;
                this.tpxDevice.DisabledImage = Resource.DisabledProperties;
                this.tpxStation.Image = Resource.Properties;
                this.tpxStation.DisabledImage = Resource.DisabledProperties;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets the caption of the panel's grandparent; the null checks skip this while the panel
        /// is detached or only one level deep.
        /// </summary>
        private void pnlPage_ParentChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.pnlPage.Parent != null && this.pnlPage.Parent.Parent != null)
                {
                    this.pnlPage.Parent.Parent.Text = Resource.DialupConnSettings;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens an edit dialog for the profile's current device connection. Bluetooth shows the
        /// Bluetooth devices page in property mode, and on OK reassigns the cached Bluetooth
        /// connection to the device. Internal GSM runs the PIN/PUK flow. Other types do nothing.
        /// </summary>
        private void tpxConn_Click(object sender, EventArgs e)
        {
            try
            {
                EditPropertiesWizardDialog editPropertiesWizardDialog = null;
                IRealtimeDeviceConnection deviceConnection = this.m_rtProfile.Device.DeviceConnection;
                switch (deviceConnection.Type)
                {
                    case RealtimeDeviceConnectionType.Bluetooth:
                        {
                            BTDevicesWizardPage bTDevicesWizardPage = new BTDevicesWizardPage();
                            bTDevicesWizardPage.IsPropertyPage = true;
                            bTDevicesWizardPage.SetObjects(this.m_arrObjects);
                            editPropertiesWizardDialog = new EditPropertiesWizardDialog(bTDevicesWizardPage);
                            editPropertiesWizardDialog.Text = Resource.BluetoothProperties;
                            if (DialogResult.OK == editPropertiesWizardDialog.Run())
                            {
                                this.m_rtProfile.Device.DeviceConnection = this.m_bluetoothConnection;
                            }
                            break;
                        }
                    case RealtimeDeviceConnectionType.InternalGSM:
                        {
                            // The wait cursor covers only the PIN query; the finally restores the
                            // cursor even on the early return. If the query throws, the catch
                            // swallows it and the PIN dialog is shown anyway.
                            Cursor current = Cursor.Current;
                            InternalGSMConnection iConn;
                            try
                            {
                                Cursor.Current = Cursors.WaitCursor;
                                iConn = (deviceConnection as InternalGSMConnection);
                                if (!iConn.IsPINRequired())
                                {
                                    MessageBox.Show(Resource.SIMAuthenticated, Resource.PINAuthentication, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                                    return;
                                }
                            }
                            catch
                            {
                            }
                            finally
                            {
                                Cursor.Current = current;
                            }
                            // The codes page collects PIN, PUK and the unlock choice, and the
                            // result page is never displayed. Calling its Deactivate(Next)
                            // directly precedes reading SIMStatus and SIMStatusMessage from it.
                            PinPukCodesWizardPage pinPukCodesWizardPage = new PinPukCodesWizardPage();
                            pinPukCodesWizardPage.SetObjects(this.m_arrObjects);
                            editPropertiesWizardDialog = new EditPropertiesWizardDialog(pinPukCodesWizardPage);
                            editPropertiesWizardDialog.Text = Resource.PinPukCode;
                            if (DialogResult.OK == editPropertiesWizardDialog.Run())
                            {
                                PinPukResultWizardPage pinPukResultWizardPage = new PinPukResultWizardPage();
                                pinPukResultWizardPage.UnlockSIMCard = pinPukCodesWizardPage.UnlockSIMCard;
                                pinPukResultWizardPage.PIN = pinPukCodesWizardPage.PIN;
                                pinPukResultWizardPage.PUK = pinPukCodesWizardPage.PUK;
                                pinPukResultWizardPage.SetObjects(this.m_arrObjects);
                                pinPukResultWizardPage.Deactivate(PageNavigationType.Next);
                                // Ready, PINSuccess and PUKSuccess count as success and show
                                // nothing; any other status shows the page's message with a
                                // warning icon.
                                if (pinPukResultWizardPage.SIMStatus != InternalGSMConnection.SIMAuthenticationStatus.Ready && pinPukResultWizardPage.SIMStatus != InternalGSMConnection.SIMAuthenticationStatus.PINSuccess && pinPukResultWizardPage.SIMStatus != InternalGSMConnection.SIMAuthenticationStatus.PUKSuccess)
                                {
                                    MessageBox.Show(pinPukResultWizardPage.SIMStatusMessage, Resource.PINAuthentication, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                                }
                            }
                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and the page stays open.
                AppUtilities.LogError(DialupPropertiesWizardPage.log, ex);
            }
        }

        /// <summary>
        /// Edits a clone, so cancelling leaves the listed station and the connection untouched.
        /// With no station selected, SelectedItem is null and Clone throws, which is logged.
        /// </summary>
        private void tpxStation_Click(object sender, EventArgs e)
        {
            try
            {
                DialUpStation dialUpStation = (DialUpStation)this.cmbStations.SelectedItem;
                DialUpStation editedStation = (DialUpStation)dialUpStation.Clone();
                DialUpStationDetailsWizardPage dialUpStationDetailsWizardPage = new DialUpStationDetailsWizardPage(PageOpenMode.Edit);
                dialUpStationDetailsWizardPage.Station = editedStation;
                // Passes the current device type so the details page knows which connection the
                // station will be dialled over.
                dialUpStationDetailsWizardPage.DeviceConnectionType = this.m_rtProfile.Device.DeviceConnection.Type;
                EditPropertiesWizardDialog editPropertiesWizardDialog = new EditPropertiesWizardDialog(dialUpStationDetailsWizardPage);
                editPropertiesWizardDialog.Text = Resource.DialupStationProperties;
                if (DialogResult.OK == editPropertiesWizardDialog.Run())
                {
                    // Removing and reinserting the item can fire cmbStations_SelectedIndexChanged,
                    // which rewrites ReferenceStation; selecting editedStation afterwards leaves
                    // the edited copy as the final value. The manager entry is replaced by the
                    // original station's ID.
                    this.m_dialUpConnection.ReferenceStation = editedStation;
                    int selectedIndex = this.cmbStations.SelectedIndex;
                    this.cmbStations.Items.RemoveAt(selectedIndex);
                    this.cmbStations.Items.Insert(selectedIndex, editedStation);
                    this.cmbStations.SelectedItem = editedStation;
                    this.m_dialUpStationManager.UpdateStation(dialUpStation.ID, editedStation);
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(DialupPropertiesWizardPage.log, ex);
            }
        }

        /// <summary>
        /// Maps the chosen entry to a device type, creates that type's connection on first use and
        /// assigns it to the device. During SetObjects the Bluetooth or GSM connection is already
        /// cached, so the profile's own instance is reassigned instead of being replaced with a new
        /// one.
        /// </summary>
        private void cmbConnection_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                RealtimeDeviceConnectionType deviceConnectionTypeEnumValue = AppUtilities.GetDeviceConnectionTypeEnumValue((EnumListItem)this.cmbDevice.SelectedItem);
                bool visible = false;
                switch (deviceConnectionTypeEnumValue)
                {
                    case RealtimeDeviceConnectionType.ComPort:
                        if (this.m_comPortConnection == null)
                        {
                            this.m_comPortConnection = new ComPortConnection();
                        }
                        this.m_rtProfile.Device.DeviceConnection = this.m_comPortConnection;
                        break;
                    case RealtimeDeviceConnectionType.Bluetooth:
                        if (this.m_bluetoothConnection == null)
                        {
                            this.m_bluetoothConnection = new BluetoothConnection();
                        }
                        this.m_rtProfile.Device.DeviceConnection = this.m_bluetoothConnection;
                        break;
                    case RealtimeDeviceConnectionType.InternalGSM:
                        if (this.m_internalGSMConnection == null)
                        {
                            this.m_internalGSMConnection = new InternalGSMConnection();
                        }
                        this.m_rtProfile.Device.DeviceConnection = this.m_internalGSMConnection;
                        break;
                }
                // visible stays false on every path here, so any device change hides chbUmts.
                this.chbUmts.Visible = visible;
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(DialupPropertiesWizardPage.log, ex);
            }
        }

        /// <summary>
        /// A cleared selection casts to null and so writes a null reference station.
        /// </summary>
        private void cmbStations_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                this.m_dialUpConnection.ReferenceStation = (DialUpStation)this.cmbStations.SelectedItem;
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(DialupPropertiesWizardPage.log, ex);
            }
        }

        /// <summary>
        /// Writes the data format first. MAC restores the Automatic entries at index 0 and selects
        /// them, and those selections fire their own handlers. Example: switching from MAC to
        /// another format while Automatic is selected removes the entry, and when that leaves no
        /// selection, index 0, the first real antenna or network type, is selected.
        /// </summary>
        private void cmbRtkDataFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                DialUpConnection dialUpConnection = (DialUpConnection)this.m_rtProfile.Device.SourceConnection;
                RTKDataFormat rTKDataFormatEnumValue = AppUtilities.GetRTKDataFormatEnumValue((EnumListItem)this.cmbRtkDataFormat.SelectedItem);
                dialUpConnection.RealtimeCorrectionSettings.DataFormat = rTKDataFormatEnumValue;
                if (rTKDataFormatEnumValue == RTKDataFormat.MAC)
                {
                    if (!this.cmbRefAntenna.Items.Contains(this.m_lstItemAutomatic))
                    {
                        this.cmbRefAntenna.Items.Insert(0, this.m_lstItemAutomatic);
                    }
                    this.cmbRefAntenna.SelectedItem = this.m_lstItemAutomatic;
                    if (!this.cmbNetworkType.Items.Contains(this.m_enItemNetTypeAuto))
                    {
                        this.cmbNetworkType.Items.Insert(0, this.m_enItemNetTypeAuto);
                    }
                    this.cmbNetworkType.SelectedItem = this.m_enItemNetTypeAuto;
                }
                else if (rTKDataFormatEnumValue != RTKDataFormat.MAC)
                {
                    if (this.cmbRefAntenna.Items.Contains(this.m_lstItemAutomatic))
                    {
                        this.cmbRefAntenna.Items.Remove(this.m_lstItemAutomatic);
                    }
                    if (this.cmbRefAntenna.SelectedIndex < 0)
                    {
                        this.cmbRefAntenna.SelectedIndex = 0;
                    }
                    if (this.cmbNetworkType.Items.Contains(this.m_enItemNetTypeAuto))
                    {
                        this.cmbNetworkType.Items.Remove(this.m_enItemNetTypeAuto);
                    }
                    if (this.cmbNetworkType.SelectedIndex < 0)
                    {
                        this.cmbNetworkType.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(DialupPropertiesWizardPage.log, ex);
            }
        }

        /// <summary>
        /// Writes the chosen network type into the dial-up correction settings.
        /// </summary>
        private void cmbNetworkType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                DialUpConnection dialUpConnection = (DialUpConnection)this.m_rtProfile.Device.SourceConnection;
                dialUpConnection.RealtimeCorrectionSettings.NetworkType = AppUtilities.GetRTKNetworkTypeEnumValue((EnumListItem)this.cmbNetworkType.SelectedItem);
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(DialupPropertiesWizardPage.log, ex);
            }
        }

        /// <summary>
        /// Applied only once an internal GSM connection exists; otherwise the check state is
        /// ignored.
        /// </summary>
        private void chbUmts_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.m_internalGSMConnection != null)
                {
                    this.m_internalGSMConnection.UseUMTS = this.chbUmts.Checked;
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(DialupPropertiesWizardPage.log, ex);
            }
        }

        /// <summary>
        /// Clears the name first, so an entry whose value is not an antenna, such as Automatic with
        /// its null value, leaves the name empty.
        /// </summary>
        private void cmbRefAntenna_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                DialUpConnection dialUpConnection = (DialUpConnection)this.m_rtProfile.Device.SourceConnection;
                dialUpConnection.RealtimeCorrectionSettings.ReferenceAntennaName = "";
                ListItem listItem = (ListItem)this.cmbRefAntenna.SelectedItem;
                IGNSSAntenna iGNSSAntenna = listItem.Value as IGNSSAntenna;
                if (iGNSSAntenna != null)
                {
                    dialUpConnection.RealtimeCorrectionSettings.ReferenceAntennaName = iGNSSAntenna.Name;
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(DialupPropertiesWizardPage.log, ex);
            }
        }

        /// <summary>
        /// Scans every object, so if several are profiles, the last one wins. m_rtProfile is
        /// assigned before cmbDevice is selected, and m_dialUpConnection before cmbStations,
        /// because each SelectedItem assignment fires a handler that reads those fields and writes
        /// the value back.
        /// </summary>
        public void SetObjects(object[] arrObject)
        {
            this.m_arrObjects = arrObject;
            foreach (object obj in this.m_arrObjects)
            {
                if (obj is IRealtimeProfile)
                {
                    this.m_rtProfile = (IRealtimeProfile)obj;
                    IRealtimeDevice device = this.m_rtProfile.Device;
                    IRealtimeDeviceConnection deviceConnection = device.DeviceConnection;
                    // Only Bluetooth and Internal GSM are matched; any other type leaves cmbDevice
                    // as it was.
                    switch (deviceConnection.Type)
                    {
                        case RealtimeDeviceConnectionType.Bluetooth:
                            this.m_bluetoothConnection = (BluetoothConnection)deviceConnection;
                            this.cmbDevice.SelectedItem = AppUtilities.GetDeviceConnectionTypeListItem(RealtimeDeviceConnectionType.Bluetooth, RealtimeProfileType.DialUpRTK);
                            break;
                        case RealtimeDeviceConnectionType.InternalGSM:
                            this.m_internalGSMConnection = (InternalGSMConnection)deviceConnection;
                            this.cmbDevice.SelectedItem = AppUtilities.GetDeviceConnectionTypeListItem(RealtimeDeviceConnectionType.InternalGSM, RealtimeProfileType.DialUpRTK);
                            break;
                    }
                    this.m_dialUpConnection = (DialUpConnection)device.SourceConnection;
                    this.cmbStations.SelectedItem = this.m_dialUpConnection.ReferenceStation;
                    IRealtimeCorrectionSettings realtimeCorrectionSettings = this.m_dialUpConnection.RealtimeCorrectionSettings;
                    RTKNetworkType networkType = realtimeCorrectionSettings.NetworkType;
                    string referenceAntennaName = realtimeCorrectionSettings.ReferenceAntennaName;
                    // The data format is selected before network type and antenna, so the
                    // Automatic entries are already added or removed when those two selections are
                    // made.
                    this.cmbRtkDataFormat.SelectedItem = AppUtilities.GetRTKDataFormatListItem(realtimeCorrectionSettings.DataFormat);
                    this.cmbNetworkType.SelectedItem = AppUtilities.GetRTKNetworkTypeListItem(networkType);
                    // Looks the antenna entry up by the stored name.
                    this.cmbRefAntenna.SelectedItem = AppUtilities.GetReferenceAntennaListItem(referenceAntennaName);
                }
            }
        }

        /// <summary>
        /// Reports that this page has no owning wizard.
        /// </summary>
        public bool HasWizard()
        {
            return false;
        }

        /// <summary>
        /// Nothing to prepare; the lists were filled in the constructor and selected in SetObjects.
        /// </summary>
        public void Activate()
        {
        }

        /// <summary>
        /// Always allows leaving, since every change was already written to the profile when it was
        /// made.
        /// </summary>
        public bool Deactivate(PageNavigationType eType)
        {
            return true;
        }

        /// <summary>
        /// Disposes designer components only when called from Dispose, not from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from resources and wires the event handlers; the handlers are attached
        /// here, so SelectedIndexChanged starts reaching them only after this call.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DialupPropertiesWizardPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.cmbNetworkType = new System.Windows.Forms.ComboBox();
            this.lblNetworkType = new System.Windows.Forms.Label();
            this.cmbRefAntenna = new System.Windows.Forms.ComboBox();
            this.lblRefAntenna = new System.Windows.Forms.Label();
            this.chbUmts = new System.Windows.Forms.CheckBox();
            this.tpxStation = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.tpxDevice = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.cmbRtkDataFormat = new System.Windows.Forms.ComboBox();
            this.cmbStations = new System.Windows.Forms.ComboBox();
            this.cmbDevice = new System.Windows.Forms.ComboBox();
            this.lblRtkDataFormat = new System.Windows.Forms.Label();
            this.lblDialupStation = new System.Windows.Forms.Label();
            this.lblDevice = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.cmbNetworkType);
            this.pnlPage.Controls.Add(this.lblNetworkType);
            this.pnlPage.Controls.Add(this.cmbRefAntenna);
            this.pnlPage.Controls.Add(this.lblRefAntenna);
            this.pnlPage.Controls.Add(this.chbUmts);
            this.pnlPage.Controls.Add(this.tpxStation);
            this.pnlPage.Controls.Add(this.tpxDevice);
            this.pnlPage.Controls.Add(this.cmbRtkDataFormat);
            this.pnlPage.Controls.Add(this.cmbStations);
            this.pnlPage.Controls.Add(this.cmbDevice);
            this.pnlPage.Controls.Add(this.lblRtkDataFormat);
            this.pnlPage.Controls.Add(this.lblDialupStation);
            this.pnlPage.Controls.Add(this.lblDevice);
            this.pnlPage.Name = "pnlPage";
            this.pnlPage.ParentChanged += new System.EventHandler(this.pnlPage_ParentChanged);
            resources.ApplyResources(this.cmbNetworkType, "cmbNetworkType");
            this.cmbNetworkType.Name = "cmbNetworkType";
            this.cmbNetworkType.SelectedIndexChanged += new System.EventHandler(this.cmbNetworkType_SelectedIndexChanged);
            resources.ApplyResources(this.lblNetworkType, "lblNetworkType");
            this.lblNetworkType.Name = "lblNetworkType";
            resources.ApplyResources(this.cmbRefAntenna, "cmbRefAntenna");
            this.cmbRefAntenna.Name = "cmbRefAntenna";
            this.cmbRefAntenna.SelectedIndexChanged += new System.EventHandler(this.cmbRefAntenna_SelectedIndexChanged);
            resources.ApplyResources(this.lblRefAntenna, "lblRefAntenna");
            this.lblRefAntenna.Name = "lblRefAntenna";
            resources.ApplyResources(this.chbUmts, "chbUmts");
            this.chbUmts.Name = "chbUmts";
            this.chbUmts.CheckStateChanged += new System.EventHandler(this.chbUmts_CheckStateChanged);
            resources.ApplyResources(this.tpxStation, "tpxStation");
            this.tpxStation.Name = "tpxStation";
            this.tpxStation.Click += new System.EventHandler(this.tpxStation_Click);
            resources.ApplyResources(this.tpxDevice, "tpxDevice");
            this.tpxDevice.Name = "tpxDevice";
            this.tpxDevice.Click += new System.EventHandler(this.tpxConn_Click);
            resources.ApplyResources(this.cmbRtkDataFormat, "cmbRtkDataFormat");
            this.cmbRtkDataFormat.Name = "cmbRtkDataFormat";
            this.cmbRtkDataFormat.SelectedIndexChanged += new System.EventHandler(this.cmbRtkDataFormat_SelectedIndexChanged);
            resources.ApplyResources(this.cmbStations, "cmbStations");
            this.cmbStations.Name = "cmbStations";
            this.cmbStations.SelectedIndexChanged += new System.EventHandler(this.cmbStations_SelectedIndexChanged);
            resources.ApplyResources(this.cmbDevice, "cmbDevice");
            this.cmbDevice.Name = "cmbDevice";
            this.cmbDevice.SelectedIndexChanged += new System.EventHandler(this.cmbConnection_SelectedIndexChanged);
            resources.ApplyResources(this.lblRtkDataFormat, "lblRtkDataFormat");
            this.lblRtkDataFormat.Name = "lblRtkDataFormat";
            resources.ApplyResources(this.lblDialupStation, "lblDialupStation");
            this.lblDialupStation.Name = "lblDialupStation";
            resources.ApplyResources(this.lblDevice, "lblDevice");
            this.lblDevice.Name = "lblDevice";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DialupPropertiesWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
