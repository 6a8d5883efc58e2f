/*
 * Sorts satellites into GPS, GLONASS and SBAS by inclusive PRN ranges, maps a receiver
 * channel-state bit word to a carrier band, and gives the carrier wavelength in metres for a
 * satellite and band. GetWaveLength uses the PRN checks to pick the system. For GPS it returns a
 * fixed wavelength; for GLONASS it computes one from the satellite's frequency channel number. All
 * members are static constants or functions with no shared state, so calls can come in any order.
 */
namespace ALRINOR.Zeno.GNSS.Utilities
{
    internal class FrequencyManager
    {
        /// <summary>
        /// Zero lies below every PRN range, so all three system checks return false for it and
        /// GetWaveLength returns NaN.
        /// </summary>
        public const int INVALID_PRN_ID                         =   0;
                                                 
        public const int    MIN_PRN_GPS                         =   1;
        public const int    MAX_PRN_GPS                         =   32;

        public const int    MIN_PRN_GLO                         =   38;
        public const int    MAX_PRN_GLO                         =   61;

        public const int    MIN_PRN_SBAS                        =   120;
        public const int    MAX_PRN_SBAS                        =   138;

        public const double SPEED_OF_LIGHT                      =   2.99792458E8;

        public const double GPS_L1_FREQUENCY                    =   1575.42E6;
        public const double GPS_L2_FREQUENCY                    =   1227.60E6;
        public const double GPS_L5_FREQUENCY                    =   1176.45E6;

        /// <summary>
        /// Each value equals SPEED_OF_LIGHT divided by the matching frequency, e.g. 2.99792458E8 /
        /// 1575.42E6 ≈ 0.1903 m for L1, so change both together.
        /// </summary>
        public const double GPS_L1_WAVELENGTH                   =   0.19029367279836487;
        public const double GPS_L2_WAVELENGTH                   =   0.24421021342456825;
        public const double GPS_L5_WAVELENGTH                   =   0.25482804879085386;

        public const double GLONASS_L1_BASE_FREQUENCY           =   1602.00E6;
        public const double GLONASS_L2_BASE_FREQUENCY           =   1246.00E6;

        /// <summary>
        /// A GLONASS carrier is base frequency plus channel number times this offset, which lets
        /// each channel sit on its own frequency.
        /// </summary>
        public const double GLONASS_L1_FREQUENCY_OFFSET         =   0.5625E6;
        public const double GLONASS_L2_FREQUENCY_OFFSET         =   0.4375E6;

        /// <summary>
        /// Both bounds are inclusive, so PRN 1 and PRN 32 both count as GPS.
        /// </summary>
        public static bool IsGPSSatellite(byte byPrnID)
        {
            bool bRet = false;
            if ((byPrnID >= MIN_PRN_GPS) && (byPrnID <= MAX_PRN_GPS))
            {
               
                bRet = true;
            }
            return bRet;
        }

        public static bool IsGlonassSatellite(byte byPrnID)
        {
            bool bRet = false;
            if ((byPrnID >= MIN_PRN_GLO) && (byPrnID <= MAX_PRN_GLO))
            {
               
                bRet = true;
            }
           return bRet;
        }

        public static bool IsSBASSatellite(byte byPrnID)
        {
            bool bRet = false;
            if ((byPrnID >= MIN_PRN_SBAS) && (byPrnID <= MAX_PRN_SBAS))
            {
               
                bRet = true;
            }
            return bRet;
        }

        public static FrequencyType GetFrequencyType(uint ulChannelState)
        {
            FrequencyType eFreqType = FrequencyType.L1;
            // The mask keeps only bits 0x20, 0x40, 0x800 and 0x100000. Any masked value not listed below
            // keeps the L1 default, including every state with 0x100000 set.
            switch ((int)(ulChannelState & 0x100860))
            {
                // For example, state 0x860 masks to 0x860 and gives L5, while 0x840 masks to
                // 0x840, matches no case and stays L1.
                case 0x00:
                case 0x20:
                    eFreqType = FrequencyType.L1;
                    break;
                case 0x40:
                case 0x00060:
                    eFreqType = FrequencyType.L2;
                    break;
                case 0x00860:
                    eFreqType = FrequencyType.L5;
                    break;
            }
            return eFreqType;
        }

        public static double GetWaveLength(byte byPrnID, FrequencyType eFreqType, short nGlonassChannelNo)
        {
            // NaN stays for SBAS or out-of-range PRNs, GLONASS with L5 and any unhandled band;
            // since NaN never equals itself, detect it with double.IsNaN.
            double dWaveLength = double.NaN;
            if (IsGPSSatellite(byPrnID))
            {
                switch (eFreqType)
                {
                    case FrequencyType.L1:
                        dWaveLength = GPS_L1_WAVELENGTH;
                        break;
                    case FrequencyType.L2:
                        dWaveLength = GPS_L2_WAVELENGTH;
                        break;
                    case FrequencyType.L5:
                        dWaveLength = GPS_L5_WAVELENGTH;
                        break;
                    default:
                        break;
                }
            }
            else if (IsGlonassSatellite(byPrnID))
            {
                switch (eFreqType)
                {
                    case FrequencyType.L1:
                        // Channel -7 gives 1602 − 3.9375 = 1598.0625 MHz, so 2.99792458E8 /
                        // 1598.0625E6 ≈ 0.1876 m.
                        dWaveLength = SPEED_OF_LIGHT / (GLONASS_L1_BASE_FREQUENCY + nGlonassChannelNo * GLONASS_L1_FREQUENCY_OFFSET);
                        break;
                    case FrequencyType.L2:
                        // The L2 channel offset differs from L1, so the same channel number shifts
                        // the two bands by different amounts.
                        dWaveLength = SPEED_OF_LIGHT / (GLONASS_L2_BASE_FREQUENCY + nGlonassChannelNo * GLONASS_L2_FREQUENCY_OFFSET);
                        break;
                    default:
                        break;
                }
            }
            return dWaveLength;
        }
    }
}
