using System;
using System.IO;

namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// Summary description for NovatelPseudoRangeDOPMessage.
	/// </summary>
	internal class NovatelPseudoRangeDOPMessage : NovatelMessage
	{
		#region Public Structures

		/// <summary>
		/// Structure containing the DOP Values
		/// </summary>
		public class DOP
		{
			#region Public Members

			/// <summary>
			/// GDOP - Geometric Dilution of Precision
			/// </summary>
			public float fGDOP;
			/// <summary>
			/// PDOP - Position Dilution of Precision
			/// </summary>
			public float fPDOP;
			/// <summary>
			/// HDOP - Horizontal Dilution of Precision
			/// </summary>
			public float fHDOP;
			/// <summary>
			/// VDOP - Vertical Dilution of Precision
			/// </summary>
			public float fVDOP;
			/// <summary>
			/// TDOP - Time Dilution of Precision
			/// </summary>
			public float fTDOP;

			#endregion
		}

		#endregion Structs

		#region Private Constructor

		private NovatelPseudoRangeDOPMessage()
		{
		}

		#endregion

		#region Public Constructor

		public NovatelPseudoRangeDOPMessage(byte[] Msg)
			:base ( Msg )
		{
		}
		#endregion


		#region Public Properties

		public override MessageType Type
		{ get { return MessageType.PseudoRangeDOP; } }

		/// <summary>
		/// Counts only tracked numbers from 1 to 32; others are left out, and with no tracked list
		/// the result is 0.
		/// </summary>
		public int TrackedGPSSatellites
		{
			get
			{
				int nTrackedGPSSats	= 0;
				if(arrTrackedPRN!=null)
				{
					for (int i=0;i<arrTrackedPRN.Length;i++)
					{
						if ((arrTrackedPRN[i]>0)&&(arrTrackedPRN[i]<33))
						{
							nTrackedGPSSats++;
						}
					}
				}
				return nTrackedGPSSats;
			}
		}
		#endregion

		/// <summary>
		/// Floats are reinterpreted from the pinned buffer in wire order; the fourth float is read
		/// but not stored.
		/// </summary>
		public override unsafe void Read()
		{
			base.Read();
			fixed(byte* pBuffer = &m_byBuffer[0])
			{
				if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
				{
					throw new EndOfStreamException();
				}
				dop.fGDOP				= *(float*)pBuffer;
				if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
				{
					throw new EndOfStreamException();
				}
				dop.fPDOP				= *(float*)pBuffer;
				if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
				{
					throw new EndOfStreamException();
				}
				dop.fHDOP				= *(float*)pBuffer;

				// This four-byte field is consumed only so the time value that follows lines up.
				if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
				{
					throw new EndOfStreamException();
				}

				if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
				{
					throw new EndOfStreamException();
				}
				dop.fTDOP				= *(float*)pBuffer;
				// VDOP is computed from PDOP and HDOP rather than read, and only when HDOP is
				// non-zero; otherwise the previous value stays. PDOP 2 and HDOP 1 give about 1.73.
				if(0.0!=dop.fHDOP)
				{
					dop.fVDOP = (float)System.Math.Sqrt((dop.fPDOP*dop.fPDOP-(dop.fHDOP*dop.fHDOP)));
				}

				if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
				{
					throw new EndOfStreamException();
				}
				fCutOffAngle			= *(float*)pBuffer;
				int nNumOfPRNs			= 0;
				if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
				{
					throw new EndOfStreamException();
				}
				nNumOfPRNs				= *(int*)pBuffer;
				// The list length is widened to long before multiplying, and a count that could
				// not fit in the remaining stream is rejected before allocating.
				if (nNumOfPRNs > 0 &&
					(long)nNumOfPRNs * 4 > m_BinaryReader.BaseStream.Length - m_BinaryReader.BaseStream.Position)
				{
					throw new EndOfStreamException();
				}
				// A zero or negative count leaves the tracked list null, so readers must allow for
				// null.
				arrTrackedPRN			= (nNumOfPRNs>0)?new uint[nNumOfPRNs]:null;
				for(long i=0;i<nNumOfPRNs; i++)
				{
					if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
					{
						throw new EndOfStreamException();
					}
					arrTrackedPRN[i]	= *(uint*)pBuffer;
				}
			}
			if (!this.CheckCRCValue(m_BinaryReader.ReadUInt32()))
			{
				throw new Exception("Corrupt data! CRC check failed");
			}

		}
		#region Public Data Members

		/// <summary>
		/// Created once with the instance and overwritten field by field on each read.
		/// </summary>
		public DOP dop		= new DOP();
		public float fCutOffAngle;
		public uint[] arrTrackedPRN;

		#endregion
	}
}
