/*
 * Decodes a counted list of per-satellite range records into arrSatInfo, 44 bytes each, then
 * checks the CRC. The count is checked against the bytes left in the stream before allocation.
 * Single-precision values are copied into the shared m_byBuffer and reinterpreted through a
 * pointer pinned by fixed, while doubles and integers use BinaryReader directly.
 */
using System;
using System.IO;

namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// Summary description for NovatelObservationMessage.
	/// </summary>
	internal class NovatelObservationMessage : NovatelMessage
	{
		#region Public Structures

		/// <summary>
		/// Structure containing the all the fields for the satellite Range 
		/// </summary>
		public struct SatelliteRangeInfo
		{
			/**
			 * PRN of Sat with logging datalink
			 **/
			public ushort unPRN;

			/**
			 * Glonass frequency channel number
			 **/
			public short nGlonassFreqChannelNo;

			/**
			 * Doppler corrected psuedorange
			 **/
			public double dPseudorange;

			/**
			 * Standard Deviation of pseudorange
			 **/
			public float fStdDevPseudorange;

			/**
			 * accumulated doplper range
			 **/
			public double dCycles;

			/**
			 * standard deviation of accum doppler
			 **/
			public float fStdDevCycles;

			/**
			 * doppler Frequency 
			 **/
			public float fDopplerFrequency;
                        
			/**
			 * Carrier to Noise Ratio
			 **/
			public float fCarrierToNoiseRatio;

			/**
			 * LOCK TIME OF THE CHANNEL
			 **/
			public float fLocktime;

			/**
			 * Channel tracking status
			 **/
			public uint ulChannelTrackingStatus;
		}
		#endregion Structs


		#region Private Constructor

		private NovatelObservationMessage()
		{
		}

		#endregion


		#region Public Constructor

		public NovatelObservationMessage(byte[] Msg)
			:base ( Msg )
		{
		}
		#endregion


		#region Public Properties

		public override MessageType Type
		{ get { return MessageType.Observation; } }


		#endregion


		#region Public Functions

		public override unsafe void Read()
		{
			base.Read();
			fixed(byte* pBuffer = &m_byBuffer[0])
			{
				// The signed count is widened to long, so a negative value is caught and count
				// times 44 cannot overflow.
				long ulNumOfPRNs						= m_BinaryReader.ReadInt32();
				// 44 bytes per record come from two 16-bit fields (4), two doubles (16) and six
				// 32-bit fields (24); for example, 10 records need at least 440 bytes left.
				if (ulNumOfPRNs < 0 ||
					ulNumOfPRNs * 44 > m_BinaryReader.BaseStream.Length - m_BinaryReader.BaseStream.Position)
				{
					throw new EndOfStreamException();
				}

				// A count of zero gives an empty array and goes straight to the CRC check.
				arrSatInfo								= new SatelliteRangeInfo[ulNumOfPRNs];
				for(long i=0;i<ulNumOfPRNs; i++)
				{
					arrSatInfo[i].unPRN						= m_BinaryReader.ReadUInt16();
					arrSatInfo[i].nGlonassFreqChannelNo		= m_BinaryReader.ReadInt16();
					arrSatInfo[i].dPseudorange				= m_BinaryReader.ReadDouble();
					// Each float overwrites the buffer's first four bytes, and a short read throws
					// instead of casting stale bytes.
					if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
					{
						throw new EndOfStreamException();
					}
					arrSatInfo[i].fStdDevPseudorange		= *(float*)pBuffer;
					arrSatInfo[i].dCycles					= m_BinaryReader.ReadDouble();
					if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
					{
						throw new EndOfStreamException();
					}
					arrSatInfo[i].fStdDevCycles				= *(float*)pBuffer;
					if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
					{
						throw new EndOfStreamException();
					}
					arrSatInfo[i].fDopplerFrequency			= *(float*)pBuffer;
					if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
					{
						throw new EndOfStreamException();
					}
					arrSatInfo[i].fCarrierToNoiseRatio		= *(float*)pBuffer;
					if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
					{
						throw new EndOfStreamException();
					}
					arrSatInfo[i].fLocktime					= *(float*)pBuffer;
					// The tracking status ends each record, so the next iteration starts on the
					// next record's PRN.
					arrSatInfo[i].ulChannelTrackingStatus	= m_BinaryReader.ReadUInt32();
				}
			}
			// The CRC value is read after the fixed block ends, once all records are stored.
			if (!this.CheckCRCValue(m_BinaryReader.ReadUInt32()))
			{
				throw new Exception("Corrupt data! CRC check failed");
			}
		}
		#endregion

		#region Public Data Members

		public SatelliteRangeInfo[] arrSatInfo;
		#endregion
	}
}
