/*
 * Turns raw binary receiver logs into typed message objects, then into measurement database
 * records. CheckMessage validates a buffer's framing and CRC. Read picks the message class from
 * the message ID in the header and lets that class parse the body. ConvertTo maps a parsed message
 * to a record for the five log kinds the database stores. The private conversion methods copy
 * fields and rescale values into the record's units. Observation quality becomes small integer
 * steps, and ionosphere and UTC parameters become the scaled integers of the GPS navigation
 * message.
 */
using System;
using ALRINOR.Zeno.Utilities;

namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// Decodes binary receiver logs (see NovatelMessage for the framing) and converts them into
    /// records of the measurement database.
    /// </summary>
    internal static class NovatelBinaryMsgFormat
    {
        /// <summary>
        /// Length of the binary header; a buffer shorter than this plus the 4-byte CRC cannot hold
        /// a log.
        /// </summary>
        private const int HEADER_LENGTH = 28;

        /// <summary>
        /// True when the buffer starts with the sync bytes and holds a whole log whose CRC32
        /// matches.
        /// </summary>
        public static bool CheckMessage(byte[] byMsg)
        {
            // Requires at least header plus CRC and the three sync bytes 0xAA 0x44 0x12 at the
            // start.
            if (byMsg == null || byMsg.Length < HEADER_LENGTH + 4 || byMsg[0] != 0xAA || byMsg[1] != 0x44 || byMsg[2] != 0x12)
                return false;
            // Byte 3 holds the header length and bytes 8-9 the body length. With a 28-byte header
            // and a 100-byte body, nLength is 128, the CRC sits at bytes 128-131, and the buffer
            // needs at least 132 bytes.
            int nLength = byMsg[3] + BitConverter.ToUInt16(byMsg, 8);
            if (byMsg.Length < nLength + 4)
                return false;
            // The CRC32 covers header and body, bytes 0 to nLength-1, and is compared with the
            // 32-bit value that follows them.
            return (uint)CRC32.ComputeCRCValue(byMsg, nLength) == BitConverter.ToUInt32(byMsg, nLength);
        }

        /// <summary>
        /// Decodes one log. Returns false for a buffer that is no log or a message ID that is not
        /// decoded; a log whose CRC does not match throws.
        /// </summary>
        public static bool Read(byte[] byMsg, out NovatelMessage Msg)
        {
            Msg = null;
            // Only the size is checked here; the sync bytes are not examined, and the CRC is left
            // to each message's own Read.
            if (byMsg == null || byMsg.Length < HEADER_LENGTH + 4)
                return false;
            // Bytes 4-5 hold the message ID.
            switch ((MessageType)BitConverter.ToUInt16(byMsg, 4))
            {
                case MessageType.GPSEphemeris: Msg = new NovatelGPSEphemerisMessage(byMsg); break;
                case MessageType.IonoUtc: Msg = new NovatelIonoUtcMessage(byMsg); break;
                case MessageType.Version: Msg = new NovatelVersionMessage(byMsg); break;
                case MessageType.BestPosition: Msg = new NovatelBestPositionMessage(byMsg); break;
                case MessageType.Observation: Msg = new NovatelObservationMessage(byMsg); break;
                // Both cut-off angle logs are parsed by the same class.
                case MessageType.CutOffAngleGPS:
                case MessageType.CutOffAngleGlonass: Msg = new NovatelCutOffAngleMessage(byMsg); break;
                case MessageType.ReceiverStatus: Msg = new NovatelReceiverStatusMessage(byMsg); break;
                case MessageType.ReceiverStatusEvent: Msg = new NovatelReceiverStatusEventMessage(byMsg); break;
                case MessageType.PseudoRangeDOP: Msg = new NovatelPseudoRangeDOPMessage(byMsg); break;
                case MessageType.GlonassAlmanac: Msg = new NovatelGlonassAlmanacMessage(byMsg); break;
                case MessageType.GlonassEphemeris: Msg = new NovatelGlonassEphemerisMessage(byMsg); break;
                case MessageType.AntennaType: Msg = new NovatelAntennaTypeMessage(byMsg); break;
                case MessageType.ChannelConfiguration: Msg = new NovatelChannelConfigMessage(byMsg); break;
                case MessageType.BestSatellites: Msg = new NovatelBestSatellitesMessage(byMsg); break;
                // An unknown ID returns false before any parsing, with Msg still null.
                default: return false;
            }
            // Parsing happens here, so a malformed body or a CRC mismatch surfaces as an exception
            // from Read rather than as a false result.
            Msg.Read();
            return true;
        }

        /// <summary>
        /// Converts range, ephemeris, almanac and iono/UTC logs into the matching database record;
        /// false for any other log.
        /// </summary>
        public static bool ConvertTo(NovatelMessage Msg, out AlrinorMdbRecord Rec)
        {
            Rec = null;
            // Each cast relies on Read having created the class that matches Type. Version,
            // position, status and the other logs leave Rec null and give false.
            switch (Msg.Type)
            {
                case MessageType.Observation: Rec = ToObservation((NovatelObservationMessage)Msg); break;
                case MessageType.GPSEphemeris: Rec = ToEphemeris((NovatelGPSEphemerisMessage)Msg); break;
                case MessageType.IonoUtc: Rec = ToIonoUtc((NovatelIonoUtcMessage)Msg); break;
                case MessageType.GlonassEphemeris: Rec = ToGlonassEphemeris((NovatelGlonassEphemerisMessage)Msg); break;
                case MessageType.GlonassAlmanac: Rec = ToGlonassAlmanac((NovatelGlonassAlmanacMessage)Msg); break;
            }
            return Rec != null;
        }

        /// <summary>
        /// Channel tracking status of the receiver (phase lock bit 10, parity bit 11, code lock
        /// bit 12, system bits 16-18, signal type bits 21-25) to the channel state of the database.
        /// </summary>
        private static uint ToChannelState(uint ulStatus)
        {
            // Builds the database flags bit by bit. Example: a status with bits 10 and 12 set,
            // system field 1 and signal field 5 gives phase locked, code locked, GLONASS and L2 P.
            uint ulState = 0;
            if ((ulStatus & (1u << 10)) != 0) ulState |= AlrinorMdbObservationRecord.OBS_PHASE_LOCKED;
            if ((ulStatus & (1u << 11)) != 0) ulState |= AlrinorMdbObservationRecord.OBS_PARITY_KNOWN;
            if ((ulStatus & (1u << 12)) != 0) ulState |= AlrinorMdbObservationRecord.OBS_CODE_LOCKED;
            // Bits 16-18 give the system; 0 and any value other than 1 or 2 add no system flag.
            uint ulSystem = (ulStatus >> 16) & 0x7;
            if (ulSystem == 1) ulState |= AlrinorMdbObservationRecord.OBS_SATSYSTEM_GLONASS;
            else if (ulSystem == 2) ulState |= AlrinorMdbObservationRecord.OBS_SATSYSTEM_SBAS;
            // Bits 21-25 give the signal type; every value not listed, including 0, counts as L1
            // C/A.
            switch ((ulStatus >> 21) & 0x1F)
            {
                case 5:     // L2 P
                case 9:     // L2 P codeless
                    ulState |= AlrinorMdbObservationRecord.OBS_L2_P; break;
                case 1:     // GLONASS L2 C/A
                case 17:    // GPS L2C
                    ulState |= AlrinorMdbObservationRecord.OBS_L2_C; break;
                case 14:    // L5
                    ulState |= AlrinorMdbObservationRecord.OBS_L5; break;
                default:
                    ulState |= AlrinorMdbObservationRecord.OBS_L1_CA; break;
            }
            return ulState;
        }

        private static AlrinorMdbRecord ToObservation(NovatelObservationMessage Msg)
        {
            AlrinorMdbObservationRecord rec = new AlrinorMdbObservationRecord();
            // All observations in the record share the log's header time.
            rec.ObsTime = Msg.MsgHdr.MsgTime;
            // Doppler is marked as recorded for the whole record, since every range entry carries
            // a Doppler value.
            rec.bDopplerOn = true;
            rec.arrObs = new AlrinorMdbObservationRecord.ObsData[Msg.arrSatInfo.Length];
            for (int i = 0; i < Msg.arrSatInfo.Length; i++)
            {
                NovatelObservationMessage.SatelliteRangeInfo info = Msg.arrSatInfo[i];
                AlrinorMdbObservationRecord.ObsData obs = new AlrinorMdbObservationRecord.ObsData();
                obs.byPrnID = (byte)info.unPRN;
                // The tracking channel number lies in bits 5-9 of the status word, giving 0 to 31.
                obs.byChannelNo = (byte)((info.ulChannelTrackingStatus >> 5) & 0x1F);
                obs.nGlonassFreqChannelNo = info.nGlonassFreqChannelNo;
                obs.ulChannelState = ToChannelState(info.ulChannelTrackingStatus);
                obs.fContLockTime = info.fLocktime;
                // C/N0 is stored in quarter dB-Hz steps clamped to a byte: 45.3 dB-Hz gives 181.2,
                // stored as 181.
                obs.byCN0 = (byte)Math.Max(0, Math.Min(255, Math.Round(info.fCarrierToNoiseRatio * 4)));
                obs.dRange = info.dPseudorange;
                // the receiver reports the accumulated Doppler range, the negative carrier phase
                obs.dPhase = -info.dCycles;
                obs.fDoppler = info.fDopplerFrequency;
                // Pseudorange deviation in 0.5 m steps, capped at 15. Then 2.3 m gives 4.6,
                // rounded to 5, and 10 m gives 20, stored as 15. Math.Round rounds halves to even,
                // so 1.25 m gives 2.
                obs.unRangeRms = (ushort)Math.Min(15, Math.Round(info.fStdDevPseudorange / 0.5));
                // Phase deviation in 0.125-cycle steps with the same cap: 0.3 cycles gives 2.4,
                // stored as 2.
                obs.unPhaseRms = (ushort)Math.Min(15, Math.Round(info.fStdDevCycles / 0.125));
                // All four availability flags are set for every satellite, whatever values were
                // read.
                obs.unAvFlags = AlrinorMdbObservationRecord.OBS_PHASE_AV | AlrinorMdbObservationRecord.OBS_RANGE_AV
                    | AlrinorMdbObservationRecord.OBS_DOPPLER_AV | AlrinorMdbObservationRecord.OBS_CN0_AV;
                rec.arrObs[i] = obs;
            }
            return rec;
        }

        private static AlrinorMdbRecord ToEphemeris(NovatelGPSEphemerisMessage Msg)
        {
            AlrinorMdbGPSEphemerisRecord rec = new AlrinorMdbGPSEphemerisRecord();
            rec.byPrnID = (byte)Msg.ulPRN;
            // Only health 0 counts as healthy; any other value marks the satellite unhealthy.
            rec.eSatelliteHealth = Msg.ulHealthStatus == 0 ? SatelliteHealthType.Healthy : SatelliteHealthType.UnHealthy;
            rec.unGPSweek = (ushort)Msg.ulGPSWeek;
            rec.unUserRangeAccuracy = (ushort)Msg.dUserRangeAccuracy;
            // Any nonzero anti-spoofing value becomes 1.
            rec.unAntiSpoofingFlag = (ushort)(Msg.lAntiSpoofing != 0 ? 1 : 0);
            // Satellite block and L2 code are fixed values, not read from the log.
            rec.eSVConfig = SVConfiguration.SatelliteBlock2;
            rec.eL2Code = P2CodeType.PCode;
            // IODC is masked to the bits the record keeps.
            rec.unIssueOfDataClock = (ushort)(Msg.ulIssueOfDataClock & AlrinorMdbGPSEphemerisRecord.IODC_MASK);
            // Values are narrowed to float wherever the record stores floats, keeping about seven
            // significant digits.
            rec.fTgd = (float)Msg.dEstimatedGroupDelay;
            rec.dM0 = Msg.dMeanAnomalyOfRefTime;
            rec.fDeltaN = (float)Msg.dMeanMotionDifference;
            rec.dE = Msg.dExcentricity;
            rec.dSqrtA = Math.Sqrt(Msg.dRootSemiMajorAxis);
            rec.dOmega0 = Msg.dRightAscension;
            rec.dInclinationAngle = Msg.dInclinationAngleAtRefTime;
            rec.dArgumentPerigee = Msg.dPerigeeArgument;
            rec.fOmegaDot = (float)Msg.dRateOfRightAscension;
            rec.fRateOfInclinationAngle = (float)Msg.dRateOfInclinationAngle;
            rec.fCuc = (float)Msg.dLatitudeCosine;
            rec.fCus = (float)Msg.dLatitudeSine;
            rec.fCrc = (float)Msg.dOrbitRadiusCosine;
            rec.fCrs = (float)Msg.dOrbitRadiusSine;
            rec.fCic = (float)Msg.dInclinationCosine;
            rec.fCis = (float)Msg.dInclinationSine;
            // The uint casts drop the fraction of the times, keeping whole seconds.
            rec.ulToe = (uint)Msg.dRefTime;
            rec.ulToc = (uint)Msg.dSVClockCorrection;
            rec.fAf0 = (float)Msg.dClockAgingParamS;
            rec.fAf1 = (float)Msg.dClockAgingParamSS;
            rec.fAf2 = (float)Msg.dClockAgingParamSSS;
            return rec;
        }

        /// <summary>Packs the parameters with the scale factors of the navigation message subframe 4, page 18.</summary>
        private static AlrinorMdbRecord ToIonoUtc(NovatelIonoUtcMessage Msg)
        {
            AlrinorMdbIonosphereUTCRecord rec = new AlrinorMdbIonosphereUTCRecord();
            rec.RefTime = Msg.MsgHdr.MsgTime;
            rec.eIonUtcSource = IonosphereSource.Valid;
            // Fixed page identifier: 56 with bit 6 set, the byte value 120.
            rec.byPageDataId = 56 | (1 << 6);
            // Each coefficient is divided by its scale factor and rounded to a signed byte. Alpha0
            // of 1.1176e-8 times 2^30 gives about 12.0, stored as 12. Alphas are multiplied by a
            // power of 2 and betas divided, matching their factors.
            rec.byAlpha0 = (sbyte)Math.Round(Msg.dAlpha0 * Math.Pow(2, 30));
            rec.byAlpha1 = (sbyte)Math.Round(Msg.dAlpha1 * Math.Pow(2, 27));
            rec.byAlpha2 = (sbyte)Math.Round(Msg.dAlpha2 * Math.Pow(2, 24));
            rec.byAlpha3 = (sbyte)Math.Round(Msg.dAlpha3 * Math.Pow(2, 24));
            rec.byBeta0 = (sbyte)Math.Round(Msg.dBeta0 / Math.Pow(2, 11));
            rec.byBeta1 = (sbyte)Math.Round(Msg.dBeta1 / Math.Pow(2, 14));
            rec.byBeta2 = (sbyte)Math.Round(Msg.dBeta2 / Math.Pow(2, 16));
            rec.byBeta3 = (sbyte)Math.Round(Msg.dBeta3 / Math.Pow(2, 16));
            // A1 is scaled by 2^50 and split into three bytes, lowest first; an integer of
            // 0x123456 gives 0x56, 0x34 and 0x12.
            int nA1 = (int)Math.Round(Msg.dA1 * Math.Pow(2, 50));
            rec.byA1_lsb0 = (byte)nA1; rec.byA1_lsb1 = (byte)(nA1 >> 8); rec.byA1_msb = (byte)(nA1 >> 16);
            // A0 scaled by 2^30 fills four bytes, lowest first, so a negative value keeps its
            // two's complement bits.
            int nA0 = (int)Math.Round(Msg.dA0 * Math.Pow(2, 30));
            rec.byA0_lsb0 = (byte)nA0; rec.byA0_lsb1 = (byte)(nA0 >> 8); rec.byA0_lsb2 = (byte)(nA0 >> 16); rec.byA0_msb = (byte)(nA0 >> 24);
            // Reference time of UTC in 4096-second units: 589824 s gives 144.
            rec.byTot = (byte)(Msg.ulTot >> 12);
            // The week numbers keep only their low 8 bits.
            rec.byWnt = (byte)Msg.ulRefWeek;
            rec.byWnlsf = (byte)Msg.ulRefWeekFuture;
            rec.byDn = (byte)Msg.ulDayNumber;
            rec.byDeltaTls = (sbyte)Msg.lDeltaLeapSeconds;
            rec.byDeltaTlsf = (sbyte)Msg.lDeltaLeapSecondsFuture;
            return rec;
        }

        private static AlrinorMdbRecord ToGlonassEphemeris(NovatelGlonassEphemerisMessage Msg)
        {
            AlrinorMdbGlonassEphemerisRecord rec = new AlrinorMdbGlonassEphemerisRecord();
            rec.bySlotNumber = (byte)Msg.unSlotInfo;
            rec.Time = Msg.MsgHdr.MsgTime;
            rec.byFreqNumber = (byte)Msg.unFreqChannelOffset;
            rec.bySatelliteType = Msg.bySatelliteType;
            rec.unReferenceWeek = Msg.unReferenceWeek;
            rec.ulReferenceTime = Msg.ulReferenceTime;
            // The time offset is reinterpreted as signed, so values above int.MaxValue become
            // negative.
            rec.lGPSGlonassTimeOffset = (int)Msg.ulGPSGlonassTimeOffset;
            rec.ulIssue = Msg.ulIssue;
            rec.ulHealth = Msg.ulHealth;
            rec.dPosX = Msg.dPosX; rec.dPosY = Msg.dPosY; rec.dPosZ = Msg.dPosZ;
            rec.dVelX = Msg.dVelX; rec.dVelY = Msg.dVelY; rec.dVelZ = Msg.dVelZ;
            rec.dLSAccuracyX = Msg.dLSAccuracyX; rec.dLSAccuracyY = Msg.dLSAccuracyY; rec.dLSAccuracyZ = Msg.dLSAccuracyZ;
            rec.dTau = Msg.dTau;
            rec.dDeltaTau = Msg.dDeltaTau;
            rec.dFreqCorrectionGamma = Msg.dFreqCorrectionGamma;
            rec.ulTimeOfFrameStart = Msg.ulTimeOfFrameStart;
            rec.ulAgeOfData = Msg.ulAgeOfData;
            rec.ulFlags = Msg.ulFlags;
            rec.unDateNumber = Msg.unDateNumber;
            rec.ulTechParameter = Msg.ulTechParameter;
            rec.ulUserRange = Msg.ulUserRange;
            return rec;
        }

        private static AlrinorMdbRecord ToGlonassAlmanac(NovatelGlonassAlmanacMessage Msg)
        {
            AlrinorMdbGlonassAlmanacRecord rec = new AlrinorMdbGlonassAlmanacRecord();
            rec.arrAlmanac = new AlrinorMdbGlonassAlmanacRecord.AlmanacInfo[Msg.arrAlmanacInfo.Length];
            for (int i = 0; i < Msg.arrAlmanacInfo.Length; i++)
            {
                NovatelGlonassAlmanacMessage.AlmanacInfo src = Msg.arrAlmanacInfo[i];
                AlrinorMdbGlonassAlmanacRecord.AlmanacInfo dst = new AlrinorMdbGlonassAlmanacRecord.AlmanacInfo();
                // Every almanac entry takes the log's header time.
                dst.ObsTime = Msg.MsgHdr.MsgTime;
                dst.bySlotNumber = src.bySlotNumber;
                // The transmitting slot is set to the entry's own slot number.
                dst.byTransSlot = src.bySlotNumber;
                dst.byFrequencyNumber = src.byFrequencyNumber;
                dst.unGPSRefWeek = (ushort)src.ulGPSWeek;
                dst.ulGPSRefTime = src.ulGPSTime;
                dst.bySatType = src.bySatType;
                dst.unHealth = src.byHealth;
                dst.dTLambdaN = src.dTLambdaN;
                dst.dLambdaN = src.dLambdaN;
                dst.dDeltaI = src.dDeltaI;
                dst.dEcc = src.dEcc;
                dst.dArgPerigee = src.dArgPerigee;
                dst.dDeltaT = src.dDeltaT;
                dst.dDeltaTD = src.dDeltaTD;
                dst.dTau = src.dTau;
                rec.arrAlmanac[i] = dst;
            }
            return rec;
        }
    }
}
