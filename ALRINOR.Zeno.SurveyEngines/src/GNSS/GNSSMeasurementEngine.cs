/*
 * Keeps one shared GNSS receiver, its settings and a realtime correction link (SBAS, internet,
 * dial-up or radio), and exposes them to the rest of the application through static members.
 * Startup checks the license, loads the settings and the stored managers, makes sure an SBAS
 * profile exists, and makes each profile's stations and servers match the managers' copies. The
 * Device getter and SetDevice install a receiver, wire its events and push license, antenna, NMEA
 * rates, coordinate system and sky-view settings into it. ConnectRTK and DisconnectRTK switch the
 * correction stream, sharing plain static flags with a threading timer. That timer reconnects a
 * non-SBAS source once corrections have been silent for 30 s, and Shutdown tears everything down
 * in reverse.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Globalization;
using System.IO;
using ALRINOR.SystemUtilities;

using ALRINOR.Zeno;
using ALRINOR.Zeno.Ports;
using ALRINOR.Zeno.Forms;
using ALRINOR.Zeno.Wizards.DialUp;
using ALRINOR.Zeno.GNSS.Devices;

using log4net;
using ALRINOR.Zeno.GNSS.NMEA;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Wizards.Internet;
using ALRINOR.Zeno.Wizards.RadioWizard;

namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// GNSS Measurement Engine.
    /// </summary>
    internal static class GNSSMeasurementEngine
    {
        #region Win32 Kernel and Shell32 Imports

        /// <summary>
        /// Win32 handle and mutex imports: a handle from OpenMutex stays open until it is passed to
        /// CloseHandle. IsLicensed checks for its mutex with the managed Mutex.TryOpenExisting
        /// instead.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern int CloseHandle(IntPtr hnd);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern int OpenMutex(int dwDesiredAccess, int bInheritHandle, string lpName);

        /// <summary>
        /// Writes the folder path into the buffer that strPath points to, which must hold at least
        /// MAX_PATH characters. nFolder takes a CSIDL value such as the constant below.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern bool SHGetSpecialFolderPath(IntPtr hwnd, IntPtr strPath, Int32 nFolder, bool bCreate);
        private const Int32 CSIDL_COMMON_DOCUMENTS = 0x002E;
        private const int SYNCHRONIZE = 0x00100000;
        private const int MUTANT_QUERY_STATE = 0x00000001;
        private const int STANDARD_RIGHTS_REQUIRED = 0x000F0000;
        /// <summary>
        /// Combined access mask built by OR-ing the three rights above: 0x000F0000 | 0x00100000 |
        /// 0x00000001 = 0x001F0001.
        /// </summary>
        private const int MUTEX_ALL_ACCESS = (STANDARD_RIGHTS_REQUIRED | SYNCHRONIZE | MUTANT_QUERY_STATE);

        #endregion

        #region Private constants

        /// <summary>
        /// Period of the correction watchdog: after its first run, TimerTick checks the correction
        /// stream every 5000 ms.
        /// </summary>
        private const int c_nTimerInterval = 5000;
        /// <summary>
        /// Serves as both the watchdog's first due time and the silence threshold in TimerTick. If
        /// 30000 ms pass without correction data, the source is disconnected and reconnected.
        /// </summary>
        private const int c_nReconnectTimeOut = 30000;
        /// <summary>
        /// Name that CreateSBASProfile gives the SBAS profile. A profile with this name counts as
        /// the existing SBAS profile even when its type differs.
        /// </summary>
        private const string c_strSbasProfileName = "SBAS";
        private const string c_strDriverLogFile = "GNSSDriverCom.log";

        #endregion

        /// <summary>
        /// OnRTKConnectedEventHandler.
        /// </summary>
        internal delegate void OnRTKConnectedEventHandler();

        /// <summary>
        /// OnRTKDisconnectedEventHandler.
        /// </summary>
        internal delegate void OnRTKDisconnectedEventHandler();

        #region VersionInfo Class
        /// <summary>
        /// Holds version data for the about and settings screens. Version and ReleaseDate are
        /// looked up through Product.Info for the current ApplicationType on every read, so
        /// changing ApplicationType changes them. Only CCPExpirationDate is stored in the object.
        /// </summary>
        internal class VersionInfo
        {
            #region Constructor

            internal VersionInfo()
            {
            }

            #endregion

            #region Internal Properties

            internal string Version
            {
                get
                {
                    return Product.Info(GNSSMeasurementEngine.ApplicationType).Version;
                }
            }

            internal DateTime ReleaseDate
            {
                get
                {
                    return Product.Info(GNSSMeasurementEngine.ApplicationType).ReleaseDate;
                }
            }

            /// <summary>
            /// Stored date, not derived from Product.Info. It stays DateTime.MinValue until a
            /// caller sets it.
            /// </summary>
            internal DateTime CCPExpirationDate
            {
                get
                {
                    return m_dtCCPExpirationDate;

                }
                set
                {
                    m_dtCCPExpirationDate = value;
                }
            }

            #endregion

            #region Private Members

            private DateTime m_dtCCPExpirationDate;

            #endregion
        }
        #endregion

        #region LicenseInfo Class
        /// <summary>
        /// Mutable record pairing a product with its license type and expiry date. The static lists
        /// m_lstLicenseInfo and m_lstMaintenanceInfo are declared to hold such records.
        /// </summary>
        internal class LicenseInfo
        {
            #region Private Members

            private ProductType m_eProductType;
            private LicenseType m_eLicenseType;
            private DateTime m_dtExpiryDate;

            #endregion

            #region Constructor

            internal LicenseInfo(ProductType eProdType, LicenseType eLicType, DateTime dtExpDate)
            {
                m_eProductType = eProdType;
                m_eLicenseType = eLicType;
                m_dtExpiryDate = dtExpDate;
            }

            #endregion

            #region Internal Properties

            internal ProductType Product
            {
                get
                {
                    return m_eProductType;
                }
                set
                {
                    m_eProductType = value;
                }
            }

            internal LicenseType LicenseType
            {
                get
                {
                    return m_eLicenseType;
                }
                set
                {
                    m_eLicenseType = value;
                }
            }

            internal DateTime ExpiryDate
            {
                get
                {
                    return m_dtExpiryDate;
                }
                set
                {
                    m_dtExpiryDate = value;
                }
            }

            #endregion
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Window handle passed to Startup. StatusBar uses it as the parent when it creates the
        /// status bar, so a status bar created before Startup gets IntPtr.Zero.
        /// </summary>
        private static IntPtr m_hwndParent = IntPtr.Zero;
        /// <summary>
        /// Expiry date forwarded to IAlrinorLicense.SetLicense on every license push. Only
        /// SetLicenseInfo changes it; IsLicensed leaves it alone.
        /// </summary>
        private static DateTime m_dtExpirationDate;
        /// <summary>
        /// Options and license type are reset to None at the start of each IsLicensed call and then
        /// rebuilt from the license checks. The product type changes only through SetLicenseInfo.
        /// </summary>
        private static Options m_eOptions = Options.None;
        private static ProductType m_eProductType = ProductType.None;
        private static LicenseType m_eLicenseType = LicenseType.None;

        /// <summary>
        /// Parameterless delegates used with Control.Invoke, so that status bar updates made from
        /// device or worker threads run on the status bar's UI thread.
        /// </summary>
        private delegate void BringStatusbarToFrontHandler();
        private delegate void UpdateStatusBarCaptionHandler();

        /// <summary>
        /// Connection state flags shared by UI calls, the disconnect worker thread, the connect
        /// worker thread and the timer callback. They are plain statics with no lock around them.
        /// </summary>
        private static bool m_bConnecting = false;
        private static bool m_bCfgFileExists = false;
        private static bool m_bDisconnecting = false;
        /// <summary>
        /// Set to true as soon as a connection attempt gets past its checks; the background path
        /// does not wait for the device to finish connecting. DisconnectRTK and
        /// RealtimeDevice_OnDisconnected clear it.
        /// </summary>
        private static bool m_bIsRTKConnected = false;
        /// <summary>
        /// Chooses the connect path in ConnectRTK. True runs the status wizard dialog on the
        /// calling thread. False connects on a background thread, which is the path a timer-driven
        /// reconnect takes after an interactive connect has cleared this flag.
        /// </summary>
        private static bool m_bShowConnStatusForm = false;
        /// <summary>
        /// Set by the correction-data handler and consumed by TimerTick. Data arriving between two
        /// ticks skips the silence check on the next tick.
        /// </summary>
        private static bool m_bReceivingCorrections = false;
        /// <summary>
        /// Decides whether OnRTKDisconnected is raised. TimerTick and GNSSDevice_OnDisconnect set
        /// it to true. DisconnectRTKAsThread sets it to false, so a user-requested disconnect
        /// through DisconnectRTKSource raises no event.
        /// </summary>
        private static bool m_bInformRTKDisconnected = false;
        private static bool m_bEngineReady = false;
        /// <summary>
        /// While this is false, the Device getter resolves a driver from the settings and installs
        /// its device. SetDevice sets it to true; ResetDevice clears it first.
        /// </summary>
        private static bool m_bGNSSDeviceSet = false;

        /// <summary>
        /// Root folder for the settings file and all stored managers. It is computed once in the
        /// static constructor and passed to each manager when that manager is created.
        /// </summary>
        private static string m_strSettingsPath;
        private static string m_strDirSep = Path.DirectorySeparatorChar.ToString();

        /// <summary>
        /// Current receiver. It is null when the chosen driver's device does not implement
        /// IGNSSDevice.
        /// </summary>
        private static IGNSSDevice m_GNSSDevice;
        private static GNSSSettings m_GNSSSettings;
        private static GNSSStatusBar m_StatusBar;
        private static ISurveyDeviceDriverFactory m_surveyDeviceDriverFactory;
        /// <summary>
        /// Created on first read of QualityGatesInspector from the current Settings. Setting
        /// ApplicationType to the data-download type sets it back to null.
        /// </summary>
        private static IQualityGatesInspector m_QualityGatesInspector = null;
        private static GNSSDataLogger m_GNSSDataLogger = null;
        private static VersionInfo m_VersionInfo = new VersionInfo();
        
        /// <summary>
        /// Default application type. SetupDevice attaches quality gates only for this type, and
        /// point occupation goes through the data logger for it.
        /// </summary>
        private static ProductType m_eApplicationType = ProductType.ZenoFIELD;
        private static List<LicenseInfo> m_lstLicenseInfo = new List<LicenseInfo>();
        private static List<LicenseInfo> m_lstMaintenanceInfo = new List<LicenseInfo>();

        /// <summary>
        /// Profile whose device currently carries the registered correction events. It is refreshed
        /// from ProfileManager.CurrentProfile on connect, on disconnect, on receiver connect and on
        /// profile change, so UnregisterRTKDeviceEvents must run before it is replaced.
        /// </summary>
        private static IRealtimeProfile m_rtProfile;
        private static RealtimeProfileManager m_ProfileManager;
        private static DialUpStationManager m_DialUpStationManager;
        private static RealtimeDeviceManager m_RealtimeDeviceManager;
        private static NMEAOutputPortManager m_nmeaOutputPortManager = null;
        private static RealtimeDataServerManager m_RealtimeDataServerManager;
        private static PairedBluetoothDevicesManager m_PairedBTDevicesManager;

        /// <summary>
        /// Starts at type load time. ConnectRTK waits until more than 8 seconds have passed since
        /// this moment, so an early non-SBAS connect also waits.
        /// </summary>
        private static DateTime m_dtDisconnectTime = DateTime.Now;
        /// <summary>
        /// Time of the last non-empty correction packet. TimerTick compares it against the 30000 ms
        /// threshold.
        /// </summary>
        private static DateTime m_dtRTKReceivedTime = DateTime.Now;

        /// <summary>
        /// Created disabled in the static constructor. ResetTimer arms it with 30000/5000 ms and
        /// stops it with Timeout.Infinite.
        /// </summary>
        private static System.Threading.Timer m_thrdTimer = null;

        /// <summary>
        /// Created once in the static constructor. Because the same delegate instances are used for
        /// += and -=, unregistering removes exactly what was added.
        /// </summary>
        private static RealtimeDeviceEvents.OnDisconnectedEventHandler m_evhOnRTKDeviceDisconnected = null;
        private static RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler m_evhOnCorrectionDataReceived = null;

        /// <summary>
        /// Receiver event handlers, created on the first RegisterDeviceEvents call and reused for
        /// every later device so that UnregisterDeviceEvents can detach them.
        /// </summary>
        private static GNSSDeviceEvents.OnConnectedEventHandler m_evhOnDeviceConnected = null;
        private static GNSSDeviceEvents.OnDisconnectEventHandler m_evhOnDeviceDisconnect = null;

        /// <summary>
        /// Backing fields for the two events below. They are invoked directly from ConnectRTK,
        /// DisconnectRTK and RealtimeDevice_OnDisconnected after a null check.
        /// </summary>
        private static OnRTKConnectedEventHandler m_evhOnRTKConnected = null;
        private static OnRTKDisconnectedEventHandler m_evhOnRTKDisconnected = null;

        private static ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType); 
        #endregion

        #region Internal Events

        /// <summary>
        /// Subscription uses a compare-and-swap loop: it combines the handler into a snapshot and
        /// retries if another thread changed the field between the read and the
        /// Interlocked.CompareExchange.
        /// </summary>
        internal static event OnRTKConnectedEventHandler OnRTKConnected
        {
            add
            {
                OnRTKConnectedEventHandler handler = m_evhOnRTKConnected;
                OnRTKConnectedEventHandler assumed;
                do
                {
                    assumed = handler;
                    OnRTKConnectedEventHandler newValue = (OnRTKConnectedEventHandler)Delegate.Combine(assumed, value);
                    handler = Interlocked.CompareExchange<OnRTKConnectedEventHandler>(ref m_evhOnRTKConnected, newValue, assumed);
                }
                while (assumed != handler);
            }
            // Same retry loop with Delegate.Remove. Removing the last handler leaves the field
            // null, and the raising code checks for that before invoking.
            remove
            {
                OnRTKConnectedEventHandler handler = m_evhOnRTKConnected;
                OnRTKConnectedEventHandler assumed;
                do
                {
                    assumed = handler;
                    OnRTKConnectedEventHandler newValue = (OnRTKConnectedEventHandler)Delegate.Remove(assumed, value);
                    handler = Interlocked.CompareExchange<OnRTKConnectedEventHandler>(ref m_evhOnRTKConnected, newValue, assumed);
                }
                while (assumed != handler);
            }
        }

        /// <summary>
        /// Raised after the correction source goes down, but only when m_bInformRTKDisconnected is
        /// true, that is, after an automatic rather than a user-requested disconnect.
        /// </summary>
        internal static event OnRTKDisconnectedEventHandler OnRTKDisconnected
        {
            add
            {
                OnRTKDisconnectedEventHandler handler = m_evhOnRTKDisconnected;
                OnRTKDisconnectedEventHandler assumed;
                do
                {
                    assumed = handler;
                    OnRTKDisconnectedEventHandler newValue = (OnRTKDisconnectedEventHandler)Delegate.Combine(assumed, value);
                    handler = Interlocked.CompareExchange<OnRTKDisconnectedEventHandler>(ref m_evhOnRTKDisconnected, newValue, assumed);
                }
                while (assumed != handler);
            }
            remove
            {
                OnRTKDisconnectedEventHandler handler = m_evhOnRTKDisconnected;
                OnRTKDisconnectedEventHandler assumed;
                do
                {
                    assumed = handler;
                    OnRTKDisconnectedEventHandler newValue = (OnRTKDisconnectedEventHandler)Delegate.Remove(assumed, value);
                    handler = Interlocked.CompareExchange<OnRTKDisconnectedEventHandler>(ref m_evhOnRTKDisconnected, newValue, assumed);

                }
                while (assumed != handler);
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Runs once before any static member is used, so the settings path and the stopped timer
        /// exist before Settings, the managers or ResetTimer need them.
        /// </summary>
        static GNSSMeasurementEngine()
        {
            try
            {
                string strCfgFile = "";

                // Builds the logging config path from the application config path. For example
                // "C:\App\Zeno.exe.config" becomes "C:\App\Zeno.config" after the first Replace
                // and "C:\App\Zeno.log.config" after the second. Replace acts on every occurrence
                // in the path.
                strCfgFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

                strCfgFile = strCfgFile.Replace(".exe.", ".");
                strCfgFile = strCfgFile.Replace(".config", ".log.config");

                m_bCfgFileExists = File.Exists(strCfgFile);

                // Produces "<application data folder>\.\<vendor folder>\Zeno\Settings". The "."
                // segment names the same directory and does not change where the path resolves.
                m_strSettingsPath = string.Format("{0}{1}.{1}Alrinor Geosystems{1}Zeno{1}Settings", 
                    SysUtil.ApplicationDataFolder, m_strDirSep);
            }
            catch (System.Exception ex)
            {
                log.Error("Failed to initialize MeasurementEngine.", ex);
            }

            // Both times are Timeout.Infinite, so TimerTick cannot fire until ResetTimer arms the
            // timer after a connect.
            TimerCallback timerCallback = new TimerCallback(TimerTick);
            m_thrdTimer = new System.Threading.Timer(timerCallback, null, Timeout.Infinite, Timeout.Infinite);

            m_evhOnRTKDeviceDisconnected = new ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceEvents.OnDisconnectedEventHandler(RealtimeDevice_OnDisconnected);
            m_evhOnCorrectionDataReceived = new ALRINOR.Zeno.GNSS.Realtime.RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler(RealtimeDevice_OnCorrectionDataReceived);

            log.Info("Initializing MeasurementEngine was successful!");
        }
        #endregion

        /// <summary>
        /// Reports whether the derived ".log.config" file existed when the type was initialized.
        /// The value is not checked again later.
        /// </summary>
        internal static bool LogfileRequired
        {
            get
            {
                return m_bCfgFileExists;
            }
        }
        
        #region Private Methods

        /// <summary>
        /// Returns the first GNSS driver whose runtime type equals t exactly; a subclass does not
        /// match. The loop condition stops at the first hit. The result is null when nothing
        /// matches or when enumerating the drivers throws.
        /// </summary>
        internal static ISurveyDeviceDriver GetSurveyDeviceDriver(Type t)
        {
            ISurveyDeviceDriver theDriver = null;

            try
            {
                // only search in the GNSS drivers
                IList<ISurveyDeviceDriver> deviceDriverList = SurveyDeviceDriverFactory.GetDrivers(SurveyDeviceDriverType.GNSS);

                for (int i = 0; i < deviceDriverList.Count && theDriver == null; i++)
                {
                    theDriver = deviceDriverList[i];
                    if (theDriver.GetType() != t)
                    {
                        theDriver = null;
                    }
                }
            }
            catch (System.Exception) { }

            return theDriver;
        }

        /// <summary>
        /// Finds the GNSS driver whose Device is the given instance, comparing by reference through
        /// the interface. A null device, no match or an exception all give null.
        /// </summary>
        internal static ISurveyDeviceDriver GetSurveyDeviceDriver(ISurveyDevice surveyDevice)
        {
            ISurveyDeviceDriver theDriver = null;

            try
            {
                if (surveyDevice != null)
                {
                    // only search in the GNSS drivers
                    IList<ISurveyDeviceDriver> deviceDriverList = SurveyDeviceDriverFactory.GetDrivers(SurveyDeviceDriverType.GNSS);

                    for (int i = 0; i < deviceDriverList.Count && theDriver == null; i++)
                    {
                        theDriver = deviceDriverList[i];
                        if (theDriver.Device != surveyDevice)
                        {
                            theDriver = null;
                        }
                    }
                }
            }
            catch (System.Exception) { }

            return theDriver;
        }

        /// <summary>
        /// Installs the driver stored in the settings even when a device is already set. If no
        /// driver is stored it throws, leaving m_bGNSSDeviceSet false, so the next Device read
        /// falls back to the default driver type.
        /// </summary>
        internal static void ResetDevice()
        {
            m_bGNSSDeviceSet = false;
            ISurveyDeviceDriver surveyDeviceDriver = Settings.Devices.GNSSSettings.GetSurveyDeviceDriver();
            if (surveyDeviceDriver == null)
            {
                throw new Exception("Survey device driver not found!");
            }

            SetDevice(surveyDeviceDriver.Device);
        }

        /// <summary>
        /// Swaps the receiver in a fixed order: disconnect the old one, keep its antenna height,
        /// detach the engine's events, install the new one, give it a port, hand it to the data
        /// logger, attach events, push configuration and notify the status bar. Detaching before
        /// assigning keeps the old device from calling the engine's handlers.
        /// </summary>
        internal static void SetDevice(ISurveyDevice surveyDevice)
        {
            // NaN means "no height to carry over". It is replaced only when the old device is a
            // positioning system.
            double dHeight = double.NaN;
            
            if (m_GNSSDevice != null)
            {
                if (m_GNSSDevice.IsConnected())
                {
                    m_GNSSDevice.Disconnect();
                }

                if (m_GNSSDevice is IGNSSPositioningSystem)
                {
                    dHeight = ((IGNSSPositioningSystem)m_GNSSDevice).AntennaHeight;
                }
            }

            // This runs even when m_GNSSDevice is null; UnregisterDeviceEvents skips a null
            // device.
            UnregisterDeviceEvents(m_GNSSDevice);

            // The flag is set before the cast, so a device that is not an IGNSSDevice still counts
            // as set. Device then returns null instead of resolving again.
            m_bGNSSDeviceSet = true;
            m_GNSSDevice = surveyDevice as IGNSSDevice;

            if (!double.IsNaN(dHeight) && m_GNSSDevice is IGNSSPositioningSystem)
            {
                ((IGNSSPositioningSystem)m_GNSSDevice).AntennaHeight = dHeight;
            }

            if (m_GNSSDevice != null)
            {
                // A device without a port gets an unnamed serial port at 115200 baud, no parity, 8
                // data bits and 1 stop bit.
                if (m_GNSSDevice.Port == null) m_GNSSDevice.Port = new ComPort("", 115200, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One);
            }

            // Set the device for the raw data logger as well
            try
            {
                // The DataLogger getter creates the logger on first use. A failure here is only
                // logged, so the rest of the device setup still runs.
                DataLogger.Device = m_GNSSDevice;
            }
            catch(Exception ex)
            {
                log.Error("Setup raw data logger: ", ex);
            }

            RegisterDeviceEvents(m_GNSSDevice);
            // Events are registered before SetupDevice, so a connect or disconnect raised while
            // the device is being configured already reaches the engine's handlers.
            SetupDevice(m_GNSSDevice);

            if (m_StatusBar != null)
            {
                m_StatusBar.OnDeviceChanged(m_GNSSDevice);
            }
        }

        internal static bool IsEngineReady()
        {
            return m_bEngineReady;
        }

        /// <summary>
        /// Rebuilds the license state on each call. If the named mutex exists, the result is Full
        /// with the Glonass option. Otherwise a basic feature gives Full, a demo feature gives
        /// Demo, and with neither the method returns false with the type left at None and the
        /// device untouched. A separate feature then adds Glonass. On success the result is pushed
        /// to the device.
        /// </summary>
        internal static bool IsLicensed()
        {
            m_eOptions = Options.None;
            m_eLicenseType = LicenseType.None;

            Mutex hMutex;
            // Only the mutex's existence matters, so the handle is disposed at once.
            if (Mutex.TryOpenExisting("6297470F-B755-4699-A1B2-D8505ADED07F", out hMutex))
            {
                hMutex.Dispose();
                m_eLicenseType = LicenseType.Full;
                m_eOptions = Options.Glonass;
            }
            else
            {
                LicenseType eLicenseType = LicenseType.Full;
                // The && short-circuits: if the first feature checks out, the second is never
                // checked out. The same holds for the demo pair below.
                if (!LicenseManager.CheckoutFeature(LicenseManager.ZenoFeatures.ZenoConnectBasic) &&
                    !LicenseManager.CheckoutFeature(LicenseManager.ZenoFeatures.ZenoFieldBasic))
                {
                    eLicenseType = LicenseType.None;
                }

                if (eLicenseType == LicenseType.None)
                {
                    eLicenseType = LicenseType.Demo;
                    if (!LicenseManager.CheckoutFeature(LicenseManager.ZenoFeatures.ZenoConnectDemo) &&
                        !LicenseManager.CheckoutFeature(LicenseManager.ZenoFeatures.ZenoFieldDemo))
                    {
                        eLicenseType = LicenseType.None;
                    }
                }

                if (eLicenseType == LicenseType.None)
                {
                    return false;
                }

                m_eLicenseType = eLicenseType;

                // Checked only on the feature path; the mutex path above grants Glonass
                // unconditionally.
                if (LicenseManager.CheckoutFeature(LicenseManager.ZenoFeatures.ZenoGlonassOptionGG02plus))
                {
                    m_eOptions = Options.Glonass;
                }
            }

            // The device receives the freshly computed type and options with the stored product
            // type and expiry date.
            if (m_GNSSDevice != null && m_GNSSDevice is IAlrinorLicense)
            {
                ((IAlrinorLicense)m_GNSSDevice).SetLicense(m_eProductType, m_eLicenseType, m_eOptions, m_dtExpirationDate);
            }

            return true;
        }

        internal static void ShowAboutDialog()
        {
            AboutDialog dlgAbout = new AboutDialog(ApplicationType);
            dlgAbout.ShowDialog();
        }

        /// <summary>
        /// Throws before opening the dialog when the license check fails. Exceptions from the
        /// dialog itself are discarded. The finally block raises the status bar in every case,
        /// because a modal dialog can leave it behind other windows.
        /// </summary>
        internal static void ShowSettingsDialog(object Owner)
        {
            if (!IsLicensed())
            {
                throw new Exception(ALRINOR.Zeno.SurveyEngines.Resource.MsgLicenseNotValid);
            }

            try
            {
                GNSSSettingsDialog dlgSettings = new GNSSSettingsDialog(Settings, ApplicationType);
                if (Owner != null)
                {
                    // The as cast gives null for an owner that is not a Form, which leaves the
                    // dialog without an owner.
                    dlgSettings.Owner = Owner as Form;
                }
                dlgSettings.ShowDialog();
            }
            catch (System.Exception)
            {
            }
            finally
            {
                BringStatusBarToFront();
            }
        }

        /// <summary>
        /// Returns false without showing a dialog when no driver is configured or the device is
        /// embedded. After an OK choice with a found device, it stores that device's port in the
        /// settings, saves, and connects the current device. Exceptions are logged and rethrown, so
        /// a false result means no driver, an embedded device, a cancelled dialog or no device
        /// found.
        /// </summary>
        internal static bool SearchAntenna()
        {
            bool bFound = false;

            try
            {
                ISurveyDeviceDriver surveyDeviceDriver = Settings.Devices.GNSSSettings.GetSurveyDeviceDriver();
                if (surveyDeviceDriver == null || surveyDeviceDriver.IsDeviceEmbedded())
                {
                    return false;
                }

                AntennaManager antennaManager = new AntennaManager(surveyDeviceDriver);
                SelectAntennaDialog dlgSelect = new SelectAntennaDialog(antennaManager);
                if (dlgSelect.Show() == DialogResult.OK && antennaManager.Device != null)
                {
                    bFound = true;
                    Settings.Devices.GNSSSettings.UpdatePort(((ISurveyDevice)antennaManager.Device).Port);
                    Settings.Save();

                    // Reading Device may resolve and install a device from the settings that were
                    // just saved.
                    IGNSSDevice gnssDevice = Device;
                    if (gnssDevice != null)
                    {
                        gnssDevice.Connect();
                    }
                }
            }
            catch (System.Exception ex)
            {
                bFound = false;
                log.Error(null, ex);
                throw ex;
            }

            return bFound;
        }

        /// <summary>
        /// For that one device class, sends "saveconfig" and then "reset" as text commands, so the
        /// current configuration is stored before the receiver restarts. Every other device gets
        /// its own Reset.
        /// </summary>
        internal static void RestartAntenna()
        {
            IGNSSDevice gnssDevice = Device;
            if (gnssDevice is GNSSNovatelDevice)
            {
                GNSSNovatelDevice novatelDevice = (GNSSNovatelDevice)gnssDevice;
                novatelDevice.SendCommand("saveconfig");
                novatelDevice.SendCommand("reset");
            }
            else
            {
                gnssDevice.Reset();
            }
        }

        /// <summary>
        /// Each section has its own try block, so a failure in one (for example the license push)
        /// is logged and the later sections still run.
        /// </summary>
        internal static void SetupDevice(IGNSSDevice gnssDevice)
        {
            if (gnssDevice == null) return;

            // License settings
            try
            {
                if (gnssDevice is IAlrinorLicense)
                {
                    ((IAlrinorLicense)gnssDevice).SetLicense(m_eProductType, m_eLicenseType, m_eOptions, m_dtExpirationDate);
                }
            }
            catch (System.Exception ex)
            {
                log.Error("Exception when setting the license.", ex);
            }

            // Rover antenna
            try
            {
                // The rover antenna is rebuilt from the antenna name last used in the settings.
                gnssDevice.RoverAntenna = new GNSSAntenna(Settings.Devices.GNSSSettings.LastUsedAntenna);
            }
            catch (System.Exception ex)
            {
                log.Error("Exception when setting the rover antenna.", ex);
            }

            // NMEA logging
            try
            {
                if (gnssDevice is INMEAMessagingSystem)
                {
                    INMEAMessagingSystem messagingSystem = (INMEAMessagingSystem)gnssDevice;

                    // The logging ports are copied into a new array. With no ports, the device's
                    // existing LoggingPorts value is left unchanged and only the rates below are
                    // set.
                    int nCnt = NMEAOutputPortManager.LoggingPorts.Count;
                    if (nCnt > 0)
                    {
                        INMEALoggingPort[] aLoggingPorts = new INMEALoggingPort[nCnt];
                        for (int i = 0; i < nCnt; i++)
                        {
                            aLoggingPorts[i] = NMEAOutputPortManager.LoggingPorts[i];
                        }

                        messagingSystem.LoggingPorts = aLoggingPorts;
                    }

                    // Each NMEA sentence rate comes from its interval in the settings, converted
                    // to float.
                    messagingSystem.SetLoggingRate(NMEAMessageType.Global_Positioning_System_Fixed_Data, (float)Settings.NMEA.GGAInterval);
                    messagingSystem.SetLoggingRate(NMEAMessageType.Geographic_Position_Latitude_longitude, (float)Settings.NMEA.GLLInterval);
                    messagingSystem.SetLoggingRate(NMEAMessageType.GNSS_DOP_and_Active_Satellites, (float)Settings.NMEA.GSAInterval);
                    messagingSystem.SetLoggingRate(NMEAMessageType.GNSS_Satellites_in_View, (float)Settings.NMEA.GSVInterval);
                    messagingSystem.SetLoggingRate(NMEAMessageType.Recommended_Minimum, (float)Settings.NMEA.RMCInterval);
                    messagingSystem.SetLoggingRate(NMEAMessageType.GPS_Quality_Indicator, (float)Settings.NMEA.GGQInterval);
                    messagingSystem.SetLoggingRate(NMEAMessageType.GNSS_Pseudorange_Error_Statistics, (float)Settings.NMEA.GSTInterval);
                    messagingSystem.SetLoggingRate(NMEAMessageType.Velocity_Made_Good, (float)Settings.NMEA.VTGInterval);
                    messagingSystem.SetLoggingRate(NMEAMessageType.Local_Geographic_Position, (float)Settings.NMEA.LLQInterval);
                }
            }
            catch (System.Exception ex)
            {
                log.Error("Exception when setting the NMEA logging rates", ex);
            }

            //geoid model
            try
            {
                // Only devices that support coordinate systems receive the spatial reference,
                // datum transformation and geoid flag from the settings.
                ICoordinateSystemSupport coordSystemDevice = gnssDevice as ICoordinateSystemSupport;
                if (coordSystemDevice != null)
                {
                    coordSystemDevice.SpatialReference = Settings.CoordinateSystem.SpatialReference;
                    coordSystemDevice.DatumTransformation = Settings.CoordinateSystem.DatumTransformation;
                    coordSystemDevice.UseSensorGeoidModel = Settings.CoordinateSystem.UseSensorGeoidModel;
                }
            }
            catch (System.Exception ex)
            {
                log.Error("Exception when setting the geoid model.", ex);
            }

            try
            {
                if (gnssDevice is IGNSSDeviceConfiguration)
                {
                    IGNSSDeviceConfiguration gnssDeviceConfig = (IGNSSDeviceConfiguration)gnssDevice;

                    // The cut-off angle is written only when it differs from the device's value,
                    // which avoids a device write when nothing changed.
                    if (Settings.General.CutOffAngle != gnssDeviceConfig.CutOffAngle)
                    {
                        try
                        {
                            gnssDeviceConfig.CutOffAngle = Settings.General.CutOffAngle;
                        }
                        catch (System.Exception ex)
                        {
                            log.Error("Exception when setting the cut-off-angle.", ex);
                        }
                    }

                    // Some settings are not available when switching on a different instrument
                    // Skyview obstruction changes masks and thus satellite visibility
                    if (Settings.General.Obstruction != gnssDeviceConfig.SkyViewConfiguration)
                    {
                        try
                        {
                            gnssDeviceConfig.SkyViewConfiguration = Settings.General.Obstruction;
                            Thread.Sleep(1000);//have some delay 
                        }
                        catch (System.Exception ex)
                        {
                            log.Error("Exception when setting the skyview configuration.", ex);
                            //must reset the device after change skyview.
                            gnssDevice.Reset();
                        }

                        // If the device did not accept the requested value, the settings take the
                        // device's value and are saved, so settings and device agree afterwards.
                        if (Settings.General.Obstruction != gnssDeviceConfig.SkyViewConfiguration)
                        {
                            Settings.General.Obstruction = gnssDeviceConfig.SkyViewConfiguration;
                            Settings.Save();
                        }
                    }
                }

                // only for ZenoFIELD
                if (m_eApplicationType == ProductType.ZenoFIELD)
                {
                    if (gnssDevice is IInspectQualityGates)
                    {
                        QualityGatesInspector.Reset();
                        IInspectQualityGates gates = (IInspectQualityGates)gnssDevice;
                        gates.QualityGatesInspector = QualityGatesInspector;
                    }
                }
            }
            catch (System.Exception ex)
            {
                log.Error("Exception in SetupDevice.", ex);
            }
        }
 
        /// <summary>
        /// Does nothing once the engine is ready. Otherwise it starts licensing, checks the
        /// license, sets the culture, loads settings and stores, prepares profiles, and marks the
        /// engine ready at the very end. Any uncaught exception is logged and rethrown with
        /// m_bEngineReady still false, so Startup can be called again.
        /// </summary>
        internal static void Startup(IntPtr hwndParent, int LCID)
        {
            try
            {
                if (IsEngineReady()) return;

                // Start License Manager
                if (!LicenseManager.Startup())
                {
                    throw new Exception(ALRINOR.Zeno.SurveyEngines.Resource.MsgLicenseManagerStartupFailed);
                }

                if (!IsLicensed())
                {
                    throw new Exception(ALRINOR.Zeno.SurveyEngines.Resource.MsgLicenseNotValid);
                }

                m_hwndParent = hwndParent;

                // An LCID of 0 keeps the current resource culture. An invalid LCID is logged and
                // ignored.
                if (LCID != 0)
                {
                    try
                    {
                        CurrentUICulture = new CultureInfo(LCID);
                    }
                    catch (System.Exception e)
                    {
                        log.Error("UICultureInfo not set correctly." + e);
                    }
                }

                // Check if the settings path exists
                if (!Directory.Exists(m_strSettingsPath))
                {
                    Directory.CreateDirectory(m_strSettingsPath);
                }

                string strFile = String.Format("{0}{1}.{1}{2}", Settings.Path, m_strDirSep, Settings.Filename);
                if (File.Exists(strFile) == false)
                {
                    Settings.Realtime.AutoConnect = true;
                }

                try
                {
                    // Every store is loaded in its own try block, so one that fails to load is
                    // logged and the others still load.
                    Settings.Load();
                }
                catch (System.Exception e)
                {
                    log.Error("Exception in Settings.Load()." + e);
                }

                try
                {
                    DialUpStationManager.Load();
                }
                catch (System.Exception e)
                {
                    log.Error("Exception in DialUpStationManager.Load()", e);
                }

                try
                {
                    RealtimeDataServerManager.Load();
                }
                catch (System.Exception e)
                {
                    log.Error("Exception in RealtimeDataServerManager.Load()", e);
                }

                try
                {
                    RealtimeDeviceManager.Load();
                }
                catch (System.Exception e)
                {
                    log.Error("Exception in RealtimeDeviceManager.Load()", e);
                }

                try
                {
                    PairedBluetoothDevicesManager.Load();
                }
                catch (System.Exception e)
                {
                    log.Error("Exception in PairedBluetoothDevicesManager.Load()", e);
                }

                try
                {
                    NMEAOutputPortManager.Load();
                }
                catch (System.Exception e)
                {
                    log.Error("Exception in NMEAOutputPortManager.Load()", e);
                }

                // The handler is attached before LoadProfiles, so current-profile changes raised
                // during loading or by the assignment below also update m_rtProfile.
                ProfileManager.OnCurrentProfileChanged += new ALRINOR.Zeno.GNSS.Realtime.RealtimeProfileManagerEvents.OnCurrentProfileChangedEventHandler(ProfileManager_OnCurrentProfileChanged);
                try
                {
                    //load profiles and the active profile
                    ProfileManager.LoadProfiles();
                    // Both branches ensure that an SBAS profile exists. Only when no profile was
                    // loaded does the new SBAS profile, inserted at index 0, also become the
                    // current profile.
                    if (ProfileManager.Count <= 0)
                    {
                        CreateSBASProfile();

                        ProfileManager.CurrentProfile = ProfileManager[0];
                    }
                    else
                    {
                        CreateSBASProfile();
                    }
                }
                catch (System.Exception e)
                {
                    log.Error(null, e);
                }

                //Update references to dial up stations and data servers
                for (int i = 0; i < ProfileManager.Count; i++)
                {
                    IRealtimeDevice rtDevice = ProfileManager[i].Device;
                    if (rtDevice != null)
                    {
                        try
                        {
                            if (rtDevice.SourceConnection is DialUpConnection)
                            {
                                DialUpConnection rtDialUpConn = (DialUpConnection)rtDevice.SourceConnection;
                                DialUpStation rtDialUpStation = rtDialUpConn.ReferenceStation;
                                if (rtDialUpStation != null)
                                {
                                    DialUpStation st = DialUpStationManager.QueryStation(rtDialUpStation.ID);
                                    if (st == null)
                                    {
                                        DialUpStationManager.AddStation(rtDialUpStation);
                                    }
                                    else
                                    {
                                        if (rtDialUpStation.ModificationDate.CompareTo(st.ModificationDate) > 0)
                                        {
                                            DialUpStationManager.UpdateStation(rtDialUpStation.ID, rtDialUpStation);
                                        }
                                        else
                                        {
                                            rtDialUpConn.ReferenceStation = st;
                                            ProfileManager[i].Save();
                                        }
                                    }
                                }
                            }
                            else if (rtDevice.SourceConnection is InternetConnection)
                            {
                                InternetConnection rtInternetConn = (InternetConnection)rtDevice.SourceConnection;
                                RealtimeDataServer rtDataServer = rtInternetConn.Server;
                                if (rtDataServer != null)
                                {
                                    RealtimeDataServer ds = RealtimeDataServerManager.QueryServer(rtDataServer.ID);
                                    if (ds == null)
                                    {
                                        RealtimeDataServerManager.AddServer(rtDataServer);
                                    }
                                    else
                                    {
                                        if (rtDataServer.ModificationDate.CompareTo(ds.ModificationDate) > 0)
                                        {
                                            RealtimeDataServerManager.UpdateServer(rtDataServer.ID, rtDataServer);
                                        }
                                        else
                                        {
                                            rtInternetConn.Server = ds;
                                            ProfileManager[i].Save();
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            log.Error(null, e);
                        }

                        // The managers are saved inside the loop, but only when the reconciliation
                        // marked them dirty.
                        if (DialUpStationManager.IsDirty())
                        {
                            DialUpStationManager.Save();
                        }
                        if (RealtimeDataServerManager.IsDirty())
                        {
                            RealtimeDataServerManager.Save();
                        }
                    }
                }

                try
                {
                    // Reorders the profiles to match the ID order stored in the realtime settings.
                    ProfileManager.RearrangeProfileList(Settings.Realtime.ProfileIDs);
                }
                catch (System.Exception e)
                {
                    log.Error(null, e);
                }
                //Set logging rate
                DataLogger.LoggingRateKinematic = Settings.General.LoggingRateKinematic;
                m_bEngineReady = true;
            }
            catch (System.Exception ex)
            {
                log.Error(null, ex);
                throw ex;
            }
            log.Info("MeasurementEngine was started successfully!");
        }

        /// <summary>
        /// Clears the ready flag first, so IsEngineReady reports false while teardown runs. Devices
        /// are disconnected before the status bar and logger go. The log4net shutdown comes last
        /// because it closes the appenders, and errors logged earlier in the method still get
        /// written.
        /// </summary>
        internal static void Shutdown()
        {
            m_bEngineReady = false;

            DisconnectDevices();

            if (m_StatusBar != null)
            {
                m_StatusBar.Close();
                m_StatusBar = null;
            }

            try
            {
                if (m_GNSSDataLogger != null)
                {
                    if (m_GNSSDataLogger.IsLogging())
                    {
                        m_GNSSDataLogger.StopLogging();
                        // The logger reference is dropped only when it was logging. An idle logger
                        // object is kept.
                        m_GNSSDataLogger = null;
                    }
                }
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }

            try
            {
                LicenseManager.Shutdown();
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }

            log4net.LogManager.Shutdown();
        }

        /// <summary>
        /// Makes sure an SBAS profile exists: a match on either the name or the type counts as
        /// existing. Otherwise it creates a locked, active profile with an SBAS device, saves it,
        /// and inserts it at index 0. Errors are logged and rethrown to the caller.
        /// </summary>
        internal static void CreateSBASProfile()
        {
            try
            {
                for (int i = 0; i < ProfileManager.Count; i++)
                {
                    IRealtimeProfile profile = ProfileManager[i];
                    if (profile.Name == c_strSbasProfileName || profile.Type == RealtimeProfileType.SBAS)
                        return;
                }

                IRealtimeProfile rtProfile = ProfileManager.CreateProfile();
                rtProfile.Name = c_strSbasProfileName;
                rtProfile.Locked = true;
                rtProfile.Active = true;
                rtProfile.Description = "SBAS Profile";
                rtProfile.Device = new SBASDevice();
                rtProfile.Save();
                ProfileManager.InsertProfile(0, rtProfile);
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
                throw e;
            }
        }

        internal static bool IsRTKSourceConnected()
        {
            return m_bIsRTKConnected;
        }

        /// <summary>
        /// User entry point for connecting corrections. The license, device existence, device
        /// connection and the sensor's SBAS-only rule are checked first. A connect that is running
        /// or already done returns silently. Setting m_bShowConnStatusForm chooses the interactive
        /// wizard path in ConnectRTK.
        /// </summary>
        internal static void ConnectRTKSource()
        {
            try
            {
                if (!IsLicensed())
                {
                    throw new Exception(ALRINOR.Zeno.SurveyEngines.Resource.MsgLicenseNotValid);
                }

                IGNSSDevice gnssDevice = Device;
                if (gnssDevice == null) return;

                //Connection to the device must be established first
                if (gnssDevice.IsConnected() == false)
                {
                    MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgDeviceNotConnected, Product.Info(m_eApplicationType).Name, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }

                // For this sensor type, only a current profile of type SBAS may be connected; any
                // other profile gets a warning.
                if (gnssDevice.SensorType == GNSSSensorType.Teseo)
                {
                    IRealtimeProfile rtProfile = ProfileManager.CurrentProfile;
                    if (rtProfile == null || rtProfile.Type != RealtimeProfileType.SBAS)
                    {
                        MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgSupportsSBASOnly, Product.Info(m_eApplicationType).Name, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        return;
                    }
                }
                
                if (m_bConnecting || m_bIsRTKConnected) return;

                m_bShowConnStatusForm = true;
                                
                ConnectRTK();

                BringStatusBarToFront();
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
                throw e;
            }
        }

        /// <summary>
        /// Clears m_bConnecting first, so a stale flag cannot block a later ConnectRTK. It then
        /// disconnects on a worker thread and waits at most 10 s; after that it continues while the
        /// thread keeps running. The worker sets m_bInformRTKDisconnected to false, so this path
        /// raises no OnRTKDisconnected.
        /// </summary>
        internal static void DisconnectRTKSource()
        {
            Thread thrdRTK = null;

            try
            {
                m_bConnecting = false;
                if (m_bDisconnecting || IsRTKSourceConnected() == false) return;

                thrdRTK = new Thread(new ThreadStart(DisconnectRTKAsThread));
                thrdRTK.Start();
                thrdRTK.Join(10000);

                //It seems that a combination of running the status bar in a seperate thread and showing
                //a modal form displayed over the status bar may cause the status bar to show up at the
                //wrong location or not show up at all. Calling BringToFront() solves those issues.
                try
                {
                    // Invoke marshals the call to the status bar's own thread when the caller is
                    // on another thread.
                    if (m_StatusBar != null && m_StatusBar.InvokeRequired)
                    {
                        m_StatusBar.Invoke(new BringStatusbarToFrontHandler(BringStatusBarToFront));
                    }
                    else
                    {
                        BringStatusBarToFront();
                    } 
                }
                catch(Exception ex)
                {
                    log.Error(null, ex);
                }
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
                throw e;
            }
        }

        /// <summary>
        /// Raw-data logging handles the occupation when the application is the default type, or the
        /// data-download type with LogRawData on, and the device supports data logging. Otherwise
        /// the device's own positioning occupation is used. For example, data download with
        /// LogRawData off and a positioning device calls the device directly. A device with neither
        /// interface throws.
        /// </summary>
        internal static void StartPointOccupation()
        {
            try
            {
                if (!IsLicensed())
                {
                    throw new Exception(ALRINOR.Zeno.SurveyEngines.Resource.MsgLicenseNotValid);
                }

                IGNSSDevice gnssDevice = Device;
                
                if ((m_eApplicationType == ProductType.ZenoFIELD ||
                    (m_eApplicationType == ProductType.ZenoGNSSDataDownload && Settings.General.LogRawData)) &&
                    gnssDevice is IGNSSDataLoggingSystem)
                {
                    DataLogger.StartPointOccupation();
                }
                else
                {
                    if (gnssDevice is IGNSSPositioningSystem)
                    {
                        ((IGNSSPositioningSystem)gnssDevice).StartPointOccupation();
                    }
                    else
                    {
                        throw new Exception("Device does neither support IGNSSPositioningSystem nor IGNSSDataLoggingSystem");
                    }
                }
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
                throw e;
            }
        }

        /// <summary>
        /// Uses the same condition as StartPointOccupation, so the stop goes to the same component
        /// as the start as long as the application type, the LogRawData setting and the device are
        /// unchanged between the two calls. This method does not check the license.
        /// </summary>
        internal static void StopPointOccupation(UInt32 ulPointNum, string strPointID, out IGNSSPosition Pos, out IGNSSObservation Obs)
        {
            try
            {
                IGNSSDevice gnssDevice = Device;

                if ((m_eApplicationType == ProductType.ZenoFIELD || 
                    (m_eApplicationType == ProductType.ZenoGNSSDataDownload && Settings.General.LogRawData)) && 
                    gnssDevice is IGNSSDataLoggingSystem)
                {
                    DataLogger.StopPointOccupation(ulPointNum, strPointID, out Pos, out Obs);
                }
                else
                {
                    if (gnssDevice is IGNSSPositioningSystem)
                    {
                        ((IGNSSPositioningSystem)Device).StopPointOccupation(out Pos, out Obs);
                    }
                    else
                    {
                        throw new Exception("Device does neither support IGNSSPositioningSystem nor IGNSSDataLoggingSystem");
                    }
                }
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
                throw e;
            }
        }

        /// <summary>
        /// Stores the options and pushes them to the device together with the current product,
        /// license type and expiry. A later IsLicensed call overwrites m_eOptions.
        /// </summary>
        internal static void SetOptions(Options eOptions)
        {
            m_eOptions = eOptions;
            if (m_GNSSDevice != null && m_GNSSDevice is IAlrinorLicense)
            {
                ((IAlrinorLicense)m_GNSSDevice).SetLicense(m_eProductType, m_eLicenseType, eOptions, m_dtExpirationDate);
            }
        }

        internal static Options GetOptions()
        {
            return m_eOptions;
        }

        /// <summary>
        /// Stores the license data and pushes it to the device. A later IsLicensed call recomputes
        /// the license type but keeps the product type and expiry date set here.
        /// </summary>
        internal static void SetLicenseInfo(ProductType eProductType, LicenseType eLicenseType, DateTime dtExpiryDate)
        {
            m_eProductType = eProductType;
            m_eLicenseType = eLicenseType;
            m_dtExpirationDate = dtExpiryDate;
            if (m_GNSSDevice != null && m_GNSSDevice is IAlrinorLicense)
            {
                ((IAlrinorLicense)m_GNSSDevice).SetLicense(eProductType, eLicenseType, m_eOptions, dtExpiryDate);
            }
        }

        internal static void GetLicenseInfo(out ProductType eProductType, out LicenseType eLicenseType, out DateTime dtExpiryDate)
        {
            eProductType = m_eProductType;
            eLicenseType = m_eLicenseType;
            dtExpiryDate = m_dtExpirationDate;
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Body of the background connect thread. m_bConnecting stays true while the device's
        /// Connect blocks. The finally block arms the watchdog whether or not the connect
        /// succeeded: first check after 30000 ms, then every 5000 ms.
        /// </summary>
        private static void ConnectRealtimeDevice()
        {
            try
            {
                m_bConnecting = true;
                m_rtProfile.Device.Connect();
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }
            finally
            {
                m_bConnecting = false;
                ResetTimer(c_nReconnectTimeOut, c_nTimerInterval);
            }
        }

        /// <summary>
        /// Thread body used by DisconnectRTKSource. It clears the inform flag, so the disconnect it
        /// performs raises no OnRTKDisconnected event.
        /// </summary>
        private static void DisconnectRTKAsThread()
        {
            m_bInformRTKDisconnected = false;
            DisconnectRTK();
        }

        /// <summary>
        /// The watchdog is stopped first, so TimerTick cannot start another reconnect while this
        /// one runs. The finally block runs on every exit, including the early returns, clearing
        /// m_bConnecting and raising OnRTKConnected whenever m_bIsRTKConnected is true at that
        /// point.
        /// </summary>
        private static void ConnectRTK()
        {
            try
            {
                ResetTimer(Timeout.Infinite, Timeout.Infinite);
                if (m_bConnecting || m_bIsRTKConnected) return;

                m_bConnecting = true;
                m_rtProfile = ProfileManager.CurrentProfile;
                if (m_rtProfile == null)
                {
                    MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgNoActiveProfile, Product.Info(m_eApplicationType).Name, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }

                if (m_rtProfile.Device == null)
                {
                    MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgRTKConnectionFailed, Product.Info(m_eApplicationType).Name, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }

                // Handlers are detached before any path registers them again, so repeated connects
                // do not attach duplicate handlers.
                UnregisterRTKDeviceEvents();

                IGNSSDevice gnssDevice = Device;
                // For this sensor type with an internal antenna and heavy obstruction, SBAS is
                // refused with a warning. The cast assumes that sensor type implements the antenna
                // configuration interface; a failed cast ends in the catch block.
                if (gnssDevice != null && gnssDevice.SensorType == GNSSSensorType.GG03 &&
                    ((IAlrinorAntennaConfiguration)gnssDevice).AlrinorAntennaConfiguration == AlrinorAntennaConfigType.Internal &&
                    Settings.General.Obstruction == SkyViewObstruction.Heavy &&
                    m_rtProfile.Type == RealtimeProfileType.SBAS)
                {
                    MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgCannotConnectSBAS, Product.Info(m_eApplicationType).Name, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }

                if (!m_rtProfile.Active)
                {
                    MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgNoActiveProfile, Product.Info(m_eApplicationType).Name, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }

                // SBAS connects synchronously. It skips the wait, the wizard and the device
                // configuration, and it does not arm the watchdog; TimerTick ignores SBAS profiles
                // anyway.
                if (m_rtProfile.Type == RealtimeProfileType.SBAS)
                {
                    m_rtProfile.Device.Connect();
                    m_bIsRTKConnected = true;
                    RegisterRTKDeviceEvents();
                    return;
                }

                // Wait until some seconds have passed since the last disconnection
                TimeSpan tsElapsed = new TimeSpan();
                while (tsElapsed.TotalSeconds <= 8)
                {
                    tsElapsed = DateTime.Now.Subtract(m_dtDisconnectTime);
                    if (tsElapsed.TotalSeconds < 0) break;
                }

                // Interactive path: the wizard page matching the profile type runs the connection,
                // and only an OK result continues. The device is then configured under a wait
                // cursor with exceptions discarded, handlers are attached and the watchdog is
                // armed. Clearing m_bShowConnStatusForm makes later timer-driven reconnects take
                // the background path.
                if (m_bShowConnStatusForm)
                {
                    IProcessStatusWizardPage statusPage = null;
                    switch (m_rtProfile.Type)
                    {
                        case RealtimeProfileType.Internet:
                            statusPage = new InternetConnectionStatusPage();
                            break;
                        case RealtimeProfileType.DialUp:
                            statusPage = new DialUpConnectionStatusPage();
                            break;
                        case RealtimeProfileType.Radio:
                            statusPage = new RadioConnectionStatusPage();
                            break;
                    }

                    statusPage.SetObjects(new object[] { m_rtProfile });
                    ProcessStatusWizardDialog dlgStatus = new ProcessStatusWizardDialog(statusPage);
                    if (dlgStatus.Run() != DialogResult.OK) return;

                    m_bIsRTKConnected = true;

                    Cursor oldCursor = Cursor.Current;
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        SetDeviceConfiguration(m_rtProfile);
                    }
                    catch
                    {
                    }
                    finally
                    {
                        Cursor.Current = oldCursor;
                    }

                    RegisterRTKDeviceEvents();
                    ResetTimer(c_nReconnectTimeOut, c_nTimerInterval);
                    m_bShowConnStatusForm = false;
                }
                else
                {
                    // Background path: the connect runs on its own thread, and the link is marked
                    // connected and the device configured without waiting for it.
                    // ConnectRealtimeDevice arms the watchdog once Connect returns. The flag is
                    // set back to true so a later call takes the interactive path.
                    Thread thrdConnect = new Thread(new ThreadStart(ConnectRealtimeDevice));
                    thrdConnect.Start();
                    m_bIsRTKConnected = true;
                    SetDeviceConfiguration(m_rtProfile);
                    RegisterRTKDeviceEvents();
                    m_bShowConnStatusForm = true;
                }
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }
            finally
            {
                m_bConnecting = false;
                if (m_bIsRTKConnected && m_evhOnRTKConnected != null)
                {
                    m_evhOnRTKConnected();
                }
            }
        }

        /// <summary>
        /// Attaches the engine's connect and disconnect handlers to a device that supports events.
        /// A device without the interface, or a null device, is skipped.
        /// </summary>
        private static void RegisterDeviceEvents(IGNSSDevice gnssDevice)
        {
            try
            {
                if (gnssDevice != null && gnssDevice is IGNSSDeviceEvents)
                {
                    IGNSSDeviceEvents deviceEvents = (IGNSSDeviceEvents)gnssDevice;
                    if (m_evhOnDeviceConnected == null)
                    {
                        m_evhOnDeviceConnected = new GNSSDeviceEvents.OnConnectedEventHandler(GNSSDevice_OnConnected);
                    }
                    if (m_evhOnDeviceDisconnect == null)
                    {
                        m_evhOnDeviceDisconnect = new GNSSDeviceEvents.OnDisconnectEventHandler(GNSSDevice_OnDisconnect);
                    }
                    deviceEvents.OnConnected += m_evhOnDeviceConnected;
                    deviceEvents.OnDisconnect += m_evhOnDeviceDisconnect;
                }
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }
        }

        private static void UnregisterDeviceEvents(IGNSSDevice gnssDevice)
        {
            try
            {
                if (gnssDevice != null && gnssDevice is IGNSSDeviceEvents)
                {
                    IGNSSDeviceEvents deviceEvents = (IGNSSDeviceEvents)gnssDevice;
                    if (m_evhOnDeviceConnected != null)
                    {
                        deviceEvents.OnConnected -= m_evhOnDeviceConnected;
                    }
                    if (m_evhOnDeviceDisconnect != null)
                    {
                        deviceEvents.OnDisconnect -= m_evhOnDeviceDisconnect;
                    }
                }
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }
        }

        /// <summary>
        /// The cast assumes the profile's realtime device implements IRealtimeDeviceEvents. A
        /// failed cast is logged and no handler is attached.
        /// </summary>
        private static void RegisterRTKDeviceEvents()
        {
            try
            {
                if (m_rtProfile != null && m_rtProfile.Device != null)
                {
                    ((IRealtimeDeviceEvents)m_rtProfile.Device).OnDisconnected += m_evhOnRTKDeviceDisconnected;
                    ((IRealtimeDeviceEvents)m_rtProfile.Device).OnCorrectionDataReceived += m_evhOnCorrectionDataReceived;
                }
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }
        }

        private static void UnregisterRTKDeviceEvents()
        {
            try
            {
                if (m_rtProfile != null && m_rtProfile.Device != null)
                {
                    ((IRealtimeDeviceEvents)m_rtProfile.Device).OnDisconnected -= m_evhOnRTKDeviceDisconnected;
                    ((IRealtimeDeviceEvents)m_rtProfile.Device).OnCorrectionDataReceived -= m_evhOnCorrectionDataReceived;
                }
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }
        }

        /// <summary>
        /// Used by Shutdown. Reading Device here can resolve a device from the settings if none was
        /// set yet. The current profile is deactivated before the receiver is disconnected.
        /// </summary>
        private static void DisconnectDevices()
        {
            try
            {
                UnregisterDeviceEvents(Device);
                UnregisterRTKDeviceEvents();

                if (m_ProfileManager != null && m_ProfileManager.CurrentProfile != null)
                {
                    m_ProfileManager.CurrentProfile.Deactivate();
                }

                if (m_GNSSDevice != null && m_GNSSDevice.IsConnected())
                {
                    m_GNSSDevice.Disconnect();
                }
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }
        }

        /// <summary>
        /// Stops the watchdog, then tears down the correction link when the device supports both
        /// configuration interfaces. For non-SBAS profiles it clears the network type and data
        /// format on the receiver and applies them. The finally block runs even after the early
        /// return: it resets the flags, records the time that ConnectRTK's 8-second wait counts
        /// from, and may raise OnRTKDisconnected.
        /// </summary>
        private static void DisconnectRTK()
        {
            ResetTimer(Timeout.Infinite, Timeout.Infinite);

            try
            {
                ISurveyDevice surveyDevice = Device;
                if (!(surveyDevice is IGNSSDeviceConfiguration) || !(surveyDevice is IGNSSRealtimeConfiguration)) return;

                m_bDisconnecting = true;
                m_rtProfile = ProfileManager.CurrentProfile;

                bool bIsSBAS = false;
                if (m_rtProfile != null)
                {
                    bIsSBAS = m_rtProfile.Type == RealtimeProfileType.SBAS;
                    m_rtProfile.Deactivate();
                    UnregisterRTKDeviceEvents();
                }

                if (surveyDevice.IsConnected())
                {
                    if (!bIsSBAS)
                    {
                        IGNSSRealtimeConfiguration rtConfig = (IGNSSRealtimeConfiguration)surveyDevice;
                        rtConfig.NetworkType = RTKNetworkType.None;
                        rtConfig.RealtimeDataFormat = RTKDataFormat.None;
                        rtConfig.ApplyConfiguration();
                    }
                    ((IGNSSDeviceConfiguration)surveyDevice).RealtimeDevice = null;
                }

                // The reference antenna is cleared even when the receiver was not connected.
                Device.ReferenceAntenna = null;
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }
            finally
            {
                m_bDisconnecting = false;
                m_bIsRTKConnected = false;
                m_dtDisconnectTime = DateTime.Now;
                if (m_bInformRTKDisconnected && m_evhOnRTKDisconnected != null)
                {
                    m_evhOnRTKDisconnected();
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. When no profile is set or it is SBAS, nothing happens. If
        /// data arrived since the last tick, the flag is consumed and the method returns. Otherwise
        /// it reconnects once 30000 ms have passed since the last data and no connect or disconnect
        /// is running. For example, if data stops at t = 0, the tick after t = 30 s disconnects
        /// with the event raised and then calls ConnectRTK.
        /// </summary>
        private static void TimerTick(object objStateInfo)
        {
            try
            {
                if (m_rtProfile == null || m_rtProfile.Type == RealtimeProfileType.SBAS) return;

                if (m_bReceivingCorrections)
                {
                    m_bReceivingCorrections = false;
                    return;
                }

                TimeSpan tsSinceLastCorrection = DateTime.Now.Subtract(m_dtRTKReceivedTime);
                if (tsSinceLastCorrection.TotalMilliseconds < c_nReconnectTimeOut) return;

                if (m_bConnecting || m_bDisconnecting) return;

                m_bInformRTKDisconnected = true;
                DisconnectRTK();
                ConnectRTK();
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }
        }

        /// <summary>
        /// Re-arms or stops the shared timer; Timeout.Infinite for both values stops it.
        /// Exceptions, such as those from a disposed timer, are discarded.
        /// </summary>
        private static void ResetTimer(int nDueTime, int nPeriod)
        {
            try
            {
                m_thrdTimer.Change(nDueTime, nPeriod);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pushes the selected profile onto the receiver. The data format comes from the correction
        /// settings, or is SBAS for an SBAS connection. The network type is set only when the
        /// connection object implements IRealtimeCorrectionSettings, and the station ID only for
        /// radio. The receiver is then switched to rover mode and the settings applied. Any failure
        /// is logged and reported in a warning box.
        /// </summary>
        private static void SetDeviceConfiguration(IRealtimeProfile rtProfile)
        {
            try
            {
                IGNSSDevice gnssDevice = Device;
                if (!(gnssDevice is IGNSSDeviceConfiguration) || !(gnssDevice is IGNSSRealtimeConfiguration)) return;

                IRealtimeDevice rtDevice = rtProfile.Device;
                ((IGNSSDeviceConfiguration)gnssDevice).RealtimeDevice = rtDevice;

                string strReferenceStationID = null;
                IRealtimeSourceConnection sourceConnection = rtDevice.SourceConnection;
                IRealtimeCorrectionSettings correctionSettings = null;
                RTKDataFormat eDataFormat = RTKDataFormat.Unknown;

                if (sourceConnection is InternetConnection)
                {
                    correctionSettings = ((InternetConnection)sourceConnection).RealtimeCorrectionSettings;
                }
                else if (sourceConnection is DialUpConnection)
                {
                    correctionSettings = ((DialUpConnection)sourceConnection).RealtimeCorrectionSettings;
                }
                else if (sourceConnection is RadioConnection)
                {
                    strReferenceStationID = ((RadioConnection)sourceConnection).BaseStationID;
                    correctionSettings = ((RadioConnection)sourceConnection).RealtimeCorrectionSettings;
                }
                else if (sourceConnection is SBASConnection)
                {
                    eDataFormat = RTKDataFormat.SBAS;
                }

                // For any connection type other than the four above, correctionSettings is still
                // null here; the resulting exception ends in the catch block with the setup-failed
                // message.
                if (!(sourceConnection is SBASConnection))
                {
                    eDataFormat = correctionSettings.DataFormat;
                    // A named reference antenna that is not found in the antenna file leaves the
                    // receiver's current reference antenna unchanged. An empty name clears it.
                    if (!string.IsNullOrEmpty(correctionSettings.ReferenceAntennaName))
                    {
                        GNSSAntennaFile antennaFile = ALRINOR.Zeno.Devices.Utilities.AntennaFile;
                        IGNSSAntenna referenceAntenna = null;
                        if (antennaFile.SearchAntennaByName(correctionSettings.ReferenceAntennaName, out referenceAntenna))
                        {
                            gnssDevice.ReferenceAntenna = referenceAntenna;
                        }
                    }
                    else
                    {
                        gnssDevice.ReferenceAntenna = null;
                    }
                }

                RTKNetworkType eNetworkType = RTKNetworkType.None;
                if (sourceConnection is IRealtimeCorrectionSettings)
                {
                    eNetworkType = ((IRealtimeCorrectionSettings)sourceConnection).NetworkType;
                }

                IGNSSRealtimeConfiguration rtConfig = (IGNSSRealtimeConfiguration)gnssDevice;
                rtConfig.NetworkType = eNetworkType;
                rtConfig.RealtimeDataFormat = eDataFormat;
                rtConfig.ReferenceStationID = strReferenceStationID;
                rtConfig.OperationMode = GNSSDeviceOperationMode.Rover;
                rtConfig.ApplyConfiguration();
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
                MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgRTKSetupFailed, Product.Info(m_eApplicationType).Name, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Only a visible status bar is raised; a hidden or missing one is left alone.
        /// </summary>
        private static void BringStatusBarToFront()
        {
            try
            {
                if (m_StatusBar != null && m_StatusBar.Visible)
                {
                    m_StatusBar.BringToFront();
                }
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }
        }

        /// <summary>
        /// The caption is filled from the device name only while it is empty, so a caption set
        /// elsewhere is kept. The cast assumes the device implements ISurveyDeviceInfo; a failure
        /// is logged.
        /// </summary>
        private static void UpdateStatusBarCaption()
        {
            try
            {
                if (m_StatusBar != null && string.IsNullOrEmpty(m_StatusBar.Caption))
                {
                    m_StatusBar.Caption = ((ISurveyDeviceInfo)Device).Name;
                }
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Device connect handler, possibly called on a device thread. It activates the current
        /// profile and updates the status bar caption, using Invoke when needed so the caption is
        /// set on the status bar's thread.
        /// </summary>
        private static void GNSSDevice_OnConnected()
        {
            try
            {
                m_rtProfile = ProfileManager.CurrentProfile;
                if (m_rtProfile != null)
                {
                    m_rtProfile.Activate();
                }

                if (m_StatusBar != null && m_StatusBar.InvokeRequired)
                {
                    m_StatusBar.Invoke(new UpdateStatusBarCaptionHandler(UpdateStatusBarCaption));
                }
                else
                {
                    UpdateStatusBarCaption();
                }
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }
        }

        /// <summary>
        /// Device disconnect handler. It tears down an active correction link with the event
        /// raised, so subscribers learn that RTK dropped with the receiver. It also resets the
        /// quality gates inspector if one exists.
        /// </summary>
        private static void GNSSDevice_OnDisconnect()
        {
            try
            {
                if (IsRTKSourceConnected())
                {
                    m_bInformRTKDisconnected = true;
                    DisconnectRTK();
                }

                if (m_QualityGatesInspector != null)
                {
                    m_QualityGatesInspector.Reset();
                }
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }
        }

        /// <summary>
        /// Sets the flag only for a non-null packet with a positive length. Only such packets
        /// refresh the time that TimerTick measures silence from.
        /// </summary>
        private static void RealtimeDevice_OnCorrectionDataReceived(byte[] Data, int DataLength)
        {
            try
            {
                if (Data != null)
                {
                    m_bReceivingCorrections = DataLength > 0;
                }
                else
                {
                    m_bReceivingCorrections = false;
                }

                if (m_bReceivingCorrections)
                {
                    m_dtRTKReceivedTime = DateTime.Now;
                }
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }
        }

        /// <summary>
        /// Switching profiles stops the watchdog and detaches the handlers from the old profile's
        /// device before m_rtProfile changes, so they can still be found for removal. The link
        /// itself is not disconnected here.
        /// </summary>
        private static void ProfileManager_OnCurrentProfileChanged(IRealtimeProfile Profile)
        {
            try
            {
                ResetTimer(Timeout.Infinite, Timeout.Infinite);
                UnregisterRTKDeviceEvents();
                m_rtProfile = ProfileManager.CurrentProfile;
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }
        }

        /// <summary>
        /// Raised by the realtime device. It clears the connected flag and passes the loss on only
        /// when the inform flag is set.
        /// </summary>
        private static void RealtimeDevice_OnDisconnected()
        {
            try
            {
                m_bIsRTKConnected = false;
                if (m_bInformRTKDisconnected && m_evhOnRTKDisconnected != null)
                {
                    m_evhOnRTKDisconnected();
                }
            }
            catch (System.Exception e)
            {
                log.Error(null, e);
            }
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Created on first read and reused after that, like the other lazily created members
        /// below.
        /// </summary>
        internal static ISurveyDeviceDriverFactory SurveyDeviceDriverFactory
        {
            get 
            {
                if (m_surveyDeviceDriverFactory == null)
                {
                    m_surveyDeviceDriverFactory = new SurveyDeviceDriverFactory();
                }
                return m_surveyDeviceDriverFactory;
            }
        }

        /// <summary>
        /// The getter creates an inspector from the current Settings on first read. The setter also
        /// hands the value, including null, to a device that inspects quality gates; after a null,
        /// the next read creates a fresh inspector.
        /// </summary>
        internal static IQualityGatesInspector QualityGatesInspector
        {
            get
            {
                if (m_QualityGatesInspector == null)
                {
                    m_QualityGatesInspector = new QualityGatesInspector(Settings);
                }
                return m_QualityGatesInspector;
            }

            set
            {
                m_QualityGatesInspector = value;
                if (m_GNSSDevice is IInspectQualityGates)
                {
                    ((IInspectQualityGates)m_GNSSDevice).QualityGatesInspector = m_QualityGatesInspector;
                }
            }
        }

        /// <summary>
        /// The first read, or the first read after ResetDevice, resolves the driver stored in the
        /// settings. If none is stored, the default driver type is looked up and recorded in the
        /// settings without saving, and its device is installed. The setter persists the driver for
        /// the given device and saves before installing it. It throws when no driver owns that
        /// device.
        /// </summary>
        internal static ALRINOR.Zeno.GNSS.Devices.IGNSSDevice Device
        {
            get
            {

                if (!m_bGNSSDeviceSet)
                {
                    ISurveyDeviceDriver surveyDeviceDriver = Settings.Devices.GNSSSettings.GetSurveyDeviceDriver();
                    if (surveyDeviceDriver == null)
                    {
                        Type t = typeof(Zeno.SurveyDeviceDrivers.SurveyDeviceDriverGG03);
                        surveyDeviceDriver = GetSurveyDeviceDriver(t);
                        Settings.Devices.GNSSSettings.SetSurveyDeviceDriver(surveyDeviceDriver);
                    }
                    SetDevice(surveyDeviceDriver.Device);
                }
                return m_GNSSDevice;
            }

            set
            {
                ISurveyDeviceDriver surveyDeviceDriver = GetSurveyDeviceDriver(value);
                if (surveyDeviceDriver == null)
                {
                    throw new Exception("No survey device driver registered for this survey device!");
                }
                Settings.Devices.GNSSSettings.SetSurveyDeviceDriver(surveyDeviceDriver);
                Settings.Save();

                SetDevice(value);
            }
        }

        internal static VersionInfo Version
        {
            get
            {
                return m_VersionInfo;
            }
            set
            {
                m_VersionInfo = value;
            }
        }

        /// <summary>
        /// Switching to the data-download type activates the output port mapped to the virtual COM
        /// port and drops the quality gates inspector. Switching back does not undo either step.
        /// </summary>
        internal static ProductType ApplicationType
        {
            get
            {
                return m_eApplicationType;
            }
            set
            {
                m_eApplicationType = value;
                if (m_eApplicationType == ProductType.ZenoGNSSDataDownload)
                {
                    string strOutputPortDescr;
                    string strOutputComPort;
                    NMEAOutputPortManager.GetVirtualComPortMapping(out strOutputPortDescr, out strOutputComPort);
                    NMEAOutputPortManager.ActivatePort(strOutputPortDescr);

                    QualityGatesInspector = null;
                }
            }
        }

        /// <summary>
        /// Created on first read from m_strSettingsPath. Replacing the object through the setter
        /// does not reconfigure the current device.
        /// </summary>
        internal static GNSSSettings Settings
        {
            get
            {
                if (m_GNSSSettings == null)
                {
                    m_GNSSSettings = new GNSSSettings(m_strSettingsPath);
                }
                return m_GNSSSettings;
            }
            set
            {
                m_GNSSSettings = value;
            }
        }

        /// <summary>
        /// Writes to the settings and to a coordinate-system-capable device, but does not save the
        /// settings. DatumTransformation below works the same way.
        /// </summary>
        internal static ALRINOR.Zeno.SpatialReferences.ISpatialReference SpatialReference
        {
            get
            {
                return Settings.CoordinateSystem.SpatialReference;
            }
            set
            {
                Settings.CoordinateSystem.SpatialReference = value;

                ICoordinateSystemSupport coordSysDevice = Device as ICoordinateSystemSupport;
                if (coordSysDevice != null)
                {
                    coordSysDevice.SpatialReference = value;
                }
            }
        }

        internal static ALRINOR.Zeno.SpatialReferences.IDatumTransformation DatumTransformation
        {
            get
            {
                return Settings.CoordinateSystem.DatumTransformation;
            }
            set
            {
                Settings.CoordinateSystem.DatumTransformation = value;

                ICoordinateSystemSupport coordSysDevice = Device as ICoordinateSystemSupport;
                if (coordSysDevice != null)
                {
                    coordSysDevice.DatumTransformation = value;
                }
            }
        }

        /// <summary>
        /// Created on first read, using the parent handle in place at that moment.
        /// </summary>
        internal static GNSSStatusBar StatusBar
        {
            get
            {
                if (m_StatusBar == null)
                {
                    m_StatusBar = new GNSSStatusBar(m_hwndParent);
                }
                return m_StatusBar;
            }
        }

        internal static GNSSDataLogger DataLogger
        {
            get
            {
                if (m_GNSSDataLogger == null)
                {
                    m_GNSSDataLogger = new GNSSDataLogger();
                }
                return m_GNSSDataLogger;
            }
        }

        /// <summary>
        /// Stored on the resource class, so message texts looked up afterwards, such as those in
        /// the message boxes above, use this culture.
        /// </summary>
        internal static CultureInfo CurrentUICulture
        {
            get
            {
                return ALRINOR.Zeno.SurveyEngines.Resource.Culture;
            }
            set
            {
                ALRINOR.Zeno.SurveyEngines.Resource.Culture = value;
            }
        }

        /// <summary>
        /// These managers are created on first read and rooted at the same settings folder as
        /// Settings.
        /// </summary>
        internal static RealtimeProfileManager ProfileManager
        {
            get
            {
                if (m_ProfileManager == null)
                {
                    m_ProfileManager = new RealtimeProfileManager(m_strSettingsPath);
                }
                return m_ProfileManager;
            }
        }

        internal static DialUpStationManager DialUpStationManager
        {
            get
            {
                if (m_DialUpStationManager == null)
                {
                    m_DialUpStationManager = new DialUpStationManager(m_strSettingsPath);
                }
                return m_DialUpStationManager;
            }
        }

        internal static NMEAOutputPortManager NMEAOutputPortManager
        {
            get
            {
                if (m_nmeaOutputPortManager == null)
                {
                    m_nmeaOutputPortManager = new NMEAOutputPortManager(m_strSettingsPath);
                }
                return m_nmeaOutputPortManager;
            }
        }

        internal static RealtimeDeviceManager RealtimeDeviceManager
        {
            get
            {
                if (m_RealtimeDeviceManager == null)
                {
                    m_RealtimeDeviceManager = new RealtimeDeviceManager(m_strSettingsPath);
                }
                return m_RealtimeDeviceManager;
            }
        }

        internal static RealtimeDataServerManager RealtimeDataServerManager
        {
            get
            {
                if (m_RealtimeDataServerManager == null)
                {
                    m_RealtimeDataServerManager = new RealtimeDataServerManager(m_strSettingsPath);
                }
                return m_RealtimeDataServerManager;
            }
        }

        internal static PairedBluetoothDevicesManager PairedBluetoothDevicesManager
        {
            get
            {
                if (m_PairedBTDevicesManager == null)
                {
                    m_PairedBTDevicesManager = new PairedBluetoothDevicesManager(m_strSettingsPath);
                }
                return m_PairedBTDevicesManager;
            }
        }

        #endregion
     
    }
}
