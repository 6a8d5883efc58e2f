/*
 * Decodes a fixed block of ionospheric coefficients and UTC conversion parameters into public
 * fields, 108 bytes in all, then checks the CRC. The layout has no variable part, so every field
 * depends on the exact width and order of the reads before it.
 */
using System;

namespace ALRINOR.Zeno.GNSS
{
	internal class NovatelIonoUtcMessage : NovatelMessage
	{
		#region Private Constructor
		
		private NovatelIonoUtcMessage()
		{}
		
		#endregion
		
		
		#region Public Constructor

		public NovatelIonoUtcMessage(byte[] Msg)
			:base ( Msg )
		{
		}
		#endregion


		#region Public Properties

		public override MessageType Type
		{ get { return MessageType.IonoUtc; } }

		public override void Read()
		{
			base.Read();
			// Eight doubles come first, the four alpha terms and then the four beta terms, 64
			// bytes in all.
			dAlpha0				= m_BinaryReader.ReadDouble();
			dAlpha1				= m_BinaryReader.ReadDouble();
			dAlpha2				= m_BinaryReader.ReadDouble();
			dAlpha3				= m_BinaryReader.ReadDouble();
			dBeta0				= m_BinaryReader.ReadDouble();
			dBeta1				= m_BinaryReader.ReadDouble();
			dBeta2				= m_BinaryReader.ReadDouble();
			dBeta3				= m_BinaryReader.ReadDouble();
			ulRefWeek			= m_BinaryReader.ReadUInt32();
			ulTot				= m_BinaryReader.ReadUInt32();
			dA0					= m_BinaryReader.ReadDouble();
			dA1					= m_BinaryReader.ReadDouble();
			ulRefWeekFuture		= m_BinaryReader.ReadUInt32();
			ulDayNumber			= m_BinaryReader.ReadUInt32();
			// The two leap-second values are the only fields read as signed integers.
			lDeltaLeapSeconds	= m_BinaryReader.ReadInt32();
			lDeltaLeapSecondsFuture	= m_BinaryReader.ReadInt32();
			ulDeltaTime			= m_BinaryReader.ReadUInt32();
			// The CRC value follows the last 32-bit field directly, and a mismatch throws after
			// every field is set.
			if (!this.CheckCRCValue(m_BinaryReader.ReadUInt32()))
			{
				throw new Exception("Corrupt data! CRC check failed");
			}
		}
		#endregion

		#region Public Data Members

		public double dAlpha0;
		public double dAlpha1;
		public double dAlpha2;
		public double dAlpha3;
		public double dBeta0;
		public double dBeta1;
		public double dBeta2;
		public double dBeta3;
		public uint ulRefWeek;
		public uint ulTot;
		public double dA0;
		public double dA1;
		public uint ulRefWeekFuture;
		public uint ulDayNumber;
		public int lDeltaLeapSeconds;
		public int lDeltaLeapSecondsFuture;
		public uint ulDeltaTime;
		#endregion
	}
}
