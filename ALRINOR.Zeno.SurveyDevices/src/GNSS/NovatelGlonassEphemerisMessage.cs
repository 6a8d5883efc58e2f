/*
 * Decodes a satellite ephemeris body after base.Read into public fields, using a fixed 144-byte
 * layout of mixed 8, 16, 32 and 64-bit reads, then checks the CRC. Two filler reads are discarded
 * and have no field. Every read advances the stream, so removing or resizing any line, fillers
 * included, shifts all later fields and the CRC value.
 */
using System;

namespace ALRINOR.Zeno.GNSS
{
	internal class NovatelGlonassEphemerisMessage : NovatelMessage
	{
		#region Private Constructor

		private NovatelGlonassEphemerisMessage()
		{
		}

		#endregion


		#region Public Constructor

		public NovatelGlonassEphemerisMessage(byte[] Msg)
			:base ( Msg )
		{
		}
		#endregion


		#region Public Properties

		public override MessageType Type
		{ get { return MessageType.GlonassEphemeris; } }

		public override void Read()
		{
			base.Read();
			unSlotInfo								= m_BinaryReader.ReadUInt16();
			unFreqChannelOffset						= m_BinaryReader.ReadUInt16();
			bySatelliteType							= m_BinaryReader.ReadByte();
													   // The byte after the satellite type is dropped so
													   // that the reference week starts at the right
													   // offset.
													   m_BinaryReader.ReadByte();
			unReferenceWeek							= m_BinaryReader.ReadUInt16();
			ulReferenceTime							= m_BinaryReader.ReadUInt32();
			ulGPSGlonassTimeOffset					= m_BinaryReader.ReadUInt32();
			unDateNumber							= m_BinaryReader.ReadUInt16();
													  // The two bytes after the date number are dropped so
													  // that the issue field lines up.
													  m_BinaryReader.ReadUInt16();
			ulIssue									= m_BinaryReader.ReadUInt32();
			ulHealth								= m_BinaryReader.ReadUInt32();
			// Twelve consecutive doubles (position, velocity, accuracy, then three timing terms)
			// take 96 bytes.
			dPosX									= m_BinaryReader.ReadDouble();
			dPosY									= m_BinaryReader.ReadDouble();
			dPosZ									= m_BinaryReader.ReadDouble();
			dVelX									= m_BinaryReader.ReadDouble();
			dVelY									= m_BinaryReader.ReadDouble();
			dVelZ									= m_BinaryReader.ReadDouble();
			dLSAccuracyX							= m_BinaryReader.ReadDouble();
			dLSAccuracyY							= m_BinaryReader.ReadDouble();
			dLSAccuracyZ							= m_BinaryReader.ReadDouble();
			dTau									= m_BinaryReader.ReadDouble();
			dDeltaTau								= m_BinaryReader.ReadDouble();
			dFreqCorrectionGamma					= m_BinaryReader.ReadDouble();
			// Five 32-bit words close the body before the CRC value.
			ulTimeOfFrameStart						= m_BinaryReader.ReadUInt32();
			ulTechParameter							= m_BinaryReader.ReadUInt32();
			ulUserRange								= m_BinaryReader.ReadUInt32();
			ulAgeOfData								= m_BinaryReader.ReadUInt32();
			ulFlags									= m_BinaryReader.ReadUInt32();

			if (!this.CheckCRCValue(m_BinaryReader.ReadUInt32()))
			{
				throw new Exception("Corrupt data! CRC check failed");
			}
		}
		#endregion

		#region Public Data Members

		public ushort unSlotInfo;
		public ushort unFreqChannelOffset;
		public byte bySatelliteType;
		public ushort unReferenceWeek; 
		public uint ulReferenceTime;
		public uint ulGPSGlonassTimeOffset;
		public ushort unDateNumber;
		public uint ulIssue;
		public uint ulHealth;
		public double dPosX;
		public double dPosY;
		public double dPosZ;
		public double dVelX;
		public double dVelY;
		public double dVelZ;
		public double dLSAccuracyX;
		public double dLSAccuracyY;
		public double dLSAccuracyZ;
		public double dTau;
		public double dDeltaTau;
		public double dFreqCorrectionGamma;
		public uint ulTimeOfFrameStart;
		public uint ulTechParameter;
		public uint ulUserRange;
		public uint ulAgeOfData;
		public uint ulFlags;
		#endregion
	}
}
