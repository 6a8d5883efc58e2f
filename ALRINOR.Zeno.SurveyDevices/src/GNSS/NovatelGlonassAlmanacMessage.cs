/*
 * Decodes a counted list of almanac records into arrAlmanacInfo, one AlmanacInfo per record and 76
 * bytes each, then runs the CRC check. The count is checked against the bytes left in the stream
 * before the array is allocated. A negative or oversized count therefore throws
 * EndOfStreamException without a large allocation.
 */
using System;
using System.IO;

namespace ALRINOR.Zeno.GNSS
{
	internal class NovatelGlonassAlmanacMessage : NovatelMessage
	{

		#region Public Structures

		/// <summary>
		/// Structure containing the all the fields for the Glonass almanac
		/// </summary>
		public struct AlmanacInfo
		{
			/// <summary>
			/// The struct's fields appear in the same order as Read consumes them.
			/// </summary>
			public uint ulGPSWeek;

			public uint ulGPSTime ;

			public byte bySlotNumber;

			public byte byFrequencyNumber;

			public byte bySatType;

			public byte byHealth;

			public double dTLambdaN;

			public double dLambdaN;

			public double dDeltaI;

			public double dEcc;

			public double dArgPerigee;

			public double dDeltaT;

			public double dDeltaTD;

			public double dTau;
		}
		#endregion

		#region Private Constructor

		private NovatelGlonassAlmanacMessage()
		{
		}

		#endregion
		#region Public Constructor

		public NovatelGlonassAlmanacMessage(byte[] Msg)
			:base ( Msg )
		{
		}
		#endregion

		#region Public Properties

		public override MessageType Type
		{ get { return MessageType.GlonassAlmanac; } }

		public override void Read()
		{
			base.Read();
			// The signed 32-bit count is widened to long, so a negative count can be caught and
			// count times 76 cannot overflow.
			long ulNumOfPRNs			= m_BinaryReader.ReadInt32();
			// 76 bytes per record come from two uints (8), four bytes (4) and eight doubles (64);
			// for example, 3 records need at least 228 bytes left.
			if (ulNumOfPRNs < 0 ||
				ulNumOfPRNs * 76 > m_BinaryReader.BaseStream.Length - m_BinaryReader.BaseStream.Position)
			{
				throw new EndOfStreamException();
			}

			// A count of zero gives an empty array, skips the loop and goes straight to the CRC
			// check.
			arrAlmanacInfo = new AlmanacInfo[ulNumOfPRNs];
			for(long i=0;i<ulNumOfPRNs; i++)
			{
				arrAlmanacInfo[i].ulGPSWeek				= m_BinaryReader.ReadUInt32();
				arrAlmanacInfo[i].ulGPSTime				= m_BinaryReader.ReadUInt32();
				arrAlmanacInfo[i].bySlotNumber			= m_BinaryReader.ReadByte();
				arrAlmanacInfo[i].byFrequencyNumber		= m_BinaryReader.ReadByte();
				arrAlmanacInfo[i].bySatType				= m_BinaryReader.ReadByte();
				arrAlmanacInfo[i].byHealth				= m_BinaryReader.ReadByte();
				arrAlmanacInfo[i].dTLambdaN				= m_BinaryReader.ReadDouble();
				arrAlmanacInfo[i].dLambdaN				= m_BinaryReader.ReadDouble();
				arrAlmanacInfo[i].dDeltaI				= m_BinaryReader.ReadDouble();
				arrAlmanacInfo[i].dEcc					= m_BinaryReader.ReadDouble();
				arrAlmanacInfo[i].dArgPerigee			= m_BinaryReader.ReadDouble();
				arrAlmanacInfo[i].dDeltaT				= m_BinaryReader.ReadDouble();
				arrAlmanacInfo[i].dDeltaTD				= m_BinaryReader.ReadDouble();
				arrAlmanacInfo[i].dTau					= m_BinaryReader.ReadDouble();
			}

			if (!this.CheckCRCValue(m_BinaryReader.ReadUInt32()))
			{
				throw new Exception("Corrupt data! CRC check failed");
			}
		}
		#endregion

		#region Public Data Members

		public AlmanacInfo[] arrAlmanacInfo;
		#endregion
	}
}
