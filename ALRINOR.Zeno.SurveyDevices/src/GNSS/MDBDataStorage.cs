/*
 * Appends binary survey records to a file and searches it for records of one type by scanning for
 * a two-byte sync marker. Open creates or opens the file and moves to its end, so Store, which
 * hands the stream to a record's Save, adds data after what is already there. FindFirst rewinds
 * and remembers the wanted type, and FindNext resumes from wherever the previous search left the
 * shared stream position. FindRecord builds a record object only for antenna-type records.
 */
using System;
using System.IO;
using ALRINOR.Zeno.Data;

namespace ALRINOR.Zeno.GNSS
{
	class AlrinorMdbMovingAntennaHeightRecord : AlrinorMdbRecord
	{
        public float fHeight;
        public bool bVertical;

        public AlrinorMdbMovingAntennaHeightRecord(float fH, bool bV)
		{
			fHeight	   = fH;
			bVertical  = bV;
		}

		public override MdbRecordType Type
		{
			get
			{
				return MdbRecordType.MovingAntennaHeight;
			}
		}

		/// <summary>
		/// Writes the base fields, a zero byte, the height as a float, then a flag byte that is 0
		/// when the height is vertical and 1 otherwise; FinalizeRecord is called last, after every
		/// field is written.
		/// </summary>
		public override void	Save(Stream stm)
		{
			base.Save (stm);
			Write((byte)0);
			Write(fHeight);
			Write((byte) (bVertical ? 0 : 1));
			FinalizeRecord();
		}

		public override void	Load(Stream stm)
		{
			throw new Exception ("The method or operation is not implemented.");
		}
	}

    class MdbDataStorage : IDataStorage, IDataStorageWriter<AlrinorMdbRecord>, IDataStorageReader<MdbRecordType, AlrinorMdbRecord>
    {
        public const byte MDB_MAIN_VERSION = 1;
        public const byte MDB_SUB_VERSION = 2;
        public const byte NUMBER_OF_RECORD_TYPES = 22;

        public const byte HEADER_REC_VERSION = 17;
        public const byte JOB_REC_VERSION = 17;
        public const byte SYSTEM_REC_VERSION = 33;
        public const byte ANTENNA_TYPE_REC_VERSION = 33;
        public const byte MOVING_ANTENNA_HEIGHT_REC_VERSION = 17;
        public const byte DATE_TIME_POS_REC_VERSION = 17;
        public const byte INITIALIZATION_REC_VERSION = 17;
        public const byte POINT_REC_VERSION = 33;
        public const byte GPS_EPHEMERIS_REC_VERSION = 17;
        public const byte OBSERVATION_REC_VERSION = 33;
        public const byte NEWOBSERVATION_REC_VERSION = 1;
        public const byte GPS_ALMANAC_REC_VERSION = 17;
        public const byte IONOSPHERE_UTC_REC_VERSION = 17;
        public const byte PAGE25_5_REC_VERSION = 17;
        public const byte PAGE25_4_REC_VERSION = 17;
        public const byte CANCELED_POINT_REC_VERSION = 17;
        public const byte OBS_LOG_RATE_REC_VERSION = 17;
        public const byte SURVEY_REC_VERSION = 17;
        public const byte INTERVAL_REC_VERSION = 17;
        public const byte GLONASS_ALMANAC_REC_VERSION = 16;
        public const byte GLONASS_EPHEMERIS_REC_VERSION = 16;
        public const byte GLONASS_CLOCK_INFO_REC_VERSION = 16;
        
        /// <summary>
        /// Null while closed; writing and searching share its single position.
        /// </summary>
        FileStream m_fs;
        string m_strStorageName;

        /// <summary>
        /// Type chosen by FindFirst and reused by FindNext; Close resets it.
        /// </summary>
        MdbRecordType m_NextRecordToFind;

        #region Constants

        /// <summary>
        /// Marker that starts each record in the file.
        /// </summary>
        static byte[] LB2_SYNC = {0x9C, 0xAE};
        /// <summary>
        /// Static, so one ID is shared by every instance.
        /// </summary>
        public static byte[] s_byCurrentIntervalID = new byte[6];

        #endregion

        public MdbDataStorage()
        {
        }

        /// <summary>
        /// Copies the first four bytes of the position's in-memory form (its low bytes on a
        /// little-endian machine) into the interval ID and zeroes the last two, so positions past 4
        /// GB lose their high bytes; m_fs must be open.
        /// </summary>
        public unsafe void CreateIntervalID()
        {
            long tmp = m_fs.Position;
            byte* pTmp = (byte*)&tmp;

            s_byCurrentIntervalID[0] = *(pTmp++);
            s_byCurrentIntervalID[1] = *(pTmp++);
            s_byCurrentIntervalID[2] = *(pTmp++);
            s_byCurrentIntervalID[3] = *(pTmp);
            s_byCurrentIntervalID[4] = 0;
            s_byCurrentIntervalID[5] = 0;
        }

