/*
 * Identifies a record as a GPS almanac through Type. Save writes no bytes of its own between
 * base.Save and FinalizeRecord. The public masks describe the bit layout of packed almanac bytes.
 */
using System;
using System.IO;

namespace ALRINOR.Zeno.GNSS
{
    class AlrinorMdbGPSAlmanacRecord : AlrinorMdbRecord
    {
        private const int MAX_PRN_GPS = 32;
        private const int MAX_PRN_GLONASS = 24;

        /// <summary>
        /// The PRN sits in bits 0–5 (0x3f) and the data ID in bits 6–7 (0xc0), so 0x45 splits into
        /// PRN 5 and data ID bits 0x40.
        /// </summary>
        public const int SAT_ALM_PRN_MASK = 0x3f;
        public const int SAT_ALM_DATA_ID_MASK = 0xc0;
        /// <summary>
        /// Each mask goes with its LSB constant as (b &amp; MASK) &gt;&gt; LSB. For b = 0xAC, 0x1C
        /// with shift 2 gives 3 for the AF1 LSBs, and 0xE0 with shift 5 gives 5 for the AF0 LSBs.
        /// </summary>
        public const int SAT_ALM_AF1_LSBS_LSB = 2;
        public const int SAT_ALM_AF1_LSBS_MASK = 0x1C;
        public const int SAT_ALM_AF0_LSBS_LSB = 5;
        public const int SAT_ALM_AF0_LSBS_MASK = 0xE0;

        public override MdbRecordType Type
        {
            get
            {
                return MdbRecordType.GPSAlmanac;
            }
        }

        public override void Save(Stream stm)
        {
            base.Save(stm);
            FinalizeRecord();
        }

        public override void Load(Stream stm)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
