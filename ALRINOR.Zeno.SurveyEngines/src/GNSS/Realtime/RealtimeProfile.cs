using System;
using System.Threading;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Reflection;

using log4net;

using ALRINOR.Zeno.Utilities;

namespace ALRINOR.Zeno.GNSS.Realtime
{
    // Every object added here has to be added to the list of known types used by the serializer inside the Load function below
    [Serializable]
    [XmlType(TypeName = "RealtimeProfile", Namespace = "ALRINOR.Devices.GNSS.Realtime")]
    internal class RealtimeProfile : IRealtimeProfile, ICloneable
    {
        #region types
        /// <summary>
        /// Holds everything that Save writes and Load replaces. A new instance draws a random Guid,
        /// so a profile that is never loaded keeps an ID of its own.
        /// </summary>
        [Serializable()]
        [XmlType(TypeName = "Settings")]
        public class Settings
        {
            // ID should be defined first so that it is still known to the serializer in case reading the Version attribute fails
            /// <summary>
            /// Unique ID of a profile
            /// </summary>
            [XmlElement(ElementName = "ID")]
            private Guid m_ID = Guid.NewGuid();
            /// <summary>
            /// Active status of a profile
            /// </summary>
            [XmlElement(ElementName = "Active")]
            private bool m_bActive = false;
            /// <summary>
            /// Lock status of a profile. When locked, a profile cannot be edited
            /// </summary>
            [XmlElement(ElementName = "Locked")]
            private bool m_bLocked = false;
            /// <summary>
            /// Stores the name of the profile
            /// </summary>
            [XmlElement(ElementName = "Name")]
            private string m_strName;
            /// <summary>
            /// Stores the description of a profile
            /// </summary>
            [XmlElement(ElementName = "Description")]
            private string m_strDescription;
            /// <summary>
            /// Stores the device used for profile data collection
            /// </summary>
            [XmlElement(ElementName = "Device")]
            private IRealtimeDevice m_Device;

            /// <summary>
            /// Unique ID of a profile
            /// </summary>
            public Guid ID { get { return m_ID; } set { m_ID = value; } }
            /// <summary>
            /// Active status of a profile
            /// </summary>
            public bool Active { get { return m_bActive; } set { m_bActive = value; } }
            /// <summary>
            /// Lock status of a profile. When locked, a profile cannot be edited
            /// </summary>
            public bool Locked { get { return m_bLocked; } set { m_bLocked = value; } }
            /// <summary>
            /// Stores the name of the profile
            /// </summary>
            public string Name { get { return m_strName; } set { m_strName = value; } }
            /// <summary>
            /// Stores the description of a profile
            /// </summary>
            public string Description { get { return m_strDescription; } set { m_strDescription = value; } }
            /// <summary>
            /// Stores the device used for profile data collection
            /// </summary>
            public IRealtimeDevice Device { get { return m_Device; } set { m_Device = value; } }
        }
        #endregion
        #region private variables
        [XmlIgnore()]
        private static ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        [XmlIgnore()]
        private const string c_strXmlRootNode = "Root";
        /// <summary>
        /// Name for the XML node containing the profile settings
        /// </summary>
        [XmlIgnore()]
        private const string c_strXmlSettingsNode = "ProfileDefinition";

        /// <summary>
        /// Not persisted. It must be set before Load or Save, because File.Open rejects a null
        /// path.
        /// </summary>
        [XmlIgnore()]
        private string m_strFile;
        /// <summary>
        /// Created up front so the properties work before any Load.
        /// </summary>
        [XmlElement(ElementName = "Settings")]
        private Settings m_Settings = new Settings();
        #endregion

        #region construction/destruction
        public RealtimeProfile()
        {
        }
        #endregion

