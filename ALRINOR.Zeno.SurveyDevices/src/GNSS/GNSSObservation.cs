/*
 * Holds one GNSS observation as settable properties: the five dilution-of-precision values,
 * satellite system, solution type, antenna height, static observation time, start time, satellite
 * counts and antenna. No setter checks or converts its value. Each property only stores into its
 * private field and returns it, so an instance is a plain container filled by whoever builds the
 * observation.
 */
using System;
using ALRINOR.Zeno.Ports;

namespace ALRINOR.Zeno.GNSS
{
    class GNSSObservation : IGNSSObservation, IGNSSPositionDOP
    {
        #region IGNSSPositionDOP Members
        public Double HDOP
        {
            get { return m_dHDOP; }
            set { m_dHDOP = (double)value; }
        }

        public Double PDOP
        {
            get { return m_dPDOP; }
            set { m_dPDOP = (double)value; }
        }

        public Double VDOP
        {
            get { return m_dVDOP; }
            set { m_dVDOP = (double)value; }
        }

        public Double GDOP
        {
            get { return m_dGDOP; }
            set { m_dGDOP = (double)value; }
        }

        public Double TDOP
        {
            get { return m_dTDOP; }
            set { m_dTDOP = (double)value; }
        }
        #endregion

        #region IGNSSObservation Members
        public GNSSSystemFlag System
        {
            get { return m_SystemFlag; }
            set { m_SystemFlag = value; }
        }

        public GNSSSolutionType Solution
        {
            get { return m_Solution; }
            set { m_Solution = value; }
        }

        public Double AntennaHeight
        {
            get { return m_dAntennaHeight; }
            set { m_dAntennaHeight = value; }
        }

        public UInt32 ObsTimeStatic
        {
            get { return m_lObsTimeStatic; }
            set { m_lObsTimeStatic = value; }
        }

        public DateTime ObsStartTime
        {
            get { return m_dtObsTime; }
            set { m_dtObsTime = value; }
        }

        public Int32 NumUsedSatellites
        {
            // The used-satellite count is kept in the field named for tracked satellites.
            // NumVisibleSatellites has a field of its own.
            get { return m_lNumTrackedSatellites; }
            set { m_lNumTrackedSatellites = value; }
        }

        public Int32 NumVisibleSatellites
        {
            get { return m_lNumVisibleSatellites; }
            set { m_lNumVisibleSatellites = value; }
        }

        public IGNSSAntenna Antenna
        {
            get { return m_AntennaInfo; }
            set { m_AntennaInfo = value; }
        }
        #endregion

        #region private: real-time data

        /// <summary>
        /// Until set, the start time stays DateTime.MinValue and the counts and static time stay 0.
        /// Zero here cannot be told apart from a real zero.
        /// </summary>
        private DateTime m_dtObsTime;
        private UInt32 m_lObsTimeStatic;
        private Int32 m_lNumTrackedSatellites;
        private Int32 m_lNumVisibleSatellites;

        private GNSSSystemFlag m_SystemFlag;
        private GNSSSolutionType m_Solution;
        /// <summary>
        /// NaN marks a DOP or antenna height not yet set. Test it with Double.IsNaN, because NaN
        /// never compares equal, even to itself.
        /// </summary>
        private Double m_dHDOP = Double.NaN;
        private Double m_dPDOP = Double.NaN;
        private Double m_dVDOP = Double.NaN;
        private Double m_dGDOP = Double.NaN;
        private Double m_dTDOP = Double.NaN;
        private Double m_dAntennaHeight = Double.NaN;

        /// <summary>
        /// Starts with an antenna of code Unknown, so Antenna does not return null until a caller
        /// assigns null.
        /// </summary>
        private IGNSSAntenna m_AntennaInfo = new GNSSAntenna(GNSSAntennaCode.Unknown);
        #endregion
    }
}
