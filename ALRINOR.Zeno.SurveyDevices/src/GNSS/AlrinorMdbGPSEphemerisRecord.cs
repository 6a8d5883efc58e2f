/*
 * Writes one GPS ephemeris as a binary record. Save has the base class write its part, then writes
 * the ephemeris fields in one fixed sequence and calls FinalizeRecord last. That sequence of Write
 * calls is the record layout, so adding, removing or reordering a field changes what any reader of
 * the file must expect.
 */
using System;
using System.IO;

namespace ALRINOR.Zeno.GNSS
{
    class AlrinorMdbGPSEphemerisRecord : AlrinorMdbRecord
    {
        #region ISerializable Members

        public override MdbRecordType Type
        {
            get { return MdbRecordType.GPSEphemeris; }
        }

        //WriteToFile all the data members of this record.
        public override void Save(Stream stm)
        {
            // The base part goes out first, so the ephemeris values follow it in the stream.
            base.Save(stm);

            Write((byte)0);//Used by mdb converter
            Write(byPrnID);
            // Enum fields are cast to ushort so the ushort overload of Write is used, whatever the
            // enum's own underlying type is.
            Write((ushort)eSatelliteHealth);
            Write(unGPSweek);
            Write(unUserRangeAccuracy);
            Write(unAntiSpoofingFlag);
            Write(unAlertFlag);
            Write((ushort)eSVConfig);
            Write((ushort)eL2Code);
            Write((ushort)eL2PCode);
            Write(unIssueOfDataClock);
            Write(fTgd);
            Write(dM0);
            Write(fDeltaN);
            Write(dE);
            Write(dSqrtA);
            Write(dOmega0);
            Write(dInclinationAngle);
            Write(dArgumentPerigee);
            Write(fOmegaDot);
            Write(fRateOfInclinationAngle);
            Write(fCuc);
            Write(fCus);
            Write(fCrc);
            Write(fCrs);
            Write(fCic);
            Write(fCis);
            Write(ulToe);
            Write(ulToc);
            Write(fAf0);
            Write(fAf1);
            Write(fAf2);

            //Finalize the record, calculate the record size and attach the record delimiter.
            FinalizeRecord();
        }

        public override void Load(Stream stm)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        
        /// <summary>
        /// IODE_MASK keeps the low 8 bits of a value and IODC_MASK keeps the low 10 bits.
        /// </summary>
        public const ushort IODE_MASK = 0x00FF;
        public const ushort IODC_MASK = 0x03FF;
        /// <summary>
        /// The fields are declared in the same sequence Save writes them, after its leading zero
        /// byte, so keep the declarations and the Write calls in step.
        /// </summary>
        public byte byPrnID;//1 byte
        public SatelliteHealthType eSatelliteHealth;//2 bytes
        public ushort unGPSweek;//2 bytes
        public ushort unUserRangeAccuracy;
        public ushort unAntiSpoofingFlag;
        public ushort unAlertFlag;
        public SVConfiguration eSVConfig;
        public P2CodeType eL2Code;
        public P2DataFlag eL2PCode;
        public ushort unIssueOfDataClock;
        public float fTgd;
        public double dM0;
        public float fDeltaN;
        public double dE;
        public double dSqrtA;
        public double dOmega0;
        public double dInclinationAngle;
        public double dArgumentPerigee;
        public float fOmegaDot;
        public float fRateOfInclinationAngle;
        public float fCuc;
        public float fCus;
        public float fCrc;
        public float fCrs;
        public float fCic;
        public float fCis;
        public uint ulToe;
        public uint ulToc;
        public float fAf0;
        public float fAf1;
        public float fAf2;
    }
}