        /// <summary>
        /// Consumes bytes until the whole pattern has been read in a row, leaving the stream just
        /// after it. It returns false at end of stream or for an empty pattern. On a mismatch the
        /// count restarts at 1 if the byte equals the first pattern byte, so input 9C 9C AE still
        /// matches 9C AE.
        /// </summary>
        bool ReadTo(byte[] arrReadTo)
        {
            int iLen = arrReadTo.Length;
            if (iLen == 0)
                return false;

            int	i = 0, iRead;
            for (; i < iLen && (iRead = m_fs.ReadByte()) != -1; )
            {
                if (arrReadTo[i] == (byte)iRead)
                    ++i;
                else
                    i = (arrReadTo[0] == (byte)iRead) ? 1 : 0;
            }

            return (i == iLen);
        }

        /// <summary>
        /// Loops from the current position until a record of the wanted type loads or the stream
        /// runs out. Any exception ends the search and returns false.
        /// </summary>
        unsafe bool FindRecord(MdbRecordType Type, out AlrinorMdbRecord DataRecord)
        {
            DataRecord = null;

            try
            {
                byte[] tmp = new byte[8];
                do
                {
                    if (!ReadTo(LB2_SYNC))
                        break;

                    ushort us = 0;
                    // The length is taken in the machine's byte order.
                    if (m_fs.Read(tmp, 0, 2) != 2)
                        break;
                    fixed (byte* ptmp = tmp)
                       us = *((ushort*)ptmp);

                    byte ucType = (byte)m_fs.ReadByte();
                    // After the sync, the 2-byte length and 1-byte type have been read, so a
                    // length of 40 seeks 37 more, landing 40 bytes past the sync.
                    if (ucType != (byte)Type)
                        m_fs.Seek(us - 3, SeekOrigin.Current);
                    else
                    {
                        if (Type == MdbRecordType.AntennaType)
                        {
                            DataRecord = new AlrinorMdbAntennaTypeRecord();
                        }
                        
                        // Any matching type other than antenna type throws here, which the outer
                        // catch turns into a false result.
                        if (DataRecord == null)
                        {
                            throw new Exception("Record read but not implemented");
                        }

                        // Steps back over the type, the length and the sync pair so Load sees the
                        // record from its start.
                        long lRecPos = m_fs.Seek(-5, SeekOrigin.Current);
                        try
                        {
                            DataRecord.Load(m_fs);
                        }
                        catch
                        {
                            DataRecord = null;

                            // If Load failed without moving, skip the sync pair; otherwise ReadTo
                            // would find the same marker again and loop forever.
                            if (lRecPos == m_fs.Seek(0, SeekOrigin.Current))
                                m_fs.Seek(2, SeekOrigin.Current);
                        }
                    }
                }
                while (DataRecord == null);
            }
            catch
            {
            }

            return (DataRecord != null);
        }

        #region IDataStorage Members

        public string Name
        {
            get { return m_strStorageName; }
        }

        public bool IsOpen()
        {
            return (m_fs != null);
        }

        public void Open(string Name)
        {
            if (!IsOpen())
            {
                m_strStorageName = Name;

                // Seeking to the end makes later Store calls append.
                m_fs = File.Open(m_strStorageName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                m_fs.Seek(0, SeekOrigin.End);
            }
        }
        public bool Exists(string Name)
        {
            return File.Exists(Name);
        }

        public void Close()
        {
            if (IsOpen())
            {
                m_fs.Close();
                m_fs = null;
                m_NextRecordToFind = MdbRecordType.Unknown;
            }
        }

        public void Flush()
        {
            if (IsOpen() && m_fs != null)
                m_fs.Flush();
        }

        #endregion

        #region IDataStorageWriter<AlrinorMdbRecord> Members
        /// <summary>
        /// Ignored while closed. It writes at the current position, which after a search is where
        /// the search stopped.
        /// </summary>
        public void Store(AlrinorMdbRecord Data)
        {
            if (IsOpen())
                Data.Save(m_fs);
        }
        #endregion

        #region IDataStorageReader<MdbRecordType,AlrinorMdbRecord> Members

        public bool FindFirst(MdbRecordType Type, out AlrinorMdbRecord DataRecord)
        {
            if (m_fs == null)
                throw new Exception("Storage not open.");

            DataRecord = null;
            bool bRes = false;
            try
            {
                m_NextRecordToFind = Type;

                // Searching always restarts at the beginning of the file.
                m_fs.Seek(0, SeekOrigin.Begin);

                bRes = FindRecord(Type, out DataRecord);
            }
            catch
            {
            }

            return bRes;
        }

        public bool FindNext(out AlrinorMdbRecord DataRecord)
        {
            if (m_fs == null)
                throw new Exception("Storage not open.");

            // Throws until FindFirst has set a search type.
            if (m_NextRecordToFind == 0)
                throw new Exception("Record type not initialized. Please call FindFirst before using this method.");
            
            DataRecord = null;
            bool bRes = false;
            try
            {
                bRes = FindRecord(m_NextRecordToFind, out DataRecord);
            }
            catch
            {
            }

            return bRes;
        }

        public bool ReadFirst(out AlrinorMdbRecord DataRecord)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool ReadNext(out AlrinorMdbRecord DataRecord)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
