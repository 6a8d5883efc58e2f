/*
 * Reads a receiver error word, skips one 32-bit word and reads a status word; Read ends there
 * without reading or checking a CRC value.
 */
using System;

namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// Summary description for NovatelReceiverStatusMessage.
	/// </summary>
	internal class NovatelReceiverStatusMessage : NovatelMessage
	{
		#region Private Constructor

		private NovatelReceiverStatusMessage()
		{
		}

		#endregion


		#region Public Constructor

		public NovatelReceiverStatusMessage(byte[] Msg)
			:base ( Msg )
		{
		}
		#endregion


		#region Public Properties

		public override MessageType Type
		{ get { return MessageType.ReceiverStatus; } }

		#endregion


		#region Public Functions

		public override void Read()
		{
			base.Read();
			ulReceiverError = m_BinaryReader.ReadUInt32();
			// The word between the error and status words is read and dropped to reach the status
			// word.
			m_BinaryReader.ReadUInt32();
			ulReceiverStatus = m_BinaryReader.ReadUInt32();
		}
		#endregion

		#region Public Data Members

		public uint ulReceiverError;
		public uint ulReceiverStatus;
		#endregion
	}
}
