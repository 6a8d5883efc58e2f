/*
 * Holds one satellite's number, elevation, azimuth and signal-to-noise ratio, and derives its
 * satellite system from the number. Only the SatelliteNr setter assigns the system, so it changes
 * whenever the number does.
 */
using System;
using ALRINOR.Zeno.GNSS;

namespace ALRINOR.Zeno.GNSS
{
    internal class GNSSSatelliteInfo : IGNSSSatelliteInfo
    {

        #region Constructors

        /// <summary>
        /// The system stays at the enum's default value until SatelliteNr is assigned.
        /// </summary>
        public GNSSSatelliteInfo()
        {
        }

        public GNSSSatelliteInfo(Int32 nSatNr, Int32 nElev, Int32 nAzi, Int32 nSNR)
        {

            // Assigned through the property, unlike the other three values, so that the system is
            // derived.
            SatelliteNr = nSatNr;

            m_nAzimuth = nAzi;

            m_nElevation = nElev;

            m_nSignalNoiseRatio = nSNR;

        }
        #endregion


        #region IGNSSSatelliteInfo Members

        private Int32 m_nSatelliteNr;
        /// <summary>
        /// GPS Satellite number
        /// </summary>
        public Int32 SatelliteNr
        {
            get
            {
                return m_nSatelliteNr;
            }
            set
            {
                m_nSatelliteNr = value;
                // Numbers 1–32 are GPS and 65–96 GLONASS; for example, 70 gives Glonass.
                if (m_nSatelliteNr >= 1 && m_nSatelliteNr <= 32) // GPS
                {
                    m_GNSSSystem = GNSSSystem.GPS;
                    return;
                }

                if (m_nSatelliteNr >= 65 && m_nSatelliteNr <= 96) // GLONASS
                {
                    m_GNSSSystem = GNSSSystem.Glonass;
                    return;
                }

                // SBAS
                switch (m_nSatelliteNr)
                {
                    // Only these eleven numbers count as SBAS. For example, 121 or 130 falls
                    // through to Unknown, as do 0, 33–64 and 97–119.
                    case 120:
                    case 122:
                    case 124:
                    case 126:
                    case 127:
                    case 129:
                    case 131:
                    case 134:
                    case 136:
                    case 137:
                    case 138:
                        m_GNSSSystem = GNSSSystem.SBAS;
                        return;
                }

                // Reached for any number not matched above, including negative values.
                m_GNSSSystem = GNSSSystem.Unknown;
            }
        }

        /// <summary>
        /// The constructor and setter store any value without a range check.
        /// </summary>
        private Int32 m_nSignalNoiseRatio;
        /// <summary>
        /// GPS Signal to noise ratio. Can be <= 0!
        /// </summary>
        public Int32 SignalNoiseRatio 
        {
            get
            {
                return m_nSignalNoiseRatio;
            }
            set
            {
                m_nSignalNoiseRatio = value;
            }
        }

        private Int32 m_nAzimuth;
        /// <summary>
        /// GPS Azimut angle (deg.)
        /// </summary>
        public Int32 Azimuth 
        {
            get
            {
                return m_nAzimuth;
            }
            set
            {
                m_nAzimuth = value;
            }
        }

        private Int32 m_nElevation;
        /// <summary>
        /// GPS Elevation angle (deg.)
        /// </summary>
        public Int32 Elevation 
        {
            get 
            {
                return m_nElevation;
            }
            set
            {
                m_nElevation = value;
            }
        }

        private GNSSSystem m_GNSSSystem;
        public GNSSSystem Type
        {
            get 
            {
                return m_GNSSSystem;
            }
        }
        #endregion
    }
}
