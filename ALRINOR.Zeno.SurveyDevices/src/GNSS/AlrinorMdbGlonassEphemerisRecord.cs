namespace ALRINOR.Zeno.GNSS
{
    using Zeno.GNSS.Utilities;
    using System;
    using System.IO;

    /// <summary>
    /// Glonass Ephemeris format
    /// (source: File-Structure_01_15.doc)
    /// Use 4 byte alignment
    /// </summary>
    internal class AlrinorMdbGlonassEphemerisRecord : AlrinorMdbRecord
    {
        public override MdbRecordType Type
        {
            get { return MdbRecordType.GlonassEphemeris; }
        }

        public byte        bySlotNumber;
        public GNSSTime    Time;
        public byte        byFreqNumber;
        public byte        bySatelliteType;
        public ushort      unReferenceWeek;
        public uint        ulReferenceTime;
        public int         lGPSGlonassTimeOffset;
        public uint        ulIssue;
        public uint        ulHealth;
        public double      dPosX;              // m
        public double      dPosY;              // m
        public double      dPosZ;              // m
        public double      dVelX;              // m/s
        public double      dVelY;              // m/s
        public double      dVelZ;              // m/s
		public double      dLSAccuracyX;	   // m/s^2
		public double      dLSAccuracyY;	   // m/s^2
		public double	   dLSAccuracyZ;	   // m/s^2
        public double      dTau;               // s
        public double      dDeltaTau;          // s
        public double      dFreqCorrectionGamma; // #
        public uint        ulTimeOfFrameStart; // s
        public uint        ulAgeOfData;        // number of days since reference date
        public uint        ulFlags;            // see alrinor_ephemeris_flags
        public ushort      unDateNumber;       // glonass calenar date, reference 2000-01-01 00:00:00
        public uint        ulTechParameter;    // see alrinor_glonass_tech_data
        public uint        ulUserRange;               // only valid for M glonass!


        /// <summary>
        /// Save Glonass ephemeris to byte stream 
        /// </summary>
        /// <param name="stm"></param>
        public override void Save(Stream stm)
        {
            // Field order and sizes are the file layout; base.Save writes the common record header
            // first.
            base.Save(stm);
            // Internal format version; readers rely on this byte to parse the rest.
            Write((byte)1);//internal format version
            Write(bySlotNumber);
            Write(Time.unGPSweek);
            Write(Time.ulGPSMilliSeconds);
            Write(byFreqNumber);                 // frequency number
            Write(bySatelliteType);
            Write(unReferenceWeek);                   // ref week #
            Write(ulReferenceTime);                   // ref time in seconds
            Write(lGPSGlonassTimeOffset);                   // in sec
            Write(ulIssue);                   // ephemeris problem (hour number)
            Write(ulHealth);                   // healthy flag
            Write((double)dPosX);                 // ECEF in meters
            Write((double)dPosY);                 // ECEF in meters
            Write((double)dPosZ);                 // ECEF in meters
            Write((double)dVelX);                 // ECEF in meters/second
            Write((double)dVelY);                 // ECEF in meters/second
            Write((double)dVelZ);                 // ECEF in meters/second
			Write((double)dLSAccuracyX);	   //Luni solar acceleration
			Write((double)dLSAccuracyY);	   //Luni solar acceleration
			Write((double)dLSAccuracyZ);	   //Luni solar acceleration
            Write((double)dTau);            // in seconds
            Write((double)dDeltaTau);        // in seconds
            Write((double)dFreqCorrectionGamma);
            Write(ulTimeOfFrameStart);
            Write(ulAgeOfData);
            Write(ulFlags);
            // Satellite type bit 0 adds three trailing fields, so the record length depends on
            // this bit.
            if ((bySatelliteType & 1) == 1)
            {
                Write(unDateNumber);
                Write(ulTechParameter);
                Write(ulUserRange);
            }
            FinalizeRecord();
        }


        public override void Load(Stream stm)
        {
            // Loading is not supported and always throws.
            throw new Exception("The method or operation is not implemented.");
        }

    }
}
