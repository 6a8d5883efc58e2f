/*
 * Serializes one epoch of GNSS observations as an observation record. Save writes a header of GPS
 * time, the fixed header length, the per-satellite block length, a static/kinematic byte, the
 * format byte from FormatFlag and a constant. It then writes one block for each entry of arrObs
 * that passes its checks. The block length, FormatFlag and the loop all read the OBS_MMT_INFO bit
 * of unDataAvailFlag and bDopplerOn, so both must be set before Save runs. Load always throws.
 */
namespace ALRINOR.Zeno.GNSS
{
    using System;
    using System.IO;
    using log4net;
    using System.Reflection;

    /// <summary>
    /// Observation format
    /// (source: File-Structure_01_15.doc)
    /// </summary>
    internal class AlrinorMdbObservationRecord : AlrinorMdbRecord
    {
        public override MdbRecordType Type
        {
            get { return MdbRecordType.Observation; }
        }

        #region global observation flags (unDataAvailFlag)

        /// <summary>
        /// These equal the bits FormatFlag sets for Doppler (32) and MMT data (128), though
        /// FormatFlag uses the literal numbers.
        /// </summary>
        public const int OBS_DOPPLER_VALUE        =  32;
        public const int OBS_MMT_VALUE            = 128;

        #endregion
        #region buffer formating
        /// <summary>
        /// Written as a fixed value, not counted from the header bytes Save actually writes.
        /// </summary>
        public const int OBS_HEADER_LENGTH                  =  14;
        public const int OBS_CHANNEL_LENGTH                 =  23;
        /// <summary>
        /// Per-satellite block sizes: 33 bytes with multipath data (29 without Doppler), 23 with
        /// Doppler, and 19 (23 - 4) when the Doppler field is left out.
        /// </summary>
        public const int OBS_CHANNEL_LENGTH_WITH_MMT        =  33;
        #endregion

        #region ObsFlag1 - first byte (unDataAvailFlag)
        public const int OBS_STATIC                         =   1; 
        public const int OBS_TIME_REC_SYNC                  =   2;
        public const int OBS_CODE_SMOOTHED                  =   4;
        public const int OBS_PHASE_SMOOTHED                 =   8;
        public const int OBS_DUMMY                          =  16;
        /// <summary>
        /// Coverage is a two-bit field (32 | 64). FormatFlag maps 0, 32 and 64 to its own coverage
        /// bits; the value 96 matches none of its cases.
        /// </summary>
        public const int OBS_COVERAGE_MASK                  =  96;
        public const int OBS_SEL_COVERAGE                   =   0;
        public const int OBS_MED_COVERAGE                   =  32;
        public const int OBS_MAX_COVERAGE                   =  64;
        public const int OBS_MMT_INFO                       = 128;
        #endregion

        #region ObsFlag2 - second byte (unDataAvailFlag)
        /// <summary>
        /// Second-byte flags start at 256, so they live in the high byte of the 16-bit
        /// unDataAvailFlag.
        /// </summary>
        public const int BS_EXTRES_CN0                      = 256;
        public const int OBS_NO_LOL                         = 1024;
        public const int OBS_AS_ON                          = 256;
        #endregion
        #region ObsChannelFlags - four bytes 
        /// <summary>
        /// ANDing ulChannelState with this mask gives the signal type to compare with the values
        /// below; L1 C/A is the all-zero pattern.
        /// </summary>
        public const int OBS_CHANNEL_TYPE_MASK              = 0x100060;
        public const int OBS_L1_CA                          = 0x000000;
        public const int OBS_L1_P                           = 0x000020;
        public const int OBS_L2_P                           = 0x000040;
        public const int OBS_L2_C                           = 0x000060;
        public const int OBS_L5                             = 0x000860;

        public const int OBS_TRACK                          = 0x00000080;

        // first 16 bits
        public const int OBS_L1_IDLE                        = 0x000000;
        /// <summary>
        /// Tracking states are multiples of 0x080000, a field starting at bit 19. For example,
        /// 0x200000 is 4 × 0x080000 and 0x580000 is 11 × 0x080000.
        /// </summary>
        public const int OBS_L1_SKY_SEARCH                  = 0x080000;
        public const int OBS_L1_WIDE_FREQ_PLIN              = 0x100000;
        public const int OBS_L1_NARR_FREQ_PLIN              = 0x180000;
        public const int OBS_L1_PLL                         = 0x200000;
        public const int OBS_L1_REACQUISITION               = 0x280000;
        public const int OBS_L1_STEERING                    = 0x300000;
        public const int OBS_L1_FREQ_LL                     = 0x380000;
        public const int OBS_L2_IDLE                        = 0x400000;
        public const int OBS_L2_P_CODE_ALIGN                = 0x480000;
        public const int OBS_L2_SEARCH                      = 0x500000;
        public const int OBS_L2_PLL                         = 0x580000;
        public const int OBS_SATSYSTEM_GLONASS              = 0x020000;
        public const int OBS_SATSYSTEM_SBAS                 = 0x010000;

