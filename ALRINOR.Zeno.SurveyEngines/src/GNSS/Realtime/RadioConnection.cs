using System;
using System.Xml.Serialization;
using ALRINOR.Zeno.Connections.Ras;
using Microsoft.Win32;

namespace ALRINOR.Zeno.GNSS.Realtime
{
	#region Radio connection

    /// <summary>The radio (internal UHF/FM) connection settings
    /// </summary>
    [Serializable]
    [XmlType("RadioConnection", Namespace = "ALRINOR.Devices.GNSS.Realtime")]
    class RadioConnection : IRealtimeSourceConnection
    {
        /// <summary>Constructor
        /// </summary>
        public RadioConnection()
        {
            // Every new radio link starts with CMR as its correction format, and an XML load may
            // then replace it.
            m_CorrectionSettings.DataFormat = RTKDataFormat.CMR;
        }
        
        /// <summary>A common interface for the NTRIP correction service settings
        /// </summary>
        public IRealtimeCorrectionSettings RealtimeCorrectionSettings
        {
            // This returns whichever settings object was assigned last, so it is null if null was
            // set.
            get { return m_CorrectionSettings; }
            set { m_CorrectionSettings = value; }
        }

        /// <summary>Radio device type
        /// </summary>
        public RadioDeviceType DeviceType
        {
            get { return m_enDeviceType; }
            set { m_enDeviceType = value; }
        }

        /// <summary>Base station ID (External UHF only)
        /// </summary>
        public string BaseStationID
        {
            get { return m_strBaseStationID; }
            set { m_strBaseStationID = value; }
        }

        /// <summary>Real-time source connection type
        /// </summary>
        public RealtimeSourceConnectionType Type
        {
            get { return RealtimeSourceConnectionType.Radio; }
        }

        #region Class member variables
        [XmlElement("DeviceType")]
        RadioDeviceType m_enDeviceType;

        [XmlElement("BaseStationID")]
        string m_strBaseStationID;

        /// <summary>
        /// The field is typed as the interface, so XmlSerializer must be able to create the
        /// concrete class it finds here.
        /// </summary>
        [XmlElement("CorrectionSettings")]
        IRealtimeCorrectionSettings m_CorrectionSettings = new RealtimeCorrectionSettings();
        #endregion
	}

	#endregion

}
