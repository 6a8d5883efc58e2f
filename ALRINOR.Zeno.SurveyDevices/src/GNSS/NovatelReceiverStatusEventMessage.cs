/*
 * Reads a status event body: three 32-bit words, then a 32-byte block that is skipped, then the
 * CRC check.
 */
using System;
using System.IO;

namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// Summary description for NovatelReceiverStatusEventMessage.
	/// </summary>
	internal class NovatelReceiverStatusEventMessage : NovatelMessage
	{
		#region Private Constructor

		private NovatelReceiverStatusEventMessage()
		{
		}

		#endregion


		#region Public Constructor

		public NovatelReceiverStatusEventMessage(byte[] Msg)
			:base ( Msg )
		{
		}
		#endregion


		#region Public Properties

		public override MessageType Type
		{ get { return MessageType.ReceiverStatusEvent; } }


		#endregion


		#region Public Functions

		public override void Read()
		{
			base.Read();
			ulStatusWord	= m_BinaryReader.ReadUInt32();
			ulBitPosition	= m_BinaryReader.ReadUInt32();
			ulEventType		= m_BinaryReader.ReadUInt32();
			// The 32 bytes land in m_byBuffer and are kept in no field; reading them only moves
			// the stream to the CRC value, and a short read throws.
			if(32!=Read(m_byBuffer, 0, 32))
			{
				throw new EndOfStreamException();
			}
			if (!this.CheckCRCValue(m_BinaryReader.ReadUInt32()))
			{
				throw new Exception("Corrupt data! CRC check failed");
			}
		}
		#endregion


		#region Public Data Members

		public uint ulStatusWord;
		public uint ulBitPosition;
		public uint ulEventType;
		#endregion
	}
}