        // second 16 bits
        public const int OBS_PHASE_LOCKED                   = 0x01000000;
        /// <summary>
        /// Lock flags sit in bits 24 to 28. Save drops any satellite that lacks either
        /// OBS_CODE_LOCKED or OBS_PHASE_LOCKED.
        /// </summary>
        public const int OBS_PARITY_KNOWN                   = 0x02000000;
        public const int OBS_CODE_LOCKED                    = 0x04000000;
        public const int OBS_FEC                            = 0x08000000;
        public const int OBS_HALF_CYCLE                     = 0x10000000;

        #endregion
        #region ev_av1 - first two bytes
        /// <summary>
        /// Bits of ObsData.unAvFlags; Save checks only OBS_DOPPLER_AV.
        /// </summary>
        public const int OBS_PHASE_AV                       =  1;
        public const int OBS_RANGE_AV                       =  2;
        public const int OBS_DOPPLER_AV                     =  4;
        public const int OBS_CN0_AV                         = 16;
        public const int OBS_PHASE_ERR_AV                   = 32;
        public const int OBS_RANGE_ERR_AV                   = 64;
        public const int OBS_MULTIP_ERR_AV                  =128;
        public const int OBS_EX_VEL_AV                      =256;
        public const int OBS_EX_ACC_AV                      =512;
        public const int OBS_EXTRESCN0_AV                   =1024;
        #endregion
        #region MMT Flags
        /// <summary>
        /// Of this group only OBS_RANGE_ONLY is read; FormatFlag tests it against unDataAvailFlag.
        /// </summary>
        public const int OBS_CORR                           = 1;
        public const int OBS_RANGE_ONLY                     = 2;
        public const int OBS_PREDICT_RANGE                  = 4;
        public const int OBS_PREDICT_PHASE                  = 8;
        public const int OBS_IONO_CORR_INC                  = 16;
        public const int OBS_CORR_WAAS                      = 32;
        public const int OBS_CORR_MAX_INC                   = 64;
        public const int OBS_MASTERAUX                      = 128;
        #endregion

        /// <summary>
        /// One satellite's measurements for the epoch. Save writes most fields, but byChannelNo,
        /// unExtResCN0 and byMultipathRms are never written.
        /// </summary>
        public struct ObsData
        {
            /// <summary>
            /// probably "PrnID"
            /// Notice that the byte sent to the device must be different for glonass satellites!
            /// </summary>
            public byte byPrnID;

            /// <summary>
            /// hardware channel number used by the receiver
            /// useful to track multichannel problems (cycle slips)
            /// </summary>
            public byte byChannelNo;
            /// <summary>
            /// Passed to GetWaveLength together with the PRN and the frequency type taken from
            /// ulChannelState.
            /// </summary>
            public short nGlonassFreqChannelNo;

            /// <summary>
            /// channel state, see observation format for details
            /// </summary>
            public uint ulChannelState;

            /// <summary>
            /// continous lock time, see observation format for details
            /// </summary>
            public float fContLockTime;

            /// <summary>
            /// carrier to noise ratio (boost!)
            /// 0.25 db-Hz / Bit
            /// </summary>
            public byte byCN0;

            /// <summary>
            /// only used for L2C signals - higher resolved value than byCN0
            /// </summary>
            public ushort unExtResCN0;
            /// <summary>
            /// Save compares dPhase with dRange / wavelength, so dPhase is in cycles and dRange is
            /// in the wavelength's length unit.
            /// </summary>
            public double dPhase;
            public double dRange;
            /// <summary>
            /// Truncated toward zero to an int when written.
            /// </summary>
            public float fDoppler;

            /// <summary>
            /// unsigned 4 bit value, up to 1.87 m
            /// </summary>
            public ushort unPhaseRms;

            /// <summary>
            /// unsigned 4 bit value, up to 7.49 m
            /// </summary>
            public ushort unRangeRms;

            /// <summary>
            /// rare old bit-state, won't be sent to device
            /// </summary>
            public byte byMultipathRms;
            /// <summary>
            /// Only the OBS_DOPPLER_AV bit is read; it decides between the Doppler value and a
            /// fixed placeholder.
            /// </summary>
            public ushort unAvFlags;
            public byte byMultipathStatus;

