/*
 * Serializes one epoch of GNSS observations into a new-type observation record. Save writes
 * nothing when there are no observations. Otherwise it writes the base header, an epoch header,
 * and then per satellite and per frequency fields with explicit bit widths, before FinalizeRecord
 * closes the record. bDopplerOn and unDataAvailFlag are read by FormatFlag, by the channel length
 * bytes and by the frequency loop, and all three must agree so the declared lengths match the
 * fields written. Load throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALRINOR.Zeno.GNSS.Utilities;
using System.Reflection;

namespace ALRINOR.Zeno.GNSS
{
    internal class AlrinorMdbNewObservationRecord : AlrinorMdbRecord
    {
        /// <summary>
        /// Used only to report values that exceed their field width; the value is still written
        /// after logging.
        /// </summary>
        private static log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        public struct FreqData
        {
            [Flags]
            public enum Flags
            {
                CodeLocked = 0x01,
                PhaseLocked = 0x02,
                DopplerOn = 0x04,
                LossOfLock = 0x08
            }
            public enum Type : int
            {
                L1CA = 0,
                L1P = 1,
                L2P = 2,
                L2PY = 3,
                L2C = 4,
                L5 = 5
            }
            
            public Flags eFlags;
            public Type eFreqType;
            public byte byStdDev;
            public byte bySlipCount;
            public double dPhase;
            public double dRange;
            public float fQuality;
            public float fDoppler;


            /// <summary>
            /// Maps a signal type to its carrier frequency for the wavelength lookup. For example,
            /// L2C maps to L2, and a value outside the enum falls through to the L1 default.
            /// </summary>
            public static FrequencyType GetFrequencyType(Type eType)
            {
                FrequencyType eFrequencyType = FrequencyType.L1;
                switch (eType)
                {
                    case Type.L1CA:
                    case Type.L1P:
                        eFrequencyType = FrequencyType.L1;
                        break;
                    case Type.L2P:
                    case Type.L2PY:
                    case Type.L2C:
                        eFrequencyType = FrequencyType.L2;
                        break;
                    case Type.L5:
                        eFrequencyType = FrequencyType.L5;
                        break;
                }
                return eFrequencyType;
            }
        }

        /// <summary>
        /// Observations for one satellite. When arrFreq is null the satellite is skipped on save,
        /// and it is not included in the satellite count.
        /// </summary>
        public struct ObsData
        {
            public enum SatSys : int
            {
                GPS = 0,
                Glonass = 1,
                Galileo = 2,
                SBAS = 3,
                QZSS = 4,
                BeiDou = 5
            }

            public byte bySatID;
            public SatSys eSatSys;
            public byte byMEChannelNo;
            public byte byGlonassChannelNo;
            public FreqData[] arrFreq;
        }
        
        public const int OBS_HEADER_LENGTH = 24;
        public const int OBS_CHANNEL_LENGTH_FIRSTFREQ = 88;
        public const int OBS_CHANNEL_LENGTH_OTHERFREQ = 70;
        public const int OBS_STATIC = 0x01;
        public const int OBS_TIME_REC_SYNC = 0x02;
        public const int OBS_MMT_INFO = 0x80;

        public GNSSTime ObsTime;
        public bool bDopplerOn;
        public ushort unDataAvailFlag;
        public List<ObsData> lstObs;

        public override MdbRecordType Type
        {
            get
            {
                return MdbRecordType.ObservationNew;
            }
        }

        public override void Save(Stream stm)
        {
            // A missing or empty list produces no bytes at all, not even the base header.
            if ((lstObs == null) || (lstObs.Count == 0))
            {
                return;
            }
            base.Save(stm);

            // Everything from the epoch header to the last satellite is written between this call
            // and FlushWriteBuffer.
            ClearWriteBuffer();

            Write(ObsTime.unGPSweek);
            Write(ObsTime.ulGPSMilliSeconds);
            Write(FormatFlag);
            // The static bit is inverted: a static epoch writes 0, any other writes 1.
            Write((byte)(((unDataAvailFlag & OBS_STATIC) == OBS_STATIC) ? 0 : 1));
            Write((byte)0xB4);
            Write((byte)OBS_HEADER_LENGTH);
            // Both channel lengths grow by 0x20 with Doppler and by 0x10 with multipath info. For
            // example, a first frequency with Doppler only is 88 + 0x20 = 120.
            Write((byte)(OBS_CHANNEL_LENGTH_FIRSTFREQ + (bDopplerOn ? 0x20 : 0x00) + (((unDataAvailFlag & OBS_MMT_INFO) == OBS_MMT_INFO) ? 0x10 : 0x00)));
            Write((byte)(OBS_CHANNEL_LENGTH_OTHERFREQ + (bDopplerOn ? 0x20 : 0x00) + (((unDataAvailFlag & OBS_MMT_INFO) == OBS_MMT_INFO) ? 0x10 : 0x00)));
            // The count is truncated to a byte, so more than 255 satellites would wrap. Entries
            // with a null arrFreq are not counted here.
            Write((byte)lstObs.FindAll(o => o.arrFreq != null).Count);
            for (int i = 0; i < lstObs.Count; i++)
            {
                ObsData obsData = lstObs[i];
                if (obsData.arrFreq == null)
                {
                    continue;
                }
                // The second argument is the field width in bits. SBAS IDs are written as 119
                // minus bySatID, so bySatID 0 becomes 119; every other system writes bySatID
                // unchanged.
                Write(((obsData.eSatSys != ObsData.SatSys.SBAS) ? obsData.bySatID : (byte)(119 - obsData.bySatID)), (byte)6);
                Write((byte)obsData.eSatSys, (byte)3);
                Write(obsData.byGlonassChannelNo, (byte)5);
                Write(obsData.byMEChannelNo, (byte)7);
                Write(((byte)obsData.arrFreq.Length), (byte)3);

                double dRange = 0;
                for (int j = 0; j < obsData.arrFreq.Length; j++)
                {
                    // freqData is a copy of the struct, so the range and phase filled in below
                    // change only what is written, not the caller's arrFreq.
                    FreqData freqData = obsData.arrFreq[j];
                    Write((byte)freqData.eFreqType, (byte)3);
                    Write((byte)freqData.eFlags, (byte)6);
                    // Quality is written in 0.05 steps in 11 bits, so 2.5 becomes 50.
                    Write((ushort)Math.Round(freqData.fQuality / 0.05), (byte)11);
                    Write(freqData.byStdDev, (byte)8);
                    Write(freqData.bySlipCount, (byte)8);

                    // The lookup gets the unmodified bySatID and the GLONASS channel, not the
                    // SBAS-adjusted ID written above.
                    double dWavelength = FrequencyManager.GetWaveLength(obsData.bySatID, FreqData.GetFrequencyType(freqData.eFreqType), obsData.byGlonassChannelNo);

                    // If the three flag bits imply that there were no
                    // range UIs transmitted by the K3, then we force the
                    // range value to be on the UI for the phase
                    // observation on that frequency.

                    if ((freqData.eFlags & FreqData.Flags.CodeLocked) != FreqData.Flags.CodeLocked)
                    {
                        freqData.dRange = freqData.dPhase * dWavelength;
                    }
                    if ((freqData.eFlags & FreqData.Flags.PhaseLocked) != FreqData.Flags.PhaseLocked)
                    {
                        freqData.dPhase = freqData.dRange / dWavelength;
                    }

                    // Only the first frequency carries an absolute range, in 0.02 units in 32
                    // unsigned bits; later frequencies are deltas from it. A range of
                    // 20,000,000.00 gives 1,000,000,000, and a second range 1.5 larger gives a
                    // 14-bit delta of 75.
                    if (j == 0)
                    {
                        dRange = freqData.dRange;

                        double dTempValue = freqData.dRange / 0.02;
                        if ((dTempValue < 0) || (dTempValue > 4294967295))
                        {
                            log.Error(String.Format("Range overflow SatID: {0}: Range: {1:0.000} Phase: {2:0.000}", obsData.bySatID, freqData.dRange, freqData.dPhase));
                        }
                        Write((uint)Math.Round(dTempValue), (byte)32);

                        // Phase is written as carrier minus code in 0.0005 units: if phase times
                        // wavelength exceeds the range by 0.1, the field holds 200. The limit
                        // ±524288 is ±2^19, the span of 20 signed bits.
                        double dPhase = ((freqData.dPhase * dWavelength - dRange) / 0.0005);
                        if ((dPhase < -524288) || (dPhase > 524288))
                        {
                            log.Error(String.Format("Phase overflow SatID: {0}: Range: {1:0.000} Phase: {2:0.000}", obsData.bySatID, freqData.dRange, freqData.dPhase));
                        }
                        Write((int)Math.Round(dPhase), (byte)20);
                    }
                    else
                    {
                        // ±8192 is ±2^13, the span of the 14-bit signed delta.
                        double dTempValue = (freqData.dRange - dRange) / 0.02;
                        if ((dTempValue < -8192) || (dTempValue > 8192))
                        {
                            log.Error(String.Format("Range overflow SatID: {0}: Range: {1:0.000} Phase: {2:0.000}", obsData.bySatID, freqData.dRange, freqData.dPhase));
                        }
                        Write((int)Math.Round(dTempValue), (byte)14);

                        // Here the carrier is taken relative to this frequency's own range, not
                        // the first frequency's.
                        double dPhase = ((freqData.dPhase * dWavelength - freqData.dRange) / 0.0005);
                        if ((dPhase < -524288) || (dPhase > 524288))
                        {
                            log.Error(String.Format("Phase overflow SatID: {0}: Range: {1:0.000} Phase: {2:0.000}", obsData.bySatID, freqData.dRange, freqData.dPhase));
                        }
                        Write((int)Math.Round(dPhase), (byte)20);
                    }

                    if (bDopplerOn)
                    {
                        // Written for every frequency whenever the record has Doppler on, so the
                        // fields match the enlarged channel length. A frequency without its own
                        // DopplerOn flag writes 0, and Doppler is rounded to a whole number.
                        Write(((freqData.eFlags & FreqData.Flags.DopplerOn) == FreqData.Flags.DopplerOn) ? (int)Math.Round(freqData.fDoppler) : 0, (byte)32);
                    }
                    if ((unDataAvailFlag & OBS_MMT_INFO) == OBS_MMT_INFO)
                    {
                        // Sixteen zero bits fill the multipath field declared by the 0x10 added to
                        // the channel lengths.
                        Write((short)0, (byte)16);
                    }
                }
            }

            FlushWriteBuffer();
            FinalizeRecord();
        }

        public override void Load(Stream stm)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Built from the same conditions that add 0x20 and 0x10 to the channel lengths, so the two
        /// must change together.
        /// </summary>
        private byte FormatFlag
        {
            get
            {
                byte byFormat = 0x00;

                if ((unDataAvailFlag & OBS_TIME_REC_SYNC) != 0)
                {
                    byFormat |= 0x01;   // Time recovery synchronization
                }
                if (bDopplerOn)
                {
                    byFormat |= 0x02;   // Doppler data are included
                }
                if ((unDataAvailFlag & OBS_MMT_INFO) != 0)
                {
                    byFormat |= 0x04;   // Multi-path information is present
                }
                return byFormat;
            }
        }
    }
}
