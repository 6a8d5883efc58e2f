/*
 * Serializes records to and from a Stream, with offsets measured from m_lOfs, the position where
 * the current record starts. The typed Read overloads pull a fixed number of bytes into an 8-byte
 * scratch buffer and reinterpret them in the machine's byte order. The plain typed Write overloads
 * copy a value's bytes to the stream in that same order. The overloads that take a bit count
 * instead pack values big-endian, most significant bit first, into the scratch buffer, and write
 * whole bytes once four have built up; FlushWriteBuffer must be called to emit the last partial
 * byte.
 */
using System;
using System.IO;
using System.Text;

using ALRINOR.Zeno;


namespace ALRINOR.Zeno.Data
{
	/// <summary>
	/// A subclass must assign m_stm, and m_lOfs for Seek, before using any helper below, because
	/// every helper works through them.
	/// </summary>
	abstract class DataStorageRecord<T>
	{
        #region Public Interface
        public abstract T Type { get; }
		public abstract void Save(Stream stm);
		public abstract void Load(Stream stm);
		#endregion

		#region Protected Interface
		/// <summary>
		/// With SeekOrigin.Begin, offset 0 is the start of the current record, not of the stream.
		/// </summary>
		protected void Seek(long offset, SeekOrigin loc)
		{
			m_stm.Seek(m_lOfs + offset, loc);
		}
		protected void Read(out byte val)
		{
			Read(1);
			val = m_byBuf[0];
		}
		/// <summary>
		/// A short stream throws EndOfStreamException, and the pointer cast reads the bytes in
		/// native order, matching Write(short) without a bit count.
		/// </summary>
		protected void Read(out short val)
		{
			Read(2);
			unsafe
			{
				fixed (byte* pby = m_byBuf)
					val = *(short*)pby;
			}
		}
		protected void Read(out ushort val)
		{
			Read(2);
			unsafe
			{
				fixed (byte* pby = m_byBuf)
					val = *(ushort*)pby;
			}
		}
		protected void Read(out int val)
		{
			Read(4);
			unsafe
			{
				fixed (byte* pby = m_byBuf)
					val = *(int*)pby;
			}
		}
		protected void Read(out uint val)
		{
			Read(4);
			unsafe
			{
				fixed (byte* pby = m_byBuf)
					val = *(uint*)pby;
			}
		}
		protected void Read(out float val)
		{
			Read(4);
			unsafe
			{
				fixed (byte* pby = m_byBuf)
					val = *(float*)pby;
			}
		}
		protected void Read(out double val)
		{
			Read(8);
			unsafe
			{
				fixed (byte* pby = m_byBuf)
					val = *(double*)pby;
			}
		}
		protected void Read(out string val, int size, Encoding ec)
		{
			// Only the Encoding.Unicode instance is checked; size counts characters, and UTF-16
			// uses two bytes for each.
			if (ec == Encoding.Unicode)
				size *= 2;
			int i;
			byte[] buf = new byte[size];
			for (i = 0; i < size; ++i) buf[i] = 0;
			Read(buf, 0, size);
			// ASCII fields end at one zero byte, and any other encoding ends at two consecutive
			// zero bytes.
			int term = (ec.GetType() == typeof(ASCIIEncoding)) ? (1) : (2);
			int lengthNull = 0;
			for (i = 0; i < size && lengthNull != term; ++i)
				lengthNull = (buf[i] == 0) ? (lengthNull + 1) : (0);
			// For ASCII "AB\0\0" the loop stops with i = 3 and decodes two bytes, "AB". A leading
			// zero leaves i = 1, which is not above term, so the result is empty. Without a
			// terminator the last byte is dropped.
			val = (i > term) ? (ec.GetString(buf, 0, i - 1)) : (string.Empty);
		}
		protected void Read(byte[] byBuffer, int nOffset, int nCount)
		{
			if (nCount != m_stm.Read(byBuffer, nOffset, nCount))
				throw new EndOfStreamException();
		}
		protected void Write(byte val)
		{
			unsafe
			{
				unsafe { Write(&val, 1); }
			}
		}
		/// <summary>
		/// The bytes go out in memory order, so on a little-endian machine the low byte is written
		/// first.
		/// </summary>
		protected void Write(short val)
		{
			unsafe { Write((byte*)&val, 2); }
		}
		protected void Write(ushort val)
		{
			unsafe { Write((byte*)&val, 2); }
		}
		protected void Write(int val)
		{
			unsafe { Write((byte*)&val, 4); }
		}
		protected void Write(uint val)
		{
			unsafe { Write((byte*)&val, 4); }
		}
		protected void Write(float val)
		{
			unsafe { Write((byte*)&val, 4); }
		}
		protected void Write(double val)
		{
			unsafe { Write((byte*)&val, 8); }
		}
		protected void Write(byte[] byBuffer, int nOffset, int nCount)
		{
			m_stm.Write(byBuffer, nOffset, nCount);
		}
		protected void Write(sbyte val, byte nNumBits)
		{
			Write((byte)val, nNumBits);
		}
		protected void Write(byte val, byte nNumBits)
		{
			if (nNumBits > 8)
				throw new Exception();
			byte[] byVal = new byte[1];
			byVal[0] = val;
			Write(byVal, nNumBits);
		}
		protected void Write(short val, byte nNumBits)
		{
			Write((ushort)val, nNumBits);
		}
		protected void Write(ushort val, byte nNumBits)
		{
			if (nNumBits > 16)
				throw new Exception();
			// if little-endian, convert to big-endian
			if (BitConverter.IsLittleEndian)
				val = (ushort)((val >> 8 | val << 8));
			Write(BitConverter.GetBytes(val), nNumBits);
		}
		protected void Write(int val, byte nNumBits)
		{
			Write((uint)val, nNumBits);
		}
		protected void Write(uint val, byte nNumBits)
		{
			if (nNumBits > 32)
				throw new Exception();
			// if little-endian, convert to big-endian
			if (BitConverter.IsLittleEndian)
				val = (val >> 24 | ((val >> 8) & 0xff00) | ((val & 0xff00) << 8) | ((val & 0xff) << 24));
			Write(BitConverter.GetBytes(val), nNumBits);
		}
		protected void Write(byte[] byVal, byte nNumBits)
		{
			// According to the spec:  
			// byte array is in big-endian format
			// bit array is in little-endian format.

			int nBytes = (nNumBits - 1) / 8 + 1;
			if (nBytes < 0)
				throw new Exception();

			// Only the low-order nBytes entries of the big-endian array are used, so a 12-bit
			// ushort uses both bytes and a 5-bit one uses only the last.
			for (int i = byVal.Length - nBytes; i < byVal.Length; ++i)
			{
				int nBitsInFirstByte = (m_nBitIndex % 8);
				int nBitsToEndOfByte = 8 - nBitsInFirstByte;
				int nIndex = m_nBitIndex / 8;
				// The first pass takes the partial high part and later passes take 8 bits, because
				// nNumBits shrinks each pass: 12 bits gives 4 and then 8.
				int nBitsInRecord = nNumBits % 8;
				if ((nBitsInRecord) == 0)
					nBitsInRecord = 8;

                // Note:
                // 00111110
                //     ^
                // least significant bit, i.e., right-most bit in byte
                
				// all the number of bits in this this range
				if (nBitsInRecord <= nBitsToEndOfByte)
					m_byBuf[nIndex] = (byte)(m_byBuf[nIndex]
						| ((byVal[i] & (255 >> (8 - nBitsInRecord))) << (nBitsToEndOfByte - nBitsInRecord)));
				else // split between 2 bytes
				{
					// If 6 bits of 0x3F start at bit index 3, 5 bits fill byte 0 and the 1
					// remaining bit goes to the top of byte 1.
					int nBitsLeft = nBitsInRecord - nBitsToEndOfByte;
					m_byBuf[nIndex] = (byte)(m_byBuf[nIndex] | ((byVal[i] >> nBitsLeft) & (255 >> (8 - nBitsToEndOfByte))));
					m_byBuf[++nIndex] = (byte)(m_byBuf[nIndex] | (byVal[i] << (8 - nBitsLeft)));
				}
				m_nBitIndex += nBitsInRecord;
				nNumBits -= (byte)nBitsInRecord;
			}
			// Whole bytes are written out, and the partial byte moves to index 0 together with its
			// bit position.
			nBytes = m_nBitIndex / 8;
			if (nBytes >= 4)
			{
				Write(m_byBuf, 0, nBytes);
				m_nBitIndex %= 8;
				m_byBuf[0] = m_byBuf[nBytes];
				Array.Clear(m_byBuf, 1, m_byBuf.Length - 1);
			}
		}
		protected void Write(string val, int size, Encoding ec)
		{
			if (val != null && val.Length > size)
				throw new OverflowException();
			if (ec == Encoding.Unicode)
				size *= 2;
			byte[] buf = new byte[size];
			Array.Clear(buf, 0, size);
			if (val != null && val.Length > 0)
			{
				byte[] bufConv = Encoding.Convert(Encoding.Unicode, ec, Encoding.Unicode.GetBytes(val));

				bufConv.CopyTo(buf, 0);
				// A string that fills the field loses its final character: "ABCD" in a 4-byte
				// ASCII field is stored as "ABC\0".
				buf[size - 1] = 0;
				if (ec == Encoding.Unicode)
					buf[size - 2] = 0;
			}
			m_stm.Write(buf, 0, size);
		}
		protected void ClearWriteBuffer()
		{
			m_nBitIndex = 0;
			Array.Clear(m_byBuf, 0, m_byBuf.Length);
		}
		/// <summary>
		/// A partial byte is rounded up: 11 pending bits write 2 bytes, and the unused bits are
		/// zero.
		/// </summary>
		protected void FlushWriteBuffer()
		{
			int nBytes = m_nBitIndex / 8;
			if ((m_nBitIndex % 8) > 0)
				nBytes++;
			if (nBytes > 0)
			{
				Write(m_byBuf, 0, nBytes);
				ClearWriteBuffer();
			}
		}
		#endregion

		#region Private Interface
		/// <summary>
		/// This overwrites m_byBuf from index 0, including any packed bits that have not been
		/// flushed yet.
		/// </summary>
		private void Read(int nBytesToRead)
		{
			if (nBytesToRead != m_stm.Read(m_byBuf, 0, nBytesToRead))
				throw new EndOfStreamException();
		}
		private unsafe void Write(byte* pby, int nBytesToWrite)
		{
			for (int i = 0; i < nBytesToWrite; ++i)
				m_stm.WriteByte(pby[i]);
		}

		#endregion

		#region Protected Data
		protected Stream m_stm;
		#endregion
        protected long m_lOfs;

		#region Private Data

		private byte[] m_byBuf = new byte[8];
		private int m_nBitIndex = 0;

		#endregion
	}
}