            /// <summary>
            /// unsigned 8 bit value, up to 255 m
            /// </summary>
            public byte byRms;
            /// <summary>
            /// Written rounded in units of 1/32, so 0.5 becomes 16. A result outside the short
            /// range does not fit the cast.
            /// </summary>
            public float fCodeCorrection;
            /// <summary>
            /// Written rounded in units of 1/32768, so 0.01 becomes 328 (from 327.68).
            /// </summary>
            public float fPhaseCorrection;
            public byte byDegFreedom;
        }


        /// <summary>
        /// Receives one line for each satellite that Save skips, with the reason.
        /// </summary>
        static private  ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Starts with one default entry whose PRN is 0. Save skips such entries, so an unfilled
        /// array produces no satellite blocks.
        /// </summary>
        public ObsData[] arrObs = new ObsData[1];
        public GNSSTime ObsTime;

        // global observation flags
        public bool bDopplerOn;
        /// <summary>
        /// The low byte holds the first-byte OBS_* flags and the high byte the second-byte flags.
        /// Save reads OBS_MMT_INFO and OBS_STATIC; FormatFlag reads the rest.
        /// </summary>
        public ushort unDataAvailFlag;

        /// <summary>
        /// Serialize 'this' specific object to byte steam
        /// </summary>
        /// <param name="stm"></param>
        /// <returns></returns>
        public override void Save(Stream stm)
        {
            base.Save(stm);

            Write(ObsTime.unGPSweek);
            Write(ObsTime.ulGPSMilliSeconds);
            Write((byte)OBS_HEADER_LENGTH);
            // The channel length must match what the loop writes: multipath adds 10 bytes, and
            // having no Doppler drops the 4-byte Doppler int, also when OBS_MMT_INFO is set.
            Write((byte)((((unDataAvailFlag & OBS_MMT_INFO) != 0) ? (bDopplerOn ? OBS_CHANNEL_LENGTH_WITH_MMT : OBS_CHANNEL_LENGTH_WITH_MMT - 4) : (bDopplerOn ? OBS_CHANNEL_LENGTH : OBS_CHANNEL_LENGTH - 4))));
            // 0 when OBS_STATIC is set, 1 otherwise.
            Write((byte)(((unDataAvailFlag & OBS_STATIC) == OBS_STATIC) ? 0 : 1));
            Write(this.FormatFlag);
            Write((byte)180);

            // Skipped satellites write nothing, so the record may hold fewer blocks than
            // arrObs.Length; no satellite count is written here.
            for (int i = 0; i < arrObs.Length; i++)
            {
                // PRN 0 marks an empty entry; SBAS satellites are never written.
                if (arrObs[i].byPrnID == 0 || Zeno.GNSS.Utilities.FrequencyManager.IsSBASSatellite(arrObs[i].byPrnID))
                {
                    log.Info(String.Format("Invalid SatID: {0}", arrObs[i].byPrnID));
                    continue;
                }
                if (((arrObs[i].ulChannelState &   OBS_CODE_LOCKED  ) !=   OBS_CODE_LOCKED) ||
                    ((arrObs[i].ulChannelState &  OBS_PHASE_LOCKED  ) !=   OBS_PHASE_LOCKED))
                {
                    log.Info(String.Format("Incomplete observations for SatID: {0} (code or phase not locked): {1}", arrObs[i].byPrnID, arrObs[i].ulChannelState));
                    continue;
                }

                // The frequency type comes from the channel-state bits, so a wrong ulChannelState
                // also changes the wavelength used below.
                double d_wavelength = Zeno.GNSS.Utilities.FrequencyManager.GetWaveLength(arrObs[i].byPrnID,
                    Zeno.GNSS.Utilities.FrequencyManager.GetFrequencyType(arrObs[i].ulChannelState),
                    arrObs[i].nGlonassFreqChannelNo);

                // Compute cycle slips
                double d_CycleSlip = Math.Round(32.0 * (arrObs[i].dRange / d_wavelength - arrObs[i].dPhase));
                // The value is 32 × (range in cycles − phase), rounded. For example, a
                // range/wavelength of 1000.25 and a phase of 1000.0 give 8. Anything beyond ±32767
                // cannot be written as a short, so that satellite is logged and dropped.
                if (Math.Abs(d_CycleSlip) > short.MaxValue)
                {
                    log.Error(String.Format("Cycles not adjusted. SatID: {0} Range: {1:0.0000000} Phase: {2:0.0000000} CNO: {3} CTL: {4:0.000}",
                                            arrObs[i].byPrnID, arrObs[i].dRange, arrObs[i].dPhase, arrObs[i].byCN0, arrObs[i].fContLockTime));
                    continue;
                }

                Write(arrObs[i].ulChannelState);
                byte id = arrObs[i].byPrnID;

                // Notice that we must write the ID byte for glonass in a different way!
                if (Zeno.GNSS.Utilities.FrequencyManager.IsGlonassSatellite(id))
                {
                    // GLONASS IDs are written 37 lower, so an internal ID of 38 goes out as 1.
                    id -= 37;
                }
                Write((byte)id);
                Write((float)arrObs[i].fContLockTime);
                Write((byte)arrObs[i].byCN0);
                // The phase RMS goes in the high nibble and the range RMS in the low nibble; 3 and
                // 5 become 0x35 (53).
                Write((byte)((arrObs[i].unPhaseRms << 4) | arrObs[i].unRangeRms));
                // Phase is split into a whole-cycle uint and a fraction in 1/65536 cycle. For
                // example, 1234.5 gives 1234 and 32768. A negative phase is floored and its whole
                // cycles are kept in two's complement.
                uint dPhase1 = (uint)(long)Math.Floor(arrObs[i].dPhase);
                Write((uint)dPhase1);
                // The fraction lies in [0, 1), and the ushort cast truncates, so the written value
                // stays within 0 to 65535.
                double dPhase2 = 65536.0 * (arrObs[i].dPhase - Math.Floor(arrObs[i].dPhase));
                Write((ushort)dPhase2);
                Write((short)d_CycleSlip);
                if (bDopplerOn)
                {
                    // A fixed placeholder is written when Doppler is not available, so every block
                    // keeps the 4-byte Doppler field and the announced block length stays right.
                    if ((arrObs[i].unAvFlags & OBS_DOPPLER_AV) != 0)
                    {
                        Write((int)arrObs[i].fDoppler);
                    }
                    else
                    {
                        Write(-2147483647);
                    }
                }

                // These 10 bytes are the difference between the 23- and 33-byte block lengths
                // announced in the header.
                if ((unDataAvailFlag & OBS_MMT_INFO) != 0)
                {
                    Write(arrObs[i].byMultipathStatus);
                    Write(arrObs[i].byRms);
                    double dCodeCorrection;
                    dCodeCorrection = Math.Round(arrObs[i].fCodeCorrection * 32.0);
                    double dPhaseCorrection;
                    dPhaseCorrection = Math.Round(arrObs[i].fPhaseCorrection * 32768.0);
                    Write((short)dCodeCorrection);
                    Write((short)dPhaseCorrection);
                    Write(arrObs[i].byDegFreedom);
                    // Three zero bytes complete the 10-byte MMT part.
                    Write((byte)0);
                    Write((ushort)0);
                }
            }

            // Called once, after all satellite blocks have been written.
            FinalizeRecord();
        }

