/*
 * Holds the serial settings of a COM port used as a realtime device connection: name, baud rate,
 * data bits, parity, stop bits and handshake. It reports its connection type as ComPort. Without
 * any setting, a new instance has 115200 baud, 8 data bits and one stop bit, with parity and
 * handshake at the zero value of their enums. The properties accept any value without checking it.
 */
using System;
using System.Xml.Serialization;

namespace ALRINOR.Zeno.Ports
{
    #region COM Port
    [Serializable]
    [XmlType(TypeName = "ComPortConnection", Namespace = "ALRINOR.Devices.GNSS.Realtime")]
    internal class ComPortConnection : ISerialPort, GNSS.Realtime.IRealtimeDeviceConnection, ICloneable
    // ################################################################## 
    {
        #region Constructor/Destructor
        public ComPortConnection() { }  //!< constructor
        /// <summary>
        /// Only the port name is set here; the other settings keep the defaults given with their
        /// fields.
        /// </summary>
        public ComPortConnection(string PortName) { m_strPortName = PortName; }
        #endregion Constructor/Destructor

        #region ISerialPort
        public string PortName
        {
            get { return m_strPortName; }
            set { m_strPortName = value; }
        }

        public int BaudRate
        {
            get { return m_nBaud; }
            set { m_nBaud = value; }
        }

        public int DataBits
        {
            get { return m_nDataBits; }
            set { m_nDataBits = value; }
        }

        public SerialPortParity Parity
        {
            get { return m_eParity; }
            set { m_eParity = value; }
        }

        public SerialPortStopBits StopBits
        {
            get { return m_eStopBits; }
            set { m_eStopBits = value; }
        }
        public SerialPortHandshake Handshake
        {
            get { return m_eHandshake; }
            set { m_eHandshake = value; }
        }
        #endregion ISerialPort

        #region IRealtimeDeviceConnection
        public GNSS.Realtime.RealtimeDeviceConnectionType Type
        {
            // This is always ComPort, whatever the settings, so code that holds only an
            // IRealtimeDeviceConnection can tell which concrete type it has.
            get { return GNSS.Realtime.RealtimeDeviceConnectionType.ComPort; }
        }
        #endregion ISerialPort

        #region ICloneable
        /// <summary>
        /// Creates a copy of this instance. The Copy has
        /// its own memory, but all nested objects are not cloned.
        /// </summary>
        public object Clone()
        {
            // Every field is a string or a value type, so the shallow copy shares nothing that can
            // be changed later.
            return this.MemberwiseClone();
        }
        #endregion ICloneable

        #region Private Data Members
        [XmlElement(ElementName = "PortName")]
        private string m_strPortName = null;            //!< COM port name
        [XmlElement(ElementName = "BaudRate")]
        private int m_nBaud = 115200;
        [XmlElement(ElementName = "DataBits")]
        private int m_nDataBits = 8;
        /// <summary>
        /// Parity and Handshake have no initialiser, so they start at the zero value of their
        /// enums.
        /// </summary>
        [XmlElement(ElementName = "Parity")]
        private SerialPortParity m_eParity;
        [XmlElement(ElementName = "StopBits")]
        private SerialPortStopBits m_eStopBits
            = SerialPortStopBits.One;
        [XmlElement(ElementName = "Handshake")]
        private SerialPortHandshake m_eHandshake;
        #endregion Private Data Members
    }
    // ################################################################## 
    #endregion COM Port

}
