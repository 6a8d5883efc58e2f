using System;
using ALRINOR.Zeno.GNSS;

namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// Phase-center offset from the reference point for one carrier band.
    /// </summary>
    internal class GNSSAntennaOffsets : IGNSSAntennaOffsets
    {

        #region Constructors

        /// <summary>
        /// All offsets are zero. GNSSAntenna.GetOffsets returns this when no offset is stored.
        /// </summary>
        public GNSSAntennaOffsets()
        {
        }

        public GNSSAntennaOffsets(Double dE, Double dN, Double dH)
        {
            SetOffsets(dE, dN, dH);
        }
        #endregion

        #region IGNSSAntennaOffsets Members

        private Double m_dOffsetE;
        public Double OffsetE 
        {
            get
            {
                return m_dOffsetE;
            }
            set
            {
                m_dOffsetE = value;
            }
        }

        private Double m_dOffsetN;
        public Double OffsetN
        {
            get
            {
                return m_dOffsetN;
            }
            set
            {
                m_dOffsetN = value;
            }
        }

        private Double m_dOffsetH;
        public Double OffsetH
        {
            get
            {
                return m_dOffsetH;
            }
            set
            {
                m_dOffsetH = value;
            }
        }

        /// <summary>
        /// Set the antenna phase center offset
        /// </summary>
        /// <param name="dOfsE">Horizontal offset in an East direction (m)</param>
        /// <param name="dOfsN">Horizontal offset in a North direction (m)</param>
        /// <param name="dOfsH">Vertical offset to the ARP (Antenna Reference Point) (m)</param>
        public void SetOffsets(Double dOfsE, Double dOfsN, Double dOfsH)
        {
            m_dOffsetE = dOfsE;
            m_dOffsetN = dOfsN;
            m_dOffsetH = dOfsH;
        }

        /// <summary>
        /// Get the antenna phase center offset
        /// </summary>
        /// <param name="dOfsE">Horizontal offset in an East direction (m)</param>
        /// <param name="dOfsN">Horizontal offset in a North direction (m)</param>
        /// <param name="dOfsH">Vertical offset to the ARP (Antenna Reference Point) (m)</param>
        public void GetOffsets(out Double dOfsE, out Double dOfsN, out Double dOfsH)
        {
            dOfsE = m_dOffsetE;
            dOfsN = m_dOffsetN;
            dOfsH = m_dOffsetH;
        }
        #endregion
    }
}