        public override void Load(Stream stm)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        /// <summary>
        /// Builds the format byte from unDataAvailFlag and bDopplerOn. Range-only gives 4, medium
        /// or maximum coverage gives 8 or 16, Doppler gives 32, phase smoothing gives 64 and MMT
        /// data gives 128. For example, medium coverage with Doppler and MMT data gives 8 | 32 |
        /// 128 = 168.
        /// </summary>
        private byte FormatFlag
        {
            get
            {
                byte FormatFlag = 0;
                // check range observation
                if ((this.unDataAvailFlag & AlrinorMdbObservationRecord.OBS_RANGE_ONLY) != 0)
                {
                    FormatFlag |= 4;
                }

                switch (this.unDataAvailFlag & AlrinorMdbObservationRecord.OBS_COVERAGE_MASK)
                {
                    case AlrinorMdbObservationRecord.OBS_SEL_COVERAGE:
                        // Clears the 8 and 16 bits so the coverage field reads zero; at this point
                        // only the 4 bit can be set, so that bit survives.
                        FormatFlag &= 231; // = 1110 0111
                        break;
                    case AlrinorMdbObservationRecord.OBS_MED_COVERAGE:
                        FormatFlag |= 8;
                        break;
                    case AlrinorMdbObservationRecord.OBS_MAX_COVERAGE:
                        FormatFlag |= 16;
                        break;
                }
                // check primary data set
                if ((this.unDataAvailFlag & AlrinorMdbObservationRecord.OBS_PHASE_SMOOTHED) != 0)
                {
                    FormatFlag |= 64;
                }
                // check doppler inclusion
                if (this.bDopplerOn)
                {
                    FormatFlag |= 32;
                }
                // check for MMT data availability
                if ((this.unDataAvailFlag & AlrinorMdbObservationRecord.OBS_MMT_INFO) != 0)
                {
                    FormatFlag |= 128;
                }
                return FormatFlag;
            }
        }
    }
}
