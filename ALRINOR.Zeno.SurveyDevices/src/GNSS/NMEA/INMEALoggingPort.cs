/*
 * Declares a COM-visible output port for NMEA text, with a name, a display name, an active flag,
 * Bluetooth and serial settings, Open and Close, plus a separate interface for writing raw bytes.
 */
using System;
using System.Runtime.InteropServices;
using ALRINOR.Zeno.Ports;

namespace ALRINOR.Zeno.GNSS.NMEA
{
    [Guid("48A38877-6593-4f39-B55E-9F3FC699E7FB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface INMEALoggingPort
	{
		string PortName
		{
			get;
		}

		string DisplayName
		{
			get;
			set;
		}

		bool Active
		{
			get;
			set;
		}

        bool IsBluetoothPort
        {
            get; set;
        }

		ISerialPort Settings
		{
			get;
			set;
		}

		void Open();

		void Close();

        void WriteLine(string strMessage);
	}

    internal interface INMEALoggingPort2
    {
        /// <summary>
        /// Writes nSize bytes from arr, starting at nOffset.
        /// </summary>
        void Write(byte[] arr, int nOffset, int nSize); 
    }
}
