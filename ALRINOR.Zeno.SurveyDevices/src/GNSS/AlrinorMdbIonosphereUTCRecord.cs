/*
 * Builds an ionosphere/UTC record from public fields that a caller fills first. Save writes the
 * base part, then the reference time's GPS week and milliseconds, then a one-byte flag. When
 * eIonUtcSource is Valid, the flag is 1 and 24 parameter bytes follow in the order shown,
 * including two zero filler bytes. In every other case the flag is 0 and no parameters follow.
 * FinalizeRecord closes the record in both branches.
 */
using System;
using System.IO;

namespace ALRINOR.Zeno.GNSS
{
    class AlrinorMdbIonosphereUTCRecord : AlrinorMdbRecord
    {
        public GNSSTime RefTime;
        public IonosphereSource eIonUtcSource;
        public SByte byAlpha1;
        public SByte byAlpha0;							// Oddbyte
        public Byte byPageDataId;						// Evenbyte
        public SByte byBeta0;							// Oddbyte
        public SByte byAlpha3;							// Evenbyte
        public SByte byAlpha2;							// Oddbyte
        public SByte byBeta3;							// Evenbyte
        public SByte byBeta2;							// Oddbyte
        public SByte byBeta1;							// Evenbyte
        public Byte byA1_lsb0;							// Oddbyte
        public Byte byA1_lsb1;							// Evenbyte
        public Byte byA1_msb;							// Oddbyte
        public Byte byA0_lsb1;							// Evenbyte
        public Byte byA0_lsb2;							// Oddbyte
        public Byte byA0_msb;							// Evenbyte
        public Byte byWnt;								// Oddbyte
        public Byte byTot;								// Evenbyte
        public Byte byA0_lsb0;							// Oddbyte
        public Byte byDn;								// Evenbyte
        public Byte byWnlsf;							// Oddbyte
        public SByte byDeltaTls;						// Evenbyte
        public SByte byDeltaTlsf;						// Oddbyte
        /// <summary>
        /// The page ID sits in bits 0–5 (mask 0x3f, LSB 0) and the data ID in bits 6–7 (mask 0xc0,
        /// LSB 6).
        /// </summary>
        public const int SAT_IONO_PAGE_ID_LSB = 0;
        public const int SAT_IONO_DATA_ID_LSB = 6;
        public const int SAT_IONO_PAGE_ID_MASK = 0x3f;
        public const int SAT_IONO_DATA_ID_MASK = 0xc0;

        public override MdbRecordType Type { get { return MdbRecordType.IonosphereUTC; } }

        public override void Save(Stream stm)
        {
            base.Save(stm);
            Write(RefTime.unGPSweek);
            Write(RefTime.ulGPSMilliSeconds);
            // Any source other than Valid writes only flag 0, so a reader must test this byte
            // before expecting parameter bytes.
            if (eIonUtcSource != IonosphereSource.Valid)
                Write((Byte)0);
            else
            {
                Write((Byte)1);
                Write((Byte)byAlpha1);
                Write((Byte)byAlpha0);
                // The two masks together cover all eight bits, so the page/data-ID byte goes out
                // unchanged.
                Write((Byte)((byPageDataId & SAT_IONO_PAGE_ID_MASK) | (byPageDataId & SAT_IONO_DATA_ID_MASK)));
                Write((Byte)byBeta0);
                Write((Byte)byAlpha3);
                Write((Byte)byAlpha2);
                Write((Byte)byBeta3);
                Write((Byte)byBeta2);
                Write((Byte)byBeta1);
                Write(byA1_lsb0);
                Write(byA1_lsb1);
                Write(byA1_msb);
                Write(byA0_lsb1);
                Write(byA0_lsb2);
                Write(byA0_msb);
                Write(byWnt);
                Write(byTot);
                Write(byA0_lsb0);
                Write(byDn);
                Write(byWnlsf);
                Write((Byte)byDeltaTls);
                // These two zero bytes fill the slots between byDeltaTls and byDeltaTlsf. Without
                // them byDeltaTlsf would land two bytes early.
                Write((Byte)0);
                Write((Byte)0);
                Write((Byte)byDeltaTlsf);
            }
            FinalizeRecord();
        }

        public override void Load(Stream stm)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
