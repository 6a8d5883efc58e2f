using System;
using System.IO.Ports;
using System.Text;
using ALRINOR.Zeno.Ports;
using ALRINOR.Zeno.Utilities;

namespace ALRINOR.Zeno.Ports
{
	/// <summary>
	/// Implementation of port that uses a USB driver
	/// </summary>
	internal class USBPort : IVirtualPort, IVirtualPortEvents
	{
		public enum Channel
		{
			One = 0,
			Two = 1,
			Three = 2		
		}

		public USBPort()
		{
			Init(null);
		}

		public USBPort(ISerialDataTransfer drvUSB)
		{
			Init(drvUSB);
		}

		/// <summary>
		/// Detaches the buffer's DataReceived handler so the buffer holds no reference back to this
		/// port.
		/// </summary>
		~USBPort()
		{
			if(m_evhDataReceived != null)
                m_DataBuffer.DataReceived -= m_evhDataReceived;
		}
		/// <summary>
		/// Sets up the driver and the receive buffer.
		/// </summary>
		/// <param name="drvUSB"></param>
		private void Init(ISerialDataTransfer drvUSB) 
		{
			// A null driver is accepted here, but Open, Close, IsOpen and every read or write call
			// through it, so Driver must be set first.
			m_USBDriver = drvUSB;
			m_DataBuffer = new SerialDataBuffer(m_USBDriver);
			m_evhDataReceived = new SerialDataReceivedEventHandler(DataReceivedEventHandler);
			// Buffer events are relayed through DataReceivedEventHandler, so subscribers see the
			// buffer as the sender.
			m_DataBuffer.DataReceived += m_evhDataReceived;
		}

		private void DataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e)
		{
			if(DataReceived != null)
				DataReceived(sender, e);
		}

		/// <summary>
		/// Provides access to lower USB driver 
		/// </summary>
		public ISerialDataTransfer Driver
		{
			get { return m_USBDriver; }	
			set
			{
				m_DataBuffer.DataReceived -= m_evhDataReceived;
				int nTimeout = m_DataBuffer.Timeout;
				Init(value);
				m_DataBuffer.Timeout = nTimeout;
			}
		}

		/// <summary>
		/// Read bytes from port
		/// </summary>
		/// <param name="byBuffer">Transfer buffer</param>
		/// <param name="nOffset">Offset into transfer buffer where first byte is placed</param>
		/// <param name="nCount">Number of bytes to read</param>
		/// <returns>Number of bytes read from driver</returns>
		public int ReadBytes(byte[] byBuffer, int nOffset, int nCount)
		{
			// Reads straight from the driver and bypasses the receive buffer, so it competes with
			// the buffer for the same incoming bytes.
			return m_USBDriver.Read(byBuffer, nOffset, nCount);
		}

		#region IVirtualPort Members

		/// <summary>
		/// PortName
		/// </summary>
		public string PortName
		{
			get { return "USBPort";  }
			set { throw new NotImplementedException();  }
		}


		/// <summary>
		/// Log file to log data to
		/// </summary>
		public string Logfile
		{
			get 
			{ 
				// Only a NovatelUSBAdapter driver supports a log file; with any other driver the
				// getter returns null and the setter does nothing.
				if(m_USBDriver is NovatelUSBAdapter)
				    return ((NovatelUSBAdapter) m_USBDriver).Logfile; 
				else
					return null;
			}
			set 
			{
				if(m_USBDriver is NovatelUSBAdapter)
					((NovatelUSBAdapter) m_USBDriver).Logfile = value;
			}
		}


		/// <summary>
		/// NewLine
		/// </summary>
		public string NewLine
		{
			get { return m_strNewLine; }
			set { m_strNewLine = value; }
		}


		/// <summary>
		/// Encoding
		/// </summary>
		public Encoding Encoding
		{
			get { return m_Encoding; }
			set { m_Encoding = value; }
		}

