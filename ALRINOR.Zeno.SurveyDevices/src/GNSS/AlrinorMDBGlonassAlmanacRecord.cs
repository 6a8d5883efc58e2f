namespace ALRINOR.Zeno.GNSS
{
    using System;
    using System.IO;

    /// <summary>
    /// Record type GLONASS Almanac data (9) Stream Name: GLOALM2.0 File Name: GLOALM2P0
    /// </summary>
    internal class AlrinorMdbGlonassAlmanacRecord : AlrinorMdbRecord
    {
        #region PUBLIC FIELDS
        /// <summary>
        /// Content indicates which ephemeris are contained in the record.
        /// </summary>
        public AlmanacInfo[] arrAlmanac;
        #endregion

        #region ACCESSORS
        /// <summary>
        /// Gets the type of the record
        /// </summary>
        public override MdbRecordType Type
        {
            get
            {
                return MdbRecordType.GlonassAlmanac;
            }
        }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Save the content of the record to the specified stream
        /// </summary>
        /// <param name="stm">Destination stream</param>
        public override void Save(Stream stm)
        {
            // A null array writes nothing, not even a header, and an empty array does the same.
            if (this.arrAlmanac == null)
                return;

            // Each entry becomes a complete record of its own, from header through FinalizeRecord.
            foreach (AlmanacInfo almanac in this.arrAlmanac)
            {
                // base writes the record header
                base.Save(stm);

                Write(almanac.byContentFlag);

                Write(almanac.ObsTime.unGPSweek);
                Write(almanac.ObsTime.ulGPSMilliSeconds);

                Write(almanac.bySlotNumber);

                // Bit 0 of byContentFlag gates the orbital block. When it is clear, only the flag,
                // time and slot number are written, so a reader must test the same bit.
                if ((almanac.byContentFlag & 1) != 0)
                {
                    Write(almanac.byTransSlot);                    
                    Write(almanac.byFrequencyNumber);
                    Write(almanac.unGPSRefWeek);
                    Write(almanac.ulGPSRefTime);
                    Write(almanac.unNA);
                    Write(almanac.bySatType);
                    // unHealth is a uint and is written through that overload. Changing the field
                    // type changes the record size.
                    Write(almanac.unHealth);
                    // Eight doubles in fixed order, 64 bytes in total.
                    Write((double)almanac.dTLambdaN);
                    Write((double)almanac.dLambdaN);
                    Write((double)almanac.dDeltaI);
                    Write((double)almanac.dEcc);
                    Write((double)almanac.dArgPerigee);
                    Write((double)almanac.dDeltaT);
                    Write((double)almanac.dDeltaTD);
                    Write((double)almanac.dTau);
                }

                this.FinalizeRecord();
            }
        }

        public override void Load(Stream stm)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
        #endregion

        #region STRUCTURES
        /// <summary>
        /// Value type, so the foreach in Save works on copies of the entries.
        /// </summary>
        public struct AlmanacInfo
        {
            /// <summary>
            /// 0 = ephemeris is complete   1 = ephemeris is incomplete
            /// </summary>
            public byte byContentFlag;
            /// <summary>
            /// Week number and GPS time at reference time
            /// </summary>
            public GNSSTime ObsTime;
            /// <summary>
            /// Slot number of the measured satellite. 
            /// </summary>
            public byte bySlotNumber;
            /// <summary>
            /// Transmitting slot number
            /// </summary>
            public byte byTransSlot;
            /// <summary>
            /// GLONASS specific value of the signal frequency.
            /// </summary>
            public byte byFrequencyNumber;
            /// <summary>
            /// Reference time (week number)
            /// </summary>
            public ushort unGPSRefWeek;
            /// <summary>
            /// Reference time (time of Week) for the current day 
            /// </summary>
            public uint ulGPSRefTime;
            /// <summary>
            /// Number of days inside quadrennial (step of 4 years)
            /// </summary>
            public ushort unNA;
            /// <summary>
            /// Satellite type
            /// </summary>
            public byte bySatType;
            /// <summary>
            /// Health of the GLONASS satellite
            /// </summary>
            public uint unHealth;
            /// <summary>
            /// Time correction of the time line of the GLONASS satellite
            /// </summary>
            public double dTLambdaN;
            /// <summary>
            /// Longitude of the ascending node of the GLONASS satellite
            /// </summary>
            public double dLambdaN;
            /// <summary>
            /// Delta of inclination to 63 degrees to the GLONASS satellite orbit
            /// </summary>
            public double dDeltaI;
            /// <summary>
            /// Eccentricity of the GLONASS satellite orbit
            /// </summary>
            public double dEcc;
            /// <summary>
            /// Argument of perigee of the GLONASS satellite orbit
            /// </summary>
            public double dArgPerigee;
            /// <summary>
            /// Time correction to the Glonass time (tc) (t = tc + ΔT)
            /// </summary>
            public double dDeltaT;
            /// <summary>
            /// Time derivate of the time correction to gloastro time (tc) (t = tc + ΔT)
            /// </summary>
            public double dDeltaTD;
            /// <summary>
            /// Coarse correction of the L1/L2 L-band time offsets (to UTC), 
            /// i.e.: corrected_UTC_UIB = 52202 + τ, 'tc, Glonass Interface Control Document, 3.3.2 Таблица 4.3' 
            /// </summary>
            public double dTau;
        }
        #endregion
    }   // class AlrinorMdbGlonassAlmanacRecord
}
