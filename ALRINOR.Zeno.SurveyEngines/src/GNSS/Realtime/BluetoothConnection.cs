using System;
using System.Xml.Serialization;

using ALRINOR.Zeno.Connections.Bluetooth;

namespace ALRINOR.Zeno.GNSS.Realtime
{
    /// <summary>
    /// Defines the attributes required for the Bluetooth communication.<br />
    /// </summary>
    /// <remarks>
    /// This class represents the attributes required for the Bluetooth communication.
    /// The class encapsulate <see cref="ALRINOR.Zeno.Connections.Bluetooth.BluetoothDevice"/> class and adds additional attributes. 
    /// </remarks>
    [Serializable]
    [XmlType(TypeName = "BluetoothConnection", Namespace = "ALRINOR.Devices.GNSS.Realtime")]
    internal class BluetoothConnection : IRealtimeDeviceConnection
    {
        /// <summary>
        /// Bluetooth device instance.
        /// </summary>
        [XmlIgnore]
        private BluetoothDevice m_btDevice;

        /// <summary>
        /// Bluetooth Address of the device.
        /// </summary>
        [XmlElement(ElementName = "BluetoothAddress")]
        private long m_lBluetoothAddress;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BluetoothConnection()
            : base()
        {            
        }      

        #region IRealtimeDeviceConnection Implementation

        /// <summary>
        /// Represent the associated Bluetooth Communication Device.
        /// </summary>
        public BluetoothDevice Device
        {
            get
            {
                try
                {
                    if (this.m_btDevice == null && this.m_lBluetoothAddress > 0)
                    {
                        // Work-around when m_btDevice becomes null. This could happen with Mobile Phone
                        // where the bluetooth address will change over the time.
                        this.m_btDevice = SearchDevice(GNSSMeasurementEngine.PairedBluetoothDevicesManager.GetPairedRadioDevices(), this.m_lBluetoothAddress);
                        if (this.m_btDevice == null)
                        {
                            this.m_btDevice = SearchDevice(GNSSMeasurementEngine.PairedBluetoothDevicesManager.GetPairedModemDevices(), this.m_lBluetoothAddress);
                        }
                        if (this.m_btDevice != null)
                        {
                            this.m_btDevice.ActivateDevice();
                            this.m_lBluetoothAddress = this.m_btDevice.Address; // Assign latest bluetooth address.
                        }
                    }
                }
                catch
                {
                }

                return this.m_btDevice;
            }
            set
            {
                this.m_btDevice = value;
                if (value != null)
                {
                    this.m_lBluetoothAddress = value.Address;
                }
            }
        }

        /// <summary>
        /// Search for a Bluetooth device device using its Bluetooth Address.
        /// </summary>
        /// <param name="arrBtDevices">Collection of Bluetooth devices to search for.</param>
        /// <param name="lBTAddress">Bluetooth device address.</param> 
        private BluetoothDevice SearchDevice(BluetoothDevice[] arrBtDevices, long lBTAddress)
        {
            foreach (BluetoothDevice dev in arrBtDevices)
            {
                if (dev != null && dev.Address == lBTAddress)
                {
                    return dev;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns <see cref="RealtimeDeviceConnectionType.Bluetooth"/>.
        /// </summary>
        public RealtimeDeviceConnectionType Type
        {
            get
            {
                return RealtimeDeviceConnectionType.Bluetooth;
            }
        }
        #endregion
    }
}
