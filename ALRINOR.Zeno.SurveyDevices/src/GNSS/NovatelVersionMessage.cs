/*
 * Decodes a version body: two leading 32-bit words are dropped, then seven fixed-width text fields
 * become strings, then the CRC is checked. The first five fields are 16 bytes and the last two are
 * 12. Each field passes through the shared m_byBuffer in the same way: it is read, cut at the
 * first zero byte, converted from ASCII and turned into a string. Each field always consumes its
 * full width, whatever the text length, so later fields stay aligned.
 */
using System;
using System.IO;

namespace ALRINOR.Zeno.GNSS
{
	internal class NovatelVersionMessage : NovatelMessage
	{
		#region Private Constructor

		private NovatelVersionMessage()
		{
		}

		#endregion


		#region Public Constructor

		public NovatelVersionMessage(byte[] Msg)
			:base ( Msg )
		{
		}
		#endregion


		#region Public Properties

		public override MessageType Type
		{ get { return MessageType.Version; } }


		#endregion


		#region Public Functions

		public override void Read()
		{
			base.Read();

			// The first of two leading 32-bit words is read only to skip it.
			m_BinaryReader.ReadUInt32();

			// The second leading word is also dropped, and the model text starts after it.
			m_BinaryReader.ReadUInt32();
			#region Model
			int i=0;
			// A short read throws EndOfStreamException rather than parsing a partly filled buffer.
			if(16!=Read(m_byBuffer,0,16))
			{
				throw new EndOfStreamException();
			}
			// i stops at the first zero byte, or reaches 16 when there is none: bytes
			// 'M','1',0,... give i = 2 and a two-character string.
			for(;i<16;i++)
			{
				if(0==m_byBuffer[i])	break;
			}
			// Encoding.ASCII replaces bytes above 0x7F with its fallback character during
			// conversion; the resulting UTF-16 bytes are then decoded by GetChars.
			byte[] byASCIICharValues  = System.Text.Encoding.Convert(
				System.Text.Encoding.ASCII, 
				System.Text.Encoding.Unicode, 
				m_byBuffer,
				0, 
				i);
			strModel = new string(System.Text.Encoding.Unicode.GetChars(byASCIICharValues));
			#endregion Model
			#region SerialNumber
			// i must be reset because the scanning loop has no initializer; without the reset it
			// would start from the previous field's length.
			i=0;
			if(16!=Read(m_byBuffer,0,16))
			{
				throw new EndOfStreamException();
			}
			for(;i<16;i++)
			{
				if(0==m_byBuffer[i])	break;
			}
			byASCIICharValues  = System.Text.Encoding.Convert(
				System.Text.Encoding.ASCII, 
				System.Text.Encoding.Unicode, 
				m_byBuffer,
				0, 
				i);
			strSerialNumber = new string(System.Text.Encoding.Unicode.GetChars(byASCIICharValues));
			#endregion SerialNumber
			#region HardwareVersion
			i=0;
			if(16!=Read(m_byBuffer,0,16))
			{
				throw new EndOfStreamException();
			}
			for(;i<16;i++)
			{
				if(0==m_byBuffer[i])	break;
			}
			byASCIICharValues  = System.Text.Encoding.Convert(
				System.Text.Encoding.ASCII, 
				System.Text.Encoding.Unicode, 
				m_byBuffer,
				0, 
				i);
			strHardwareVersion = new string(System.Text.Encoding.Unicode.GetChars(byASCIICharValues));
			#endregion HardwareVersion
			#region FirmwareVersion
			i=0;
			if(16!=Read(m_byBuffer,0,16))
			{
				throw new EndOfStreamException();
			}
			for(;i<16;i++)
			{
				if(0==m_byBuffer[i])	break;
			}
			byASCIICharValues  = System.Text.Encoding.Convert(
				System.Text.Encoding.ASCII, 
				System.Text.Encoding.Unicode, 
				m_byBuffer,
				0, 
				i);
			strFirmwareVersion = new string(System.Text.Encoding.Unicode.GetChars(byASCIICharValues));
			#endregion FirmwareVersion
			#region BootCodeVersion
			i=0;
			if(16!=Read(m_byBuffer,0,16))
			{
				throw new EndOfStreamException();
			}
			for(;i<16;i++)
			{
				if(0==m_byBuffer[i])	break;
			}
			byASCIICharValues  = System.Text.Encoding.Convert(
				System.Text.Encoding.ASCII, 
				System.Text.Encoding.Unicode, 
				m_byBuffer,
				0, 
				i);
			strBootCodeVersion = new string(System.Text.Encoding.Unicode.GetChars(byASCIICharValues));
			#endregion BootCodeVersion
			#region FirmwareDate
			i=0;
			// Date and time are 12-byte fields, so both the read length and the scan limit are 12
			// instead of 16.
			if(12!=Read(m_byBuffer,0,12))
			{
				throw new EndOfStreamException();
			}
			for(;i<12;i++)
			{
				if(0==m_byBuffer[i])	break;
			}
			byASCIICharValues  = System.Text.Encoding.Convert(
				System.Text.Encoding.ASCII, 
				System.Text.Encoding.Unicode, 
				m_byBuffer,
				0, 
				i);
			strFirmwareDate = new string(System.Text.Encoding.Unicode.GetChars(byASCIICharValues));
			#endregion FirmwareDate
			#region FirmwareTime
			i=0;
			if(12!=Read(m_byBuffer,0,12))
			{
				throw new EndOfStreamException();
			}
			for(;i<12;i++)
			{
				if(0==m_byBuffer[i])	break;
			}
			byASCIICharValues  = System.Text.Encoding.Convert(
				System.Text.Encoding.ASCII, 
				System.Text.Encoding.Unicode, 
				m_byBuffer,
				0, 
				i);
			strFirmwareTime = new string(System.Text.Encoding.Unicode.GetChars(byASCIICharValues));
			#endregion FirmwareTime

			// The CRC value follows the last 12-byte field, and a mismatch throws after all seven
			// strings are set.
			if (!this.CheckCRCValue(m_BinaryReader.ReadUInt32()))
			{
				throw new Exception("Corrupt data! CRC check failed");
			}
		}
		#endregion


		#region Public Data Members

		public string strModel;
		public string strSerialNumber;
		public string strHardwareVersion;
		public string strFirmwareVersion;
		public string strBootCodeVersion;
		public string strFirmwareDate;
		public string strFirmwareTime;
		#endregion
	}
}
