/*
 * Parses an antenna message body: after base.Read, Read takes one antenna type byte, skips one
 * reserved byte and takes a 16-bit profile. It then passes the trailing 32-bit value to
 * CheckCRCValue and throws on a mismatch.
 */
using System;

namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// Summary description for NovatelAntennaTypeMessage.
	/// </summary>
	internal class NovatelAntennaTypeMessage : NovatelMessage
	{
		#region Private Constructor

		private NovatelAntennaTypeMessage()
		{
		}

		#endregion


		#region Public Constructor

		public NovatelAntennaTypeMessage(byte[] Msg)
			:base ( Msg )
		{
		}
		#endregion


		#region Public Properties

		public override MessageType Type
		{ get { return MessageType.AntennaType; } }


		#endregion


		#region Public Functions

		public override void Read()
		{
			base.Read();
			byAntennaType	= m_BinaryReader.ReadByte();
			//							Reserved byte
			m_BinaryReader.ReadByte();
			// The reserved byte above is read and dropped so that this 16-bit profile starts at
			// the right offset.
			unAntennaProfile= m_BinaryReader.ReadUInt16();

			if (!this.CheckCRCValue(m_BinaryReader.ReadUInt32()))
			{
				throw new Exception("Corrupt data! CRC check failed");
			}
		}
		#endregion


		#region Public Data Members

		public byte byAntennaType;
		public ushort unAntennaProfile;
		#endregion
	}
}
