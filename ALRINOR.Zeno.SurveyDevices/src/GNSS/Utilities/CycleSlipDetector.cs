/*
 * Corrects carrier-phase measurements against code range, per satellite and frequency. For each
 * epoch, the range in cycles minus the adjusted phase is compared with the value stored at the
 * previous epoch. A jump larger than 6 cycles per elapsed second counts as a cycle slip. On the
 * first epoch or after a slip, a new whole-cycle offset is set that brings the phase within one
 * cycle of the range. Both AdjustCycles overloads share this per-satellite state, and Reset clears
 * it.
 */
using System;
using System.Collections.Generic;

namespace ALRINOR.Zeno.GNSS.Utilities
{
    class CycleSlipDetector
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// 7 × 86,400 seconds in a GPS week, used to turn week plus milliseconds into seconds on a
        /// single scale.
        /// </summary>
        private const double SECONDS_PEER_WEEK = 604800d;
        /// <summary>
        /// The key is the PRN in the high byte and the frequency type in the low byte, so one
        /// satellite tracked on two frequencies keeps two separate histories.
        /// </summary>
        Dictionary<short, SatInfo> m_dicSatInfo = new Dictionary<short, SatInfo>();

        public CycleSlipDetector()
        { }

        /// <summary>
        /// After a clear, every satellite takes the first-epoch path again and gets a new offset.
        /// </summary>
        public void Reset()
        {
            m_dicSatInfo.Clear();
        }

        public void AdjustCycles(ref AlrinorMdbObservationRecord.ObsData obsData, GNSSTime obsTime)
        {
            try
            {
                //discard non GNSS data
                if ((obsData.unAvFlags & 1) == 0 && (obsData.unAvFlags & 2) == 0)
                    return;

                //SBAS satellites are skipped
                if (FrequencyManager.IsSBASSatellite(obsData.byPrnID))
                    return;

                FrequencyType eFreqncy = FrequencyManager.GetFrequencyType(obsData.ulChannelState);
                SatInfo siSatInfo = null;
                // combine sat System ID and Frequency Type as sat identifier
                short ID = (short)((obsData.byPrnID << 8) | (short)eFreqncy);
                if (!m_dicSatInfo.TryGetValue(ID, out siSatInfo))
                {
                    siSatInfo = new SatInfo(obsData.byPrnID);
                    m_dicSatInfo.Add(ID, siSatInfo);
                }

                double dWaveLength = FrequencyManager.GetWaveLength(obsData.byPrnID, eFreqncy, obsData.nGlonassFreqChannelNo);
                // The SatInfo entry is already created here, but it stays empty until a wavelength
                // is known.
                if (Double.IsNaN(dWaveLength))
                    return;
                double dPhase = obsData.dPhase;
                if (!Double.IsNaN(siSatInfo.dPhaseAdjustment))
                    dPhase += siSatInfo.dPhaseAdjustment;

                // This is the range in cycles minus the adjusted phase. Right after an offset is
                // set it lies between 0 and 1, and it drifts slowly while the phase stays locked.
                double dNewDiffToCode = obsData.dRange / dWaveLength - dPhase;
                // Seconds since GPS week zero. The fraction is kept: 12,345,678
                // ms gives 12,345.678 s.
                double dObsTime = obsTime.unGPSweek * (double)SECONDS_PEER_WEEK + obsTime.ulGPSMilliSeconds/1000d;
                //check for cycle slipp
                bool bCycleSlip = false;
                // On the first epoch the 0x400 flag is set, and the block below sets the offset
                // without clearing it.
                if (Double.IsNaN(siSatInfo.dDiffToCode))
                    obsData.ulChannelState |= 0x00000400;
                else
                {
                    double dDeltPhase = siSatInfo.dDiffToCode - dNewDiffToCode;
                    // The tolerance is 6 cycles per elapsed second, so epochs 0.5 s apart allow ±3
                    // cycles. An epoch with the same time gives 0, and an earlier one gives a
                    // negative value, so any difference then counts as a slip.
                    double dPossibleChange = Double.IsNaN(siSatInfo.m_dLastObsTime) ? 0 : (6 * (dObsTime - siSatInfo.m_dLastObsTime));
                    if (dDeltPhase > dPossibleChange || dDeltPhase < -dPossibleChange)
                    {
                        bCycleSlip = true;
                        obsData.ulChannelState &= ~(UInt32)0x400;// clear the blockModFlag
                        log.Info(String.Format("Cycle slip on satellite {0} detected.", obsData.byPrnID));
                    }
                }

                if (bCycleSlip || Double.IsNaN(siSatInfo.dDiffToCode))
                {
                    siSatInfo.dDiffToCode = 0;
                    // The offset is taken from the raw phase, not the adjusted one. For example,
                    // range/λ = 1000.7 and phase 200.2 give floor(800.5) = 800, and the output
                    // phase becomes 1000.2. The stored difference is then set to 0, although the
                    // true value is 0.5.
                    siSatInfo.dPhaseAdjustment = Math.Floor(obsData.dRange / dWaveLength - obsData.dPhase);
                }
                else
                {
                    siSatInfo.dDiffToCode = dNewDiffToCode;
                    obsData.ulChannelState |= 0x00000400; //set blockModFlag
                }

                siSatInfo.m_dLastObsTime = dObsTime;

                // The offset is applied on every epoch, so consecutive outputs stay continuous
                // until a slip resets it.
                obsData.dPhase += siSatInfo.dPhaseAdjustment;
            }
            catch (Exception)
            {}   
        }

