/*
 * Packs a Bluetooth device address, a service GUID and a channel number into a 40-byte
 * SocketAddress, and rebuilds an endpoint from such a buffer through the EndPoint Serialize/Create
 * pair. Both methods share one fixed layout set by the constants: address in bytes 8–15, GUID in
 * 16–31, channel in 32–35, and byte 0 holding the value that AddressFamily reports.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.Connections.Bluetooth
{
	/// <summary>
	/// EndPoint implementation for Bluetooth devices.
	/// </summary>
	internal class BluetoothEndPoint : EndPoint
	{
		//--------------------------------------------------------------------------
		//	Constants
		//--------------------------------------------------------------------------
		
        const int c_GuidOffset = 16;
        /// <summary>
        /// c_AddressOffset also serves as the count of address bytes copied (8), and c_GuidOffset
        /// as the GUID byte count (16), so changing either moves both a position and a length.
        /// </summary>
        const int c_AddressOffset = 8;
        const int c_ChannelOffset = 32;
        const int c_SocketAddressLength = 40;

        //--------------------------------------------------------------------------
        //	Fields
        //--------------------------------------------------------------------------

        private int m_nPort;
        private Guid m_guidService;
        private BluetoothAddress m_btDeviceAddress;

        //--------------------------------------------------------------------------
        //	Constructors and destructor
        //--------------------------------------------------------------------------

		public BluetoothEndPoint()
		{
            m_nPort = 0;
            m_guidService = Guid.Empty;
            m_btDeviceAddress = new BluetoothAddress();
		}

        public BluetoothEndPoint(BluetoothDevice device, Guid serviceGuid)
        {
            m_nPort = 0;
            m_guidService = serviceGuid;
            m_btDeviceAddress = new BluetoothAddress(device.Address);
        }

        public BluetoothEndPoint(BluetoothAddress btDeviceAddress, Guid serviceGuid)
        {
            m_nPort = 0;
            m_guidService = serviceGuid;
            // Keeps a clone, so later changes to the caller's address object leave this endpoint
            // unchanged; the channel starts at 0.
            m_btDeviceAddress = (BluetoothAddress)btDeviceAddress.Clone();
        }

        public BluetoothEndPoint(BluetoothAddress btDeviceAddress, Guid serviceGuid, int port)
        {
            m_nPort = port;
            m_guidService = serviceGuid;
            m_btDeviceAddress = (BluetoothAddress)btDeviceAddress.Clone();
        }

		//--------------------------------------------------------------------------
		//	Methods
		//--------------------------------------------------------------------------
		
		public override SocketAddress Serialize()
        {
            // Bytes not written below stay zero, including 36–39 after the 4-byte channel.
            SocketAddress retVal = new SocketAddress(AddressFamily.Unspecified, c_SocketAddressLength);

            // Byte 0 gets 32, the same value the AddressFamily property returns.
            retVal[0] = (byte)c_ChannelOffset;
            byte[] address = m_btDeviceAddress.ToByteArray();
            // Requires ToByteArray to yield at least 8 bytes; any extra bytes are ignored.
            for (int i = 0; i < c_AddressOffset; ++i)
            {
                retVal[c_AddressOffset + i] = address[i];
            }

            byte[] guid = m_guidService.ToByteArray();
            for (int i = 0; i < guid.Length; ++i)
            {
                retVal[c_GuidOffset + i] = guid[i];
            }

            // GetBytes uses the machine's byte order, and Create reads the value back with ToInt32
            // in the same order, so channel 5 is stored as 05 00 00 00 on a little-endian machine
            // and read back as 5.
            byte[] channel = BitConverter.GetBytes(m_nPort);
            for (int i = 0; i < channel.Length; ++i)
            {
                retVal[c_ChannelOffset + i] = channel[i];
            }
            return retVal;
        }

		/// <summary>
		/// Uses none of this instance's fields; it reads the Serialize layout from a buffer of at
		/// least 36 bytes, and the SocketAddress indexer throws on a shorter one.
		/// </summary>
		public override EndPoint Create(SocketAddress socketAddress)
        {
            byte[] address = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                address[i] = socketAddress[c_AddressOffset + i];
            }

            byte[] guid = new byte[c_GuidOffset];
            for (int i = 0; i < c_GuidOffset; i++)
            {
                guid[i] = socketAddress[c_GuidOffset + i];
            }

            Guid service = new Guid(guid);
            byte[] channelBytes = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                channelBytes[i] = socketAddress[c_ChannelOffset + i];
            }
            int port = BitConverter.ToInt32(channelBytes, 0);
            return new BluetoothEndPoint(new BluetoothAddress(address), service, port);
        }

		//--------------------------------------------------------------------------
		//	Properties
		//--------------------------------------------------------------------------
		
        public override AddressFamily AddressFamily
        {
            get { return (AddressFamily)c_ChannelOffset; }
        }

        public int Port
        {
            get { return m_nPort; }
        }

        public BluetoothAddress Address
        {
            // Returns the stored instance rather than a copy, so changes made through it alter
            // this endpoint's next Serialize.
            get { return m_btDeviceAddress; }
        }
	}
}
