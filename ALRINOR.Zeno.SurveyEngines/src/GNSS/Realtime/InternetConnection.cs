/*
 * Holds the saved settings and shared plumbing for internet-based correction sources. The saved
 * settings are credentials, server, mountpoint and correction settings. The plumbing is handles,
 * threads and flags for the runtime link. Activation and disconnect are empty virtual hooks that
 * subclasses fill in, using the protected helpers. The helpers write the modem DevCfg value into a
 * RAS phonebook key, switch off the network location wizard, delete a RAS entry with a
 * user-prefixed fallback name, and raise the two connection events. MobilePhone.Connect sets
 * DeviceType, subscribes to OnRealtimeDeviceConnected, calls an Activate method unless
 * ConnectionType is InternalGPRS, and then reads Server, so Server must be set beforehand.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;
using ALRINOR.Zeno.Connections.Ras;
using System.Runtime.InteropServices;
using Bluetooth = ALRINOR.Zeno.Connections.Bluetooth;
using Microsoft.Win32;
using log4net;
using ALRINOR.Zeno.Devices;
using ALRINOR.Zeno.GNSS;

namespace ALRINOR.Zeno.GNSS.Realtime
{
    /// <summary>
    /// Base for internet correction sources. Activation and Disconnect do nothing here.
    /// ConnectionType has no setter, so only subclasses set m_eConnectionType. The protected
    /// constructor keeps this type from being created directly.
    /// </summary>
    [Serializable()]
    [XmlType(TypeName = "InternetConnection", Namespace = "ALRINOR.Devices.GNSS.Realtime")]
    class InternetConnection : IRealtimeSourceConnection
    {
        #region delegates

        /// <summary>
        /// Signature for OnConnectionEstablished; the bool carries the outcome passed to
        /// RaiseEventOnConnectionEstablished.
        /// </summary>
        public delegate void OnConnectionEstablishedEventHandler(bool Success);

        #endregion

        protected const string c_strModemType = "modem";
        /// <summary>
        /// Written as binary DevCfg, two hex characters per byte, so the length must stay even.
        /// </summary>
        protected const string c_strDeviceConfig = "30000000780000001001000000C201000000080000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000";

        /// <summary>
        /// Static logger shared by all instances; SetNetworkLocationWizardOff and DeleteRASEntry
        /// write to it.
        /// </summary>
        [XmlIgnore()]
        private static ILog log = LogManager.GetLogger
                        (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region fields

        /// <summary>
        /// Kept in XML as UserID and exposed through the UserID property.
        /// </summary>
        [XmlElement(ElementName = "UserID")]
        private string m_strUserID;
        /// <summary>
        /// Dial timeout in milliseconds.
        /// </summary>
        [XmlIgnore()]
        protected int m_nDialTimeout = 30000;
        [XmlElement(ElementName = "Password")]
        private string m_strPassword;
        [XmlElement(ElementName = "MountpointID")]
        private string m_strMountpointId;
        [XmlElement(ElementName = "StaticIPAddress")]
        private string m_strStaticIPAddress;

        [XmlElement(ElementName = "UseAuthentication")]
        private bool m_bUseAuthentication;
        [XmlElement(ElementName = "UseStaticIPAddress")]
        private bool m_bUseStaticIPAddress;

        /// <summary>
        /// MobilePhone.Connect assigns this to its own Server, and that setter builds an NTRIP
        /// client from the address, port and credentials. A null here therefore fails the connect.
        /// </summary>
        [XmlElement(ElementName = "RealtimeDataServer")]
        private RealtimeDataServer m_RealtimeDataServer;
        /// <summary>
        /// Can be null after loading or after a null assignment; the RealtimeCorrectionSettings
        /// getter fills it in.
        /// </summary>
        [XmlElement(ElementName = "CorrectionSettings")]
        private IRealtimeCorrectionSettings m_CorrectionSettings;
        /// <summary>
        /// Starts as IntPtr.Zero, and no method here changes it.
        /// </summary>
        [XmlIgnore()]
        protected IntPtr m_hConnectionHandle = System.IntPtr.Zero;
        [XmlIgnore()]
        protected bool m_bRasDialReturned = false;
        [XmlIgnore()]
        protected bool m_bBtDeviceConnected = false;
        [XmlIgnore()]
        protected Thread m_thrdWorkerThread;
        [XmlIgnore()]
        protected bool m_bInternalGSMConnected = false;
        [XmlIgnore()]
        protected RealtimeDeviceType m_eRtDeviceType;
        [XmlIgnore()]
        protected Timer m_thrdTimer;
        /// <summary>
        /// Has no setter, so it keeps the enum's default member until a subclass assigns it.
        /// MobilePhone skips Bluetooth and modem activation when this is InternalGPRS.
        /// </summary>
        [XmlIgnore()]
        protected InternetConnectionType m_eConnectionType;
        [XmlIgnore()]
        protected InternalGSMConnection m_internalGSMConn;

        #endregion

        #region eventhandler

        public event OnConnectionEstablishedEventHandler OnConnectionEstablished;
        /// <summary>
        /// MobilePhone.Connect attaches a handler here and re-raises the result as its own
        /// OnDeviceConnected.
        /// </summary>
        public event MobilePhone.OnDeviceConnectedEventHandler OnRealtimeDeviceConnected;

        #endregion

        #region constructor
        protected InternetConnection()
        {
        }
        #endregion


        #region properties

        public string UserID
        {
            get
            {
                return m_strUserID;
            }
            set
            {
                m_strUserID = value;
            }
        }

        public string Password
        {
            get
            {
                return m_strPassword;
            }
            set
            {
                m_strPassword = value;
            }
        }

        public string StaticIPAddress
        {
            get
            {
                return m_strStaticIPAddress;
            }
            set
            {
                m_strStaticIPAddress = value;
            }
        }

        public bool UseAuthentication
        {
            get
            {
                return m_bUseAuthentication;
            }
            set
            {
                m_bUseAuthentication = value;
            }
        }

        public bool UseStaticIPAddress
        {
            get
            {
                return m_bUseStaticIPAddress;
            }
            set
            {
                m_bUseStaticIPAddress = value;
            }
        }

        public RealtimeDataServer Server
        {
            get { return m_RealtimeDataServer; }
            set { m_RealtimeDataServer = value; }
        }

        public string MountpointID
        {
            get { return m_strMountpointId; }
            set { m_strMountpointId = value; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Read-only; MobilePhone.Connect uses it to decide whether an Activate call is needed at
        /// all.
        /// </summary>
        public InternetConnectionType ConnectionType
        {
            get { return m_eConnectionType; }
        }

        /// <summary>
        /// MobilePhone.Connect copies its own DeviceType here before calling either Activate
        /// method.
        /// </summary>
        public RealtimeDeviceType DeviceType
        {
            get { return m_eRtDeviceType; }
            set { m_eRtDeviceType = value; }
        }

        /// <summary>
        /// Created on first read, so the getter never returns null.
        /// </summary>
        public IRealtimeCorrectionSettings RealtimeCorrectionSettings
        {
            get 
            {
                // A null set through the setter is replaced by a fresh default object on the next
                // read.
                if (m_CorrectionSettings == null)
                    m_CorrectionSettings = new RealtimeCorrectionSettings();

                return m_CorrectionSettings; 
            }
            set { m_CorrectionSettings = value; }
        }

        /// <summary>
        /// MobilePhone.Connect calls this when the device link is a BluetoothConnection and
        /// ConnectionType is not InternalGPRS. In this type the call has no effect.
        /// </summary>
        public virtual void ActivateConnectionViaBluetooth(BluetoothConnection btConnection)
        {
        }

        /// <summary>
        /// Called in the same way when the device link is an InternalGSMConnection.
        /// </summary>
        public virtual void ActivateConnectionViaInternalModem(InternalGSMConnection internalGSMConnection)
        {
        }

        /// <summary>
        /// Creates or opens the RasBook key for the entry and stores the DevCfg bytes. Failures are
        /// silently ignored.
        /// </summary>
        protected void SetInternalGSMModemConfig(string strConnectionName)
        {
            // Any exception, from the registry or from a bad hex pair, ends here and leaves
            // nothing written. For example, entry "GPRS" targets "\Comm\RasBook\GPRS" under the
            // current user.
            try
            {
                //open the SubKey

                using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(
                                        String.Format("\\Comm\\RasBook\\{0}", strConnectionName)))
                {
                    // CreateSubKey returns null when it cannot open or create the key. In that
                    // case the value is skipped.
                    if (regKey != null)
                    {
                        int nLen = c_strDeviceConfig.Length;
                        // One byte per character pair, e.g. "C2" becomes 0xC2 (194).
                        byte[] bytes = new byte[nLen / 2];

                        // i advances two characters per pass and i / 2 picks the output slot, so
                        // characters 4 and 5 fill bytes[2]. Convert.ToByte throws on a pair that
                        // is not hex.
                        for (int i = 0; i < nLen; i += 2)
                            bytes[i / 2] = Convert.ToByte(c_strDeviceConfig.Substring(i, 2), 16);

                     
                        // add the new value to the registry as a byte array
                        regKey.SetValue("DevCfg", bytes, RegistryValueKind.Binary);

                        regKey.Close();
                    }
                }
                
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Subscriber exceptions are swallowed so raising the event cannot fail the connect path.
        /// </summary>
        protected void RaiseEventOnConnectionEstablished(bool Success)
        {
            try
            {
                // With no subscribers the call is skipped rather than throwing.
                if (OnConnectionEstablished != null)
                    OnConnectionEstablished(Success);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Subscriber exceptions are swallowed here as well.
        /// </summary>
        protected void RaiseEventOnRealtimeDeviceConnected(bool Success)
        {
            try
            {
                if (OnRealtimeDeviceConnected != null)
                    OnRealtimeDeviceConnected(Success);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Drops every subscriber of both events at once, so anyone still interested must subscribe
        /// again before the next connect.
        /// </summary>
        protected void UnregisterEvents()
        {
            OnConnectionEstablished = null;
            OnRealtimeDeviceConnected = null;
        }

        /// <summary>
        /// Writes Show = 0 as a DWORD. Failures are logged, not thrown.
        /// </summary>
        protected void SetNetworkLocationWizardOff()
        {
            try
            {
                // Opens the key if it exists, otherwise creates it, so a missing wizard key is not
                // an error.
                using (RegistryKey RegKey =
                    Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows NT\\CurrentVersion\\Network\\NwCategoryWizard"))
                {
                    RegKey.SetValue("Show", 0, RegistryValueKind.DWord);
                    RegKey.Close();
                }
            }
            catch (Exception ex)
            {
                AppUtilities.LogError(log, ex);
            }
        }

        /// <summary>
        /// If deleting the plain name fails, the ref argument is renamed to
        /// "&lt;user&gt;_&lt;name&gt;" and that entry is deleted instead. For example "GPRS"
        /// becomes "surveyor_GPRS", or "User_GPRS" when the user name cannot be read. The caller
        /// sees the new name even if the second delete also fails.
        /// </summary>
        protected void DeleteRASEntry(ref string strEntryName)
        {
            // Outer catch logs anything the inner blocks let through.
            try
            {
                // Default used when reading Environment.UserName throws.
                string username = "User";

                try
                {
                    username = System.Environment.UserName;
                }
                catch
                {
                }

                // EntryExist guards the delete, so a name that is not in the phonebook is left
                // unchanged and no fallback is tried.
                try
                {
                    if (RasClient.EntryExist(strEntryName))
                        RasClient.DeleteEntry(strEntryName);
                }
                catch
                {
                    log.Debug("Failed to delete the entry: " + strEntryName);
                    // The ref argument is renamed before the retry, so the caller gets the
                    // prefixed name whether or not the retry succeeds.
                    strEntryName = username + "_" + strEntryName;
                    try
                    {
                        // A failure here is ignored without logging.
                        if (RasClient.EntryExist(strEntryName))
                            RasClient.DeleteEntry(strEntryName);
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception excp)
            {
                AppUtilities.LogError(log, excp);
            }
        }
        #endregion

        #region IRealtimeSourceConnection Members

        /// <summary>
        /// Empty here; subclasses override it to close their link.
        /// </summary>
        public virtual void Disconnect()
        {
        }

        /// <summary>
        /// Not virtual, so every subclass reports INTERNET as its type.
        /// </summary>
        public RealtimeSourceConnectionType Type
        {
            get { return RealtimeSourceConnectionType.INTERNET; }
        }

        #endregion
    }
}