        /// <summary>
        /// The same algorithm works on separate values. It applies no availability-flag check and
        /// does not touch channel-state bits. A slip is reported through bLossOfLock, which stays
        /// false on a satellite's first epoch. Any exception is swallowed, leaving dPhase unchanged
        /// if it happens before the last step.
        /// </summary>
        public void AdjustCycles(Byte bySatID, GNSSTime obsTime, FrequencyType eFreqType, Byte byGlonassChannelNo,
                                 double dRange, ref double dPhase, out bool bLossOfLock)
        {
            bLossOfLock = false;
            try
            {
                //SBAS satellites are skipped
                if (FrequencyManager.IsSBASSatellite(bySatID))
                    return;

                SatInfo siSatInfo = null;
                // combine sat System ID and Frequency Type as sat identifier
                short ID = (short)((bySatID << 8) | (short)eFreqType);
                if (!m_dicSatInfo.TryGetValue(ID, out siSatInfo))
                {
                    siSatInfo = new SatInfo(bySatID);
                    m_dicSatInfo.Add(ID, siSatInfo);
                }

                double dWaveLength = FrequencyManager.GetWaveLength(bySatID, eFreqType, byGlonassChannelNo);
                if (Double.IsNaN(dWaveLength))
                    return;
                double dTrackerPhase = dPhase;
                if (!Double.IsNaN(siSatInfo.dPhaseAdjustment))
                    dTrackerPhase += siSatInfo.dPhaseAdjustment;

                double dNewDiffToCode = dRange / dWaveLength - dTrackerPhase;
                double dObsTime = obsTime.unGPSweek * (double)SECONDS_PEER_WEEK + obsTime.ulGPSMilliSeconds / 1000d;
                //check for cycle slip
                bool bCycleSlip = false;
                if (!Double.IsNaN(siSatInfo.dDiffToCode))
                {
                    double dDeltPhase = siSatInfo.dDiffToCode - dNewDiffToCode;
                    double dPossibleChange = Double.IsNaN(siSatInfo.m_dLastObsTime) ? 0 : (6 * (dObsTime - siSatInfo.m_dLastObsTime));
                    if (dDeltPhase > dPossibleChange || dDeltPhase < -dPossibleChange)
                    {
                        bLossOfLock = bCycleSlip = true;
                        log.Info(String.Format("Cycle slip on satellite {0} detected.", bySatID));
                    }
                }

                if (bCycleSlip || Double.IsNaN(siSatInfo.dDiffToCode))
                {
                    siSatInfo.dDiffToCode = 0;
                    // After a slip the old offset is discarded, and a new one from the raw phase
                    // puts the adjusted phase within one cycle below the range.
                    siSatInfo.dPhaseAdjustment = Math.Floor(dRange / dWaveLength - dPhase);
                }
                else
                    siSatInfo.dDiffToCode = dNewDiffToCode;

                siSatInfo.m_dLastObsTime = dObsTime;

                dPhase += siSatInfo.dPhaseAdjustment;
            }
            catch (Exception)
            { }
        }


        #region structure SatInfo: detected information used for cycle slip detecton
        /// <summary>
        /// The three values stay NaN until the first epoch with a known wavelength fills them. NaN
        /// is what selects the first-epoch path.
        /// </summary>
        internal class SatInfo
        {
            public Byte byPrnID;
            public Double m_dLastObsTime = Double.NaN;
            public Double dDiffToCode = Double.NaN;
            public Double dPhaseAdjustment = Double.NaN;

            public SatInfo()
            { }

            public SatInfo(Byte SatID)
            {
                byPrnID = SatID;
            }
        }
        #endregion
    }
}
