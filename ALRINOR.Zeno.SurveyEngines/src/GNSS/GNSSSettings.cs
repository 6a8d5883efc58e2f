/*
 * Holds the GNSS engine's persistent settings in five sections: general, devices, realtime, NMEA
 * and coordinate system. The constructors create every section with defaults, and Load replaces
 * them section by section from an XML file under Path. Save refreshes the realtime profile order
 * from the engine's profile manager, then writes all five sections under one Root element in the
 * order Load reads them. Set and Get expose selected values by numeric ID, and several Set cases
 * push the value to the engine's current device before calling Save. The nested serializable
 * classes describe each section; GNSS also caches the active survey device driver and rebuilds its
 * port from the stored port settings.
 */
namespace ALRINOR.Zeno.GNSS
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Ports;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Serialization;

    using ALRINOR.Zeno.GNSS.Devices;
    using ALRINOR.Zeno.GNSS.Realtime;
    using log4net;
    using ALRINOR.Zeno.Ports;
    using ALRINOR.Zeno.SpatialReferences;

    /// <summary>
    /// Root of the GNSS engine settings. The section fields are assigned in both constructors and
    /// replaced only by non-null values in Load, and the section properties have no setters, so the
    /// sections are never null.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "GNSSSettings", Namespace = "ALRINOR.Devices.GNSS")]
    internal class GNSSSettings : ISurveyEngineSettings
    {
        #region Private definitions

        /// <summary>
        /// Name of the settings file; FilePath appends it to Path, and Filename returns it.
        /// </summary>
        private const string c_strFile = "GNSSSettings.xml";

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType); 

        /// <summary>
        /// Folder that holds the settings file. It stays null until the second constructor or the
        /// Path property sets it, and then FilePath starts with the separator alone.
        /// </summary>
        private string m_strPath;
        /// <summary>
        /// Directory separator of the running platform, cached as a string for FilePath.
        /// </summary>
        private string m_strDirSep;

        private NMEASettings m_NMEASettings;
        private DeviceSettings m_DeviceSettings;
        private GeneralSettings m_GeneralSettings;
        private RealtimeSettings m_RealtimeSettings;
        private CoordinateSystemSettings m_CoordinateSystemSettings;

        #endregion

        #region Ctors

        /// <summary>
        /// Creates every section with its defaults but leaves Path unset, so assign Path before
        /// Load or Save to place the file in a chosen folder.
        /// </summary>
        public GNSSSettings()
        {
            m_strDirSep = System.IO.Path.DirectorySeparatorChar.ToString();
            m_NMEASettings = new NMEASettings();
            m_DeviceSettings = new DeviceSettings();
            m_GeneralSettings = new GeneralSettings();
            m_RealtimeSettings = new RealtimeSettings();
            m_CoordinateSystemSettings = new CoordinateSystemSettings();
        }

        /// <summary>
        /// Same defaults as the parameterless constructor, with the settings folder taken from
        /// strPath; nothing is read from disk until Load is called.
        /// </summary>
        public GNSSSettings(string strPath)
        {
            m_strDirSep = System.IO.Path.DirectorySeparatorChar.ToString();
            m_NMEASettings = new NMEASettings();
            m_DeviceSettings = new DeviceSettings();
            m_GeneralSettings = new GeneralSettings();
            m_RealtimeSettings = new RealtimeSettings();
            m_CoordinateSystemSettings = new CoordinateSystemSettings();

            Path = strPath;
        }

        #endregion

        #region Public members

        public string Path
        {
            get { return m_strPath; }
            set { m_strPath = value; }
        }

        public string Filename
        {
            get { return c_strFile; }
        }

        public GeneralSettings General
        {
            get { return m_GeneralSettings; }
        }

        public DeviceSettings Devices
        {
            get { return m_DeviceSettings; }
        }

        public RealtimeSettings Realtime
        {
            get { return m_RealtimeSettings; }
        }

        public NMEASettings NMEA
        {
            get { return m_NMEASettings; }
        }

        public CoordinateSystemSettings CoordinateSystem
        {
            get { return m_CoordinateSystemSettings; }
        }

        /// <summary>
        /// Replaces each section with the one read from the file. The current section is kept when
        /// the file is missing or a section comes back null. Exceptions from opening or reading are
        /// not caught here, so sections read before a failure may already be replaced.
        /// </summary>
        public void Load()
        {
            string sFile = FilePath;

            if (File.Exists(sFile))
            {
                using (FileStream oStream = File.Open(sFile, FileMode.Open, FileAccess.Read))
                {
                    using (ALRINOR.Zeno.Utilities.XmlFormatter xmlFormatter = new ALRINOR.Zeno.Utilities.XmlFormatter(ALRINOR.Zeno.Utilities.XmlFormatter.CreateReader(oStream)))
                    {
                        // Types handed to the formatter for the General, Realtime, NMEA and
                        // CoordinateSystem sections, including the nested warning and quality
                        // types and the generic list and dictionary types their fields use.
                        Type[] aGeneralSettingsTypes = new Type[]
                            {
                                typeof(GNSSSettings.SoundDefinition),
                                typeof(GNSSSettings.GeneralSettings),
                                typeof(GNSSSettings.GeneralSettings.Warnings),
                                typeof(GNSSSettings.GeneralSettings.Quality),
                                typeof(GNSSSettings.GeneralSettings.Quality.GNSSQuality),
                                typeof(GNSSSettings.RealtimeSettings),
                                typeof(GNSSSettings.NMEASettings),
                                typeof(GNSSSettings.CoordinateSystemSettings),
                                typeof(List<Guid>),
                                typeof(Dictionary<GeneralSettings.Warnings.Types, SoundDefinition>),
                                typeof(KeyValuePair<GeneralSettings.Warnings.Types, SoundDefinition>),
                            };
                        // Types handed to the formatter for the DeviceSettings section: the port
                        // settings base and its three subclasses, the GNSS and Driver records, and
                        // the driver list.
                        Type[] aDeviceSettingsTypes = new Type[]
                             {
                                typeof(GNSSSettings.PortSettings),
                                typeof(GNSSSettings.BluetoothPortSettings),
                                typeof(GNSSSettings.COMPortSettings),
                                typeof(GNSSSettings.USBPortSettings),

                                typeof(GNSSSettings.GeneralSettings),

                                typeof(GNSSSettings.DeviceSettings),
                                typeof(GNSSSettings.GNSS),
                                typeof(GNSSSettings.Driver),
                                typeof(List<GNSSSettings.Driver>)
                             };

                        // Sections are read in the same order Save writes them: General, Device,
                        // Realtime, NMEA, CoordinateSystem.
                        GNSSSettings.GeneralSettings general = 
                            (GNSSSettings.GeneralSettings)xmlFormatter.Deserialize("GeneralSettings", aGeneralSettingsTypes);
                                if(general != null)
                                {
                                    m_GeneralSettings = general;
                                }

                        GNSSSettings.DeviceSettings devices =
                            (GNSSSettings.DeviceSettings)xmlFormatter.Deserialize("DeviceSettings", aDeviceSettingsTypes);
                        if(devices != null)
                        {
                            m_DeviceSettings = devices;
                        }

                        GNSSSettings.RealtimeSettings realtime =
                            (GNSSSettings.RealtimeSettings)xmlFormatter.Deserialize("RealtimeSettings", aGeneralSettingsTypes);
                        if(realtime != null)
                        {
                            m_RealtimeSettings = realtime;
                        }

                        GNSSSettings.NMEASettings nema = 
                            (GNSSSettings.NMEASettings)xmlFormatter.Deserialize("NMEASettings", aGeneralSettingsTypes);
                        if(nema != null)
                        {
                            m_NMEASettings = nema;
                        }

                        GNSSSettings.CoordinateSystemSettings coordinateSystem = 
                            (GNSSSettings.CoordinateSystemSettings)xmlFormatter.Deserialize("CoordinateSystemSettings", aGeneralSettingsTypes);
                        if(coordinateSystem != null)
                        {
                            m_CoordinateSystemSettings = coordinateSystem;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes all five sections to FilePath, creating the file or truncating an existing one
        /// through FileMode.Create. The realtime profile order is refreshed from the engine's
        /// ProfileManager first, so the file holds the current list rather than the one last
        /// loaded.
        /// </summary>
        public void Save()
        {
            string sFile = FilePath;

            using (FileStream oStream = File.Open(sFile, FileMode.Create, FileAccess.Write))
            {
                m_RealtimeSettings.RefreshProfileList(GNSSMeasurementEngine.ProfileManager);

                using (ALRINOR.Zeno.Utilities.XmlFormatter xmlFormatter = new ALRINOR.Zeno.Utilities.XmlFormatter(ALRINOR.Zeno.Utilities.XmlFormatter.CreateWriter(oStream)))
                {
                    XmlWriter writer = xmlFormatter.Writer;
                    // All sections are written as children of one Root element, which is closed
                    // and flushed before the formatter and the stream are disposed.
                    writer.WriteStartElement("Root");
                        
                    xmlFormatter.Serialize("GeneralSettings", m_GeneralSettings);
                    xmlFormatter.Serialize("DeviceSettings", m_DeviceSettings);
                    xmlFormatter.Serialize("RealtimeSettings", m_RealtimeSettings);
                    xmlFormatter.Serialize("NMEASettings", m_NMEASettings);
                    xmlFormatter.Serialize("CoordinateSystemSettings", m_CoordinateSystemSettings);

                    writer.WriteEndElement();
                    writer.Flush();
                }
            }
        }

        #endregion

        #region Private members

        /// <summary>
        /// Joins Path, the separator, a "." segment, the separator again and the file name. For
        /// example, Path "\Storage" with separator "\" gives "\Storage\.\GNSSSettings.xml". The "."
        /// segment names the same folder, so the file sits directly in Path.
        /// </summary>
        private string FilePath
        {
            get { return string.Format("{0}{1}.{1}{2}", m_strPath, m_strDirSep, c_strFile); }
        }

        /// <summary>
        /// Applies the setting with ID nID from objData, and unknown IDs throw. Cases that reach
        /// the device throw NotSupportedException before changing anything when the device lacks
        /// the needed interface. Only some cases call Save; the others change memory alone until
        /// the next Save.
        /// </summary>
        public void Set(int nID, object objData)
        {
            switch (nID)
            {
                // Application type
                //
                case 100000:
                    // The unboxing cast fails when objData is not a boxed ProductType, null
                    // included.
                    GNSSMeasurementEngine.ApplicationType = (ProductType)objData;
                    break;

                // Log raw data
                //
                case 115001:
                    {
                        // Convert.ToBoolean accepts bool, numbers (non-zero is true) and the
                        // strings "True" or "False" in any case; null converts to false, so a null
                        // objData turns logging off.
                        bool bData = Convert.ToBoolean(objData);
                        // The LogRawData setter throws when the device does not support raw data
                        // logging; nothing below then runs, and the file is not rewritten.
                        General.LogRawData = bData;

                        // Turning logging off also stops a recording already in progress; turning
                        // it on does nothing here beyond the setter's activation event.
                        if ((!bData) && (GNSSMeasurementEngine.DataLogger.IsLogging()))
                        {
                            GNSSMeasurementEngine.DataLogger.StopLogging();
                        }

                        Save();
                    }
                    break;

                // Permit raw data logging
                //
                case 115002:
                    {
                        bool bData = Convert.ToBoolean(objData);
                        // Not saved: PermitRawDataLogging is excluded from XML, so it is true
                        // again in every new GeneralSettings.
                        General.PermitRawDataLogging = bData;
                    }
                    break;

                case 115003:
                    {
                        // Null is treated as an empty file name; any other non-string objData
                        // makes the cast throw.
                        string strFile = (objData == null) ? string.Empty : (string)objData; 

                        ICoordinateSystemSupport adjustment = GNSSMeasurementEngine.Device as ICoordinateSystemSupport;
                        // The device must accept coordinate system changes, otherwise the request
                        // fails before the device or the stored settings change.
                        if (adjustment == null)
                        {
                            throw new NotSupportedException();
                        }

                        // The model is set on the device first, so if that call throws, the stored
                        // GeoidModel and the file keep their previous values.
                        AppUtilities.SetGeoidModelOnDevice(adjustment, strFile);

                        // The GeoidModel setter stores an empty name as a pair of double-quote
                        // characters.
                        CoordinateSystem.GeoidModel = strFile;
                        Save();
                    }
                    break;

                case 115004:
                    {
                        // Unlike 115003, a device without coordinate system support is accepted
                        // here: the device step is skipped and only the stored settings change.
                        ICoordinateSystemSupport adjustment = GNSSMeasurementEngine.Device as ICoordinateSystemSupport;
                        if ((adjustment != null) && (adjustment.SpatialReference != null))
                        {
                            IDatum datum = adjustment.SpatialReference.Datum;
                            if ((datum != null) && 
                                (datum.Geoid != null))
                            {
                                // Clears the geoid model on the device's current datum; assigning
                                // SpatialReference to itself then runs the device's setter again
                                // with the changed datum.
                                datum.Geoid.GeoidModel = null;
                                adjustment.SpatialReference = adjustment.SpatialReference;
                            }
                        }

                        // The file name is only remembered here. GeoidModelUsedByArcPad becomes
                        // true whenever a name is given and false for null or empty. This case
                        // does not call Save.
                        string strFile = (objData == null) ? string.Empty : (string)objData;
                        CoordinateSystem.GeoidModel = strFile;
                        CoordinateSystem.GeoidModelUsedByArcPad = !string.IsNullOrEmpty(strFile);
                    }
                    break;

                case 115005:
                    {
                        bool bData = Convert.ToBoolean(objData);
                        // PermitChanging and GeoidModelUsedByArcPad are kept as opposites: true
                        // gives PermitChanging true and GeoidModelUsedByArcPad false. Both are
                        // excluded from XML, and nothing is saved.
                        CoordinateSystem.PermitChanging = bData;
                        CoordinateSystem.GeoidModelUsedByArcPad = !bData;
                    }
                    break;

                // cut-off angle
                case 15000:
                    {
                        double angle;

                        // A null objData converts to 0 instead of failing; any other conversion
                        // failure is rethrown as a plain Exception with a fixed message and no
                        // inner exception.
                        try
                        {
                            angle = Convert.ToDouble(objData);
                        }
                        catch
                        {
                            throw new Exception("invalid cut-off angle");
                        }

                        // The device is updated before the stored value, so a device without
                        // configuration support leaves the settings unchanged.
                        IGNSSDeviceConfiguration config = GNSSMeasurementEngine.Device as IGNSSDeviceConfiguration;
                        if (config == null)
                            throw new NotSupportedException();

                        config.CutOffAngle = angle;
                        // The angle is stored through GNSSMeasurementEngine.Settings rather than
                        // this instance's General section, and then this instance is saved.
                        GNSSMeasurementEngine.Settings.General.CutOffAngle = angle;
                        Save();
                    }

                    break;

                case 15001:
                    {
                        bool autoConnect;

                        try
                        {
                            // A null objData converts to false; other conversion failures become a
                            // plain Exception with a fixed message.
                            autoConnect = Convert.ToBoolean(objData);
                        }
                        catch
                        {
                            throw new Exception("invalid auto connect property");
                        }

                        // Like the cut-off angle, the flag is written through the engine's shared
                        // Settings instance before this instance is saved.
                        GNSSMeasurementEngine.Settings.Realtime.AutoConnect = autoConnect;
                        Save();
                    }

                    break;

                default:
                    // Any ID without a case here throws, including 115000, which only Get handles.
                    throw new Exception("Setting not supported");
            }
        }

        /// <summary>
        /// Returns the value for nID in objData, boxed as the setting's own type; objData is
        /// cleared first, and unknown IDs throw.
        /// </summary>
        public void Get(int nID, out object objData)
        {
            objData = null;

            // Some cases read through the engine's shared Settings instance and others through
            // this instance's own properties.
            GNSSSettings settings = GNSSMeasurementEngine.Settings;

            switch (nID)
            {
                // Application Type
                //
                case 100000:
                    objData = GNSSMeasurementEngine.ApplicationType;
                    break;
                
                case 115000:
                    {
                        Guid guid = Devices.GNSSSettings.LastUsedDriverID;
                        // Format "B" wraps the GUID in braces, and ToUpper capitalises the hex
                        // digits; an unset driver gives "{00000000-0000-0000-0000-000000000000}".
                        objData = guid.ToString("B").ToUpper();
                    }
                    break;

                case 115001:
                    {
                        bool bLog = General.LogRawData;
                        objData = bLog;
                    }
                    break;

                // Permit raw data logging
                case 115002:
                    {
                        bool bData = General.PermitRawDataLogging;
                        objData = bData;
                    }
                    break;

                // Both geoid IDs report the same stored model; the GeoidModel getter turns the
                // stored pair of quote characters back into an empty string.
                case 115003:
                case 115004:
                    {
                        objData = settings.CoordinateSystem.GeoidModel;
                    }
                    break;

                case 115005:
                    {
                        // Reports PermitChanging; Set case 115005 keeps its opposite in
                        // GeoidModelUsedByArcPad.
                        bool bUsedByArcPad = CoordinateSystem.PermitChanging;
                        objData = bUsedByArcPad;
                    }
                    break;
                
                // cut-off angle
                case 15000:
                    {
                        objData = settings.General.CutOffAngle;
                    }

                    break;

                case 15001:
                    {
                        objData = settings.Realtime.AutoConnect;
                    }

                    break;

                default:
                    throw new Exception("Setting not supported");
            }
        }


        #endregion

        #region Serialization classes definition

        #region PortSettings

        /// <summary>
        /// Base record for a driver's port, holding only the name. Subclasses add values for each
        /// port kind, and CreatePortSettings picks the subclass from the live port's interfaces.
        /// </summary>
        [Serializable]
        [XmlType(TypeName = "Port")]
        public class PortSettings
        {
            #region Private definitions

            [XmlElement(ElementName = "Name")]
            private string m_strName;

            #endregion

            #region Ctors

            public PortSettings()
            { }

            #endregion

            #region Public members

            public string Name
            {
                get { return m_strName; }
                set { m_strName = value; }
            }

            /// <summary>
            /// Resets Name, then fills it from the port: the serial port name, the Bluetooth
            /// address as text, or the USB driver's port name. A null port or a port of another
            /// kind leaves Name empty. This base version returns true in every case; subclasses
            /// return false when their own step fails.
            /// </summary>
            public virtual bool Update(IVirtualPort vp)
            {
                m_strName = "";

                if (vp is ISerialPort)
                {
                    m_strName = ((ISerialPort)vp).PortName;
                }
                else if (vp is IBluetoothPort)
                {
                    m_strName = ((IBluetoothPort)vp).Address.ToString();
                }
                else if (vp is USBPort)
                {
                    m_strName = ((USBPort)vp).Driver.PortName;
                }

                return true;
            }

            /// <summary>
            /// Creates the settings subclass that matches vp and fills it through Update. The
            /// serial check comes first, so a port that is both serial and Bluetooth becomes
            /// COMPortSettings. A null vp, a port of an unlisted kind, or any exception while
            /// building or updating yields null.
            /// </summary>
            public static PortSettings CreatePortSettings(IVirtualPort vp)
            {
                PortSettings pSettings = null;

                try
                {
                    if (vp != null)
                    {
                        if (vp is ISerialPort)
                        {
                            pSettings = new COMPortSettings();
                        }
                        else if (vp is IBluetoothPort)
                        {
                            pSettings = new BluetoothPortSettings();
                        }
                        else if (vp is USBPort)
                        {
                            pSettings = new USBPortSettings();
                        }

                        pSettings.Update(vp);
                    }
                }
                catch (Exception)
                {
                }

                return pSettings;
            }

            #endregion
        }

        #endregion

        #region BluetoothPortSettings

        /// <summary>
        /// Port settings that carry a Bluetooth device address next to the name; COMPortSettings
        /// derives from this class, so serial settings store an address as well.
        /// </summary>
        [Serializable]
        [XmlType(TypeName = "BluetoothPort")]
        public class BluetoothPortSettings : PortSettings
        {
            #region Private definitions

            [XmlElement(ElementName = "BluetoothAddress")]
            private long m_lBluetoothAddress;

            #endregion

            #region Ctors

            public BluetoothPortSettings()
            { }

            #endregion

            #region Public members

            public long BluetoothAddress
            {
                get { return m_lBluetoothAddress; }
                set { m_lBluetoothAddress = value; }
            }

            /// <summary>
            /// Runs the base update first to set Name, then copies the address when the port is
            /// Bluetooth. Any exception yields false and may leave Name already updated.
            /// </summary>
            public override bool Update(IVirtualPort virtualPort)
            {
                bool bRet = true;

                try
                {
                    if (!base.Update(virtualPort))
                    {
                        return false;
                    }

                    IBluetoothPort bluetoothPort = virtualPort as IBluetoothPort;
                    if (bluetoothPort != null)
                    {
                        m_lBluetoothAddress = bluetoothPort.Address;
                    }

                }
                catch (Exception)
                {
                    bRet = false;
                }

                return bRet;
            }

            #endregion
        }

        #endregion

        #region COMPortSettings

        /// <summary>
        /// Serial line parameters stored with the System.IO.Ports enum types. Because the class
        /// inherits the Bluetooth address, GetDriverPort can hand that address to the ComPort it
        /// builds.
        /// </summary>
        [Serializable]
        [XmlType(TypeName = "COMPort")]
        public class COMPortSettings : BluetoothPortSettings 
        {
            #region Private definitions

            [XmlElement(ElementName = "Parity")]
            private Parity m_Parity;

            [XmlElement(ElementName = "Baudrate")]
            private int m_nBaudrate;

            [XmlElement(ElementName = "Databits")]
            private int m_nDatabits;

            [XmlElement(ElementName = "Stopbits")]
            private StopBits m_Stopbits;

            [XmlElement(ElementName = "Handshake")]
            private Handshake m_Handshake;

            #endregion

            #region Ctors

            public COMPortSettings()
            { }

            #endregion

            #region Public members

            public Parity Parity
            {
                get { return m_Parity; }
                set { m_Parity = value; }
            }

            public int Baudrate
            {
                get { return m_nBaudrate; }
                set { m_nBaudrate = value; }
            }

            public int Databits
            {
                get { return m_nDatabits; }
                set { m_nDatabits = value; }
            }

            public StopBits Stopbits
            {
                get { return m_Stopbits; }
                set { m_Stopbits = value; }
            }

            public Handshake Handshake
            {
                get { return m_Handshake; }
                set { m_Handshake = value; }
            }

            /// <summary>
            /// Chains through BluetoothPortSettings.Update (name, then the address if the port is
            /// also Bluetooth), then copies the serial parameters. The port's values are cast to
            /// the System.IO.Ports enums by their numeric values. Any exception gives false,
            /// possibly after some fields were already set.
            /// </summary>
            public override bool Update(IVirtualPort virtualPort)
            {
                bool bRet = true;

                try
                {
                    if (!base.Update(virtualPort))
                    {
                        return false;
                    }

                    ISerialPort serialPort = virtualPort as ISerialPort;
                    if (serialPort != null)
                    {
                        m_Parity = (System.IO.Ports.Parity)serialPort.Parity;
                        m_nBaudrate = serialPort.BaudRate;
                        m_nDatabits = serialPort.DataBits;
                        m_Stopbits = (System.IO.Ports.StopBits)serialPort.StopBits;
                        m_Handshake = (System.IO.Ports.Handshake)serialPort.Handshake;
                    }

                }
                catch (Exception)
                {
                    bRet = false;
                }

                return bRet;
            }

            #endregion
        }

        #endregion

        #region USBPortSettings

        /// <summary>
        /// Marks a USB port; only the inherited Name is stored, and GetDriverPort passes it to the
        /// USB adapter.
        /// </summary>
        [Serializable]
        [XmlType(TypeName = "USBPort")]
        public class USBPortSettings : PortSettings
        {
            #region Ctors

            public USBPortSettings()
            { }

            #endregion
        }

        #endregion
            
        #region SoundDefinition

        /// <summary>
        /// A warning sound entry: whether it is active and which sound file it plays. It is the
        /// value type of the Warnings dictionary.
        /// </summary>
        [Serializable]
        [XmlType(TypeName = "SoundDefinition")]
        public class SoundDefinition
        {
            #region Private definitions

            [XmlElement(ElementName = "Active")]
            private bool m_bActive;

            [XmlElement(ElementName = "File")]
            private string m_strFilename;

            #endregion

            #region Ctors

            public SoundDefinition()
            { }

            public SoundDefinition(string strFile, bool bActive)
            {
                m_bActive = bActive;
                m_strFilename = strFile;
            }

            #endregion

            #region Public members

            public bool Active
            {
                get { return m_bActive; }
                set { m_bActive = value; }
            }

            public string File
            {
                get { return m_strFilename; }
                set { m_strFilename = value; }
            }

            #endregion
        }

        #endregion

        #region GNSS

        /// <summary>
        /// Records the last used driver and antenna and a list of port settings per driver, and
        /// caches the live survey device driver for the last used ID. The cache is not persisted;
        /// GetSurveyDeviceDriver rebuilds it after a load or after LastUsedDriverID changes.
        /// </summary>
        [Serializable]
        [XmlType(TypeName = "GNSS")]
        public class GNSS
        {
            #region Private definitions

            /// <summary>
            /// Guid.Empty means no driver has been chosen, and GetSurveyDeviceDriver then does no
            /// lookup.
            /// </summary>
            [XmlElement(ElementName = "LastUsedDriver")]
            private Guid m_LastUsedDriverID = Guid.Empty;

            [XmlElement(ElementName = "LastUsedAntenna")]
            private GNSSAntennaCode m_eLastUsedAntenna;

            /// <summary>
            /// One entry per driver ID, found by GetLastUsedDriver; SetSurveyDeviceDriver adds new
            /// entries.
            /// </summary>
            [XmlElement(ElementName = "Drivers")]
            private List<Driver> m_lstDrivers = new List<Driver>();

            /// <summary>
            /// Live driver for m_LastUsedDriverID. It is filled on demand and cleared whenever the
            /// ID is assigned through the property.
            /// </summary>
            [XmlIgnore]
            private ALRINOR.Zeno.ISurveyDeviceDriver m_surveyDeviceDriver;
            #endregion

            #region ctors

            public GNSS()
            {
            }

            #endregion

            #region Public members

            public Guid LastUsedDriverID
            {
                get { return m_LastUsedDriverID; }
                // Assigning the ID, even the same value, drops the cached driver and resets the
                // engine's device, so the next GetSurveyDeviceDriver looks the driver up again.
                // SetSurveyDeviceDriver writes the field directly and skips this reset.
                set
                {
                    m_LastUsedDriverID = value;
                    m_surveyDeviceDriver = null;
                    GNSSMeasurementEngine.ResetDevice();
                }
            }

            public GNSSAntennaCode LastUsedAntenna
            {
                get { return m_eLastUsedAntenna; }
                // Acts only when the code changes, and the new code is kept in every case.
                // Unknown, or a code the GNSSAntenna constructor rejects (logged at debug level),
                // gives a null antenna. That null antenna is still pushed to the device when one
                // exists.
                set
                {
                    if (m_eLastUsedAntenna != value)
                    {
                        m_eLastUsedAntenna = value;

                        IGNSSAntenna antenna = null;
                        if (m_eLastUsedAntenna != GNSSAntennaCode.Unknown)
                        {
                            try
                            {
                                antenna = new GNSSAntenna(m_eLastUsedAntenna);
                            }
                            catch (System.Exception e)
                            {
                                log.DebugFormat("Exception in SetLastUsedAntenna: Msg: {0}", e.Message);
                            }
                        }

                        IGNSSDevice device = GNSSMeasurementEngine.Device;
                        if (device != null)
                        {
                            GNSSMeasurementEngine.Device.RoverAntenna = antenna;
                        }
                    }
                }
            }

            /// <summary>
            /// Stores the settings of port vp under the entry for the last used driver; nothing
            /// happens when that driver has no entry.
            /// </summary>
            public void UpdatePort(IVirtualPort vp)
            {
                Driver drv = GetLastUsedDriver();

                // The exact runtime type is compared, so COMPortSettings is never treated as
                // BluetoothPortSettings here. The settings object is replaced only when the port
                // kind changes, which keeps the existing values otherwise. A port of any other
                // kind keeps the current object, but Update still rewrites its name if one exists.
                if (drv != null)
                {
                    if (vp is ISerialPort)
                    {
                        if (drv.Port == null || drv.Port.GetType() != typeof(COMPortSettings))
                        {
                            drv.Port = new COMPortSettings();
                        }
                    }
                    else if (vp is IBluetoothPort)
                    {
                        if (drv.Port == null || drv.Port.GetType() != typeof(BluetoothPortSettings))
                        {
                            drv.Port = new BluetoothPortSettings();
                        }
                    }
                    else if (vp is USBPort)
                    {
                        if (drv.Port == null || drv.Port.GetType() != typeof(USBPortSettings))
                        {
                            drv.Port = new USBPortSettings();
                        }
                    }

                    if (drv.Port != null)
                    {
                        drv.Port.Update(vp);
                    }
                }
            }

            /// <summary>
            /// Returns the cached driver. On first use it looks the driver up by ID in the engine's
            /// factory and gives its device the port rebuilt from the stored settings. Any
            /// exception clears the cache and returns null. A failed or empty lookup leaves the
            /// cache null, so the next call tries again.
            /// </summary>
            public ISurveyDeviceDriver GetSurveyDeviceDriver()
            {
                try
                {
                    if (m_surveyDeviceDriver==null && m_LastUsedDriverID != Guid.Empty)
                    {
                        m_surveyDeviceDriver = GNSSMeasurementEngine.SurveyDeviceDriverFactory.GetDriverByID(m_LastUsedDriverID);
                        if (m_surveyDeviceDriver!=null)
                        {
                            Driver drv = GetLastUsedDriver();
                            ISurveyDevice device = m_surveyDeviceDriver.Device;
                            if ((drv!=null)&&(device!=null))
                            {
                                PortSettings settings = drv.Port;
                                // GetDriverPort returns null for missing settings or settings that
                                // are neither USB nor COM, and the device's port is then set to
                                // null.
                                device.Port = GetDriverPort(settings);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    m_surveyDeviceDriver = null;
                }

                return m_surveyDeviceDriver;
            }

            /// <summary>
            /// Makes surveyDeviceDriver the current driver and its ID the last used one, without
            /// the device reset done by the LastUsedDriverID setter. When an entry for that ID
            /// exists, its stored port goes to the driver's device, so stored settings win over the
            /// device's port. Otherwise a new entry is recorded from the device's current port.
            /// Passing null clears both the cache and the ID.
            /// </summary>
            public void SetSurveyDeviceDriver(ISurveyDeviceDriver surveyDeviceDriver)
            {
                m_surveyDeviceDriver = surveyDeviceDriver;
                m_LastUsedDriverID = m_surveyDeviceDriver==null ? Guid.Empty : m_surveyDeviceDriver.ID;

                if (m_LastUsedDriverID != Guid.Empty)
                {
                    Driver drv = GetLastUsedDriver();
                    if (drv != null)
                    {
                        PortSettings settings = drv.Port;
                        surveyDeviceDriver.Device.Port = GetDriverPort(settings);
                    }
                    else
                    {
                        drv = new Driver();
                        m_lstDrivers.Add(drv);
                        drv.Update(m_surveyDeviceDriver);
                    }
                }
            }

            /// <summary>
            /// Builds a live port from stored settings: a USB port over a NovatelUSBAdapter for the
            /// stored name, or a ComPort with the stored serial parameters and Bluetooth address.
            /// The two settings classes share no inheritance, so at most one branch applies. Null
            /// settings and plain BluetoothPortSettings give null.
            /// </summary>
            private IVirtualPort GetDriverPort(PortSettings settings)
            {
                IVirtualPort port = null;
                if (settings is USBPortSettings)
                {
                    port = new ALRINOR.Zeno.Ports.USBPort(new NovatelUSBAdapter(settings.Name));
                }
                if (settings is COMPortSettings)
                {
                    COMPortSettings comSettings = settings as COMPortSettings;
                    port = new ComPort(settings.Name,
                                        comSettings.Baudrate,
                                        comSettings.Parity,
                                        comSettings.Databits,
                                        comSettings.Stopbits)
                                        {
                                            Address = comSettings.BluetoothAddress
                                        };
                                        
                }

                return port;
            }

            /// <summary>
            /// Linear search for the first entry whose ID equals m_LastUsedDriverID, returning null
            /// when none matches; with duplicate IDs the earliest entry wins.
            /// </summary>
            private Driver GetLastUsedDriver()
            {
                Driver drv = null;

                for (int i = 0; (i < m_lstDrivers.Count) && (drv == null); ++i)
                {
                    drv = m_lstDrivers[i];
                    if (m_LastUsedDriverID != drv.ID)
                    {
                        drv = null;
                    }
                }

                return drv;
            }

            #endregion
        }

        #endregion

        #region Driver

        /// <summary>
        /// Persisted record of one driver: its ID, its name and the port settings last stored for
        /// it.
        /// </summary>
        [Serializable]
        [XmlType(TypeName = "Driver")]
        public class Driver
        {
            #region Private definitions

            [XmlElement(ElementName = "ID")]
            private Guid m_ID;

            [XmlElement(ElementName = "Name")]
            private string m_strName;

            [XmlElement(ElementName = "Port")]
            private PortSettings m_PortSettings;

            #endregion

            #region Ctors

            public Driver()
            { }

            #endregion

            #region Public members

            public Guid ID
            {
                get { return m_ID; }
                set { m_ID = value; }
            }

            public string Name
            {
                get { return m_strName; }
                set { m_strName = value; }
            }

            public PortSettings Port
            {
                get { return m_PortSettings; }
                set { m_PortSettings = value; }
            }

            /// <summary>
            /// Copies the ID and name from drv and rebuilds Port from its device's current port. A
            /// null device clears Port, and a null drv changes nothing. Exceptions are swallowed,
            /// which keeps any fields already copied.
            /// </summary>
            public bool Update(ISurveyDeviceDriver drv)
            {
                bool bRet = false;

                try
                {
                    if (drv != null)
                    {
                        m_ID = drv.ID;
                        m_strName = drv.Name;
                        ISurveyDevice device = drv.Device;
                        m_PortSettings = device == null ? null : PortSettings.CreatePortSettings(device.Port);
                    }
                }
                catch (Exception)
                {
                    bRet = false;
                }

                return bRet;
            }

            #endregion
        }

        #endregion

        #region DeviceSettings

        /// <summary>
        /// Devices section of the file. It only wraps the GNSS record, which is created with
        /// defaults so it exists even without a file.
        /// </summary>
        [Serializable]
        [XmlType(TypeName = "Devices")]
        public class DeviceSettings
        {
            #region Private definitions

            [XmlElement(ElementName = "GNSS")]
            private GNSS m_GNSSDeviceSettings = new GNSS();

            #endregion

            #region Public members

            public GNSS   GNSSSettings
            {
                get { return m_GNSSDeviceSettings; }
                set { m_GNSSDeviceSettings = value; }
            }

            #endregion
        }

        #endregion

        #region GeneralSettings
        /// <summary>
        /// General section: raw data logging, sky obstruction, logging rates, cut-off angle,
        /// quality gates and warning sounds, with defaults taken from the field initializers. Its
        /// events tell listeners when raw data logging is switched and when settings change.
        /// </summary>
        [Serializable]
        [XmlType(TypeName = "General")]
        public class GeneralSettings
        {
            #region Private definitions

            /// <summary>
            /// True by default; the LogRawData property reads it, and that setter checks the device
            /// before changing it.
            /// </summary>
            [XmlElement(ElementName = "LogRawData")]
            private bool m_bLogRawData = true;

            [XmlElement(ElementName = "SkyViewObstruction")]
            private ALRINOR.Zeno.GNSS.Devices.SkyViewObstruction m_SkyViewObstruction = ALRINOR.Zeno.GNSS.Devices.SkyViewObstruction.Low;

            [XmlElement(ElementName = "LoggingRateStatic")]
            private double m_dLoggingRateStatic = 1.0;

            [XmlElement(ElementName = "LoggingRateKinematic")]
            private double m_dLoggingRateKinematic = 5.0;

            /// <summary>
            /// Set case 15000 overwrites this default together with the device's own cut-off angle.
            /// </summary>
            [XmlElement(ElementName = "CutOffAngle")]
            private double m_dCutOffAngle = 10.0;

            [XmlElement(ElementName = "QualityGates")]
            private Quality m_QualityGates = new Quality();

            [XmlElement(ElementName = "Warnings")]
            private Warnings m_SoundDefinitions = new Warnings();

            /// <summary>
            /// Not persisted, so it is true after every load; Set case 115002 changes it for this
            /// instance only.
            /// </summary>
            [XmlIgnore]
            private bool m_bPermitRawDataLogging = true;
            #endregion

            #region Ctors

            public GeneralSettings()
            { }

            #endregion

            #region Public members

            public delegate void OnSettingsChangedEventHandler();
            public delegate void OnActivateRawDataLoggingEventHandler();
            public delegate void OnDeactivateRawDataLoggingEventHandler();

            /// <summary>
            /// The events take no arguments, so handlers read the new values from this object.
            /// </summary>
            public event OnSettingsChangedEventHandler OnSettingsChanged;
            public event OnActivateRawDataLoggingEventHandler OnActivateRawDataLogging;
            public event OnDeactivateRawDataLoggingEventHandler OnDeactivateRawDataLogging;

            public bool LogRawData
            {
                get { return m_bLogRawData; }
                // Accepts the value only when the engine's current device implements
                // IGNSSDataLoggingSystem; otherwise it throws and keeps the stored value. The
                // activate or deactivate event fires on every assignment, even when the value does
                // not change. Any exception from a handler is swallowed, so the new value stays
                // set.
                set
                {
                    if (GNSSMeasurementEngine.Device is ALRINOR.Zeno.GNSS.Devices.IGNSSDataLoggingSystem)
                    {
                        m_bLogRawData = value;

                        try
                        {
                            if (m_bLogRawData)
                            {
                                if (OnActivateRawDataLogging != null)
                                {
                                    OnActivateRawDataLogging();
                                }
                            }
                            else
                            {
                                if (OnDeactivateRawDataLogging != null)
                                {
                                    OnDeactivateRawDataLogging();
                                }
                            }
                        }
                        catch { }
                    }
                    else
                    {
                        throw new Exception("The selected device does not support raw data logging");
                    }
                }
            }

            public bool PermitRawDataLogging
            {
                get { return m_bPermitRawDataLogging; }
                set { m_bPermitRawDataLogging = value; }
            }

            public ALRINOR.Zeno.GNSS.Devices.SkyViewObstruction Obstruction
            {
                get { return m_SkyViewObstruction; }
                set { m_SkyViewObstruction = value; }
            }

            public double LoggingRateStatic
            {
                get { return m_dLoggingRateStatic; }
                set { m_dLoggingRateStatic = value; }
            }

            public double LoggingRateKinematic
            {
                get { return m_dLoggingRateKinematic; }
                set { m_dLoggingRateKinematic = value; }
            }

            public double CutOffAngle
            {
                get { return m_dCutOffAngle; }
                set { m_dCutOffAngle = value; }
            }

            public Quality QualityGates
            {
                get { return m_QualityGates; }
                set { m_QualityGates = value; }
            }

            public Warnings SoundDefinitions
            {
                get { return m_SoundDefinitions; }
                set { m_SoundDefinitions = value; }
            }

            /// <summary>
            /// Raises OnSettingsChanged when it has subscribers; no member of GNSSSettings calls
            /// it, so callers raise it after changing settings.
            /// </summary>
            public void Fire_OnSettingsChanged()
            {
                if (OnSettingsChanged != null)
                {
                    OnSettingsChanged();
                }
            }
            #endregion

        #region DeviceQuality

            /// <summary>
            /// Quality gates section, holding the GNSS thresholds in one nested object created with
            /// defaults.
            /// </summary>
            [Serializable]
            [XmlType(TypeName = "Quality")]
            public class Quality
            {
                #region Private definitions

                [XmlElement(ElementName = "GNSS")]
                private GNSSQuality m_GNSSQualityGates = new GNSSQuality();

                #endregion

                #region Ctors

                public Quality()
                { }

                #endregion

                #region Public members

                public GNSSQuality GNSS
                {
                    get { return m_GNSSQualityGates; }
                    set { m_GNSSQualityGates = value; }
                }

                #endregion

                #region QualityObjects

                #region GNSSQuality

                /// <summary>
                /// GNSS quality thresholds: the solution type and the DOP and accuracy limits. The
                /// numeric limits start as NaN until assigned, which double.IsNaN can tell apart
                /// from zero.
                /// </summary>
                [Serializable]
                [XmlType(TypeName = "GNSS")]
                public class GNSSQuality
                {
                    #region Private definitions

                    [XmlElement(ElementName = "SolutionType")]
                    private GNSSSolutionType m_eSolutionType;

                    [XmlElement(ElementName = "PDOP")]
                    private double m_dPDOP = double.NaN;

                    [XmlElement(ElementName = "HDOP")]
                    private double m_dHDOP = double.NaN;

                    [XmlElement(ElementName = "PosAccuracy")]
                    private double m_dPosAccuracy = double.NaN;

                    [XmlElement(ElementName = "HeightAccuracy")]
                    private double m_dHeightAccuracy = double.NaN;
                    #endregion

                    #region ctors

                    public GNSSQuality()
                    { }

                    #endregion

                    #region Public Members

                    public double PDOP
                    {
                        get { return m_dPDOP; }
                        set { m_dPDOP = value; }
                    }

                    public double HDOP
                    {
                        get { return m_dHDOP; }
                        set { m_dHDOP = value; }
                    }

                    public double PosAccuracy
                    {
                        get { return m_dPosAccuracy; }
                        set { m_dPosAccuracy = value; }
                    }

                    public double HeightAccuracy
                    {
                        get { return m_dHeightAccuracy; }
                        set { m_dHeightAccuracy = value; }
                    }

                    public GNSSSolutionType SolutionType
                    {
                        get { return m_eSolutionType; }
                        set { m_eSolutionType = value; }
                    }
                    #endregion
                }
                #endregion

                #endregion

            }
            #endregion

            #region warnings

            /// <summary>
            /// Maps each warning kind to its sound. The dictionary starts empty, so a kind has no
            /// sound until an entry is added; Load passes the dictionary and key-value pair types
            /// for this field.
            /// </summary>
            [Serializable]
            [XmlType(TypeName = "Warnings")]
            public class Warnings
            {
                [XmlElement(ElementName = "GNSS")]
                private Dictionary<Types, SoundDefinition> m_dicGNSSSoundDefinitions = new Dictionary<Types, SoundDefinition>();

                /// <summary>
                /// Warning kinds used as keys of the sound dictionary.
                /// </summary>
                internal enum Types
                {
                    NoPosition,
                    SolutionChanged,
                    DGPSSolutionLost,

                    LastWarning
                }

                public Dictionary<Types, SoundDefinition> GNSSSoundDefinitions
                {
                    get { return m_dicGNSSSoundDefinitions; }
                    set { m_dicGNSSSoundDefinitions = value; }
                }
            }
            #endregion
        }
        #endregion

        #region RealtimeSettings

        /// <summary>
        /// Realtime section: the stored order of realtime profile IDs, the last used APN and the
        /// auto connect flag.
        /// </summary>
        [Serializable]
        [XmlType(TypeName = "Realtime")]
        public class RealtimeSettings
        {
            #region Private definitions

            [XmlElement(ElementName = "ProfileOrder")]
            private List<Guid> m_lstIDs = new List<Guid>();

            [XmlElement(ElementName = "APN")]
            private string m_strApn;

            [XmlElement(ElementName = "AutoConnect")]
            private bool m_bAutoConnect;

            #endregion

            #region ctors

            public RealtimeSettings()
            { }

            #endregion

            #region Public members

            /// <summary>
            /// ToArray returns a new array on each call, so changing it does not alter the stored
            /// list; only RefreshProfileList rebuilds the list.
            /// </summary>
            public Guid[] ProfileIDs
            {
                get { return m_lstIDs.ToArray(); }
            }

            public string LastUsedAPN
            {
                get { return m_strApn; }
                set { m_strApn = value; }
            }

            public bool AutoConnect
            {
                get { return m_bAutoConnect; }
                set { m_bAutoConnect = value; }
            }

            /// <summary>
            /// Replaces the stored IDs with the manager's profile IDs in index order; for example,
            /// profiles at indices 0, 1 and 2 give their three IDs in that order. A null manager
            /// leaves the list empty. Save calls this before writing.
            /// </summary>
            public void RefreshProfileList(RealtimeProfileManager ProfileManager)
            {
                m_lstIDs.Clear();

                if (ProfileManager != null)
                {
                    for (int i = 0; i < ProfileManager.Count; i++)
                    {
                        m_lstIDs.Add(ProfileManager[i].ID);
                    }
                }
            }
            #endregion
        }

        #endregion

        #region NMEASettings 

        /// <summary>
        /// Output intervals for the NMEA sentence types named by the properties. GGA, GSA, GSV and
        /// RMC have numeric defaults of 1, 2, 5 and 1; the others start as NaN.
        /// </summary>
        [Serializable]
        [XmlType(TypeName = "NMEA")]
        public class NMEASettings 
        {
            [XmlElement(ElementName = "GGAInterval")]
            private double m_dGGAInterval = 1.0;

            [XmlElement(ElementName = "GLLInterval")]
            private double m_dGLLInterval = Double.NaN;

            [XmlElement(ElementName = "GSAInterval")]
            private double m_dGSAInterval = 2.0;

            [XmlElement(ElementName = "GSVInterval")]
            private double m_dGSVInterval = 5.0;

            [XmlElement(ElementName = "RMCInterval")]
            private double m_dRMCInterval = 1.0;

            [XmlElement(ElementName = "GGQInterval")]
            private double m_dGGQInterval = Double.NaN;

            [XmlElement(ElementName = "GSTInterval")]
            private double m_dGSTInterval = Double.NaN;

            [XmlElement(ElementName = "VTGInterval")]
            private double m_dVTGInterval = Double.NaN;

            [XmlElement(ElementName = "LLQInterval")]
            private double m_dLLQInterval = Double.NaN;

            public double GGAInterval
            {
                get { return m_dGGAInterval; }
                set { m_dGGAInterval = value; }
            }
            public double GLLInterval
            {
                get { return m_dGLLInterval; }
                set { m_dGLLInterval = value; }
            }
            public double GSAInterval
            {
                get { return m_dGSAInterval; }
                set { m_dGSAInterval = value; }
            }
            public double GSVInterval
            {
                get { return m_dGSVInterval; }
                set { m_dGSVInterval = value; }
            }
            public double RMCInterval
            {
                get { return m_dRMCInterval; }
                set { m_dRMCInterval = value; }
            }
            public double GGQInterval
            {
                get { return m_dGGQInterval; }
                set { m_dGGQInterval = value; }
            }
            public double GSTInterval
            {
                get { return m_dGSTInterval; }
                set { m_dGSTInterval = value; }
            }
            public double VTGInterval
            {
                get { return m_dVTGInterval; }
                set { m_dVTGInterval = value; }
            }
            public double LLQInterval
            {
                get { return m_dLLQInterval; }
                set { m_dLLQInterval = value; }
            }
        }

        #endregion

        #region CoordinateSystemSettings

        /// <summary>
        /// Coordinate system section: the geoid model, spatial reference and datum transformation,
        /// kept as strings and turned into objects on demand through SpatialReferenceFactoryClass.
        /// PermitChanging, GeoidModelUsedByArcPad and the two object caches are not persisted.
        /// </summary>
        [Serializable]
        [XmlType(TypeName = "CoordinateSystem")]
        public class CoordinateSystemSettings
        {
            #region Private definitions

            [XmlElement(ElementName = "GeoidModel")]
            private string m_strGeoidModel;

            /// <summary>
            /// Text form of the spatial reference; the SpatialReference setter writes it and the
            /// getter reads it.
            /// </summary>
            [XmlElement(ElementName = "SpatialReference")]
            private string m_strSpatialRef;

            /// <summary>
            /// Text form of the datum transformation; when empty, the DatumTransformation getter
            /// falls back to a default transformation.
            /// </summary>
            [XmlElement(ElementName = "DatumTransformation")]
            private string m_strDatumTrf;

            [XmlElement(ElementName = "SpatialReferencePath")]
            private string m_strSpatialRefPath;

            [XmlElement(ElementName = "UseDefaultTrf")]
            private bool m_bUseDefaultTransformation = true;

            [XmlElement(ElementName = "UseSensorGeoidModel")]
            private bool m_bUseSensorGeoidModel;

            [XmlIgnore]
            private bool m_bPermitChanging = true;

            [XmlIgnore]
            private bool m_bGeoidModelUsedByArcPad;

            /// <summary>
            /// Object built from m_strSpatialRef; after a load it stays null until the getter runs.
            /// </summary>
            [XmlIgnore]
            private ISpatialReference m_spatialRef;

            [XmlIgnore]
            private IDatumTransformation m_datumTrf;
            #endregion

            #region ctors

            public CoordinateSystemSettings()
            {
            }

            #endregion

            #region Public members

            public string GeoidModel
            {
                // Turns the stored pair of quote characters back into an empty string; null and
                // other names come back as stored.
                get
                {
                    return (m_strGeoidModel != null) && (m_strGeoidModel=="\"\"")  
                            ? "" 
                            : m_strGeoidModel;
                }
                // An empty name is stored as a pair of double-quote characters, which keeps an
                // empty value distinct from null in the stored text. For example, "" is stored as
                // two quote characters and read back as "", while null stays null.
                set 
                {
                    string strModel = value;
                    if ((strModel!=null)&&(strModel.Length==0))
                    {
                        strModel = "\"\"";
                    }
                    m_strGeoidModel = strModel; 
                }
            }

            public bool PermitChanging
            {
                get { return m_bPermitChanging; }
                set { m_bPermitChanging = value; }
            }

            public string SpatialReferencePath
            {
                get { return m_strSpatialRefPath; }
                set { m_strSpatialRefPath = value; }
            }

            public bool GeoidModelUsedByArcPad
            {
                get { return m_bGeoidModelUsedByArcPad; }
                set { m_bGeoidModelUsedByArcPad = value; }
            }

            public bool UseDefaultTransformation
            {
                get { return m_bUseDefaultTransformation; }
                set { m_bUseDefaultTransformation = value; }
            }

            public bool UseSensorGeoidModel
            {
                get { return m_bUseSensorGeoidModel; }
                set { m_bUseSensorGeoidModel = value; }
            }

            public ISpatialReference SpatialReference
            {
                // Builds the object once from the stored string when no cached object exists. A
                // failed build is swallowed and returns null, and the next call tries again
                // because the cache is still null.
                get
                {
                    try
                    {
                        if ((m_spatialRef == null) && (!string.IsNullOrEmpty(m_strSpatialRef)))
                        {
                            ISpatialReferenceFactory factory = new SpatialReferenceFactoryClass();
                            m_spatialRef = factory.LoadSpatialReferenceFromString(m_strSpatialRef);
                        }
                    }
                    catch
                    {
                    }

                    return m_spatialRef;
                }
                // Caches value and refreshes the stored string from it. This setter has no try
                // block, so a factory failure reaches the caller after the cache has already
                // changed.
                set 
                { 
                    m_spatialRef = value;
                    ISpatialReferenceFactory factory = new SpatialReferenceFactoryClass();
                    m_strSpatialRef = factory.SaveSpatialReferenceToString(m_spatialRef);
                }
            }

            public IDatumTransformation DatumTransformation
            {
                // Built once: from the stored string when present, otherwise as the default
                // transformation from the spatial reference's datum to the datum returned for type
                // 6326. A missing spatial reference or any factory failure is swallowed and leaves
                // the result null, so later calls try again.
                get
                {
                    try
                    {
                        if (m_datumTrf == null)
                        {
                            ISpatialReferenceFactory factory = new SpatialReferenceFactoryClass();

                            if (!string.IsNullOrEmpty(m_strDatumTrf))
                            {
                                m_datumTrf = factory.LoadDatumTransformationFromString(m_strDatumTrf);
                            }
                            else
                            {
                                ISpatialReference spatialRef = SpatialReference;
                                IDatumTransformationSet datumTrfs = factory.GetDatumTransformationSet(spatialRef.Datum);
                                m_datumTrf = datumTrfs.GetDefaultDatumTransformation(factory.GetDatumByType(6326));
                            }
                        }
                    }
                    catch
                    {
                    }

                    return m_datumTrf;
                }
                set 
                {
                    // Caches value and stores its text form; a failure while producing the text is
                    // swallowed, which leaves the cache set and the stored string unchanged.
                    try
                    {
                        m_datumTrf = value;
                        ISpatialReferenceFactory factory = new SpatialReferenceFactoryClass();
                        m_strDatumTrf = factory.SaveDatumTransformationToString(m_datumTrf);
                    }
                    catch 
                    {
                    }
                }
            }
            #endregion
        }

        #endregion

        #endregion
    }
}
