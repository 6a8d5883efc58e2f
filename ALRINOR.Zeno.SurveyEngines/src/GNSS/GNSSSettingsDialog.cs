/*
 * Implements the GNSS settings dialog. The constructor fills the antenna list from the installed
 * GNSS drivers and, through SetUIProperties, loads every tab from the GNSSSettings object it is
 * given. OnLoad then reselects the last used driver, which fires ToggleAntennaSelectionUI to
 * choose the visible tab pages, the antenna choice and the real-time profile list. Event handlers
 * edit working copies held in fields (sound paths, geoid and CSCS files, spatial reference, datum
 * transformation, per-profile active flags), and some of them act at once on the shared
 * GNSSMeasurementEngine, its profile manager and its NMEA port manager. btnOk_Click writes fields
 * and controls back into GNSSSettings, pushes changes to the connected device and saves;
 * btnCancel_Click only restores the profile active states recorded when the profile list was
 * filled. In SmartRover mode the dialog also subscribes to the device's NMEA output to feed the
 * Data View tab, and it unsubscribes on Closing.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using log4net;
using System.Runtime.InteropServices;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.Zeno.GNSS.NMEA;
using ALRINOR.Zeno.Ports;
using ALRINOR.Zeno.Connections;
using ALRINOR.Zeno.Connections.Forms;
using ALRINOR.Zeno.Forms;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Wizards;
using ALRINOR.Zeno.Wizards.ComPort;
using ALRINOR.Zeno.Wizards.NewProfile;
using ALRINOR.Zeno.SpatialReferences;
using ALRINOR.Zeno.SurveyEngines;
namespace ALRINOR.Zeno.GNSS
{
    #region GNSS Settings

    internal partial class GNSSSettingsDialog : FormEx
    {
        #region Low-Level Enumerations & Structures

        /// <summary>
        /// This enumaration specifies the types of NMEA message output intervals that we 
        /// allow for the user to select from the GNSS Settings UI.
        /// </summary>
        private enum NMEAMessageInterval : int
        {
            /// <summary>
            /// The numeric values double as indexes into oMsgIntervalItemArray in SetUIProperties,
            /// where index 1 (Five_Hz) is left out of the GSA, GSV, RMC, GST and VTG lists.
            /// Reordering the members changes which entry gets skipped.
            /// </summary>
            None = 0,
            Five_Hz,
            One_Hz,
            Every_Two_Seconds,
            Every_Five_Seconds,
            Every_Ten_Seconds
        }

        /// <summary>
        /// Delegate used to refresh the NMEA data view on the UI thread.
        /// </summary>
        private delegate void UpdateDataViewEventHandler();

        /// <summary>
        /// A structure which is used for adding different NMEA message interval strings to 
        /// the drop-down boxes in the GNSS settings UI.  The ToString() method is overridden 
        /// for this structure so that the UI will show proper values for the NMEA message 
        /// interval, rather than just the value of this structure type.
        /// </summary>
        private struct NMEAMessageIntervalItem
        {
            #region Private Member Variables

            /// <summary>
            /// The value of the NMEA message interval in seconds.
            /// </summary>
            private double m_dValue;

            #endregion

            /// <summary>
            /// This constructor initializes a new structure instance using the value 
            /// of the specified message interval type.
            /// </summary>
            /// <param name="eMsgInterval">
            /// The specified message type for which to determine the interval in seconds.
            /// </param>
            public NMEAMessageIntervalItem(NMEAMessageInterval eMsgInterval)
            {
                // Maps each member to the number of seconds between messages. For example, Five_Hz
                // gives 0.2 s and Every_Ten_Seconds gives 10 s. None becomes NaN, which is the
                // marker that the message is switched off.
                switch (eMsgInterval)
                {
                    case NMEAMessageInterval.None:
                        m_dValue = double.NaN;
                        break;

                    case NMEAMessageInterval.Five_Hz:
                        m_dValue = 0.2;
                        break;

                    case NMEAMessageInterval.One_Hz:
                        m_dValue = 1;
                        break;

                    case NMEAMessageInterval.Every_Two_Seconds:
                        m_dValue = 2;
                        break;

                    case NMEAMessageInterval.Every_Five_Seconds:
                        m_dValue = 5;
                        break;

                    case NMEAMessageInterval.Every_Ten_Seconds:
                        m_dValue = 10;
                        break;

                    default:
                        // A cast value outside the enumeration lands here and is treated the same
                        // as None.
                        m_dValue = double.NaN;
                        break;
                }
            }

            /// <summary>
            /// This constructor initializes a new structure instance for the specified time 
            /// interval in seconds.
            /// </summary>
            /// <param name="dInterval">
            /// The time interval in seconds.
            /// </param>
            public NMEAMessageIntervalItem(double dInterval)
            {
                // Wraps a value read from GNSSSettings.NMEA so it can be matched against the list
                // entries built from the enumeration. Any double is accepted, including values
                // that no list entry holds.
                m_dValue = dInterval;
            }

            #region Public Members

            #region Properties

            /// <summary>
            /// Returns the GNSS settings dialog message interval value in seconds.
            /// </summary>
            public double Value
            {
                get
                {
                    return m_dValue;
                }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Returns a string representation of the message interval seconds value.
            /// </summary>
            /// <returns>
            /// A string representation of the message interval value.
            /// </returns>
            public override string ToString()
            {
                string strInterval;

                // NaN shows the localized "none" text with no unit; this is how a switched-off
                // message appears in the drop-down.
                if (double.IsNaN(m_dValue))
                {
                    strInterval = Resource.ValueNone;
                }
                else
                {
                    // Values of one second or more are truncated to an integer; smaller values
                    // keep one decimal in the current culture. So 5 becomes "5s", 0.2 becomes
                    // "0.2s" (with the culture's decimal mark), and a stored 2.7 would show as
                    // "2s".
                    strInterval = m_dValue >= 1 ? ((int)m_dValue).ToString() : string.Format("{0:0.0}", m_dValue);
                    strInterval += c_strSeconds;
                }

                return strInterval;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Wraps a GNSSSolutionType for cmbSolutionLimit, so the drop-down shows a localized name
        /// while btnOk_Click reads the enumeration back through SolutionType.
        /// </summary>
        private struct GNSSSolutionTypeItem
        {
            private GNSSSolutionType m_eSolType;
            public GNSSSolutionTypeItem(GNSSSolutionType eSolType)
            {
                m_eSolType = eSolType;
            }
            public GNSSSolutionType SolutionType
            {
                get
                {
                    return m_eSolType;
                }
            }
            public override string ToString()
            {
                string strSol;
                // Differential and Float share the "code" caption and PhaseFixed has its own.
                // Every other value, including Autonomous, shows the navigated caption.
                switch (m_eSolType)
                {
                    case GNSSSolutionType.Differential:
                    case GNSSSolutionType.Float:
                        strSol = Resource.SolutionTypeCode;
                        break;
                    case GNSSSolutionType.PhaseFixed:
                        strSol = Resource.SolutionTypePhaseFixed;
                        break;
                    default:
                        strSol = Resource.SolutionTypeNavigated;
                        break;
                }
                return strSol;
            }

        }

        #endregion

        #region Private Member Variables

        /// <summary>
        /// log4net logger named after this class. Most handlers pass caught exceptions to
        /// AppUtilities.LogError with it instead of showing them to the user.
        /// </summary>
        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Constants

        /// <summary>
        /// A private constant variable which indicates the maximum number of lines to be
        /// displayed in the NMEA message area of the Data View tab page.
        /// </summary>
        private const int c_nMaxLines = 8;

        /// <summary>
        /// A private constant variable which is used to verify that an output port of type serial can be active
        /// while there is an active internet connection that was created using COM1 as well.
        /// </summary>
        private const string c_strCOM1 = "COM1";
        /// <summary>
        /// Unit suffix for interval strings.
        /// </summary>
        private const string c_strSeconds = "s";

        /// <summary>
        /// A private constant variable which can be used for NMEA messages strings.
        /// </summary>
        private const string c_strNewLine = "\r\n";

        /// <summary>
        /// A private constant variable which contains the xml file name extension.
        /// </summary>
        private const string c_strExtXmlFile = ".xml";

        /// <summary>
        /// A private constant holding the Windows default sound file.
        /// </summary>
        private const string c_strDefaultSoundFile = "Windows Ding.wav";

        /// <summary>
        /// A private constant variable which is used to specify that the pszSound parameter contains the
        /// filename of the sound to play.
        /// </summary>
        private const int SND_FILENAME = 0x00020000;

        /// <summary>
        /// A private constant variable which is used to specify the Windows directory.
        /// </summary>
        private const int CSIDL_WINDOWS = 0x0024;
        private const int CSIDL_COMMON_DOCUMENTS = 0x002e;
        
        #endregion

        /// <summary>
        /// Number of lines held in m_strbNmeaMsg. It grows to c_nMaxLines + 1 and then stays there,
        /// because the oldest line is dropped for each new one.
        /// </summary>
        private int m_nLineCount = 0;
        /// <summary>
        /// Value read from settings key 15000 in SetUIProperties and shown by the elevation angle
        /// control. It stays 0 when the stored value can't be converted.
        /// </summary>
        private int m_nCutOffAngle = 0;
        /// <summary>
        /// Position of the COM1 port both in lsvOutputPorts and in m_nmeaPortManager, which are
        /// filled in the same order. -1 means no COM1 port was listed.
        /// </summary>
        private int m_nCom1ItemIndex=-1;
        /// <summary>
        /// True while COM1 carries the connected RTK source. While set, the COM1 output port is
        /// greyed, can't be checked, and its settings button is disabled. It is cleared by
        /// OnCurrentProfileChanged, or when the NMEA tab opens with no RTK source connected.
        /// </summary>
        private bool m_bDisableCom1 = false;
        /// <summary>
        /// Average geoid separation in metres, used for UseAverageGeoidSeparation. NaN means none
        /// has been set; tpxSelectGeoid_Click tests this before passing a value to the geoid
        /// dialog.
        /// </summary>
        private double m_dGeoidSep = double.NaN;
        /// <summary>
        /// Dataset path of the chosen CSCS model. Empty or null means no CSCS model, which
        /// ResetCSCSModel turns into the unchecked state with the blank combo entry selected.
        /// </summary>
        private string m_strCSCSFile;
        /// <summary>
        /// Geoid model path. In Rover mode it is the geoid file from the file-based coordinate tab;
        /// in SmartRover mode it is the dataset of a custom geoid model. When empty,
        /// EnableGeoidControls keeps the geoid combo and browse button disabled.
        /// </summary>
        private string m_strGeoidFile;
        /// <summary>
        /// Path of the spatial reference set, kept alongside m_spatialRef. It is written back to
        /// settings and used to find the set when a changed geoid is saved.
        /// </summary>
        private string m_strSpatialRefPath;
        /// <summary>
        /// Selects which tabs and controls are used. The constructor overwrites this default with
        /// its argument.
        /// </summary>
        private ProductType m_eAppMode = ProductType.Rover;
        /// <summary>
        /// Set once the profile manager reports a change of current profile. tpxProperties_Click
        /// then skips the disconnect confirmation for the active profile.
        /// </summary>
        private bool m_bIsRTKDisconnected=false;
        /// <summary>
        /// Gates the save, delete and properties toolbar buttons and their handlers.
        /// lsvProfiles_SelectedIndexChanged sets it from the selected profile, and a profile listed
        /// as "SBAS" is never editable.
        /// </summary>
        private bool m_bEditProfileEnabled = false;
        private GNSSSettings m_gnssSettings = null;
        /// <summary>
        /// Blank sentinel entry for cmbCSCS. Its null Value is how ResetCSCSModel recognises it at
        /// index 0, and the same instance is always inserted and removed, so Remove finds it.
        /// </summary>
        private ListItem m_lstItemEmpty = new ListItem(null, "");
        private ImageAttributes m_imgAttr = new ImageAttributes();
        /// <summary>
        /// ID handed to RemoveProfile, which takes no arguments so it can also serve as a thread
        /// start. Callers must set this field first.
        /// </summary>
        private Guid m_guidProfileIDToRemove = Guid.Empty;
        /// <summary>
        /// Buffer of the most recent NMEA sentences, each ending with c_strNewLine. UpdateDataView
        /// copies it to tbxNmeaMsg.
        /// </summary>
        private StringBuilder m_strbNmeaMsg = new StringBuilder();
        /// <summary>
        /// Working spatial reference for the SmartRover coordinate tab. Null disables the
        /// transformation, geoid and CSCS controls and makes btnOk_Click skip the whole coordinate
        /// section.
        /// </summary>
        private ISpatialReference m_spatialRef = null;
        /// <summary>
        /// Working datum transformation. PopulateDatumTransformationList uses it to decide which
        /// entry backs and selects the combo, and btnOk_Click replaces it with the selected entry.
        /// </summary>
        private IDatumTransformation m_datumTrf = null;
        /// <summary>
        /// Obstruction value as loaded. btnOk_Click compares it with the sky view control to decide
        /// whether the device's sky view configuration must be rewritten.
        /// </summary>
        private SkyViewObstruction m_eSkyViewObs;
        private IRealtimeProfile m_rtProfileSelected = null;
        /// <summary>
        /// Active flag of each profile, in lsvProfiles order. It is recorded when the list is
        /// filled and kept in step with inserts and removals. btnCancel_Click restores the
        /// profiles' Active state from it, but only when its length equals the manager's profile
        /// count.
        /// </summary>
        private List<bool> m_lstProfileActiveState = new List<bool>();
        private NMEAOutputPortManager m_nmeaPortManager = null;
        private RealtimeProfileManager m_rtProfileManager = null;
        /// <summary>
        /// Bound to UpdateDataView and passed to Invoke, so the text box is only written on the
        /// form's own thread.
        /// </summary>
        private UpdateDataViewEventHandler m_evhUpdateDataView = null;
        /// <summary>
        /// Created here rather than by the designer. The constructor lays it over skyViewCtrl, and
        /// ToggleAntennaSelectionUI shows one or the other depending on the selected driver.
        /// </summary>
        private ElevationAngle m_elevationAngleCtrl = new ElevationAngle();
        private IGridBasedTransformationModels m_gridBasedTransModels = null;
        /// <summary>
        /// Kept in a field so the same delegate instance can be removed and added again around
        /// programmatic check changes on lsvProfiles.
        /// </summary>
        private ItemCheckEventHandler m_evhOnListViewItemCheck = null;
        /// <summary>
        /// The handler here and the source in the next field record the NMEA subscription made in
        /// the constructor; GNSSSettingsDialog_Closing needs both to unsubscribe.
        /// </summary>
        private NMEAMessagingSystemEvents.OnNewNMEAMessageEventHandler m_evhOnNmeaMsg = null;
        private INMEAMessagingSystemEvents m_nmeaMsgSystem = null;
        private RealtimeProfileManagerEvents.OnCurrentProfileChangedEventHandler m_evhOnCurrentProfileChanged = null;
        /// <summary>
        /// Cache of the tab page list per driver ID string (braced, upper case). GetTabPages builds
        /// each list once, so the pages reflect m_eAppMode at the first lookup.
        /// </summary>
        private Dictionary<string, List<TabPage>> m_dicTabPages = new Dictionary<string, List<TabPage>>();
        /// <summary>
        /// How the SmartRover geoid is defined: by the sensor, by a custom model file
        /// (m_strGeoidFile), or by an average separation (m_dGeoidSep). SetGeoidModelText and
        /// btnOk_Click branch on this value.
        /// </summary>
        private GeoidSelectionDialog.GeoidModelType m_eGeoidModelType = GeoidSelectionDialog.GeoidModelType.UseSensorGeoidModel;

        // sound
        private string m_strNoPosSoundFile;
        /// <summary>
        /// Full paths of the sound for each warning. The text boxes show only the file name, and
        /// btnOk_Click stores these paths into the sound definitions.
        /// </summary>
        private string m_strDGPSSolLostSoundFile;
        private string m_strSolChangedSoundFile;

        #endregion

        #region constructor
        /// <summary>
        /// Builds the form, fills the antenna list and the other tabs, subscribes to device NMEA
        /// output in SmartRover mode, and ensures at least one real-time profile exists.
        /// btnOk_Click later edits the caller's GNSSSettings object in place. Each try block logs
        /// its exception and construction continues, so a failing step leaves the controls it would
        /// have set in their designer state.
        /// </summary>
        public GNSSSettingsDialog(GNSSSettings gnssSettings, ProductType eAppMode)
        {
            try
            {
                InitializeComponent();

                // Enter and Escape press the OK and Cancel buttons, which run btnOk_Click and
                // btnCancel_Click.
                this.AcceptButton = btnOk;
                this.CancelButton = btnCancel;

                // DropDownList blocks typed entries, so SelectedItem is always one of the added
                // items or null. btnOk_Click casts SelectedItem of these combos directly.
                cmbGGA.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbGSA.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbGSV.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbGLL.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbRMC.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbGGQ.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbGST.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbVTG.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbLLQ.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbSolutionLimit.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbExternalAntenna.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbTransformations.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbCSCS.DropDownStyle = ComboBoxStyle.DropDownList;
            }
            catch (Exception e)
            {
                AppUtilities.LogError(log, e);
            }
            // This form is a tool window.
            this.TopMost = true;
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;


            // Stretches the antenna list down to 15 pixels above the sky view. For example, a list
            // top of 10 and a sky view top of 300 give a height of 275. ToggleAntennaSelectionUI
            // recomputes this later with the same gap.
            lsvGnssAntennas.Height = skyViewCtrl.Top - 15 - lsvGnssAntennas.Top; // 15 => additional free space

            try
            {
                // Tab captions are set in code; the two coordinate system tabs keep the captions
                // from their resources.
                this.tbpNmea.Text = "NMEA";
                this.tbpAntenna.Text = Resource.TAB_NAME_ANTENNA;
                this.tbpQuality.Text = Resource.TAB_NAME_QUALITY;
                this.tbpDataView.Text = Resource.TAB_NAME_DATAVIEW;
                this.tbpRealtime.Text = Resource.TAB_NAME_REALTIME;
                this.tbpRawData.Text = Resource.TAB_NAME_RAWDATALOG;

                // Add the elevation angle control to the same location as the
                // sky view control which is anchored to the top.
                tbpAntenna.Controls.Add(m_elevationAngleCtrl);
                // Uses the same position, width and anchor as skyViewCtrl so the two controls can
                // replace each other in place. It stays hidden until a driver that uses it is
                // selected.
                m_elevationAngleCtrl.Location = skyViewCtrl.Location;
                m_elevationAngleCtrl.Width = skyViewCtrl.Width;
                m_elevationAngleCtrl.Anchor = skyViewCtrl.Anchor;
                m_elevationAngleCtrl.Visible = false;
                // Add all GNSS devices
                ImageList imgList = new ImageList();
                // One image per listed driver is added in the same order as the items, so each
                // item's ImageIndex is the running count nImageIndex.
                imgList.ImageSize = new Size(32, 32);
                lsvGnssAntennas.Items.Clear();
                lsvGnssAntennas.LargeImageList = imgList;
                lsvGnssAntennas.SmallImageList = imgList;
                int nImageIndex = 0;

                // GG02 is kept aside and added at the end of the list.
                ISurveyDeviceDriver driverGG02 = null;

                // Only drivers reporting IsDriverInstalled are listed. In SmartRover mode the
                // OtherAntenna driver is skipped entirely; OnLoad maps that ID to GG02 for this
                // reason.
                IList<ISurveyDeviceDriver> colGnssDrivers = GNSSMeasurementEngine.SurveyDeviceDriverFactory.GetDrivers(SurveyDeviceDriverType.GNSS);
                for (int i = 0; i < colGnssDrivers.Count; i++)
                {
                    ISurveyDeviceDriver driver = colGnssDrivers[i];

                    if (driver.IsDriverInstalled())
                    {
                        if (eAppMode == ProductType.SmartRover && driver.ID == AlrinorSurveyDeviceDriverIDs.GNSS.OtherAntenna)
                            continue;

                        // The GG02 driver is held in driverGG02 and appended after the loop. If
                        // several drivers had that ID, only the last one seen would be listed.
                        if (driver.ID == AlrinorSurveyDeviceDriverIDs.GNSS.GG02)
                        {
                            driverGG02 = driver;
                            continue;
                        }

                        imgList.Images.Add(driver.Image);
                        string strDes = driver.Description;
                        // Item text is the driver name, followed by " - " and the description only
                        // when the description isn't empty. For example, name "X" with description
                        // "Y" gives "X - Y", and name "X" with no description gives "X".
                        ListViewItem lvi = new ListViewItem(driver.Name + (string.IsNullOrEmpty(strDes) ? "" : " - " + strDes));

                        lvi.ImageIndex = nImageIndex++;
                        lvi.Tag = driver; // This serves as a reference to the driver we wish to connect to

                        lsvGnssAntennas.Items.Add(lvi);
                    }
                }

                // Appending after the loop puts GG02 at the end of the list, whatever its position
                // in the factory's list.
                if (driverGG02 != null)
                {
                    imgList.Images.Add(driverGG02.Image);
                    string strDes = driverGG02.Description;
                    ListViewItem lviGG02 = new ListViewItem(driverGG02.Name + (string.IsNullOrEmpty(strDes) ? "" : " - " + strDes));

                    lviGG02.ImageIndex = nImageIndex++;
                    lviGG02.Tag = driverGG02; // This serves as a reference to the driver we wish to connect to
                    lsvGnssAntennas.Items.Add(lviGG02);
                }
                
                // Keeps the single column 4 pixels narrower than the list whenever the list
                // resizes; the next line applies the same rule once now.
                lsvGnssAntennas.Resize += lsvGnssAntennas_Resize;
                chdGnssDevices.Width = lsvGnssAntennas.Width - 4;

                m_eAppMode = eAppMode;
                m_gnssSettings = gnssSettings;
                // The port manager is shared engine state. Ports added and Active flags saved
                // later change it beyond the lifetime of this dialog.
                m_nmeaPortManager = GNSSMeasurementEngine.NMEAOutputPortManager;

                // Register for events first.
                if (m_eAppMode == ProductType.SmartRover)
                {
                    // The data view and its NMEA subscription exist only in SmartRover mode, and
                    // only if the current device implements INMEAMessagingSystemEvents. Otherwise
                    // m_evhOnNmeaMsg stays null and the Closing handler has nothing to detach.
                    m_evhUpdateDataView = new UpdateDataViewEventHandler(this.UpdateDataView);

                    INMEAMessagingSystemEvents nmeaMsgSystem = GNSSMeasurementEngine.Device as INMEAMessagingSystemEvents;

                    if (nmeaMsgSystem != null)
                    {
                        m_evhOnNmeaMsg = new ALRINOR.Zeno.GNSS.NMEA.NMEAMessagingSystemEvents.OnNewNMEAMessageEventHandler(m_nmeaMsgSystem_OnNewNMEAMessage);
                        nmeaMsgSystem.OnNewNMEAMessage += m_evhOnNmeaMsg;
                        m_nmeaMsgSystem = nmeaMsgSystem;
                    }
                }

                // Must follow the assignments above, because it reads m_gnssSettings, m_eAppMode
                // and m_nmeaPortManager. m_bEditProfileEnabled is still false here, so the save,
                // delete and properties buttons start disabled.
                SetUIProperties();

                // Created but not attached yet. ToggleAntennaSelectionUI attaches it only after
                // filling the profile list, so the initial Checked values don't fire it.
                m_evhOnListViewItemCheck = new ItemCheckEventHandler(this.lsvProfiles_ItemCheck);

                // Initialize the real-time profile manager.
                m_rtProfileManager = GNSSMeasurementEngine.ProfileManager;

                // Two passes: an empty manager is asked to reload its profiles, and if it is still
                // empty an SBAS profile is created, so the profile list is never empty.
                int nCount = m_rtProfileManager.Count;

                if (nCount <= 0)
                {
                    // We may not be able to load profiles at startup, as the data bus is not
                    // yet up and running, so lets try to load again, here.
                    m_rtProfileManager.LoadProfiles();
                }

                nCount = m_rtProfileManager.Count;

                if (nCount <= 0)
                {
                    // Editing stays disabled because the only profile is the newly created SBAS
                    // one.
                    GNSSMeasurementEngine.CreateSBASProfile();
                    m_bEditProfileEnabled = false;
                }

                // When the current profile's device reaches the RTK source through a COM port
                // named COM1, that port must not also be used for NMEA output. m_bDisableCom1
                // enforces this on the NMEA tab.
                if (eAppMode == ProductType.SmartRover && GNSSMeasurementEngine.IsRTKSourceConnected())
                {
                    IRealtimeProfile rtProfile = m_rtProfileManager.CurrentProfile;

                    if (rtProfile != null && rtProfile.Device.DeviceConnection is ComPortConnection)
                    {
                        ComPortConnection comPort = (ComPortConnection)rtProfile.Device.DeviceConnection;

                        if (comPort.PortName == c_strCOM1)
                        {
                            // Since COM1 is used for the active RTK connection, we want to be 
                            // sure that the serial connection can't be configured and can't
                            // be enabled for use.
                            m_bDisableCom1 = true;
                        }
                    }
                }

                // Any change of current profile clears the COM1 lock and marks the RTK source as
                // disconnected; see OnCurrentProfileChanged.
                m_evhOnCurrentProfileChanged = new RealtimeProfileManagerEvents.OnCurrentProfileChangedEventHandler(this.OnCurrentProfileChanged);
                m_rtProfileManager.OnCurrentProfileChanged += m_evhOnCurrentProfileChanged;

                // Starts on the first tab page whenever at least one page is present.
                if (tbcSettings.TabPages.Count > 0)
                    tbcSettings.SelectedIndex = 0; // Ensure to set the first tab page.
                else
                    log.Debug("No tab pages were added");
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }
        #endregion
        #region Member functions        
        #region override
        /// <summary>
        /// Runs after construction. It selects the list item of the last used driver, which fires
        /// lsvGnssAntennas_SelectedIndexChanged and therefore ToggleAntennaSelectionUI, and then
        /// focuses the list. In SmartRover mode a stored OtherAntenna ID is replaced by GG02,
        /// because OtherAntenna isn't listed in that mode. If no item matches, nothing is selected
        /// and the tab pages stay as the designer added them.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Guid guid = m_gnssSettings.Devices.GNSSSettings.LastUsedDriverID;
            
            if (guid == AlrinorSurveyDeviceDriverIDs.GNSS.OtherAntenna && m_eAppMode == ProductType.SmartRover)
                guid = AlrinorSurveyDeviceDriverIDs.GNSS.GG02;

            foreach (ListViewItem lvi in lsvGnssAntennas.Items)
            {
                // Every item's Tag holds its ISurveyDeviceDriver, set by the constructor.
                ISurveyDeviceDriver driver = lvi.Tag as ISurveyDeviceDriver;

                if (driver.ID == guid)
                {
                    lvi.Selected = true;
                    break;
                }
            }

            lsvGnssAntennas.Select();
        }
        #endregion
        /// <summary>
        /// Runs on the UI thread through Invoke from the NMEA handler and copies the whole buffer
        /// into the text box; errors are ignored.
        /// </summary>
        private void UpdateDataView()
        {
            try
            {
                tbxNmeaMsg.Text = m_strbNmeaMsg.ToString();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Set UI items for the GNSS Settings dialog window.
        /// </summary>
        private void SetUIProperties()
        {
            // One try block covers the whole load, so an exception stops all remaining steps and
            // leaves those controls with their designer defaults. Mode-specific sections are
            // chosen by m_eAppMode. The profile list itself is filled later, by
            // ToggleAntennaSelectionUI.
            try
            {
                IGNSSDevice gnssDevice = GNSSMeasurementEngine.Device;
                // A connected antenna locks the antenna list and sky view at the end of this
                // method, and in Rover mode also the geoid file controls.
                bool bAntennaConnected = gnssDevice != null && gnssDevice.IsConnected();

                // Real-Time tab page.
                checkBoxAutoConnect.Checked = m_gnssSettings.Realtime.AutoConnect;

                // Antenna tab page.
                m_eSkyViewObs = m_gnssSettings.General.Obstruction;
                skyViewCtrl.Obstruction = m_eSkyViewObs;

                object objValue;

                ((ISurveyEngineSettings)m_gnssSettings).Get(15000, out objValue);

                // Defaults to 0, so a missing or non-numeric value under key 15000 leaves the
                // elevation angle at 0. The inner catch swallows the conversion error.
                m_nCutOffAngle = 0;

                try
                {
                    m_nCutOffAngle = Convert.ToInt32(objValue);
                }
                catch
                {
                }

                m_elevationAngleCtrl.AngleValue = m_nCutOffAngle;

                // Quality tab page.
                double dPDOPLimit = m_gnssSettings.General.QualityGates.GNSS.PDOP;

                // NaN limits show as empty boxes, and btnOk_Click turns an empty or unparsable box
                // back into NaN, so "no limit" survives a round trip. For example, PDOP 6 shows
                // "6" and NaN shows "".
                tbxPDOPLimit.Text = double.IsNaN(dPDOPLimit) ? "" : dPDOPLimit.ToString();

                double dHDOPLimit = m_gnssSettings.General.QualityGates.GNSS.HDOP;

                tbxHDOPLimit.Text = double.IsNaN(dHDOPLimit) ? "" : dHDOPLimit.ToString();

                double dPosAccuracy = m_gnssSettings.General.QualityGates.GNSS.PosAccuracy;

                tbxPosAccuracy.Text = double.IsNaN(dPosAccuracy) ? "" : dPosAccuracy.ToString();

                double dHeightAccuracy = m_gnssSettings.General.QualityGates.GNSS.HeightAccuracy;

                tbxHeightAccuracy.Text = double.IsNaN(dHeightAccuracy) ? "" : dHeightAccuracy.ToString();

                // GNSS Solution
                cmbSolutionLimit.Items.Add(new GNSSSolutionTypeItem(GNSSSolutionType.Autonomous));
                // The list has only three entries: index 0 Autonomous, 1 Float, 2 PhaseFixed. A
                // stored Differential selects index 1, so pressing OK saves it back as Float; any
                // other unlisted stored type selects index 0.
                cmbSolutionLimit.Items.Add(new GNSSSolutionTypeItem(GNSSSolutionType.Float));
                cmbSolutionLimit.Items.Add(new GNSSSolutionTypeItem(GNSSSolutionType.PhaseFixed));
                switch(m_gnssSettings.General.QualityGates.GNSS.SolutionType)
                {
                    case GNSSSolutionType.Float:
                    case GNSSSolutionType.Differential:
                        cmbSolutionLimit.SelectedIndex = 1;
                        break;
                    case GNSSSolutionType.PhaseFixed:
                        cmbSolutionLimit.SelectedIndex = 2;
                        break;
                    default:
                        cmbSolutionLimit.SelectedIndex = 0;
                        break;
                }

                // Warnings
                m_strNoPosSoundFile = c_strDefaultSoundFile;
                m_strSolChangedSoundFile = c_strDefaultSoundFile;
                m_strDGPSSolLostSoundFile = c_strDefaultSoundFile;

                // Each warning starts with the default sound file and is replaced by its stored
                // definition if one exists. For warnings with no stored definition, the Active
                // checkbox keeps its designer state.
                GNSSSettings.SoundDefinition settingSound;
                Dictionary<GNSSSettings.GeneralSettings.Warnings.Types, GNSSSettings.SoundDefinition> soundDefinitions = m_gnssSettings.General.SoundDefinitions.GNSSSoundDefinitions;
                if(soundDefinitions.TryGetValue(GNSSSettings.GeneralSettings.Warnings.Types.NoPosition, out settingSound))
                {
                    m_strNoPosSoundFile = settingSound.File;
                    cbxNoPos.Checked = settingSound.Active;
                }
                if (soundDefinitions.TryGetValue(GNSSSettings.GeneralSettings.Warnings.Types.SolutionChanged, out settingSound))
                {
                    m_strSolChangedSoundFile = settingSound.File;
                    cbxSolChanged.Checked = settingSound.Active;
                }
                if (soundDefinitions.TryGetValue(GNSSSettings.GeneralSettings.Warnings.Types.DGPSSolutionLost, out settingSound))
                {
                    m_strDGPSSolLostSoundFile = settingSound.File;
                    cbxDGPSSolLost.Checked = settingSound.Active;
                }
                
                // Only the file name is shown. An empty or null path shows the default file name
                // instead, while the field keeps the empty value.
                tbxNoPos.Text = String.IsNullOrEmpty(m_strNoPosSoundFile) ? c_strDefaultSoundFile : Path.GetFileName(m_strNoPosSoundFile);
                tbxSolChanged.Text = String.IsNullOrEmpty(m_strSolChangedSoundFile) ? c_strDefaultSoundFile : Path.GetFileName(m_strSolChangedSoundFile);
                tbxDGPSSolLost.Text = String.IsNullOrEmpty(m_strDGPSSolLostSoundFile) ? c_strDefaultSoundFile : Path.GetFileName(m_strDGPSSolLostSoundFile);

                // Raw data log tab page.
                if (gnssDevice is IGNSSDataLoggingSystem)
                {
                    // Raw data logging is offered only for a device implementing
                    // IGNSSDataLoggingSystem, and is editable only when PermitRawDataLogging
                    // allows it. ToggleAntennaSelectionUI applies a similar rule again whenever
                    // another driver is chosen.
                    chbRawDataLog.Checked = m_gnssSettings.General.LogRawData;
                    chbRawDataLog.Enabled = m_gnssSettings.General.PermitRawDataLogging;
                }
                else
                {
                    chbRawDataLog.Checked = false;
                    chbRawDataLog.Enabled = false;
                }

                // Set the width of the column header for the profiles list view.
                chdProfiles.Width = lsvProfiles.Width - 3;

                // Real-Time profile toolbar.
                // Apparently, the background color for the Image (picture box) cannot be made transparent
                // at design time using .NET 1.0 or .NET 1.1 framework.
                tpxNewProfile.ForeColor = Color.Transparent;
                tpxLoadProfile.ForeColor = Color.Transparent;
                tpxSaveProfile.ForeColor = Color.Transparent;
                tpxDeleteProfile.ForeColor = Color.Transparent;
                tpxProperties.ForeColor = Color.Transparent;

                // Images are assigned in code together with matching disabled images. Save, delete
                // and properties take their Enabled state from m_bEditProfileEnabled, which is
                // false at this point.
                tpxNewProfile.Image = Resource.NewProfile;
                tpxNewProfile.DisabledImage = Resource.DisabledNewProfile;
                tpxLoadProfile.Image = Resource.FolderOpen;
                tpxLoadProfile.DisabledImage = Resource.DisabledFolderOpen;
                tpxSaveProfile.Image = Resource.SaveItem;
                tpxSaveProfile.DisabledImage = Resource.DisabledSaveItem;
                tpxSaveProfile.Enabled = m_bEditProfileEnabled;
                tpxDeleteProfile.Image = Resource.DeleteItem;
                tpxDeleteProfile.DisabledImage = Resource.DisabledDeleteItem;
                tpxDeleteProfile.Enabled = m_bEditProfileEnabled;
                tpxProperties.Image = Resource.Properties;
                tpxProperties.DisabledImage = Resource.DisabledProperties;
                tpxProperties.Enabled = m_bEditProfileEnabled;

                // NMEA Output tab page.
                tpxPortSettings.Image = Resource.Properties;
                tpxPortSettings.DisabledImage = Resource.DisabledProperties;

                // Coordinate system tab pages.
                m_strGeoidFile = m_gnssSettings.CoordinateSystem.GeoidModel;
                tpxNoPosBrowse.Image=Resource.BrowseFile;
                tpxSolChangedBrowse.Image=Resource.BrowseFile;
                tpxDGPSSolLostBrowse.Image=Resource.BrowseFile;
                tpxBrowseGeoidFile.Image = Resource.BrowseFile;
                tpxBrowseGeoidFile.DisabledImage = Resource.BrowseFileDisabled;
                tpxCoordSys.Image = Resource.BrowseFile;
                tpxTransProp.Image = Resource.Properties;
                tpxTransProp.DisabledImage = Resource.DisabledProperties;;
                tpxSelectGeoid.Image = Resource.Properties;
                tpxSelectGeoid.DisabledImage = Resource.DisabledProperties;
                tpxCscs.Image = Resource.BrowseFile;
                tpxCscs.DisabledImage = Resource.BrowseFileDisabled;
                // Both SmartRover coordinate checkboxes start cleared. ResetGeoidModel and
                // ResetCSCSModel set them later when a spatial reference is stored.
                chbGeoid.Checked = false;
                chbCscs.Checked = false;
                // Rover mode uses the file-based geoid tab. Every registered geoid model is listed
                // by file name, with its full dataset path as the value, and EnableGeoidControls
                // then decides what may be edited.
                if (m_eAppMode == ProductType.Rover)
                {
                    // Populate custom geoid models.
                    ISpatialReferenceFactory sr = new SpatialReferenceFactoryClass();

                    IGeoidModels geoidModels = sr.GetGeoidModels();

                    for (int i = 0; i < geoidModels.Count; i++)
                    {
                        string strDS = geoidModels.get_Model(i).Dataset;
                        cmbGeoidModels.Items.Add(new ListItem(strDS, Path.GetFileName(strDS)));
                    }

                    EnableGeoidControls(bAntennaConnected, m_gnssSettings.Devices.GNSSSettings.LastUsedDriverID);
                }

                // Only logged; in this case neither mode-specific section below runs.
                if (m_eAppMode == ProductType.None)
                {
                    log.Error("Application mode is not set.");
                }

                // SmartRover mode fills the NMEA interval lists, the output port list and the
                // coordinate system tab.
                if (m_eAppMode == ProductType.SmartRover)
                {
                    // NMEA tab page.
                    NMEAMessageIntervalItem[] oMsgIntervalItemArray = new NMEAMessageIntervalItem[]
				    {
					    new NMEAMessageIntervalItem(NMEAMessageInterval.None),
					    new NMEAMessageIntervalItem(NMEAMessageInterval.Five_Hz),
					    new NMEAMessageIntervalItem(NMEAMessageInterval.One_Hz),
					    new NMEAMessageIntervalItem(NMEAMessageInterval.Every_Two_Seconds),
					    new NMEAMessageIntervalItem(NMEAMessageInterval.Every_Five_Seconds),
					    new NMEAMessageIntervalItem(NMEAMessageInterval.Every_Ten_Seconds)
				    };

                    for (int i = 0; i < oMsgIntervalItemArray.Length; i++)
                    {
                        // Index 1 is Five_Hz. So GSA, GSV, RMC, GST and VTG offer None, 1, 2, 5
                        // and 10 seconds, while GGA, GLL, GGQ and LLQ also offer 0.2 seconds. All
                        // lists receive the same struct values, each copied in by value.
                        if (i != (int)NMEAMessageInterval.Five_Hz)
                        {
                            cmbGSA.Items.Add(oMsgIntervalItemArray[i]);
                            cmbGSV.Items.Add(oMsgIntervalItemArray[i]);
                            cmbRMC.Items.Add(oMsgIntervalItemArray[i]);
                            cmbGST.Items.Add(oMsgIntervalItemArray[i]);
                            cmbVTG.Items.Add(oMsgIntervalItemArray[i]);
                        }

                        cmbGGA.Items.Add(oMsgIntervalItemArray[i]);
                        cmbGLL.Items.Add(oMsgIntervalItemArray[i]);
                        cmbGGQ.Items.Add(oMsgIntervalItemArray[i]);
                        cmbLLQ.Items.Add(oMsgIntervalItemArray[i]);
                    }

                    // Select predefined values here.
                    cmbGGA.SelectedItem = new NMEAMessageIntervalItem(m_gnssSettings.NMEA.GGAInterval);
                    // Each stored interval selects the entry that its new wrapper equals under the
                    // struct's value equality. A stored value that no entry holds, such as 3
                    // seconds, or 0.2 for a list without Five_Hz, selects nothing.
                    cmbGSA.SelectedItem = new NMEAMessageIntervalItem(m_gnssSettings.NMEA.GSAInterval);
                    cmbGSV.SelectedItem = new NMEAMessageIntervalItem(m_gnssSettings.NMEA.GSVInterval);
                    cmbGLL.SelectedItem = new NMEAMessageIntervalItem(m_gnssSettings.NMEA.GLLInterval);
                    cmbRMC.SelectedItem = new NMEAMessageIntervalItem(m_gnssSettings.NMEA.RMCInterval);
                    cmbGGQ.SelectedItem = new NMEAMessageIntervalItem(m_gnssSettings.NMEA.GGQInterval);
                    cmbGST.SelectedItem = new NMEAMessageIntervalItem(m_gnssSettings.NMEA.GSTInterval);
                    cmbVTG.SelectedItem = new NMEAMessageIntervalItem(m_gnssSettings.NMEA.VTGInterval);
                    cmbLLQ.SelectedItem = new NMEAMessageIntervalItem(m_gnssSettings.NMEA.LLQInterval);

                    // Lists left without a selection fall back to a wrapper built from NaN, the
                    // None value, so btnOk_Click's casts find an item.
                    if (cmbGGA.SelectedItem == null)
                        cmbGGA.SelectedItem = new NMEAMessageIntervalItem(double.NaN);

                    if (cmbGSA.SelectedItem == null)
                        cmbGSA.SelectedItem = new NMEAMessageIntervalItem(double.NaN);

                    if (cmbGSV.SelectedItem == null)
                        cmbGSV.SelectedItem = new NMEAMessageIntervalItem(double.NaN);

                    if (cmbGLL.SelectedItem == null)
                        cmbGLL.SelectedItem = new NMEAMessageIntervalItem(double.NaN);

                    if (cmbRMC.SelectedItem == null)
                        cmbRMC.SelectedItem = new NMEAMessageIntervalItem(double.NaN);

                    if (cmbGGQ.SelectedItem == null)
                        cmbGGQ.SelectedItem = new NMEAMessageIntervalItem(double.NaN);

                    if (cmbGST.SelectedItem == null)
                        cmbGST.SelectedItem = new NMEAMessageIntervalItem(double.NaN);

                    if (cmbVTG.SelectedItem == null)
                        cmbVTG.SelectedItem = new NMEAMessageIntervalItem(double.NaN);

                    if (cmbLLQ.SelectedItem == null)
                        cmbLLQ.SelectedItem = new NMEAMessageIntervalItem(double.NaN);

                    // Set proper color-transparency setting for picture box.
                    tpxProperties.ForeColor = Color.Transparent;
                    tpxProperties.Image = Resource.Properties;

                    // Initialize with serial ports.
                    m_nmeaPortManager.AddSerialPorts();

                    // List items are added in the manager's order, so an item's index equals the
                    // port index used by btnOk_Click, tpxPortSettings_Click and the COM1 checks.
                    for (int i = 0; i < m_nmeaPortManager.Count; i++)
                    {
                        INMEALoggingPort port = m_nmeaPortManager[i]; ;
                        ListViewItem lvi = new ListViewItem(port.DisplayName);

                        lvi.Checked = port.Active;

                        lsvOutputPorts.Items.Add(lvi);

                        if (port.PortName == c_strCOM1)
                        {
                            // We save this off so that later we can select appropriately.
                            m_nCom1ItemIndex = i;
                        }
                    }

                    // Set the width of the column header for the output ports list view.
                    chdOutputPorts.Width = lsvOutputPorts.Width - 3;

                    // Coordinate system tab page.
                    // Populate custom CSCS models.
                    ISpatialReferenceFactory sr = new SpatialReferenceFactoryClass();

                    // Kept in a field because tpxCscs_Click later looks up, deletes and adds
                    // models in this same collection.
                    m_gridBasedTransModels = sr.GetDatumTransformationModels(alrinorGridBasedTransformationModelType.alrinorCSCSModel);

                    // The blank sentinel goes first, so when there is no CSCS model, index 0 means
                    // none.
                    cmbCSCS.Items.Add(m_lstItemEmpty);

                    for (int i = 0; i < m_gridBasedTransModels.Count; i++)
                    {
                        string strDS = m_gridBasedTransModels.get_Model(i).Dataset;
                        cmbCSCS.Items.Add(new ListItem(strDS, Path.GetFileName(strDS)));
                    }

                    // Count is at least 1 once the sentinel has been added, so this selects the
                    // blank entry.
                    if (cmbCSCS.Items.Count > 0)
                        cmbCSCS.SelectedIndex = 0;

                    // Coordinate system.
                    if (m_gnssSettings.CoordinateSystem.SpatialReference != null)
                    {
                        // A stored spatial reference seeds the working copies; without one, the
                        // else branch disables every control that depends on it.
                        m_spatialRef = m_gnssSettings.CoordinateSystem.SpatialReference;
                        m_strSpatialRefPath = m_gnssSettings.CoordinateSystem.SpatialReferencePath;
                        tbxCoordSysName.Text = m_spatialRef.Name;

                        // Datum transformation.
                        m_datumTrf = m_gnssSettings.CoordinateSystem.DatumTransformation;

                        // A CSCS model is recognised only when the stored transformation is
                        // grid-based and has a model; that model's dataset path becomes
                        // m_strCSCSFile.
                        IGridBasedTransformation cscs = m_datumTrf as IGridBasedTransformation;

                        if (cscs != null && cscs.Model != null)
                        {
                            m_strCSCSFile = cscs.Model.Dataset;
                        }

                        // The order matters. The transformation list must be filled first because
                        // ResetGeoidModel reads cmbTransformations.SelectedItem; ResetCSCSModel
                        // then applies m_strCSCSFile to the CSCS controls.
                        PopulateDatumTransformationList(m_gnssSettings.CoordinateSystem.UseDefaultTransformation);

                        ResetGeoidModel();
                        ResetCSCSModel();

                        // With the None transformation, no CSCS model and the sensor geoid not
                        // flagged in settings, the geoid box is cleared again after
                        // ResetGeoidModel may have checked it.
                        if (cmbTransformations.SelectedIndex == 0 && !chbCscs.Checked && !m_gnssSettings.CoordinateSystem.UseSensorGeoidModel)
                            chbGeoid.Checked = false;
                    }
                    else
                    {
                        cmbTransformations.Enabled = false;
                        tpxTransProp.Enabled = false;
                        chbGeoid.Enabled = false;
                        chbCscs.Enabled = false;
                    }
                }
                else  if (m_eAppMode == ProductType.Rover) 
                {
                    // Rover mode shows the raw data log label and panel.
                    lblRawDataLog.Visible = true;
                    pnlRawDataLog.Visible = true;
                }

                // While an antenna is connected, the device choice and the sky view can't be
                // changed.
                lsvGnssAntennas.Enabled = !bAntennaConnected;
                skyViewCtrl.Enabled = !bAntennaConnected;
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        /// <summary>
        /// Writes the read-only geoid box from m_eGeoidModelType: the sensor-model text, "custom:
        /// file name", or the average separation with three decimals (31.5 gives "…: 31.500 m").
        /// Any other type leaves the text unchanged.
        /// </summary>
        private void SetGeoidModelText()
        {
            switch (m_eGeoidModelType)
            {
                case GeoidSelectionDialog.GeoidModelType.UseSensorGeoidModel:
                    tbxGeoid.Text = string.Format("{0}", Resource.InfoUseGeoidModelFromSensor);
                    break;
                case GeoidSelectionDialog.GeoidModelType.UseCustomGeoidModel:
                    tbxGeoid.Text = string.Format("{0}: {1}", Resource.CustomModel, Path.GetFileName(m_strGeoidFile));
                    break;
                case GeoidSelectionDialog.GeoidModelType.UseAverageGeoidSeparation:
                    tbxGeoid.Text = string.Format("{0}: {1:0.000} {2}", Resource.InfoAverageGeoidSeparation, m_dGeoidSep, "m");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Derives the geoid mode from the datum of m_spatialRef, then sets the geoid checkbox from
        /// the selected transformation. It needs both m_spatialRef and a selected
        /// cmbTransformations item; if either is missing, the exception is swallowed and the
        /// checkbox keeps its state. A geoid of any other type leaves m_eGeoidModelType unchanged.
        /// </summary>
        private void ResetGeoidModel()
        {
            try
            {
                // populate vertical datum and geoid model, if permitted
                IGeoid geoid = m_spatialRef.Datum.Geoid;

                // No geoid model defined
                if (geoid == null)
                {
                    m_eGeoidModelType = GeoidSelectionDialog.GeoidModelType.UseSensorGeoidModel;
                }
                // Custom geoid model
                else if (geoid.Type == alrinorGeoidModelType.alrinorGeoidModel &&
                         geoid.GeoidModel != null)
                {
                    m_strGeoidFile = geoid.GeoidModel.Dataset;
                    m_eGeoidModelType = GeoidSelectionDialog.GeoidModelType.UseCustomGeoidModel;
                }
                // Average geoid separation
                else if (geoid.Type == alrinorGeoidModelType.alrinorGeoidSeparationModel)
                {
                    m_dGeoidSep = geoid.AverageGeoidSeparation;
                    m_eGeoidModelType = GeoidSelectionDialog.GeoidModelType.UseAverageGeoidSeparation;
                }

                // A transformation whose HeightKind is the "height two" kind unchecks the geoid
                // box. Otherwise the text is refreshed and the box checked, which also runs
                // chbGeoid_CheckStateChanged. btnOk_Click sets that height kind when neither geoid
                // nor CSCS is checked and a real transformation is chosen, so reopening the dialog
                // restores that state.
                IDatumTransformation trf = ((ListItem)cmbTransformations.SelectedItem).Value as IDatumTransformation;
                if (trf != null && trf.HeightKind == alrinorHeightKind.alrinorHeightKindHeightTwo)
                {
                    chbGeoid.Checked = false;
                }
                else
                {
                    SetGeoidModelText();
                    chbGeoid.Checked = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Brings the CSCS checkbox and combo in line with m_strCSCSFile. With no file, the blank
        /// sentinel is put back at index 0 (if the first item has a value) and selected. With a
        /// file, the sentinel is removed and the model is selected through a new ListItem, which
        /// relies on ListItem equality. Setting chbCscs.Checked also runs
        /// chbCscs_CheckStateChanged, which adjusts the sentinel first.
        /// </summary>
        private void ResetCSCSModel()
        {
            try
            {
                if (String.IsNullOrEmpty(m_strCSCSFile))
                {
                    chbCscs.Checked = false;
                    cmbCSCS.Enabled = false;
                    tpxCscs.Enabled = false;

                    if (cmbCSCS.Items.Count > 0)
                    {
                        ListItem item = (ListItem)cmbCSCS.Items[0];

                        if (item.Value != null)
                            cmbCSCS.Items.Insert(0, m_lstItemEmpty);
                    }

                    cmbCSCS.SelectedIndex = 0;
                }
                else
                {
                    chbCscs.Checked = true;
                    cmbCSCS.Enabled = true;
                    tpxCscs.Enabled = true;

                    if (cmbCSCS.Items.Count > 0)
                    {
                        if (((ListItem)cmbCSCS.Items[0]).Value == null)
                            cmbCSCS.Items.Remove(m_lstItemEmpty);
                    }

                    cmbCSCS.SelectedItem = new ListItem(m_strCSCSFile, Path.GetFileName(m_strCSCSFile));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes the profile whose ID is in m_guidProfileIDToRemove, first disconnecting the RTK
        /// source if that profile is the current one. It runs on the UI thread from
        /// tpxLoadProfile_Click and on a worker thread from tpxDeleteProfile_Click. A failed
        /// disconnect is logged and the removal still proceeds.
        /// </summary>
        private void RemoveProfile()
        {
            try
            {
                try
                {
                    if (m_rtProfileManager.CurrentProfile != null)
                    {
                        if (m_rtProfileManager.CurrentProfile.ID.CompareTo(m_guidProfileIDToRemove) == 0)
                        {
                            GNSSMeasurementEngine.DisconnectRTKSource();
                        }
                    }
                }
                catch (Exception exc)
                {
                    AppUtilities.LogError(log, exc);
                }

                m_rtProfileManager.RemoveProfile(m_guidProfileIDToRemove);
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        /// <summary>
        /// Saves every profile in the manager; btnOk_Click starts it on a worker thread. The first
        /// exception ends the loop silently, and later profiles are not saved.
        /// </summary>
        private void SaveProfiles()
        {
            try
            {
                for (int i = 0; i < m_rtProfileManager.Count; ++i)
                {
                    IRealtimeProfile rtProfile = m_rtProfileManager[i];

                    rtProfile.Save();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Draws a 1-pixel black frame inside the panel. The rectangle is one pixel smaller than
        /// the panel so its right and bottom lines fall inside the client area; a 100×40 panel gets
        /// (0, 0, 99, 39).
        /// </summary>
        private void DrawPanelBorder(Panel pnl, PaintEventArgs e)
        {
            try
            {
                int nSize = 1;
                Rectangle recBorder = new Rectangle(0, 0, pnl.Width - nSize, pnl.Height - nSize);
                Pen penBorder = new Pen(Color.Black, nSize);

                e.Graphics.DrawRectangle(penBorder, recBorder);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Reconfigures the dialog for the driver selected in lsvGnssAntennas: raw data logging,
        /// sky view or elevation control, antenna choice, visible tab pages, Rover geoid controls,
        /// and the real-time profile list with its toolbar. It does nothing when no item is
        /// selected. It runs from the list's SelectedIndexChanged, including when OnLoad selects
        /// the last used driver.
        /// </summary>
        private void ToggleAntennaSelectionUI()
        {
            try
            {
                if (lsvGnssAntennas.SelectedIndices.Count == 0)
                    return;

                ISurveyDeviceDriver driver = (ISurveyDeviceDriver)lsvGnssAntennas.Items[lsvGnssAntennas.SelectedIndices[0]].Tag;

                // Raw logging is offered for the CS25GNSS driver or any driver whose device logs
                // data. The checkbox is reloaded from settings here, so switching drivers replaces
                // an unsaved change to it.
                if (driver.ID == AlrinorSurveyDeviceDriverIDs.GNSS.CS25GNSS || driver.Device is IGNSSDataLoggingSystem)
                {
                    chbRawDataLog.Checked = m_gnssSettings.General.LogRawData;
                    chbRawDataLog.Enabled = m_gnssSettings.General.PermitRawDataLogging;
                }
                else
                {
                    chbRawDataLog.Checked = false;
                    chbRawDataLog.Enabled = false;
                }

                // The braced upper-case form matches the literal IDs in the switch below and the
                // cache keys used by GetTabPages.
                string strDriverID = driver.ID.ToString("B").ToUpper();

                // Depending on the selected sky view dialog show the correct controls.
                switch (strDriverID)
                {
                    // Each literal ID decides which control sits below the list: one ID shows the
                    // sky view, three show the elevation angle control, and the other two, like
                    // any unlisted ID, show neither.
                    case "{9CFE3188-C33A-412C-A6B7-2EA0F988A681}":
                        skyViewCtrl.Visible = true;
                        m_elevationAngleCtrl.Visible = false;
                        break;
                    case "{BB787B29-838A-448A-A096-79EB1B45866F}":
                    case "{852B3FBC-6877-4EAE-90C1-6A36485F8833}":
                    case "{A895065E-0014-4412-8FAD-26C5C0A52475}":
                        skyViewCtrl.Visible = false;
                        m_elevationAngleCtrl.Visible = true;
                        break;
                    case "{4676845E-FBD5-4A92-B3AF-11167AD39AAF}":
                        skyViewCtrl.Visible = false;
                        m_elevationAngleCtrl.Visible = false;
                        break;
                    case "{712BFEA8-9B5A-496E-8CC2-FC1589A796A0}":
                        skyViewCtrl.Visible = false;
                        m_elevationAngleCtrl.Visible = false;
                        break;
                    default:
                        skyViewCtrl.Visible = false;
                        m_elevationAngleCtrl.Visible = false;
                        break;
                }

                // Check if the driver supports multiple antennas
                IGNSSAntenna[] arySupportedAntennas = null;

                IGNSSDeviceDriver gnssDriver = driver as IGNSSDeviceDriver;

                if (gnssDriver != null)
                    arySupportedAntennas = gnssDriver.SupportedAntennas;

                // The antenna choice is shown only when the driver supports more than one antenna.
                // With exactly one, the combo is still filled and selected but hidden, so
                // btnOk_Click still stores that antenna's code.
                bool bMultipleAntennas = arySupportedAntennas != null && arySupportedAntennas.Length > 1;

                if (arySupportedAntennas != null)
                {
                    // Populate the combo box with the list of supported antennas
                    cmbExternalAntenna.Items.Clear();

                    foreach (IGNSSAntenna antenna in arySupportedAntennas)
                        cmbExternalAntenna.Items.Add(antenna);

                    // Selects the antenna whose code equals the last used one, falling back to the
                    // first entry when none matches.
                    int nIndex = 0;
                    GNSSAntennaCode code = m_gnssSettings.Devices.GNSSSettings.LastUsedAntenna;

                    for (int i = 0; i < cmbExternalAntenna.Items.Count; i++)
                    {
                        if (((IGNSSAntenna)cmbExternalAntenna.Items[i]).Code == code)
                        {
                            nIndex = i;
                            break;
                        }
                    }

                    cmbExternalAntenna.SelectedIndex = nIndex;
                }

                // The list ends 15 pixels above the antenna combo when the combo is shown, and 15
                // pixels above the sky view otherwise. For example, a list top of 10 and a combo
                // top of 220 give a height of 195.
                lsvGnssAntennas.Height = (bMultipleAntennas ? cmbExternalAntenna.Top : skyViewCtrl.Top) - (lsvGnssAntennas.Top + 15);
                cmbExternalAntenna.Visible = bMultipleAntennas;
                lblExternalAntenna.Visible = bMultipleAntennas;

                ManageTabPages(driver.ID);

                // Re-evaluates the Rover geoid file controls for this driver as if no antenna were
                // connected; the OtherAntenna driver still disables them.
                EnableGeoidControls(false, driver.ID);


                // Populate the real-time profile list view.
                lsvProfiles.Items.Clear();
                // The list and m_lstProfileActiveState are rebuilt together so their indexes stay
                // matched.
                m_lstProfileActiveState.Clear();

                int nCount = m_rtProfileManager.Count;

                // Don't allow to check boxes to be changed now
                lsvProfiles.ItemCheck -= m_evhOnListViewItemCheck;

                bool bActiveProfileFound = false;
                // For the driver tested here, every non-SBAS profile is left out of the list and
                // deactivated, and the whole profile toolbar is disabled at the end.
                bool bNeedsResetCheck = driver.ID == AlrinorSurveyDeviceDriverIDs.GNSS.SirfStar;

                for (int i = 0; i < nCount; ++i)
                {
                    IRealtimeProfile rtProfile = m_rtProfileManager[i];

                    if (rtProfile != null)
                    {
                        if (bNeedsResetCheck && rtProfile.Type != RealtimeProfileType.SBAS)
                        {
                            if (rtProfile.Active)
                            {
                                rtProfile.Active = false;
                            }
                        }
                        else
                        {
                            ListViewItem lvi = new ListViewItem(rtProfile.Name);

                            lvi.Tag = rtProfile; // For future reference.
                            lsvProfiles.Items.Add(lvi);
                            lvi.ForeColor = Color.Black;

                            // Should only be one active profile at any given time.
                            if (rtProfile.Active && !bActiveProfileFound)
                            {
                                // The first active profile is checked and shaded, and every later
                                // one is forced inactive, so at most one profile stays active. The
                                // recorded state is each flag after this correction.
                                bActiveProfileFound = true;
                                lvi.Checked = true;
                                lvi.BackColor = Color.Gainsboro;
                            }
                            else
                            {
                                rtProfile.Active = false; // Just to be sure!
                            }

                            m_lstProfileActiveState.Add(rtProfile.Active);
                        }
                    }
                }

                // Now allow check boxes to be changed
                lsvProfiles.ItemCheck += m_evhOnListViewItemCheck;

                // These override the button states set so far; m_bEditProfileEnabled itself isn't
                // changed.
                tpxNewProfile.Enabled = !bNeedsResetCheck;
                tpxLoadProfile.Enabled = !bNeedsResetCheck;
                tpxSaveProfile.Enabled = !bNeedsResetCheck;
                tpxDeleteProfile.Enabled = !bNeedsResetCheck;
                tpxProperties.Enabled = !bNeedsResetCheck;
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        /// <summary>
        /// Removes all tab pages and adds only the ones supported by the sepcified sensor driver id.
        /// </summary>
        /// <param name="guidSurveyDeviceDriver">
        /// The id of the sensor driver.
        /// </param>
        private void ManageTabPages(Guid guidSurveyDeviceDriver)
        {
            // Removes pages from the end so the remaining indexes stay valid, then adds the cached
            // pages for the driver in their fixed order. Removing a page from the collection
            // doesn't dispose it, so the same instances can be added again later.
            while (tbcSettings.TabPages.Count > 0)
            {
                tbcSettings.TabPages.RemoveAt(tbcSettings.TabPages.Count - 1);
            }

            List<TabPage> arTabPages = GetTabPages(guidSurveyDeviceDriver);

            foreach (TabPage page in arTabPages)
            {
                tbcSettings.TabPages.Add(page);
            }
        }

        /// <summary>
        /// Returns all supported tab pages for the specified sensor driver id.
        /// </summary>
        /// <param name="guidSurveyDeviceDriver">
        /// The id of the sensor driver.
        /// </param>
        /// <returns>
        /// A TabPage list.
        /// </returns>
        private List<TabPage> GetTabPages(Guid guidSurveyDeviceDriver)
        {
            // Builds and caches the page list for a driver. Every driver gets the antenna page.
            // The five IDs in the first group also get the Rover or SmartRover pages listed below;
            // the last ID gets only the file-based coordinate page, and only in Rover mode; any
            // other ID gets the antenna page alone.
            string strDriverID = guidSurveyDeviceDriver.ToString("B").ToUpper();

            if (m_dicTabPages.ContainsKey(strDriverID) == false)
            {
                List<TabPage> arPages = new List<TabPage>();

                arPages.Add(tbpAntenna);

                switch (strDriverID)
                {
                    case "{BB787B29-838A-448A-A096-79EB1B45866F}":
                    case "{852B3FBC-6877-4EAE-90C1-6A36485F8833}":
                    case "{9CFE3188-C33A-412C-A6B7-2EA0F988A681}":
                    case "{A895065E-0014-4412-8FAD-26C5C0A52475}":
                    case "{4676845E-FBD5-4A92-B3AF-11167AD39AAF}":
                        if (m_eAppMode == ProductType.Rover)
                        {
                            arPages.Add(tbpCrdSystemZF);
                            arPages.Add(tbpRealtime);
                            arPages.Add(tbpRawData);
                        }
                        else if (m_eAppMode == ProductType.SmartRover)
                        {
                            arPages.Add(tbpCrdSystemZC);
                            arPages.Add(tbpRealtime);
                            arPages.Add(tbpQuality);
                            arPages.Add(tbpNmea);
                            arPages.Add(tbpDataView);
                        }

                        break;
                    case "{712BFEA8-9B5A-496E-8CC2-FC1589A796A0}":
                        if (m_eAppMode == ProductType.Rover)
                        {
                            arPages.Add(tbpCrdSystemZF);
                        }

                        break;
                }

                m_dicTabPages.Add(strDriverID, arPages);
            }

            return m_dicTabPages[strDriverID];
        }

        /// <summary>
        /// The geoid checkbox is editable only when settings permit coordinate changes, no antenna
        /// is connected and the driver isn't OtherAntenna; the combo and browse button also need a
        /// non-empty m_strGeoidFile. For example, permitted, disconnected and an empty file give an
        /// enabled but unchecked box, with the combo and browse button disabled.
        /// </summary>
        private void EnableGeoidControls(bool bAntennaConnected, Guid guidSurveyDeviceDriver)
        {
            bool bEnable = (m_gnssSettings.CoordinateSystem.PermitChanging && !bAntennaConnected &&
                guidSurveyDeviceDriver != AlrinorSurveyDeviceDriverIDs.GNSS.OtherAntenna);

            cbxGeoidFile.Enabled = bEnable;
            if (bEnable && string.IsNullOrEmpty(m_strGeoidFile))
                bEnable = false;

            cmbGeoidModels.Enabled = bEnable;
            tpxBrowseGeoidFile.Enabled = bEnable;
            // Selects the entry equal to a new ListItem for the current file, which relies on
            // ListItem equality; the checkbox is then checked exactly when a file is set.
            cmbGeoidModels.SelectedItem = new ListItem(m_strGeoidFile,Path.GetFileName(m_strGeoidFile));
            cbxGeoidFile.Checked = !string.IsNullOrEmpty(m_strGeoidFile);
        }

        /// <summary>
        /// Shows an open-file dialog starting in the Media folder under the Windows directory. It
        /// returns true only when OK is pressed; strFile receives the dialog's file name either
        /// way.
        /// </summary>
        private bool BrowseSoundFile(out string strFile)
        {
            StringBuilder sb = new StringBuilder(256);
            // CSIDL_WINDOWS asks for the Windows directory, which the 256-character buffer
            // receives. A backslash is added if missing before "Media" is appended, so C:\Windows
            // becomes C:\Windows\Media.
            SHGetSpecialFolderPath(IntPtr.Zero, sb, CSIDL_WINDOWS, false);
            string strInitDir = sb.ToString();
            if (!strInitDir.EndsWith(@"\"))
                strInitDir += @"\";
            strInitDir += @"Media";

            DialogResult dlgResult;

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = Resource.BrowseSoundFileFilter;
            dlg.InitialDirectory = strInitDir;
            dlg.DefaultExt = "wav";
            dlgResult = dlg.ShowDialog();
            strFile = dlg.FileName;

            return dlgResult == DialogResult.OK;
        }

        /// <summary>
        /// This method attempts to only allow numeric keys to be bassed through when a text box
        /// event handles the text box KeyPress event.
        /// </summary>
        /// <param name="sender">
        /// The text box object that invoked this OnKeyPress handler.
        /// </param>
        /// <param name="e">
        /// The key press event arguments.
        /// </param>
        private void SuppressNonNumericKeys(object sender, KeyPressEventArgs e)
        {
            // Lets digits and backspace through. A punctuation key passes only if it is part of
            // the current culture's decimal separator and the box has no separator yet; anything
            // else is marked handled so it never reaches the box. With "." as the separator,
            // typing 1 . 5 . gives "1.5", because the second "." is eaten. A "-" is eaten as well,
            // so negative values can't be typed.
            try
            {
                if (char.IsNumber(e.KeyChar) || e.KeyChar == '\b') // Let numeral, and back-space in.
                    return;

                if (char.IsPunctuation(e.KeyChar))
                {
                    string strDecSep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

                    if (strDecSep.IndexOf(e.KeyChar) >= 0 && ((TextBox)sender).Text.IndexOf(strDecSep) < 0)
                    {
                        return;
                    }
                }

                e.Handled = true; // Handled, eat alphas, and repeated punctuations.
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called when the current real-time profile of the profile manager changes.
        /// </summary>
        private void OnCurrentProfileChanged(IRealtimeProfile rtProfile)
        {
            // Any change of current profile, including ones this dialog makes through
            // lsvProfiles_ItemCheck, lifts the COM1 lock and stops tpxProperties_Click from asking
            // before it edits the active profile.
            m_bIsRTKDisconnected = true;
            m_bDisableCom1 = false;
        }

        #region Event Handlers

        /// <summary>
        /// All bordered panels share DrawPanelBorder through these paint handlers.
        /// </summary>
        private void pnlSkyView_Paint(object sender, PaintEventArgs e)
        {
            DrawPanelBorder((Panel)sender, e);
        }

        private void pnlRawDataLog_Paint(object sender, PaintEventArgs e)
        {
            DrawPanelBorder((Panel)sender, e);
        }

        private void pnlSelectAntenna_Paint(object sender, PaintEventArgs e)
        {
            DrawPanelBorder((Panel)sender, e);
        }

        private void pnlMsgIntervals_Paint(object sender, PaintEventArgs e)
        {
            DrawPanelBorder((Panel)sender, e);
        }

        private void pnlDOPLimits_Paint(object sender, PaintEventArgs e)
        {
            DrawPanelBorder((Panel)sender, e);
        }

        private void pnlQualityLimits_Paint(object sender, PaintEventArgs e)
        {
            DrawPanelBorder((Panel)sender, e);
        }
        /// <summary>
        /// Left empty, so the toolbar panel gets no border.
        /// </summary>
        private void pnlToolbar_Paint(object sender, PaintEventArgs e)
        {
        }

        private void pnlSoundDefinitions_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            DrawPanelBorder((Panel)sender, e);
        }

        /// <summary>
        /// Show new profile configuration wizard.
        /// </summary>
        private void tpxNewProfile_Click(object sender, EventArgs e)
        {
            // Creates a profile in the manager and runs the new-profile wizard on it. On OK, the
            // profile goes to the top of the list as the checked, active profile, and every other
            // recorded active state is set to false. The profile is deactivated afterwards whether
            // or not the wizard succeeded.
            Cursor oPrevCursor = Cursor.Current;

            try
            {
                IWizard oWizard = new NewProfileWizard();
                WizardDialog dlg = new WizardDialog(oWizard);
                dlg.Owner = this;

                IRealtimeProfile rtProfile = m_rtProfileManager.CreateProfile();
                object[] args = new object[2];
                args[0] = m_gnssSettings;
                args[1] = rtProfile;

                oWizard.SetObjects(args);
                Cursor.Current = Cursors.Default;

                if (dlg.Run() == DialogResult.OK)
                {
                    ListViewItem lvi = new ListViewItem(rtProfile.Name);

                    lvi.Tag = rtProfile; // For future reference.
                    rtProfile.Active = true;
                    lsvProfiles.Items.Insert(0, lvi);
                    // Checking the item runs lsvProfiles_ItemCheck if that handler is attached; it
                    // makes this profile current and unchecks all the others.
                    lvi.Checked = rtProfile.Active;
                    m_lstProfileActiveState.Insert(0, rtProfile.Active);
                    for (int i = 1; i < m_lstProfileActiveState.Count; i++)
                        m_lstProfileActiveState[i] = false;

                }

                Cursor.Current = Cursors.WaitCursor;
                // Deactivate runs after both outcomes under a wait cursor, and the previous cursor
                // is restored in finally.
                rtProfile.Deactivate();
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
            finally
            {
                Cursor.Current = oPrevCursor;
            }
        }

        /// <summary>
        /// Load profile from XML file.
        /// </summary>
        private void tpxLoadProfile_Click(object sender, EventArgs e)
        {
            // Imports a profile from a chosen file. A new profile is pointed at that file to load
            // it, then switched back to its own file name and saved there, so the import becomes a
            // separate copy. An existing profile with the same ID or name is replaced only after
            // the user confirms.
            string strFile = "";
            DialogResult dlgResult = DialogResult.Cancel;
            OpenFileDialog dlg = new OpenFileDialog();
            dlgResult = dlg.ShowDialog();
            strFile = dlg.FileName;

            if (dlgResult == DialogResult.OK)
            {
                try
                {
                    bool bDoOverwrite = false;

                    if (string.IsNullOrEmpty(strFile))
                        return;

                    IRealtimeProfile rtProfile = m_rtProfileManager.CreateProfile();

                    string strFileName = rtProfile.FileName;

                    // The original FileName is kept so the loaded profile is saved to the
                    // manager's own file rather than over the imported one.
                    rtProfile.FileName = strFile;

                    try
                    {
                        rtProfile.Load();

                        if (m_rtProfileManager.ProfileExists(rtProfile.ID, rtProfile.Name))
                        {
                            DialogResult result = MessageBox.Show(Resource.MsgProfileExistsOverwrite, Resource.CapGNSSSettings, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                            if (DialogResult.OK == result)
                            {
                                bDoOverwrite = true;

                                // Finds the profile to replace by ID first, and by name if that
                                // fails. RemoveProfile runs synchronously here and disconnects the
                                // RTK source if the replaced profile was current.
                                IRealtimeProfile rtProfileToDelete = m_rtProfileManager.QueryProfile(rtProfile.ID);

                                if (rtProfileToDelete == null)
                                {
                                    // Didn't work by ID, try by name           
                                    for (int i = 0; i < m_rtProfileManager.Count; ++i)
                                    {
                                        if (m_rtProfileManager[i].Name == rtProfile.Name)
                                        {
                                            rtProfileToDelete = m_rtProfileManager[i];
                                            break;
                                        }
                                    }
                                }
                                
                                if (rtProfileToDelete != null)
                                {
                                    m_guidProfileIDToRemove = rtProfileToDelete.ID;
                                    RemoveProfile();
                                }
                            }
                            else
                            {
                                return; // No OK selected, don't proceed with the load.
                            }
                        }

                        // Deactivate before save, so a device is not connected
                        rtProfile.Active = false;
                        // The loaded profile is saved inactive, so saving it doesn't connect a
                        // device.
                        rtProfile.FileName = strFileName;

                        rtProfile.Save();
                    }
                    catch
                    {
                        // Any failure while loading, confirming or saving drops the new profile
                        // and only shows a message; nothing is inserted.
                        rtProfile = null;
                        MessageBox.Show(Resource.MsgProfileLoadFailed, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    if (rtProfile != null)
                    {
                        // Inserted at the front of both the manager and the list view, keeping
                        // index 0 matched between them.
                        m_rtProfileManager.InsertProfile(0, rtProfile);

                        if (bDoOverwrite)
                        {
                            // On overwrite, the old list item is found by its text, since the
                            // manager entry is already gone; its recorded state is removed at the
                            // same index.
                            int nIndexOfItemToRemoveFromLsv = -1;

                            for (int i = 0; i < lsvProfiles.Items.Count; i++)
                            {
                                ListViewItem lviSearch = lsvProfiles.Items[i];

                                if (lviSearch.Text == rtProfile.Name)
                                {
                                    nIndexOfItemToRemoveFromLsv = i;
                                    break;
                                }
                            }

                            if (nIndexOfItemToRemoveFromLsv >= 0)
                            {
                                lsvProfiles.Items.RemoveAt(nIndexOfItemToRemoveFromLsv);
                                m_lstProfileActiveState.RemoveAt(nIndexOfItemToRemoveFromLsv);
                            }
                        }

                        ListViewItem lvi = new ListViewItem(rtProfile.Name);

                        lvi.Tag = rtProfile; // For future reference.
                        lsvProfiles.Items.Insert(0, lvi);
                        m_lstProfileActiveState.Insert(0, rtProfile.Active);

                        // Register or update defined data servers and/or dial-up stations.
                        RealtimeDataServerManager svrMgr = GNSSMeasurementEngine.RealtimeDataServerManager;
                        DialUpStationManager stationMgr = GNSSMeasurementEngine.DialUpStationManager;

                        DialUpStation dialUpStation = null;
                        RealtimeDataServer rtds = null;

                        IRealtimeDevice rtDevice = rtProfile.Device;

                        // Internet profiles carry a data server, plus an access point for dial-up
                        // internet; dial-up profiles carry a reference station. These objects are
                        // registered with the engine's managers and saved.
                        if (rtProfile.Type == RealtimeProfileType.Internet)
                        {
                            InternetConnection inetConnection = (InternetConnection)rtDevice.SourceConnection;
                            rtds = inetConnection.Server;

                            if (inetConnection is InternetConnectionDialUp)
                            {
                                dialUpStation = ((InternetConnectionDialUp)inetConnection).AccessPoint;
                            }
                        }
                        else if (rtProfile.Type == RealtimeProfileType.DialUp)
                        {
                            dialUpStation = ((DialUpConnection)(rtDevice.SourceConnection)).ReferenceStation;
                        }

                        // When overwriting, entries with the same IDs are removed first, so
                        // AddServer and AddStation don't leave duplicates.
                        if (bDoOverwrite) // Remove duplicates.
                        {
                            if (rtds != null && svrMgr.QueryServer(rtds.ID) != null)
                                svrMgr.RemoveServer(rtds.ID);

                            if (dialUpStation != null && stationMgr.QueryStation(dialUpStation.ID) != null)
                                stationMgr.RemoveStation(dialUpStation.ID);
                        }

                        if (rtds != null)
                        {
                            svrMgr.AddServer(rtds);
                            svrMgr.Save();
                        }

                        if (dialUpStation != null)
                        {
                            stationMgr.AddStation(dialUpStation);
                            stationMgr.Save();
                        }
                    }
                }
                catch (Exception exc)
                {
                    AppUtilities.LogError(log, exc);
                }
            }
        }

        /// <summary>
        /// Save a profile.
        /// </summary>
        private void tpxSaveProfile_Click(object sender, EventArgs e)
        {
            // Exports the selected profile. Its FileName is switched to the chosen path for one
            // Save and then restored, so the profile keeps its own storage file.
            try
            {
                if (m_bEditProfileEnabled == false)
                    return;

                ListView.SelectedIndexCollection items = lsvProfiles.SelectedIndices;

                if (items.Count <= 0)
                    return;

                string strFile = "";
                DialogResult dlgResult = DialogResult.Cancel;
                SaveFileDialog dlg = new SaveFileDialog();
                dlgResult = dlg.ShowDialog();
                strFile = dlg.FileName;

                if (dlgResult == DialogResult.OK)
                {
                    if (string.IsNullOrEmpty(strFile))
                        return;

                    // Adds ".xml" unless already present, so "base" becomes "base.xml". The check
                    // is case-sensitive, so "base.XML" becomes "base.XML.xml".
                    if (!strFile.EndsWith(c_strExtXmlFile))
                        strFile += c_strExtXmlFile;

                    ListViewItem lvi = lsvProfiles.Items[items[0]];
                    IRealtimeProfile rtProfile = lvi.Tag as IRealtimeProfile;
                    string strFileName = rtProfile.FileName;

                    rtProfile.FileName = strFile;
                    rtProfile.Save();
                    rtProfile.FileName = strFileName; // Restore to its original xml config file name!
                }
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        /// <summary>
        /// Delete a profile.
        /// </summary>
        private void tpxDeleteProfile_Click(object sender, EventArgs e)
        {
            // Deletes the selected profile after confirmation, unless it is Locked. The list item
            // and its recorded state are removed at once; the manager removal, and an RTK
            // disconnect if the profile was current, run on a new thread through RemoveProfile.
            try
            {
                if (m_bEditProfileEnabled == false)
                    return;

                ListView.SelectedIndexCollection items = lsvProfiles.SelectedIndices;

                if (items.Count <= 0)
                    return;

                int nSelectedIdx = items[0];

                ListViewItem lvi = lsvProfiles.Items[nSelectedIdx];
                IRealtimeProfile rtProfile = lvi.Tag as IRealtimeProfile;

                if (rtProfile.Locked)
                {
                    return;
                }

                if (MessageBox.Show(Resource.DeleteProfileConfirm, Resource.CapGNSSSettings, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                {
                    lsvProfiles.Items.Remove(lvi);
                    m_lstProfileActiveState.RemoveAt(nSelectedIdx);

                    m_guidProfileIDToRemove = rtProfile.ID;

                    // RemoveProfile reads m_guidProfileIDToRemove, which is set just before the
                    // thread starts.
                    Thread thRemoveProfile = new Thread(new ThreadStart(RemoveProfile));
                    thRemoveProfile.Start();
                }
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        /// <summary>
        /// Edit profile properties.
        /// </summary>
        private void tpxProperties_Click(object sender, EventArgs e)
        {
            // Opens the type-specific properties page for the selected profile. SBAS profiles and
            // types with no page are skipped.
            try
            {
                if (m_bEditProfileEnabled == false)
                    return;

                if (lsvProfiles.Items.Count <= 0)
                    return;

                if (lsvProfiles.SelectedIndices.Count <= 0)
                    return;

                ListViewItem lvi = lsvProfiles.Items[lsvProfiles.SelectedIndices[0]];
                IRealtimeProfile rtProfile = lvi.Tag as IRealtimeProfile;

                if (rtProfile.Type == RealtimeProfileType.SBAS)
                    return;

                bool bActiveRTKProfile = false; // currently selected RTK profile is the currently active profile (used for RTK) ?

                // If the profile is the current one, its RTK source is connected, and no profile
                // change has been seen, the user must confirm. The source is then disconnected
                // before editing.
                if (m_rtProfileManager.CurrentProfile != null)
                {
                    // OK, we are about to edit the properties of the active profile, this will disconnect the RTK
                    // connection, check if this is want the user really wishes to do, before doing it.
                    if (rtProfile.ID.CompareTo(m_rtProfileManager.CurrentProfile.ID) == 0 && GNSSMeasurementEngine.IsRTKSourceConnected() && !m_bIsRTKDisconnected)
                    {
                        if (DialogResult.OK != MessageBox.Show(Resource.EditPropertiesActiveProfile, Resource.CapGNSSSettings, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                            return;

                        bActiveRTKProfile = true;
                    }
                }

                if (bActiveRTKProfile)
                {
                    GNSSMeasurementEngine.DisconnectRTKSource();
                }

                IWizardPage page = null;

                switch (rtProfile.Type)
                {
                    case RealtimeProfileType.Internet:
                        page = new InternetPropertiesWizardPage();
                        break;

                    case RealtimeProfileType.DialUp:
                        page = new DialupPropertiesWizardPage();
                        break;

                    case RealtimeProfileType.Radio:
                        page = new RadioPropertiesWizardPage();
                        break;
                }

                if (page == null)
                    return;

                object[] args = new object[1];
                args[0] = rtProfile;

                page.SetObjects(args);

                EditPropertiesWizardDialog dlg = new EditPropertiesWizardDialog(page);

                dlg.Text = Resource.ProfileProperties;

                DialogResult dlgRslt = dlg.Run();
                Cursor oPrevCursor = Cursor.Current;

                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // OK saves the profile and both shared managers. Cancel reloads all three from
                    // storage, discarding any edits the page made to the live objects.
                    if (dlgRslt == DialogResult.OK)
                    {
                        rtProfile.Save();

                        GNSSMeasurementEngine.DialUpStationManager.Save();
                        GNSSMeasurementEngine.RealtimeDataServerManager.Save();
                    }
                    else
                    {
                        rtProfile.Load();
                        GNSSMeasurementEngine.DialUpStationManager.Load();
                        GNSSMeasurementEngine.RealtimeDataServerManager.Load();
                    }
                }
                catch (Exception exc)
                {
                    AppUtilities.LogError(log, exc);
                }
                finally
                {
                    Cursor.Current = oPrevCursor;
                }

                if (bActiveRTKProfile)
                {
                    m_rtProfileSelected = rtProfile;
                }
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        /// <summary>
        /// Edits the serial settings of the selected NMEA output port on a clone, so cancelling
        /// leaves the port untouched; port selection is disabled. The list index can be used as the
        /// manager index because the list was filled in manager order.
        /// </summary>
        private void tpxPortSettings_Click(object sender, EventArgs e)
        {
            try
            {
                if (lsvOutputPorts.Items.Count <= 0)
                    return;

                if (lsvOutputPorts.SelectedIndices.Count <= 0)
                    return;

                INMEALoggingPort port = m_nmeaPortManager[lsvOutputPorts.SelectedIndices[0]];

                ComPortSettingsWizardPage page = new ComPortSettingsWizardPage();

                page.Title = Resource.TitleNmeaPortSettings;
                page.EnablePortSelection = false;
                ListItem[] items = new ListItem[] { new ListItem(port.DisplayName, port.DisplayName) };

                page.AddPorts(items);

                ISerialPort serialPort = (ISerialPort)((ComPortConnection)port.Settings).Clone();

                page.PortSettings = serialPort;

                EditPropertiesWizardDialog dlg = new EditPropertiesWizardDialog(page);

                dlg.Text = Resource.ComPortSettings;

                if (dlg.Run() == DialogResult.OK)
                {
                    port.Settings = serialPort;
                }
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }
        /// <summary>
        /// Applies the settings and closes the Dialog.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Applies the tabs in order: driver and antenna, raw data logging, profile saving on a
            // worker thread, quality limits and warning sounds, auto-connect, sky view or key
            // 15000, then the mode-specific section, ending with m_gnssSettings.Save. A validation
            // return in the SmartRover coordinate section happens after earlier values are already
            // in m_gnssSettings, but skips Save. bClose decides in finally whether the form
            // closes; after a logged exception it still closes.
            bool bClose = true;
            Cursor oPrevCursor = Cursor.Current;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (lsvGnssAntennas.SelectedIndices.Count > 0)
                {
                    ISurveyDeviceDriver driver = (ISurveyDeviceDriver)lsvGnssAntennas.Items[lsvGnssAntennas.SelectedIndices[0]].Tag;

                    if (driver.IsDriverInstalled() == false)
                    {
                        bClose = false;
                        MessageBox.Show(Resource.MsgDriverNotSupported, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    // For a changed driver, only the ID is recorded when the driver has no device
                    // object; otherwise that device becomes the engine's current device.
                    if (driver.ID != m_gnssSettings.Devices.GNSSSettings.LastUsedDriverID)
                    {
                        if (driver.Device == null)
                        {
                            m_gnssSettings.Devices.GNSSSettings.LastUsedDriverID = driver.ID;
                        }
                        else 
                        {
                            GNSSMeasurementEngine.Device = driver.Device as IGNSSDevice;
                        }
                    }

                    IGNSSAntenna antenna = cmbExternalAntenna.SelectedItem as IGNSSAntenna;

                    // With no antenna selected, code 0 is stored.
                    m_gnssSettings.Devices.GNSSSettings.LastUsedAntenna = antenna == null ? 0 : antenna.Code;
                }

				IGNSSDevice device = GNSSMeasurementEngine.Device;

                IGNSSDeviceConfiguration ignssCfg = device as IGNSSDeviceConfiguration;

                // Rover mode refuses to enable raw logging when it isn't permitted: it warns and
                // stores false. A stored false also stops any logging the data logger is running.
                if (device is IGNSSDataLoggingSystem)
                {
                    bool chbValue = chbRawDataLog.Checked;
                    if (m_eAppMode == ProductType.Rover && chbValue && !m_gnssSettings.General.PermitRawDataLogging)
                    {
                        MessageBox.Show(Resource.MsgCannotEnableRawDataLogging, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        chbValue = false;
                    }

                    m_gnssSettings.General.LogRawData = chbValue;

                    // If we don't want to log raw data, but raw data logging was started by GNSS, stop it.
                    if (!chbValue && GNSSMeasurementEngine.DataLogger.IsLogging())
                    {
                        GNSSMeasurementEngine.DataLogger.StopLogging();
                    }
                }
                
                // Profiles are saved on a background thread while this method carries on; the
                // thread is not waited for.
                Thread thSaveProfiles = new Thread(new ThreadStart(SaveProfiles));

                thSaveProfiles.Start();

                double dPDOPLimit = double.NaN;
                double dHDOPLimit = double.NaN;
                double dPosAccuracy = double.NaN;
                double dHeightAccuracy = double.NaN;

                // Each limit is parsed with the current culture. Empty or invalid text leaves NaN,
                // meaning no limit; for example, "2,5" in a culture that uses a comma gives 2.5.
                try
                {
                    dPDOPLimit = double.Parse(tbxPDOPLimit.Text);
                }
                catch
                {
                }

                try
                {
                    dHDOPLimit = double.Parse(tbxHDOPLimit.Text);
                }
                catch
                {
                }

                try
                {
                    dPosAccuracy = double.Parse(tbxPosAccuracy.Text);
                }
                catch
                {
                }

                try
                {
                    dHeightAccuracy = double.Parse(tbxHeightAccuracy.Text);
                }
                catch
                {
                }

                m_gnssSettings.General.QualityGates.GNSS.PDOP = dPDOPLimit;
                m_gnssSettings.General.QualityGates.GNSS.HDOP = dHDOPLimit;
                m_gnssSettings.General.QualityGates.GNSS.PosAccuracy = dPosAccuracy;
                m_gnssSettings.General.QualityGates.GNSS.HeightAccuracy = dHeightAccuracy;
                // cmbSolutionLimit always has a selection, set by SetUIProperties.
                m_gnssSettings.General.QualityGates.GNSS.SolutionType = ((GNSSSolutionTypeItem)cmbSolutionLimit.SelectedItem).SolutionType ;

                Dictionary<GNSSSettings.GeneralSettings.Warnings.Types, GNSSSettings.SoundDefinition> soundDefinitions =
                    m_gnssSettings.General.SoundDefinitions.GNSSSoundDefinitions;
                // Each warning's definition is replaced whole, or added when missing, built from
                // its path field and checkbox.
                GNSSSettings.SoundDefinition settingSound;

                settingSound = new GNSSSettings.SoundDefinition(m_strNoPosSoundFile, cbxNoPos.Checked);
                if (!soundDefinitions.ContainsKey(GNSSSettings.GeneralSettings.Warnings.Types.NoPosition))
                    soundDefinitions.Add(GNSSSettings.GeneralSettings.Warnings.Types.NoPosition, settingSound);
                else
                    soundDefinitions[GNSSSettings.GeneralSettings.Warnings.Types.NoPosition] = settingSound;

                settingSound = new GNSSSettings.SoundDefinition(m_strSolChangedSoundFile, cbxSolChanged.Checked);
                if (!soundDefinitions.ContainsKey(GNSSSettings.GeneralSettings.Warnings.Types.SolutionChanged))
                    soundDefinitions.Add(GNSSSettings.GeneralSettings.Warnings.Types.SolutionChanged, settingSound);
                else
                    soundDefinitions[GNSSSettings.GeneralSettings.Warnings.Types.SolutionChanged] = settingSound;

                settingSound = new GNSSSettings.SoundDefinition(m_strDGPSSolLostSoundFile, cbxDGPSSolLost.Checked);
                if (!soundDefinitions.ContainsKey(GNSSSettings.GeneralSettings.Warnings.Types.DGPSSolutionLost))
                    soundDefinitions.Add(GNSSSettings.GeneralSettings.Warnings.Types.DGPSSolutionLost, settingSound);
                else
                    soundDefinitions[GNSSSettings.GeneralSettings.Warnings.Types.DGPSSolutionLost] = settingSound;

                // Raised before auto-connect, obstruction, elevation angle, NMEA and coordinate
                // values are written below, so at this moment only quality gates and sounds are
                // updated.
                m_gnssSettings.General.Fire_OnSettingsChanged();

                m_gnssSettings.Realtime.AutoConnect = checkBoxAutoConnect.Checked;
                
                // The GS0506 driver uses the sky view obstruction; every other driver stores the
                // elevation angle under key 15000.
                if (m_gnssSettings.Devices.GNSSSettings.LastUsedDriverID == AlrinorSurveyDeviceDriverIDs.GNSS.GS0506)
                {
                    SkyViewObstruction eSkyViewObs = skyViewCtrl.Obstruction;

                    // check if we have to reset the sensor
                    // if we are in a real-time job
                    if (device != null && device.IsConnected())
                    {
                        IRealtimeProfile rtProfile = m_rtProfileManager.CurrentProfile;

                        // For a connected device on an SBAS profile, with full obstruction and the
                        // listed antenna configuration, the RTK source is disconnected and the
                        // realtime device cleared; the code then waits 2 s for the sensor to
                        // reset.
                        if (rtProfile != null && rtProfile.Type == RealtimeProfileType.SBAS &&
                            eSkyViewObs == SkyViewObstruction.All &&
                            ((IAlrinorAntennaConfiguration)ignssCfg).AlrinorAntennaConfiguration == AlrinorAntennaConfigType.HiPer_II)
                        {
                            GNSSMeasurementEngine.DisconnectRTKSource();
                            ignssCfg.RealtimeDevice = null;

                            // wait for sensor reset
                            Thread.Sleep(2000);
                        }
                    }

                    // update synchronous/asynchronous radio usage, only if changed
                    if (m_eSkyViewObs != eSkyViewObs)
                    {
                        // Only a changed obstruction is sent, and a failure resets the device. The
                        // value the device then reports is stored, which may differ from the one
                        // requested.
                        try
                        {
                            ignssCfg.SkyViewConfiguration = eSkyViewObs;
                            // wait for sensor reset
                            Thread.Sleep(2000);
                        }
                        catch
                        {
                            GNSSMeasurementEngine.Device.Reset();
                        }

                        // get obstruction value assigned by the sensor
                        m_gnssSettings.General.Obstruction = ignssCfg.SkyViewConfiguration;
                    }
                }
                else
                {
                    try
                    {
                        ISurveyEngineSettings surveySettings = (ISurveyEngineSettings)m_gnssSettings;

                        surveySettings.Set(15000, m_elevationAngleCtrl.AngleValue);
                    }
                    catch
                    {
                    }
                }

                
                // Rover mode stores the geoid file only when coordinate changes are permitted, and
                // stores an empty string when the checkbox is cleared.
                if (m_eAppMode == ProductType.Rover)
                {
                    if (m_gnssSettings.CoordinateSystem.PermitChanging)
                    {
                        m_gnssSettings.CoordinateSystem.GeoidModel = cbxGeoidFile.Checked ? m_strGeoidFile : "";
                    }
                }
                else if (m_eAppMode == ProductType.SmartRover)
                {
                    // These casts need a selected item in every interval combo, which
                    // SetUIProperties guarantees by falling back to None.
                    double dGGA = ((NMEAMessageIntervalItem)cmbGGA.SelectedItem).Value;
                    double dGLL = ((NMEAMessageIntervalItem)cmbGLL.SelectedItem).Value;
                    double dGSA = ((NMEAMessageIntervalItem)cmbGSA.SelectedItem).Value;
                    double dGSV = ((NMEAMessageIntervalItem)cmbGSV.SelectedItem).Value;
                    double dRMC = ((NMEAMessageIntervalItem)cmbRMC.SelectedItem).Value;
                    double dGGQ = ((NMEAMessageIntervalItem)cmbGGQ.SelectedItem).Value;
                    double dGST = ((NMEAMessageIntervalItem)cmbGST.SelectedItem).Value;
                    double dVTG = ((NMEAMessageIntervalItem)cmbVTG.SelectedItem).Value;
                    double dLLQ = ((NMEAMessageIntervalItem)cmbLLQ.SelectedItem).Value;
                    bool bReset = false;

                    // A message counts as changed when at least one side is a number and the two
                    // differ; NaN on both sides counts as unchanged. Old NaN and new 1 is a
                    // change, old 1 and new 1 is not, and old 1 and new NaN is a change.
                    if ((!double.IsNaN(dGGA) || !double.IsNaN(m_gnssSettings.NMEA.GGAInterval)) && dGGA != m_gnssSettings.NMEA.GGAInterval ||
                        (!double.IsNaN(dGLL) || !double.IsNaN(m_gnssSettings.NMEA.GLLInterval)) && dGLL != m_gnssSettings.NMEA.GLLInterval ||
                        (!double.IsNaN(dGSA) || !double.IsNaN(m_gnssSettings.NMEA.GSAInterval)) && dGSA != m_gnssSettings.NMEA.GSAInterval ||
                        (!double.IsNaN(dGSV) || !double.IsNaN(m_gnssSettings.NMEA.GSVInterval)) && dGSV != m_gnssSettings.NMEA.GSVInterval ||
                        (!double.IsNaN(dRMC) || !double.IsNaN(m_gnssSettings.NMEA.RMCInterval)) && dRMC != m_gnssSettings.NMEA.RMCInterval ||
                        (!double.IsNaN(dGGQ) || !double.IsNaN(m_gnssSettings.NMEA.GGQInterval)) && dGGQ != m_gnssSettings.NMEA.GGQInterval ||
                        (!double.IsNaN(dGST) || !double.IsNaN(m_gnssSettings.NMEA.GSTInterval)) && dGST != m_gnssSettings.NMEA.GSTInterval ||
                        (!double.IsNaN(dVTG) || !double.IsNaN(m_gnssSettings.NMEA.VTGInterval)) && dVTG != m_gnssSettings.NMEA.VTGInterval ||
                        (!double.IsNaN(dLLQ) || !double.IsNaN(m_gnssSettings.NMEA.LLQInterval)) && dLLQ != m_gnssSettings.NMEA.LLQInterval)

                    {
                        bReset = true;
                    }

                    m_gnssSettings.NMEA.GGAInterval = dGGA;
                    m_gnssSettings.NMEA.GLLInterval = dGLL;
                    m_gnssSettings.NMEA.GSAInterval = dGSA;
                    m_gnssSettings.NMEA.GSVInterval = dGSV;
                    m_gnssSettings.NMEA.RMCInterval = dRMC;
                    m_gnssSettings.NMEA.GGQInterval = dGGQ;
                    m_gnssSettings.NMEA.GSTInterval = dGST;
                    m_gnssSettings.NMEA.VTGInterval = dVTG;
                    m_gnssSettings.NMEA.LLQInterval = dLLQ;

                    // On any change, device logging is stopped, all nine rates are sent again, and
                    // logging restarts only if the device is connected.
                    if (bReset)
                    {
                        INMEAMessagingSystem msgSystem = device as INMEAMessagingSystem;

                        if (msgSystem != null)
                        {
                            if (msgSystem.IsLogging())
                            {
                                msgSystem.StopLogging();
                            }

                            msgSystem.SetLoggingRate(NMEAMessageType.GGA_GPSFixData, m_gnssSettings.NMEA.GGAInterval);
                            msgSystem.SetLoggingRate(NMEAMessageType.GLL_LatLon, m_gnssSettings.NMEA.GLLInterval);
                            msgSystem.SetLoggingRate(NMEAMessageType.GSA_SatsUsed, m_gnssSettings.NMEA.GSAInterval);
                            msgSystem.SetLoggingRate(NMEAMessageType.GSV_SatsView, m_gnssSettings.NMEA.GSVInterval);
                            msgSystem.SetLoggingRate(NMEAMessageType.RMC_Recommend, m_gnssSettings.NMEA.RMCInterval);
                            msgSystem.SetLoggingRate(NMEAMessageType.GGQ_DGPS_Quality, m_gnssSettings.NMEA.GGQInterval);
                            msgSystem.SetLoggingRate(NMEAMessageType.GST_RangeErrors, m_gnssSettings.NMEA.GSTInterval);
                            msgSystem.SetLoggingRate(NMEAMessageType.VTG_Heading, m_gnssSettings.NMEA.VTGInterval);
                            msgSystem.SetLoggingRate(NMEAMessageType.LLQ_LLDOP, m_gnssSettings.NMEA.LLQInterval);

                            // Start logging here ...
                            if (device.IsConnected())
                            {
                                msgSystem.StartLogging();
                            }
                        }
                    }
                    
                    // NMEA tab page.
                    for (int i = 0; i < lsvOutputPorts.Items.Count; i++)
                    {
                        // Writes each checkbox into the port at the same index; the manager is
                        // then saved.
                        m_nmeaPortManager[i].Active = lsvOutputPorts.Items[i].Checked;
                    }

                    m_nmeaPortManager.Save();

                    // Coordinate system tab page.
                    bool bGeoidChanged = false;

                    // Skipped entirely when no spatial reference has been chosen.
                    if (m_spatialRef != null)
                    {
                        // Height kind One is the default. It becomes Two only when neither geoid
                        // nor CSCS is checked and a real transformation (index above 0) is
                        // selected.
                        alrinorHeightKind heightKind = alrinorHeightKind.alrinorHeightKindHeightOne;
                        if (chbGeoid.Checked && m_eGeoidModelType != GeoidSelectionDialog.GeoidModelType.UseSensorGeoidModel)
                        {
                            // A non-sensor geoid needs text in the geoid box; without it the user
                            // is warned and the dialog stays open.
                            if (string.IsNullOrEmpty(tbxGeoid.Text))
                            {
                                bClose = false;
                                MessageBox.Show(Resource.MsgProvideGeoid, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                return;
                            }
                            else
                            {
                                // populate vertical datum and geoid model, if permitted
                                IGeoidModel geoidModel = new AlrinorGeoidModelClass();

                                // The dataset is set only for a custom model. For average
                                // separation the model keeps no dataset, and the separation is
                                // stored further below.
                                if (m_eGeoidModelType == GeoidSelectionDialog.GeoidModelType.UseCustomGeoidModel)
                                {
                                    geoidModel.Dataset = m_strGeoidFile;
                                }

                                IDatum datum = m_spatialRef.Datum;

                                if (datum.Geoid == null)
                                {
                                    bGeoidChanged = true;
                                    ((IVerticalDatum)datum).Geoid = new GeoidClass();
                                }
                                else
                                {
                                    // bGeoidChanged marks when the spatial reference must be saved
                                    // again: either a new geoid object was created or the model
                                    // dataset differs.
                                    bGeoidChanged = (datum.Geoid.GeoidModel == null || datum.Geoid.GeoidModel.Dataset != geoidModel.Dataset);
                                }

                                datum.Geoid.GeoidModel = geoidModel;

                                // Average geoid separation
                                if (m_eGeoidModelType == GeoidSelectionDialog.GeoidModelType.UseAverageGeoidSeparation)
                                {
                                    datum.Geoid.AverageGeoidSeparation = m_dGeoidSep;
                                }
                            }
                        }
                        else
                        {
                            // Without a non-sensor geoid the datum's geoid is removed; this counts
                            // as a change if a geoid existed.
                            bGeoidChanged = (m_spatialRef.Datum.Geoid != null);
                            ((IVerticalDatum)m_spatialRef.Datum).Geoid = null;

                            if (!chbGeoid.Checked && !chbCscs.Checked && cmbTransformations.SelectedIndex > 0)
                                heightKind = alrinorHeightKind.alrinorHeightKindHeightTwo;
                        }

                        // populate datum transformation, if permitted
                        ISpatialReferenceFactory sr = new SpatialReferenceFactoryClass();

                        m_datumTrf = null;
                        // The transformation always comes from the selected combo entry, replacing
                        // the earlier working value.
                        if (cmbTransformations.SelectedItem != null)
                        {
                            m_datumTrf = ((ListItem)cmbTransformations.SelectedItem).Value as IDatumTransformation;
                        }

                        if (m_datumTrf != null)
                        {
                            if (m_datumTrf.HeightKind != heightKind)
                            {
                                m_datumTrf.HeightKind = heightKind;
                            }

                            // Custom coordinate systems.
                            m_strCSCSFile = "";

                            IGridBasedTransformationModel model = null;

                            // With CSCS checked, a model must be selected. Its path is then looked
                            // up among the registered CSCS models and becomes the transformation's
                            // model.
                            if (chbCscs.Checked)
                            {
                                if (cmbCSCS.SelectedItem == null)
                                {
                                    bClose = false;
                                    MessageBox.Show(Resource.MsgCSCSFileNotValid, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                    return;
                                }

                                m_strCSCSFile = ((ListItem)cmbCSCS.SelectedItem).Value.ToString();

                                if (!string.IsNullOrEmpty(m_strCSCSFile))
                                {
                                    IGridBasedTransformationModels csModels = sr.GetDatumTransformationModels(alrinorGridBasedTransformationModelType.alrinorCSCSModel);

                                    model = csModels.GetModelByName(m_strCSCSFile);
                                }
                            }

                            ((IGridBasedTransformation)m_datumTrf).Model = model;

                            // The None entry (index 0) is accepted only when the datum code is
                            // 6326 or a CSCS file is set; otherwise the user is warned and the
                            // dialog stays open. A real transformation is saved to the datum's set
                            // and made its default.
                            if (cmbTransformations.SelectedIndex == 0)
                            {
                                // Is a CSCS model required to transform from ellipsoidal to map heights?
                                if ((m_spatialRef.Datum.Code != 6326) && (String.IsNullOrEmpty(m_strCSCSFile)))
                                {
                                    bClose = false;
                                    MessageBox.Show(Resource.MsgSelectValidTransformation, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                    return;
                                }
                            }
                            else
                            {
                                IDatumTransformationSet trfSet = sr.GetDatumTransformationSet(m_spatialRef.Datum);

                                trfSet.SaveDatumTransformation(m_datumTrf);
                                trfSet.SetDefaultDatumTransformation(m_datumTrf);
                            }

                            m_gnssSettings.CoordinateSystem.DatumTransformation = m_datumTrf;
                            // True means a listed transformation rather than None was chosen; the
                            // next SetUIProperties passes it to PopulateDatumTransformationList.
                            m_gnssSettings.CoordinateSystem.UseDefaultTransformation = cmbTransformations.SelectedIndex > 0;
                        }

                        m_gnssSettings.CoordinateSystem.SpatialReference = m_spatialRef;
                        m_gnssSettings.CoordinateSystem.SpatialReferencePath = m_strSpatialRefPath;
                        // The sensor geoid is used only when the geoid box is checked and its mode
                        // is the sensor one.
                        m_gnssSettings.CoordinateSystem.UseSensorGeoidModel = chbGeoid.Checked && (m_eGeoidModelType == GeoidSelectionDialog.GeoidModelType.UseSensorGeoidModel);

                        // A changed geoid is written back to the spatial reference set, and
                        // failures are ignored.
                        if (bGeoidChanged)
                        {
                            try
                            {
                                // Save user spatial reference with geoid model.
                                ISpatialReferenceSet sh = sr.GetSpatialReferenceSet(m_strSpatialRefPath);

                                sh.SaveSpatialReference(m_spatialRef);
                            }
                            catch
                            {
                            }
                        }

                        // A device that supports coordinate systems receives the new reference,
                        // transformation and geoid flag directly.
                        ICoordinateSystemSupport csSupport = device as ICoordinateSystemSupport;

                        if (csSupport != null)
                        {
                            csSupport.SpatialReference = m_spatialRef;
                            csSupport.DatumTransformation = m_datumTrf;
                            csSupport.UseSensorGeoidModel = m_gnssSettings.CoordinateSystem.UseSensorGeoidModel;
                        }
                    }
                }

                // Persists the settings; validation returns above skip this call.
                m_gnssSettings.Save();
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
            finally
            {
                Cursor.Current = oPrevCursor;

                if (bClose)
                    Close();
            }
        }

        /// <summary>
        /// Closes the Dialog.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Restores each profile's Active flag from the recorded states and makes the active
            // one current again. This is skipped when the profile count no longer matches the
            // recorded list. Actions that already took effect, such as created, loaded or deleted
            // profiles, registered models or changed port settings, are not undone. The form
            // closes in every case.
            try
            {
                if (m_rtProfileManager.Count == m_lstProfileActiveState.Count)
                {
                    for (int i = 0; i < m_rtProfileManager.Count; ++i)
                    {
                        bool bActive = m_lstProfileActiveState[i];

                        m_rtProfileManager[i].Active = bActive;

                        if (bActive)
                        {
                            // If no profile is current, this profile becomes the current one.
                            if (m_rtProfileManager.CurrentProfile == null || m_rtProfileManager.CurrentProfile.ID.CompareTo(m_rtProfileManager[i].ID) != 0)
                            {
                                m_rtProfileManager.CurrentProfile = m_rtProfileManager[i];
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Fires when a list view item is checked or unchecked.
        /// A profile can only be made active or not active.
        /// </summary>
        private void lsvProfiles_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Keeps at most one profile checked. Checking makes its profile current and unchecks,
            // whitens and deactivates all the others, with the handler detached so those changes
            // don't re-enter it. Unchecking clears the current profile. Each other list item is
            // paired with the manager profile at the same index.
            try
            {
                int nIdx = e.Index;
                ListViewItem lvi = lsvProfiles.Items[nIdx];
                IRealtimeProfile rtProfile = lvi.Tag as IRealtimeProfile;
                bool bActive = e.NewValue == CheckState.Checked ? true : false;
                // Update immediately.
                ListViewItem lviPro = lsvProfiles.Items[nIdx];

                lviPro.BackColor = bActive ? Color.Gainsboro : Color.White;

                if (bActive)
                {
                    m_rtProfileManager.CurrentProfile = rtProfile;

                    // Don't allow to check boxes to be changed now
                    lsvProfiles.ItemCheck -= m_evhOnListViewItemCheck;

                    for (int i = 0; i < lsvProfiles.Items.Count; i++)
                    {
                        if (i != nIdx)
                        {
                            ListViewItem lviList = lsvProfiles.Items[i];

                            lviList.Checked = false;
                            lviList.BackColor = Color.White;
                            m_rtProfileManager[i].Active = false;
                        }
                    }

                    // Now allow check boxes to be changed
                    lsvProfiles.ItemCheck += m_evhOnListViewItemCheck;
                }
                else
                {
                    m_rtProfileManager.CurrentProfile = null;
                }
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        /// <summary>
        /// Fires when an item is selected. Selected item determines
        /// whether the profile can be changed or deleted.
        /// </summary>
        private void lsvProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Editing is allowed for any selected profile except one whose list text is "SBAS". No
            // selection disables editing, and an exception enables it. The three toolbar buttons
            // follow the result.
            try
            {
                ListView.SelectedIndexCollection items = lsvProfiles.SelectedIndices;

                if (items.Count > 0)
                {
                    ListViewItem lvi = lsvProfiles.Items[items[0]];

                    m_bEditProfileEnabled = lvi.Text == "SBAS" ? false : true;
                }
                else
                {
                    m_bEditProfileEnabled = false;
                }
            }
            catch (Exception exc)
            {
                m_bEditProfileEnabled = true;
                AppUtilities.LogError(log, exc);
            }

            tpxSaveProfile.Enabled = m_bEditProfileEnabled;
            tpxDeleteProfile.Enabled = m_bEditProfileEnabled;
            tpxProperties.Enabled = m_bEditProfileEnabled;
        }

        /// <summary>
        /// Appends a new NMEA message to the data view.
        /// </summary>
        /// <param name="Message">The received NMEA message.</param>
        private void m_nmeaMsgSystem_OnNewNMEAMessage(INMEAMessage Message)
        {
            // Appends each non-empty sentence with CRLF and keeps a rolling window. The count
            // rises to 9 (c_nMaxLines + 1); after that, each new message first removes text up to
            // and including the first CRLF. Messages 1–9 only append, and message 10 drops message
            // 1. Invoke then waits until the UI thread has copied the buffer.
            if (Message != null && !string.IsNullOrEmpty(Message.Message))
            {

                // Limit visible messages to the max.
                if (m_nLineCount > c_nMaxLines) // + One message/line
                {
                    m_strbNmeaMsg = m_strbNmeaMsg.Remove(0, m_strbNmeaMsg.ToString().IndexOf(c_strNewLine) + c_strNewLine.Length);
                }
                else
                {
                    ++m_nLineCount;
                }

                m_strbNmeaMsg.Append(Message.Message + c_strNewLine);
                Invoke(m_evhUpdateDataView);
            }
        }

        private void tbcSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tab pages come and go, so the page index is looked up with IndexOf each time.
            // Opening the antenna tab focuses the list. Opening the NMEA tab lifts the COM1 lock
            // when no RTK source is connected, then greys or restores the COM1 item.
            try
            {
                if (tbcSettings.TabPages.IndexOf(tbpAntenna) == tbcSettings.SelectedIndex)
                {
                    lsvGnssAntennas.Select();
                }
                else if (tbcSettings.TabPages.IndexOf(tbpNmea) == tbcSettings.SelectedIndex)
                {
                    if (!GNSSMeasurementEngine.IsRTKSourceConnected())
                    {
                        m_bDisableCom1 = false;
                    }

                    if (m_nCom1ItemIndex >= 0 && lsvOutputPorts.Items.Count > m_nCom1ItemIndex)
                    {
                        lsvOutputPorts.Items[m_nCom1ItemIndex].ForeColor = m_bDisableCom1 ? Color.Gray : Color.Black;
                    }
                }
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        private void lsvOutputPorts_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            try
            {
                // While COM1 is locked, any attempt to check the COM1 item is reverted by forcing
                // the new value to unchecked.
                if (m_bDisableCom1)
                {
                    if (e.Index == m_nCom1ItemIndex)
                    {
                        e.NewValue = CheckState.Unchecked;
                    }
                }
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        private void GNSSSettingsDialog_Closing(object sender, CancelEventArgs e)
        {
            // Runs for both OK and Cancel, since both end in Close.
            try
            {
                // Set only in SmartRover mode. Detached from the device that was subscribed to in
                // the constructor.
                if (m_evhOnNmeaMsg != null)
                {
                    INMEAMessagingSystemEvents mgeSystem = m_nmeaMsgSystem;

                    if (mgeSystem != null)
                    {
                        mgeSystem.OnNewNMEAMessage -= m_evhOnNmeaMsg;
                    }
                }
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        private void lsvOutputPorts_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The settings button is enabled for a selected port unless that port is the
                // locked COM1.
                bool bEnabled = true;

                if (lsvOutputPorts.SelectedIndices.Count <= 0 ||
                    (lsvOutputPorts.SelectedIndices[0] == m_nCom1ItemIndex && m_bDisableCom1))
                {
                    bEnabled = false;
                }

                tpxPortSettings.Enabled = bEnabled;
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        private void lsvProfiles_Resize(object sender, EventArgs e)
        {
            try
            {
                // Keeps the single column 4 pixels narrower than the list; SetUIProperties used a
                // 3-pixel gap for the initial width.
                chdProfiles.Width = lsvProfiles.Width - 4;
            }
            catch (Exception)
            {
            }
        }

        private void lsvGnssAntennas_Resize(object sender, EventArgs e)
        {
            try
            {
                chdGnssDevices.Width = lsvGnssAntennas.Width - 4;
            }
            catch (Exception)
            {
            }
        }

        private void lsvOutputPorts_Resize(object sender, EventArgs e)
        {
            try
            {
                chdOutputPorts.Width = lsvOutputPorts.Width - 4;
            }
            catch (Exception)
            {
            }
        }

        private void cmbGeoidModels_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Stores the dataset path of the chosen model. With no selection, the cast or the
                // Value access throws and the field keeps its old value.
                m_strGeoidFile = ((ListItem)cmbGeoidModels.SelectedItem).Value.ToString();
            }
            catch (Exception)
            {
            }
        }

        private void tpxBrowseGeoidFile_Click(object sender, EventArgs e)
        {
            try
            {
                // Registers a new geoid model file. If a model with that name exists, the user can
                // replace it or pick again, and on No the dialog reopens in the same folder. A
                // file failing IsValid is rejected with a message. A valid file becomes
                // m_strGeoidFile, is added to the registered models and the combo, and is
                // selected. Cancel ends the loop with no change.
                bool bExecute = true;
                string strGeoidFile = "";
                string strInitDir = "";
                DialogResult dlgResult = DialogResult.Cancel;
                ISpatialReferenceFactory sr = new SpatialReferenceFactoryClass();
                IGeoidModels geoidModels = sr.GetGeoidModels();

                while (bExecute)
                {
                    bExecute = false;
                    OpenFileDialog dlg = new OpenFileDialog();
                    dlg.Filter = Resource.BrowseGeoidFileFilter;
                    dlg.InitialDirectory = strInitDir;
                    dlg.DefaultExt = "*.gem";
                    dlgResult = dlg.ShowDialog();
                    strGeoidFile = dlg.FileName;

                    if (dlgResult == DialogResult.OK)
                    {
                        IGeoidModel geoidModel = geoidModels.GetModelByName(strGeoidFile);

                        if (geoidModel != null)
                        {
                            if (MessageBox.Show(Resource.MsgOverrideGeoidFile, Resource.CapGNSSSettings, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                geoidModels.DeleteModel(strGeoidFile);
                                // Removal from the combo relies on ListItem equality with a new
                                // item built from the same dataset.
                                cmbGeoidModels.Items.Remove(new ListItem(geoidModel.Dataset, Path.GetFileName(geoidModel.Dataset)));
                            }
                            else
                            {
                                strInitDir = Path.GetDirectoryName(strGeoidFile) + @"\";
                                bExecute = true;
                                continue;
                            }
                        }

                        geoidModel = new AlrinorGeoidModelClass();
                        geoidModel.Dataset = strGeoidFile;

                        if (geoidModel.IsValid())
                        {
                            m_strGeoidFile = strGeoidFile;
                            geoidModels.AddModel(geoidModel);

                            cmbGeoidModels.Items.Add(new ListItem(m_strGeoidFile, Path.GetFileName(m_strGeoidFile)));
                        }
                        else
                        {
                            MessageBox.Show(Resource.MsgGeoidFileNotValid, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            return;
                        }

                        cmbGeoidModels.SelectedItem = new ListItem(m_strGeoidFile, Path.GetFileName(m_strGeoidFile));
                    }
                }
            }
            catch
            {
            }
        }

        private void cbxGeoidFile_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // The handler is detached while it works and reattached in finally, so it can't
                // re-enter. The combo and browse button follow the checkbox, and the combo
                // reselects the current file.
                cbxGeoidFile.CheckStateChanged -= new EventHandler(this.cbxGeoidFile_CheckStateChanged);
                bool bEnabled = cbxGeoidFile.Checked;

                cmbGeoidModels.Enabled = bEnabled;
                cmbGeoidModels.SelectedItem = new ListItem(m_strGeoidFile, Path.GetFileName(m_strGeoidFile));
                tpxBrowseGeoidFile.Enabled = bEnabled;
            }
            catch
            {
            }
            finally
            {
                cbxGeoidFile.CheckStateChanged += new EventHandler(this.cbxGeoidFile_CheckStateChanged);
            }
        }

        private void lsvGnssAntennas_SelectedIndexChanged(object sender, EventArgs e)
        {
            ToggleAntennaSelectionUI();
        }

        private void tbxGeoidFile_KeyDown(object sender, KeyEventArgs e)
        {
            // Suppresses every key except Left, Right, Home and End, so the text can be navigated
            // but not typed or deleted.
            e.SuppressKeyPress = e.KeyCode != Keys.Left && e.KeyCode != Keys.Right && e.KeyCode != Keys.End && e.KeyCode != Keys.Home;
        }

        /// <summary>
        /// This method is used by the KeyPress event handler for all the text boxes 
        /// requring only numerical input from the user.
        /// </summary>
        /// <param name="sender">
        /// The text box object that invoked this OnKeyPress handler.
        /// </param>
        /// <param name="e">
        /// The key press event arguments.
        /// </param>
        private void TextBoxNumeric_OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // All four limit boxes share this handler through the designer wiring.
            SuppressNonNumericKeys(sender, e);
        }

        private void tpxPosLostBrowse_Click(object sender, EventArgs e)
        {
            // On OK, the full path is kept for saving and playback and the box shows the file
            // name; cancel leaves both unchanged.
            string strFile;
            if (BrowseSoundFile(out strFile))
            {
                m_strNoPosSoundFile = strFile;
                tbxNoPos.Text = Path.GetFileName(m_strNoPosSoundFile);
            }
        }

        private void tpxDGPSSolLostBrowse_Click(object sender, EventArgs e)
        {
            string strFile;
            if (BrowseSoundFile(out strFile))
            {
                m_strDGPSSolLostSoundFile = strFile;
                tbxDGPSSolLost.Text = Path.GetFileName(m_strDGPSSolLostSoundFile);
            }
        }

        private void tpxSolChangedBrowse_Click(object sender, EventArgs e)
        {
            string strFile;
            if (BrowseSoundFile(out strFile))
            {
                m_strSolChangedSoundFile = strFile;
                tbxSolChanged.Text = Path.GetFileName(m_strSolChangedSoundFile);
            }
        }

        private void tpxPosLostSound_Click(object sender, EventArgs e)
        {
            // SND_FILENAME makes PlaySound treat the string as a file name. Without SND_ASYNC the
            // call returns only after the sound finishes, so the UI waits meanwhile.
            if (!String.IsNullOrEmpty(m_strNoPosSoundFile))
                PlaySound(m_strNoPosSoundFile, IntPtr.Zero, SND_FILENAME);
        }

        private void tpxDGPSSolLostSound_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(m_strDGPSSolLostSoundFile))
                PlaySound(m_strDGPSSolLostSoundFile, IntPtr.Zero, SND_FILENAME);
        }

        private void tpxSolChangedSound_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(m_strSolChangedSoundFile))
                PlaySound(m_strSolChangedSoundFile, IntPtr.Zero, SND_FILENAME);
        }

        private void tpxCoordSys_Click(object sender, EventArgs e)
        {
            // On OK, the new spatial reference replaces the working one, and the transformation
            // and CSCS file are cleared; the transformation list is then rebuilt and the geoid and
            // CSCS states re-derived. The second block runs even after cancel or an error and
            // decides which controls are usable.
            try
            {
                SpatialReferenceSelectionDialog dlg = new SpatialReferenceSelectionDialog();

                if (m_spatialRef != null)
                {
                    dlg.SpatialReference = m_spatialRef.Name;
                    dlg.SpatialReferencePath = m_strSpatialRefPath;
                }

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    m_datumTrf = null;
                    m_strCSCSFile = "";
                    m_spatialRef = (ISpatialReference)dlg.SpatialReferenceName.Open();
                    m_strSpatialRefPath = dlg.SpatialReferencePath;
                    tbxCoordSysName.Text = m_spatialRef.Name;

                    PopulateDatumTransformationList(true);

                    ResetGeoidModel();
                    ResetCSCSModel();
                }
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }

            try
            {
                // The transformation controls, their properties button and CSCS are enabled only
                // when a spatial reference is set and its datum name differs from that of datum
                // code 6326. The geoid box needs only a spatial reference.
                bool isntDefaultSRef = m_spatialRef != null ? true : false;

                if (isntDefaultSRef)
                {
                    chbGeoid.Enabled = true;

                    // the datum transformation list can be selected only for 
                    // non default spatial reference systems

                    // instantiate a spatial reference factory
                    ISpatialReferenceFactory sr = new SpatialReferenceFactoryClass();
                    IDatum datumWgs84 = sr.GetDatumByType(6326);

                    isntDefaultSRef = m_spatialRef.Datum.Name != datumWgs84.Name;
                }

                cmbTransformations.Enabled = isntDefaultSRef;
                tpxTransProp.Enabled = isntDefaultSRef;
                chbCscs.Enabled = isntDefaultSRef;
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        private void cmbTransformations_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // A grid-based transformation supplies its model's dataset as the CSCS file; any
                // other transformation, or a failure such as a null model, clears it.
                // ResetCSCSModel then updates the CSCS controls.
                IGridBasedTransformation gridBasedTransformation = ((ListItem)cmbTransformations.SelectedItem).Value as IGridBasedTransformation;

                if (gridBasedTransformation != null)
                {
                    m_strCSCSFile = gridBasedTransformation.Model.Dataset;
                }
                else
                {
                    m_strCSCSFile = "";
                }
            }
            catch
            {
                m_strCSCSFile = "";
            }

            ResetCSCSModel();
        }

        private void PopulateDatumTransformationList(bool bUseDefaultTrf)
        {
            try
            {
                // Rebuilds the combo: index 0 is the None entry, followed by the datum's
                // transformations sorted by name with AlphanumericStringComparer. A duplicate name
                // makes SortedList.Add throw, which is logged and leaves the combo empty.
                cmbTransformations.Items.Clear();

                // instantiate a spatial reference factory
                SpatialReferenceFactory sr = new SpatialReferenceFactoryClass();
                IDatumTransformationSet trfSet = sr.GetDatumTransformationSet(m_spatialRef.Datum);
                IEnumDatumTransformation etrf = trfSet.GetDatumTransformations();

                IDatumTransformation trf = null;

                SortedList<string, ListItem> list = new SortedList<string, ListItem>(new AlphanumericStringComparer(@"\([0-9]*\)"));

                for (; (trf = etrf.Next()) != null; )
                {
                    list.Add(trf.Name, new ListItem(trf, trf.Name));
                }

                IDatumTransformation trfToSelect = null;

                // add the currently selected transformation
                if (m_datumTrf != null)
                {
                    // With bUseDefaultTrf false, the working transformation itself backs the None
                    // entry and is selected. With true, it replaces any listed transformation of
                    // the same name, is saved to the set, and is selected by name.
                    if (!bUseDefaultTrf)
                    {
                        trfToSelect = m_datumTrf;
                    }
                    else
                    {
                        // replace current datum transformation with new (edited) instance.

                        if (list.ContainsKey(m_datumTrf.Name))
                            list.Remove(m_datumTrf.Name);

                        list.Add(m_datumTrf.Name, new ListItem(m_datumTrf, m_datumTrf.Name));

                        trfSet.SaveDatumTransformation(m_datumTrf);
                    }
                }

                // add option to select no transformation 
                if (trfToSelect == null)
                {
                    // When nothing else backs it, None holds a new Bursa-Wolf transformation from
                    // datum 6326 to the spatial reference datum. So index 0 still carries a
                    // transformation object that btnOk_Click can set height kind and model on.
                    trfToSelect = new BursaWolfTransformationClass();
                    trfToSelect.Datum1 = sr.GetDatumByType(6326);
                    trfToSelect.Datum2 = m_spatialRef.Datum;
                }

                cmbTransformations.Items.Add(new ListItem(trfToSelect, Resource.None));

                // add all other transformations available
                foreach (KeyValuePair<string, ListItem> valuePair in list)
                {
                    cmbTransformations.Items.Add(valuePair.Value);
                }

                if (m_datumTrf != null)
                {
                    if (!bUseDefaultTrf)
                    {
                        cmbTransformations.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbTransformations.SelectedItem = list[m_datumTrf.Name];
                    }
                }
                else
                {
                    // With no working transformation, the single None entry is chosen; otherwise
                    // the set's default transformation for datum 6326 is selected by name.
                    if (cmbTransformations.Items.Count == 1)
                    {
                        cmbTransformations.SelectedIndex = 0;
                    }
                    else
                    {
                        IDatum datum = sr.GetDatumByType(6326);
                        IDatumTransformation trfDefault = trfSet.GetDefaultDatumTransformation(datum);

                        cmbTransformations.SelectedItem = list[trfDefault.Name];
                    }
                }
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        private void tpxTransProp_Click(object sender, EventArgs e)
        {
            Cursor oPrevCursor = Cursor.Current;

            try
            {
                // Opens the transformation editor for the selected entry, passing null for None so
                // a new transformation can be defined; the CSCS file is cleared first. After OK,
                // the list is rebuilt around the dialog's result. After cancel, it is rebuilt in
                // default mode only if a real transformation was selected; otherwise None is kept
                // and reselected.
                if (m_spatialRef == null)
                    return;

                Cursor.Current = Cursors.WaitCursor;

                m_strCSCSFile = "";
                m_datumTrf = ((ListItem)cmbTransformations.SelectedItem).Value as IDatumTransformation;

                DatumTransformationDialog dlg = new DatumTransformationDialog(m_spatialRef, cmbTransformations.SelectedIndex > 0 ? m_datumTrf : null);

                // The cursor is restored before the modal dialog, so the user doesn't see a wait
                // cursor while editing.
                Cursor.Current = oPrevCursor;

                DialogResult dlgResult = dlg.ShowDialog();

                if (dlgResult == DialogResult.OK)
                {
                    // populate datum transformation
                    m_datumTrf = dlg.DatumTransformation;
                }

                PopulateDatumTransformationList(dlgResult == DialogResult.OK || cmbTransformations.SelectedIndex > 0);

                ResetGeoidModel();
                ResetCSCSModel();
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }

            finally
            {
                Cursor.Current = oPrevCursor;
            }
        }

        private void chbGeoid_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // The geoid box and its button follow the checkbox. Unchecking blanks the text,
                // and SetGeoidModelText refills it when the box is checked again.
                bool bEnabled = chbGeoid.Checked;
                tbxGeoid.Enabled = bEnabled;
                tpxSelectGeoid.Enabled = bEnabled;

                if (!bEnabled)
                {
                    tbxGeoid.Text = "";
                }
                else
                {
                    SetGeoidModelText();
                }
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        private void chbCscs_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Detached while running so its own changes can't re-enter it. Checking removes
                // the blank sentinel and selects the first model. Unchecking inserts the sentinel
                // at the top and selects it, which btnOk_Click never reads because CSCS is then
                // unchecked.
                chbCscs.CheckStateChanged -= new EventHandler(this.chbCscs_CheckStateChanged);
                bool bEnabled = chbCscs.Checked;

                cmbCSCS.Enabled = bEnabled;
                tpxCscs.Enabled = bEnabled;

                if (bEnabled)
                {
                    cmbCSCS.Items.Remove(m_lstItemEmpty); // Ensure to remove empty line.

                    if (cmbCSCS.Items.Count > 0)
                    {
                        cmbCSCS.SelectedIndex = 0;
                    }
                }
                else
                {
                    cmbCSCS.Items.Insert(0, m_lstItemEmpty);
                    cmbCSCS.SelectedIndex = 0; // Select empty line.
                }
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
            finally
            {
                chbCscs.CheckStateChanged += new EventHandler(this.chbCscs_CheckStateChanged);
            }

        }

        private void tpxSelectGeoid_Click(object sender, EventArgs e)
        {
            try
            {
                // Hands the current spatial reference, transformation and geoid mode to
                // GeoidSelectionDialog, passing the separation or the file only for the matching
                // mode. On OK, the mode and its value are taken back and the text refreshed;
                // btnOk_Click later turns them into the datum's geoid.
                GeoidSelectionDialog dlg = new GeoidSelectionDialog(m_spatialRef, 
                                                                    cmbTransformations.SelectedItem == null ? null : ((ListItem)cmbTransformations.SelectedItem).Value as IDatumTransformation);
                dlg.ModelType = m_eGeoidModelType;
                if (!string.IsNullOrEmpty(m_strGeoidFile) || !double.IsNaN(m_dGeoidSep))
                {
                    if (m_eGeoidModelType == GeoidSelectionDialog.GeoidModelType.UseAverageGeoidSeparation)
                    {
                        dlg.GeoidSeperation = m_dGeoidSep;
                    }
                    else if (m_eGeoidModelType == GeoidSelectionDialog.GeoidModelType.UseCustomGeoidModel)
                    {
                        dlg.GeoidFile = m_strGeoidFile;
                    }
                }

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    m_eGeoidModelType = dlg.ModelType;
                    if (m_eGeoidModelType == GeoidSelectionDialog.GeoidModelType.UseAverageGeoidSeparation)
                    {
                        m_dGeoidSep = dlg.GeoidSeperation;
                    }
                    else if (m_eGeoidModelType == GeoidSelectionDialog.GeoidModelType.UseCustomGeoidModel)
                    {
                        m_strGeoidFile = dlg.GeoidFile;
                    }

                    SetGeoidModelText();
                }
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        private void tpxCscs_Click(object sender, EventArgs e)
        {
            try
            {
                // Follows the same flow as the geoid browse. If a model with that file name
                // exists, the user can replace it or pick again in the same folder; an invalid
                // file shows a message and ends the handler. A valid file becomes m_strCSCSFile,
                // is registered in m_gridBasedTransModels, and is added to and selected in
                // cmbCSCS.
                bool bExecute = true;
                string strCSCSFile = "";
                string strInitDir = "";
                DialogResult dlgResult = DialogResult.Cancel;

                while (bExecute)
                {
                    bExecute = false;
                    OpenFileDialog dlg = new OpenFileDialog();
                    dlg.Filter = Resource.BrowseCSCSFileFilter;
                    dlg.InitialDirectory = strInitDir;
                    dlg.DefaultExt = "csc";
                    dlgResult = dlg.ShowDialog();
                    strCSCSFile = dlg.FileName;

                    if (dlgResult == DialogResult.OK)
                    {
                        IGridBasedTransformationModel csModel = m_gridBasedTransModels.GetModelByName(Path.GetFileName(strCSCSFile));

                        if (csModel != null)
                        {
                            if (MessageBox.Show(Resource.MsgOverrideCSCS, Resource.CapGNSSSettings, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                // The lookup above used only the file name, while deletion and
                                // combo removal use the full path and the model's dataset.
                                m_gridBasedTransModels.DeleteModel(strCSCSFile);
                                cmbCSCS.Items.Remove(new ListItem(csModel.Dataset, Path.GetFileName(csModel.Dataset)));
                            }
                            else
                            {
                                strInitDir = Path.GetDirectoryName(strCSCSFile) + @"\";
                                bExecute = true;
                                continue;
                            }
                        }

                        csModel = new AlrinorCSCSModelClass();
                        csModel.Dataset = strCSCSFile;

                        if (csModel.IsValid())
                        {
                            m_strCSCSFile = strCSCSFile;
                            m_gridBasedTransModels.AddModel(csModel);
                            cmbCSCS.Items.Add(new ListItem(m_strCSCSFile, Path.GetFileName(m_strCSCSFile)));
                        }
                        else
                        {
                            MessageBox.Show(Resource.MsgCSCSFileNotValid, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            return;
                        }

                        cmbCSCS.SelectedItem = new ListItem(m_strCSCSFile, Path.GetFileName(m_strCSCSFile));
                    }
                }
            }
            catch (Exception exc)
            {
                AppUtilities.LogError(log, exc);
            }
        }

        #endregion
        #endregion

        #region Public Members

        #region Static Definitions
        /// <summary>
        /// Imports the Win32 PlaySound-API
        /// </summary>
        /// <param name="lpszName">
        /// The file that contains the sound to be played.
        /// </param>
        /// <param name="dwFlags">
        /// One of the SND_XXX flags.
        /// </param>
        /// <returns>
        /// If successful returns True, otherwise False.
        /// </returns>
        [DllImport("winmm.dll", EntryPoint = "PlaySound")]
        public static extern int PlaySound(string lpszName, IntPtr hModule, int dwFlags);

        /// <summary>
        /// Imports SHGetSpecialFolderPath
        /// </summary>
        /// <param name="hwndOwner">
        /// Reserved.
        /// </param>
        /// <param name="lpszPath">
        /// A pointer to a null-terminated string of length MAX_PATH that will receive the path.    
        /// </param>
        /// <param name="nFolder">
        /// A CSIDL value that identifies the folder whose path is to be retrieved. 
        /// Only the folder's real file system path, and not its shell namespace path, is acceptable. 
        /// </param>
        /// <param name="bCreate">
        /// TRUE to create the folder if it does not already exist. FALSE to return the folder's path only.
        /// </param>
        /// <returns>
        /// Non-zero if successful, zero if the call failed or if there was an error.
        /// </returns>
        [DllImport("shell32.dll", EntryPoint = "SHGetSpecialFolderPath")]
        public static extern int SHGetSpecialFolderPath(IntPtr hwndOwner,StringBuilder lpszPath,int nFolder,bool bCreate);

        #endregion
        #endregion
    }
    #endregion
}