		/// <summary>
		/// BytesToRead
		/// </summary>
		public int BytesToRead
		{
			get { return m_DataBuffer.BytesToRead; }
		}


		/// <summary>
		/// Open
		/// </summary>
		public void Open()
		{
			// The driver is opened before the buffer starts reading from it, and Close stops the
			// buffer before closing the driver, in the reverse order.
			m_USBDriver.Open();
			m_DataBuffer.Start();
		}


		/// <summary>
		/// Close
		/// </summary>
		public void Close()
		{
			m_DataBuffer.Stop();
			m_USBDriver.Close();
		}


		/// <summary>
		/// IsOpen
		/// </summary>
		public bool IsOpen
		{
			get { return m_USBDriver.IsOpen(); }
		}


		/// <summary>
		/// DiscardInBuffer
		/// </summary>
		public void DiscardInBuffer()
		{
			m_DataBuffer.Clear();
		}


		/// <summary>
		/// ReadTimeout
		/// </summary>
		public int ReadTimeout
		{
			get { return m_DataBuffer.Timeout; }
			set { m_DataBuffer.Timeout = value; }
		}


		/// <summary>
		/// ReadByte
		/// </summary>
		public int ReadByte()
		{
			int nBytesRead;
			// Only the first byte of the eight-byte scratch buffer is used.
			nBytesRead = m_DataBuffer.Read(m_byReadByteBuffer, 0, 1);
			// A short read means the buffer timed out, reported the same way SerialPort does.
			if(nBytesRead != 1)
				throw (new TimeoutException());
			
			return (m_byReadByteBuffer[0]);
		}
	
		/// <summary>
		/// ReadLine
		/// </summary>
		public string ReadLine()
		{
			return (m_DataBuffer.ReadLine(m_strNewLine));
		}


		/// <summary>
		/// ReadTo
		/// </summary>
		public string ReadTo(string strTo)
		{
			// ReadTo reuses the line reader with the caller's terminator in place of NewLine.
			return (m_DataBuffer.ReadLine(strTo));
		}


		/// <summary>
		/// WriteText
		/// </summary>
		public void WriteText(string strText)
		{
			// this only works well if all the text characters have an ansii code 
			// which is true in our single byte unicode world.
			byte[] byUnicode;

			// The Encoding property is not used here; text always goes out as ASCII.
			Encoding u = Encoding.Unicode;

			byUnicode = u.GetBytes(strText);
						
			// Characters with no ASCII equivalent are replaced by ASCII's fallback character, so
			// each character is written as one byte.
			byte[] byAscii = Encoding.Convert(Encoding.Unicode, Encoding.ASCII, byUnicode);
			m_USBDriver.Write(byAscii, 0, byAscii.Length);
		}


		/// <summary>
		/// WriteLine
		/// </summary>
		public void WriteLine(string strText)
		{
			// NewLine defaults to a carriage return plus line feed.
			WriteText(strText + m_strNewLine);
		}


		/// <summary>
		/// Write bytes to port
		/// </summary>
		/// <param name="byBuffer">Transfer buffer</param>
		/// <param name="nOffset">Offset into transfer buffer where first byte is placed</param>
		/// <param name="nCount">Number of bytes to read</param>
		public void WriteBytes(byte[] byBuffer, int nOffset, int nCount)
		{
			m_USBDriver.Write(byBuffer, nOffset, nCount);
		}
		#endregion

		///////////////////////////
		//// Data 
		ISerialDataTransfer		m_USBDriver;
		SerialDataBuffer        m_DataBuffer;
        SerialDataReceivedEventHandler m_evhDataReceived;
		string m_strNewLine = "\r\n";
		byte[] m_byReadByteBuffer = new byte[8];
		Encoding m_Encoding = Encoding.ASCII;
        public event System.IO.Ports.SerialDataReceivedEventHandler DataReceived;
	}
}