        #region private methods
        /// <summary>
        /// Runs on the Activate thread. The modem is switched on only if this profile goes through
        /// the internal GSM connection and the GNSS device is connected. In every other case
        /// nothing happens. Failures are logged only.
        /// </summary>
        private void SwitchONDeviceConnection()
        {
            try
            {
                if (Device != null)
                {
                    if (Device.DeviceConnection is ALRINOR.Zeno.GNSS.Realtime.InternalGSMConnection)
                    {
                        if (GNSSMeasurementEngine.Device.IsConnected())
                        {
                            ((InternalGSMConnection)Device.DeviceConnection).SwitchONModem();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("SwitchDeviceConnection: Target: " + ex.StackTrace + " Message: " + ex.Message);
            }
        }
        /// <summary>
        /// Runs on the Deactivate thread. The device is always disconnected. The internal modem is
        /// switched off only when the current profile no longer needs it. Exceptions are logged and
        /// not rethrown, because an unhandled exception on a worker thread ends the process.
        /// </summary>
        private void SwitchOFFDeviceConnection()
        {
            try
            {
                // Before shutting down the connection, check if it isn't still needed for GNSS
                if (Device != null)
                {
                    // Disconnect comes before any modem switch-off, so the device link is closed
                    // while the modem under it is still up.
                    Device.Disconnect();

                    if (Device.DeviceConnection is ALRINOR.Zeno.GNSS.Realtime.InternalGSMConnection)
                    {
                        ALRINOR.Zeno.GNSS.Realtime.IRealtimeProfile RtProfile =
                            GNSSMeasurementEngine.ProfileManager.CurrentProfile;
                        // The modem is switched off if there is no current profile, or the current
                        // profile does not use the internal GSM connection, or the GNSS device is
                        // not connected. Otherwise the modem stays on for the current profile.
                        if (RtProfile == null ||
                            !(RtProfile.Device.DeviceConnection is ALRINOR.Zeno.GNSS.Realtime.InternalGSMConnection) ||
                            !GNSSMeasurementEngine.Device.IsConnected())
                        {
                            ((InternalGSMConnection)Device.DeviceConnection).SwitchOFFModem();
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                log.Error("SwitchOFFDeviceConnection: Target: " + ex.StackTrace + " Message: " + ex.Message);
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// Read-only here. It changes only when Load replaces m_Settings.
        /// </summary>
        public Guid ID { get { return m_Settings.ID; } }
        public bool Active { get { return m_Settings.Active; } set { m_Settings.Active = value; } }
        public bool Locked { get { return m_Settings.Locked; } set { m_Settings.Locked = value; } }
        public string Name { get { return m_Settings.Name; } set { m_Settings.Name = value; } }
        public string FileName { get { return m_strFile; } set { m_strFile = value; } }
        public string Description { get { return m_Settings.Description; } set { m_Settings.Description = value; } }
        /// <summary>
        /// Derived from the source connection on every read. It stays 0, the enum default, when
        /// there is no device, no source connection, or a connection type not listed below.
        /// </summary>
        public RealtimeProfileType Type
        {
            get
            {
                RealtimeProfileType retValue = 0;

                if (m_Settings.Device != null && m_Settings.Device.SourceConnection != null)
                {
                    switch (m_Settings.Device.SourceConnection.Type)
                    {
                        case RealtimeSourceConnectionType.Bluetooth:
                            retValue = RealtimeProfileType.UserBluetoothPort;
                            break;
                        case RealtimeSourceConnectionType.Port:
                            retValue = RealtimeProfileType.UserPort;
                            break;
                        case RealtimeSourceConnectionType.Internal:
                            retValue = RealtimeProfileType.InternalGsmModem;
                            break;
                        case RealtimeSourceConnectionType.Spectra:
                            retValue = RealtimeProfileType.Spectra;
                            break;
                    }
                }
                return retValue;
            }
        }
        public IRealtimeDevice Device { get { return m_Settings.Device; } set { m_Settings.Device = value; } }

        #endregion
        #region public methods
        /// <summary>
        /// FileName must be set first. FileMode.Open throws if the file is missing. A successful
        /// load replaces the whole Settings object, including ID and Active. A null result keeps
        /// the current settings.
        /// </summary>
        public void Load()
        {
            using (Stream fs = File.Open(m_strFile, FileMode.Open, FileAccess.Read))
            {
                using (XmlFormatter Formatter = new XmlFormatter(XmlFormatter.CreateReader(fs)))
                {
                    // Every concrete type that can appear under Settings has to be listed here, as
                    // the header comment requires. Device is declared as an interface, so its
                    // element types cannot be taken from the field. A type left out of this list
                    // cannot be read back.
                    Type[] rgTypes = new Type[] { typeof(ALRINOR.Zeno.GNSS.Realtime.CGRRadio),
                                                  typeof(ALRINOR.Zeno.GNSS.Realtime.InternetConnectionAPN),
                                                  typeof(ALRINOR.Zeno.GNSS.Realtime.InternetConnectionDialUp),
                                                  typeof(ALRINOR.Zeno.Connections.Ras.RasPDPContext),
                                                  typeof(RealtimeProfile.Settings),
                                                  typeof(ALRINOR.Zeno.GNSS.Realtime.BeaconRadio),
                                                  typeof(ALRINOR.Zeno.GNSS.Realtime.Radio),
                                                  typeof(ALRINOR.Zeno.GNSS.Realtime.SBASDevice),
                                                  typeof(ALRINOR.Zeno.GNSS.Realtime.MobilePhone),
                                                  typeof(ALRINOR.Zeno.Devices.ATCommands),
                                                  typeof(ALRINOR.Zeno.Ports.ComPortConnection),
                                                  typeof(ALRINOR.Zeno.GNSS.Realtime.BluetoothConnection),
                                                  typeof(ALRINOR.Zeno.GNSS.Realtime.InternalGSMConnection),
                                                  typeof(ALRINOR.Zeno.GNSS.Realtime.SBASConnection),
                                                  typeof(ALRINOR.Zeno.GNSS.Realtime.RadioConnection),
                                                  typeof(ALRINOR.Zeno.GNSS.Realtime.DialUpConnection),
                                                  typeof(ALRINOR.Zeno.GNSS.Realtime.InternetConnectionActive),
                                                  typeof(ALRINOR.Zeno.GNSS.Realtime.DialUpStation),
                                                  typeof(ALRINOR.Zeno.GNSS.Realtime.RealtimeDataServer),
                                                  typeof(ALRINOR.Zeno.GNSS.Realtime.RealtimeCorrectionSettings)};

                    object o = Formatter.Deserialize(c_strXmlSettingsNode, rgTypes);
                    Settings settings = (Settings)o;
                    if (settings != null)
                        m_Settings = settings;
                }
            }
        }



        /// <summary>
        /// FileMode.Create truncates an existing file first. A failure during serialization
        /// therefore leaves a short or partial file.
        /// </summary>
        public void Save()
        {
            using (Stream fs = File.Open(m_strFile, FileMode.Create, FileAccess.Write))
            {
                using (XmlFormatter Formatter = new XmlFormatter(XmlFormatter.CreateWriter(fs)))
                {
                    XmlWriter Writer = Formatter.Writer;

                    // Declare the root
                    Writer.WriteStartElement(c_strXmlRootNode);

                    // Write the profile meta settings
                    Formatter.Serialize(c_strXmlSettingsNode, m_Settings);

                    // Close the root
                    Writer.WriteEndElement();
                    // Pushes the closed root element into the stream before the using blocks
                    // dispose the formatter and the stream.
                    Writer.Flush();
                }
            }
        }

        /// <summary>
        /// Returns at once, before the modem is on. The thread is not a background thread, so it
        /// keeps the process alive until it finishes.
        /// </summary>
        public void Activate()
        {
            ThreadStart ThrdSTART = new ThreadStart(SwitchONDeviceConnection);
            Thread ThrdON = new Thread(ThrdSTART);
            ThrdON.Start();

            return;
        }
        /// <summary>
        /// Waits at most 5000 ms. After a timeout the method returns while the switch-off keeps
        /// running on its own thread.
        /// </summary>
        public void Deactivate()
        {
            ThreadStart ThrdSTART = new ThreadStart(SwitchOFFDeviceConnection);
            Thread ThrdOFF = new Thread(ThrdSTART);
            ThrdOFF.Start();

            ThrdOFF.Join(5000);
        }

        #endregion
        #region ICloneable implementation
        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns>A copy of this instance</returns>
        public object Clone()
        {
            // The new instance gets a fresh ID and Active false. Only description, device, lock
            // state and name are carried over.
            IRealtimeProfile clonedProfile = new RealtimeProfile();
            try
            {
                // for each required member variable which is not cloned
                // use the same instance in the cloned object. Ideally a deep copy should be implemented
                // but for now this allows the profile editor dialog to function correctly.

                clonedProfile.Description = this.Description;
                // The clone shares the same device instance, so changes made to the device through
                // the clone also show in this profile.
                clonedProfile.Device = this.Device;
                // An empty path makes File.Open throw, so the clone cannot be loaded or saved
                // until a FileName is assigned.
                clonedProfile.FileName = "";
                clonedProfile.Locked = this.Locked;
                clonedProfile.Name = this.Name;
            }
            catch { }
            return clonedProfile;
        }
        #endregion
    }
}
