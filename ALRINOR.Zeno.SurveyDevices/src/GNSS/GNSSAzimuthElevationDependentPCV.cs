using System;
using System.Collections.Generic;
using ALRINOR.Zeno.GNSS;

namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// Phase-center correction table for one antenna, by elevation and per band.
    /// </summary>
    internal class GNSSAzimuthElevationDependentPCV : IGNSSPhaseCenterVariations, IGNSSAzimuthElevationDependentPCV
    {
        #region IGNSSPhaseCenterVariations Members

        public GNSSAzimuthElevationDependentPCV()
        {
        }

        /// <summary>
        /// Shares the record's lists rather than copying them, so later changes to the record show
        /// here.
        /// </summary>
        public GNSSAzimuthElevationDependentPCV(AlrinorMdbAntennaTypeRecord mdbRecord)
        {
            m_nAzimuthInterval = mdbRecord.nAzimuthInterval;
            m_nElevationInterval = mdbRecord.nElevationInterval;
            m_lstL1Corrections = mdbRecord.lstL1Corrections;
            m_lstL2Corrections = mdbRecord.lstL2Corrections;
        }

        public GNSSPhaseCenterVariationType Type
        {
            get 
            {
                return GNSSPhaseCenterVariationType.AzimuthElevationDependent;
            }
        }
        #endregion

        #region IGNSSAzimuthElevationDependentPCV Members

        private Int16 m_nAzimuthInterval;
        public Int16 AzimuthInterval
        {
            get
            {
                return m_nAzimuthInterval;
            }
            set
            {
                m_nAzimuthInterval = value;
            }
        }

        private Int16 m_nElevationInterval;
        public Int16 ElevationInterval
        {
            get
            {
                return m_nElevationInterval;
            }
            set
            {
                m_nElevationInterval = value;
            }
        }

        private List<Double> m_lstL1Corrections;
        private List<Double> m_lstL2Corrections;

        /// <summary>
        /// Set the corrections for a GNSS antenna type.
        /// </summary>
        /// <param name="Type">The GNSS antenna type, must be L1 or L2</param>
        /// <param name="lstCorrections">The List of Corrections. The first is for 
        /// Elevation = 0
        /// Elevation interval is GetElevationInterval</param>
        public void SetCorrections(GNSSAntennaType Type, List<Double> lstCorrections)
        {
            // Only exactly L1 or L2 is accepted. A combined L1|L2 value throws.
            if (Type == GNSSAntennaType.L1)
            {
                m_lstL1Corrections = lstCorrections;
                return;
            }
            if (Type == GNSSAntennaType.L2)
            {
                m_lstL2Corrections = lstCorrections;
                return;
            }
            throw new Exception("GNSSAntennaType not supported");
        }

        /// <summary>
        /// Get the corrections for a GNSS antenna type 
        /// </summary>
        /// <param name="Type">The GNSS antenna type, must be L1 or L2</param>
        /// <param name="lstCorrections">The List of Corrections. The first is for 
        /// Elevation = 0
        /// Elevation interval is GetElevationInterval</param>
        public void GetCorrections(GNSSAntennaType Type, out List<Double> lstCorrections)
        {
            // The out value may be null if no list was set for that band.
            if (Type == GNSSAntennaType.L1)
            {
                lstCorrections = m_lstL1Corrections;
                return;
            }
            if (Type == GNSSAntennaType.L2)
            {
                lstCorrections = m_lstL2Corrections;
                return;
            }
            throw new Exception("GNSSAntennaType not supported");
        }

        private List<Double> m_lstNGSStandardCorrectionsL1;
        private List<Double> m_lstNGSStandardCorrectionsL2;

        /// <summary>
        /// Get the calculated corrections for a GNSS antenna type according to NGS-Standard
        /// </summary>
        /// <param name="Type">The GNSS antenna type, must be L1 or L2</param>
        /// <param name="lstCorrections">The List of the first 19 Corrections, if the elevation
        /// interval is 5 deg. Otherwise null.
        /// </param>
        public void GetNGSStandardCorrections(GNSSAntennaType Type, out List<Double> lstCorrections)
        {
            // The 19-value subset is built once and cached. Changing corrections later does not
            // refresh it. A null result is not cached, so it is tried again each call.
            if (Type == GNSSAntennaType.L1)
            {
                if (m_lstNGSStandardCorrectionsL1 == null)
                {
                    // 19 values at 5-degree steps cover 0 to 90 degrees elevation. The result stays
                    // null if the L1 list was never set.
                    if (m_lstL1Corrections != null && m_lstL1Corrections.Count >= 19 && ElevationInterval == 5)
                    {
                        m_lstNGSStandardCorrectionsL1 = new List<Double>();
                        for (Int32 i = 0; i < 19; i++)
                        {
                            m_lstNGSStandardCorrectionsL1.Add(m_lstL1Corrections[i]);
                        }
                    }
                }
                lstCorrections = m_lstNGSStandardCorrectionsL1;
                return;
            }
            if (Type == GNSSAntennaType.L2)
            {
                if (m_lstNGSStandardCorrectionsL2 == null)
                {
                    // The result stays null if the L2 list was never set, for example for an L1-only record.
                    if (m_lstL2Corrections != null && m_lstL2Corrections.Count >= 19 && ElevationInterval == 5)
                    {
                        m_lstNGSStandardCorrectionsL2 = new List<Double>();
                        for (Int32 i = 0; i < 19; i++)
                        {
                            m_lstNGSStandardCorrectionsL2.Add(m_lstL2Corrections[i]);
                        }
                    }
                }
                lstCorrections = m_lstNGSStandardCorrectionsL2;
                return;
            }
            throw new Exception("GNSSAntennaType not supported");
        }
        #endregion
    }
}
