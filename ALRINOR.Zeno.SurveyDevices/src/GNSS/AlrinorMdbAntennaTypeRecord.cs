/*
 * Reads and writes the antenna-type record of the MDB format on top of AlrinorMdbRecord, which
 * supplies the header and the Read/Write primitives. Save writes a fixed field sequence and closes
 * it with FinalizeRecord. Load reads the same sequence, then an optional phase-center block of
 * offsets and correction tables when content-flag bit 0x02 is set. GNSSAntenna and
 * GNSSAzimuthElevationDependentPCV build an antenna from the loaded fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ALRINOR.Zeno.GNSS;

namespace ALRINOR.Zeno.GNSS
{
    internal class AlrinorMdbAntennaTypeRecord : AlrinorMdbRecord
    {
        public byte byCreator = 1;       // GPS Firmware or MDB
        public byte byAntennaType = 90;
        /// <summary>
        /// Bit 0x02 marks an appended phase-center block. The bit that GNSSAntennaType.L1 stands
        /// for marks an L1-only antenna, and Load uses it to decide whether an L2 value follows
        /// each L1 correction.
        /// </summary>
        public byte byAntennaContentFlag = 1;

        public string strAntennaName;
        public string strIGSAntennaName;
        public string strAntennaSerialID;
        public byte bySetupID;
        public float fOffsetV;
        public float fOffsetHz;
        public float fL1OffsetE;
        public float fL1OffsetN;
        public float fL1OffsetH;
        public float fL2OffsetE;
        public float fL2OffsetN;
        public float fL2OffsetH;

        public byte byPhaseCenterAntennaContentFlag;
        public Int16 nAzimuthInterval;
        public Int16 nElevationInterval;
        public List<double> lstL1Corrections;
        public List<double> lstL2Corrections;

        /// <summary>
        /// Save and Load must use the same length and encoding for each string field, or every
        /// field after it shifts.
        /// </summary>
        private const Int32 ANTENNA_NAME_LENGTH = 31;
        private const Int32 IGS_ANTENNA_NAME_LENGTH = 32;
        private const Int32 ANTENNA_SERIAL_ID_LENGTH = 32;

        public override MdbRecordType Type
        {
            get
            {
                return MdbRecordType.AntennaType;
            }
        }

        public override void Save(Stream stm)
        {
            base.Save(stm);

            // Bit 0x02 is cleared because Save writes no phase-center block; left set, Load would
            // try to read offsets and corrections that are not there.
            Write((byte)(byAntennaContentFlag & ~0x02));
            Write(strAntennaName, ANTENNA_NAME_LENGTH, Encoding.Unicode);
            Write(strAntennaSerialID, ANTENNA_SERIAL_ID_LENGTH, Encoding.ASCII);
            Write(byAntennaType);
            Write(strIGSAntennaName, IGS_ANTENNA_NAME_LENGTH, Encoding.ASCII);
            Write(bySetupID);
            Write(byCreator);
            Write((float)fOffsetV);
            Write((float)fOffsetHz);

            FinalizeRecord();
        }

        public override void Load(Stream stm)
        {
            base.Load(stm);

            Read(out byAntennaContentFlag);
            Read(out strAntennaName, ANTENNA_NAME_LENGTH, Encoding.Unicode);
            Read(out strAntennaSerialID, ANTENNA_SERIAL_ID_LENGTH, Encoding.ASCII);
            Read(out byAntennaType);
            Read(out strIGSAntennaName, IGS_ANTENNA_NAME_LENGTH, Encoding.ASCII);
            Read(out bySetupID);
            Read(out byCreator);
            Read(out fOffsetV);
            Read(out fOffsetHz);
            // These are reset before the optional block, so a record without phase-center data
            // loads as zero offsets and empty lists instead of keeping values from an earlier
            // Load.
            fL1OffsetE = 0;
            fL1OffsetN = 0;
            fL1OffsetH = 0;
            fL2OffsetE = 0;
            fL2OffsetN = 0;
            fL2OffsetH = 0;
            lstL1Corrections = new List<double>();
            lstL2Corrections = new List<double>();
            if ((byAntennaContentFlag & 0x02) == 0x02)
            {
                Read(out byPhaseCenterAntennaContentFlag);
                if ((byPhaseCenterAntennaContentFlag & 0x01) == 0x01)
                {
                    // The vertical offsets for both frequencies come first, then the L1 and L2
                    // east/north pairs.
                    Read(out fL1OffsetH);
                    Read(out fL2OffsetH);
                    Read(out fL1OffsetE);
                    Read(out fL1OffsetN);
                    Read(out fL2OffsetE);
                    Read(out fL2OffsetN);
                }
                if ((byPhaseCenterAntennaContentFlag & 0x02) == 0x02)
                {
                    Read(out nAzimuthInterval);
                    Read(out nElevationInterval);
                    Int16 nNumOfCorrections;
                    // A zero or negative count leaves both lists empty.
                    Read(out nNumOfCorrections);
                    for (Int32 i = 0; i < nNumOfCorrections; i++)
                    {
                        Int16 nCorrection;

                        Read(out nCorrection);
                        // Corrections are stored as Int16 tenths: a raw 123 becomes 12.3 and -13
                        // becomes -1.3. When the L1 bit is clear, the values alternate L1, L2, so
                        // n corrections take 2n Int16 fields.
                        lstL1Corrections.Add((Double)nCorrection / 10);

                        if ((byAntennaContentFlag & (byte)GNSSAntennaType.L1) == 0)
                        {
                            Read(out nCorrection);
                            lstL2Corrections.Add((Double)nCorrection / 10);
                        }
                    }
                }
            }
        }
    }
}
