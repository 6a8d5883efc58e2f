/*
 * Frames a record as two sync bytes, a 16-bit length, a type byte and a payload, followed by a
 * 16-bit checksum. Save writes the header with a zero length and records where the record begins.
 * A subclass then writes its payload and calls FinalizeRecord, which seeks back to fill in the
 * length and appends the checksum. Load checks the sync bytes and compares the type byte with the
 * subclass's Type.
 */
using System;
using System.IO;

using ALRINOR.Zeno;
using ALRINOR.Zeno.Data;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.SpatialReferences;

namespace ALRINOR.Zeno.GNSS
{
    internal class AlrinorMdbRecord : DataStorageRecord<MdbRecordType>
    {
        #region Public Interface
        public AlrinorMdbRecord() { }

        /// <summary>
        /// Save reads Type, so a subclass must override this property for Save to work.
        /// </summary>
        public override MdbRecordType Type { get { throw new Exception("Override this property!"); } }
        public override void Save(Stream stm)
        {
            m_stm = stm;
            m_lOfs = (m_stm != null) ? (m_stm.Position) : (0);
            Write((byte)REC_SYNC_BYTE1);
            Write((byte)REC_SYNC_BYTE2);
            Write((ushort)0);		// record size placeholder
            Write((byte)Type);
        }
        public override void Load(Stream stm)
        {
            m_stm = stm;
            byte[] byBuf = new byte[8];
            Read(byBuf, 0, 2);
            if (byBuf[0] != REC_SYNC_BYTE1 || byBuf[1] != REC_SYNC_BYTE2)
                throw new Exception("Synchronization bytes not read");
            ushort unRecLen;
            Read(out unRecLen);
            byte byType;
            Read(out byType);
            if (byType != (byte)Type)
                throw new Exception("Record type mismatch");
        }
        public static AlrinorMdbRecord LoadNextRecord(Stream stm)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region Protected Interface
        /// <summary>
        /// The stream must be seekable and readable. The stored length runs from the record start
        /// to the end of the payload and does not include the checksum, so a header-only record has
        /// length 5.
        /// </summary>
        protected void FinalizeRecord()
        {
            long lCurrentOfs = m_stm.Position - m_lOfs;
            if (lCurrentOfs < 0 || lCurrentOfs > REC_LEN_MAX)
                throw new OverflowException();

            // write record length
            Seek(REC_LEN_INDEX, SeekOrigin.Begin);
            Write((ushort)lCurrentOfs);

            // write checksum
            Write(ComputeChecksum((ushort)(lCurrentOfs - REC_LEN_INDEX)));
        }
        #endregion

        #region Private Interface
        /// <summary>
        /// This starts at offset 2 and sums the length field through the payload, leaving the
        /// position at the record's end, where the checksum is then written. The sum is negated so
        /// that sum plus checksum is zero modulo 65536: a sum of 0x0123 gives 0xFEDD.
        /// </summary>
        private ushort ComputeChecksum(ushort unRecLen)
        {
            ushort unChecksum = 0;
            Seek(REC_LEN_INDEX, SeekOrigin.Begin);
            for (ushort i = 0; i < unRecLen; ++i)
                unChecksum += (ushort)m_stm.ReadByte();
            unChecksum = (ushort)(-unChecksum);
            return unChecksum;
        }
        #endregion

        #region Private Data
        private const int REC_LEN_INDEX = 2;
        private const int REC_DATA_INDEX = 5;
        private const long REC_LEN_MAX = 65535;

        private const byte REC_SYNC_BYTE1 = 0x9C;
        private const byte REC_SYNC_BYTE2 = 0xAE;

        #endregion
    }

    internal class AlrinorMdbPage25_5Record : AlrinorMdbRecord
    {
        #region Public Interface
        public override MdbRecordType Type { get { return MdbRecordType.Page25_5; } }
        /// <summary>
        /// No payload is written, so the record is the 5-byte header plus the checksum.
        /// </summary>
        public override void Save(Stream stm)
        {
            base.Save(stm);
            FinalizeRecord();
        }
        public override void Load(Stream stm)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
