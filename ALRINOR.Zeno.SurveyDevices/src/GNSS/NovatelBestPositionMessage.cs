/*
 * Decodes a position solution body after base.Read. It reads status and type words, latitude,
 * longitude and height as doubles, single-precision undulation and standard deviations, a
 * four-byte station identifier, two ages, four satellite counts and one discarded word, then runs
 * the CRC check. Single-precision values go through the shared m_byBuffer and are reinterpreted
 * through a pointer pinned by fixed. Every field is consumed in sequence, so changing the width or
 * order of any read shifts all later fields and the CRC value.
 */
using System;
using System.IO;

namespace ALRINOR.Zeno.GNSS
{
	/// <summary>
	/// Summary description for NovatelBestPositionMessage.
	/// </summary>
	internal class NovatelBestPositionMessage : NovatelMessage
	{
		#region Private Constructor

		private NovatelBestPositionMessage()
		{
		}

		#endregion


		#region Public Constructor

		public NovatelBestPositionMessage(byte[] Msg)
			:base ( Msg )
		{
		}
		#endregion


		#region Public Properties

		public override MessageType Type
		{ get { return MessageType.BestPosition; } }

		#endregion


		#region Public Functions

		public override unsafe void Read()
		{
			base.Read();
			// Pinning m_byBuffer keeps pBuffer valid for the whole block; each four-byte read
			// overwrites the buffer's first bytes just before they are cast to float.
			fixed(byte* pBuffer = &m_byBuffer[0])
			{
				ulSolutionStatus		= m_BinaryReader.ReadUInt32();
				ulPositionType			= m_BinaryReader.ReadUInt32();
				dLat					= m_BinaryReader.ReadDouble();
				dLong					= m_BinaryReader.ReadDouble();
				dHeight					= m_BinaryReader.ReadDouble();
				// A short read throws EndOfStreamException rather than casting bytes left over
				// from an earlier field.
				if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
				{
					throw new EndOfStreamException();
				}
				fUndulation				= *(float*)pBuffer;

				ulDatumID				= m_BinaryReader.ReadUInt32();

				if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
				{
					throw new EndOfStreamException();
				}
				fStdDevLat				= *(float*)pBuffer;
				if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
				{
					throw new EndOfStreamException();
				}
				fStdDevLong				= *(float*)pBuffer;
				if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
				{
					throw new EndOfStreamException();
				}
				fStdDevHeight			= *(float*)pBuffer;

				int nLen				= 0;
				// This read goes through the inherited three-argument Read overload, not
				// m_BinaryReader directly, but it must still supply exactly four bytes.
				if(4!=Read(m_byBuffer,0,4))
				{
					throw new EndOfStreamException();
				}
				// The identifier is cut at the first zero byte, up to four bytes: bytes
				// 'A','B',0,'C' give nLen 2 and "AB"; four non-zero bytes give all four.
				while((nLen<4) && (0!=m_byBuffer[nLen]))
				{
					nLen++;
				}
				// Bytes after the first zero are ignored, and the ASCII-to-UTF-16 conversion
				// yields the bytes that GetChars turns into the string.
				byte[] byGpsCharValues	= System.Text.Encoding.Convert(
					System.Text.Encoding.ASCII, 
					System.Text.Encoding.Unicode, 
					m_byBuffer,
					0, 
					nLen);
				strRefStationId			= new string(System.Text.Encoding.Unicode.GetChars(byGpsCharValues));

				if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
				{
					throw new EndOfStreamException();
				}
				fDifferentialAge		= *(float*)pBuffer;
				if(4!=m_BinaryReader.Read(m_byBuffer,0,4))
				{
					throw new EndOfStreamException();
				}
				fSolutionAge			= *(float*)pBuffer;
			}
			// The four counts are single bytes, so they are read outside the fixed block without
			// the pinned buffer.
			byNumSatsTracked		= m_BinaryReader.ReadByte();
			byNumSatsUsed			= m_BinaryReader.ReadByte();
			byNumSingleObs			= m_BinaryReader.ReadByte();
			byNumMultiObs			= m_BinaryReader.ReadByte();
			// This 32-bit word is read and dropped only so the CRC value that follows is taken
			// from the right position.
			m_BinaryReader.ReadUInt32();

			// Fields already assigned above keep their values when the CRC check throws.
			if (!this.CheckCRCValue(m_BinaryReader.ReadUInt32()))
			{
				throw new Exception("Corrupt data! CRC check failed");
			}
		}
		#endregion

		#region Public Data Members

		public uint		ulSolutionStatus;
		public uint		ulPositionType;
		public double	dLat;
		public double	dLong;
		public double	dHeight;
		public float	fUndulation;
		public uint		ulDatumID;
		public float	fStdDevLat;
		public float	fStdDevLong;
		public float	fStdDevHeight;
		public string	strRefStationId;
		public float	fDifferentialAge;
		public float	fSolutionAge;
		public byte		byNumSatsTracked;
		public byte		byNumSatsUsed;
		public byte		byNumSingleObs;
		public byte		byNumMultiObs;
		#endregion
	}
}
