/*
 * Describes one GNSS antenna: names, code, frequency type, vertical and horizontal offsets,
 * per-frequency phase center offsets and an optional phase center variation table. An instance is
 * built from a name alone, from an antenna code through SetupAntenna, which fills in fixed values
 * per code, or from a loaded AlrinorMdbAntennaTypeRecord, whose flags decide which parts are
 * present. Offsets live in a dictionary keyed by a single frequency and created on the first
 * SetOffsets. GetOffsets returns zero offsets for any frequency without an entry.
 */
using System;
using System.Collections.Generic;
using ALRINOR.Zeno.GNSS;

namespace ALRINOR.Zeno.GNSS
{
    internal class GNSSAntenna : IGNSSAntenna, IGNSSAntenna2
    {

        private String m_strAntennaName;
        private String m_strIGSAntennaName;
        private String m_strAntennaSerialID;
        private String m_strAntennaDescription;
        private GNSSAntennaCode m_eAntennaCode;
        private GNSSAntennaType m_eAntennaType;
        private Double m_dOffsetHz;
        private Double m_dOffsetV;
        /// <summary>
        /// Keyed by exactly one of L1, L2 or L5. It stays null for an antenna built from a name
        /// only.
        /// </summary>
        private Dictionary<GNSSAntennaType, IGNSSAntennaOffsets> m_dicAntennaOffsets;
        private IGNSSPhaseCenterVariations m_PhaseCenterOffsets;

        #region Constructors

        /// <summary>
        /// Sets only the name. Type, code and offsets keep their defaults, so GetOffsets returns
        /// zero offsets and PhaseCenterVariations is null.
        /// </summary>
        public GNSSAntenna(String strName)
        {
            m_strAntennaName = strName;
        }

        public GNSSAntenna(GNSSAntennaCode eAntennaCode)
        {
            // The empty model string makes GG03 and Helix resolve to their L1-only setup.
            SetupAntenna(eAntennaCode, "");
        }

        public GNSSAntenna(GNSSAntennaCode eAntennaCode, String strModel)
        {
            SetupAntenna(eAntennaCode, strModel);
        }
        /// <summary>
        /// The offsets and correction lists read here are the ones Load fills. The phase center
        /// table keeps references to the record's lists rather than copies.
        /// </summary>
        public GNSSAntenna(AlrinorMdbAntennaTypeRecord mdbRecord)
        {
            m_strAntennaName = mdbRecord.strAntennaName;
            m_strIGSAntennaName = mdbRecord.strIGSAntennaName;
            m_strAntennaSerialID = mdbRecord.strAntennaSerialID;
            m_dOffsetV = mdbRecord.fOffsetV;
            m_dOffsetHz = mdbRecord.fOffsetHz;
            m_eAntennaCode = (GNSSAntennaCode)mdbRecord.byAntennaType;
            // A set L1 bit means an L1-only antenna; a clear one makes the antenna dual-frequency
            // L1|L2.
            m_eAntennaType = (((mdbRecord.byAntennaContentFlag & (byte)GNSSAntennaType.L1) == (byte)GNSSAntennaType.L1) ? 
                GNSSAntennaType.L1 : GNSSAntennaType.L1 | GNSSAntennaType.L2);
            // Bit 0x01 adds offsets for both L1 and L2, even for an L1-only antenna. Bit 0x02 adds
            // the azimuth/elevation correction table.
            if ((mdbRecord.byPhaseCenterAntennaContentFlag & 0x01) == 0x01)
            {
                SetOffsets(GNSSAntennaType.L1, new GNSSAntennaOffsets(mdbRecord.fL1OffsetE, mdbRecord.fL1OffsetN, mdbRecord.fL1OffsetH));
                SetOffsets(GNSSAntennaType.L2, new GNSSAntennaOffsets(mdbRecord.fL2OffsetE, mdbRecord.fL2OffsetN, mdbRecord.fL2OffsetH));
            }
            if ((mdbRecord.byPhaseCenterAntennaContentFlag & 0x02) == 0x02)
            {
                m_PhaseCenterOffsets = new GNSSAzimuthElevationDependentPCV(mdbRecord);
            }
        }
        #endregion

        #region ToString method
        /// <summary>
        /// Returns the display name, not the IGS name, so a GS0506 antenna shows as GS05/06.
        /// </summary>
        public override string ToString()
        {
            return m_strAntennaName;
        }
        #endregion

        #region Setup dependent upon enum
        /// <summary>
        /// Fills name, IGS name, frequency type, offsets and, for some codes, a phase center table;
        /// all offsets are vertical, with east and north zero. Because SetOffsets uses
        /// Dictionary.Add, this can run only once per instance, which the constructors keep. An
        /// unlisted code throws before m_eAntennaCode is set, and OffsetHz and OffsetV stay zero.
        /// </summary>
        private void SetupAntenna(GNSSAntennaCode eAntennaCode, String strModel)
        {
            m_PhaseCenterOffsets = null;
            switch (eAntennaCode)
            {
                case GNSSAntennaCode.Unknown:
                    m_strAntennaName = "Unknown";
                    break;

                case GNSSAntennaCode.AS05:
                    m_strAntennaName = "AS05";
                    m_strIGSAntennaName = "LEIAS05";
                    m_eAntennaType = GNSSAntennaType.L1;
                    SetOffsets(GNSSAntennaType.L1, new GNSSAntennaOffsets(0.0, 0.0, 0.0648));
                    break;

                case GNSSAntennaCode.AS10:
                    m_strAntennaName = "AS10";
                    m_strIGSAntennaName = "LEIAS10";
                    m_eAntennaType = GNSSAntennaType.L1 | GNSSAntennaType.L2;
                    SetOffsets(GNSSAntennaType.L1, new GNSSAntennaOffsets(0.0, 0.0, 0.0585));
                    SetOffsets(GNSSAntennaType.L2, new GNSSAntennaOffsets(0.0, 0.0, 0.0555));
                    // Nineteen values at a 5-degree elevation step span 0 to 90 degrees. That is
                    // also what GetNGSStandardCorrections requires before it returns a list.
                    GNSSAzimuthElevationDependentPCV PCVAS10 = new GNSSAzimuthElevationDependentPCV();
                    PCVAS10.AzimuthInterval = 360;
                    PCVAS10.ElevationInterval = 5;
                    PCVAS10.SetCorrections(GNSSAntennaType.L1,
                        new List<Double>(new Double[] { 
                            0.0, 0.3, 1.2, 2.6, 4.3, 6.2, 8.2, 10.1, 11.8, 13.3,
                            14.3, 15.1, 15.4, 15.3, 14.8, 13.6, 11.8, 9.3, 6.1 }));
                    PCVAS10.SetCorrections(GNSSAntennaType.L2,
                        new List<Double>(new Double[] { 
                            0.0, 0.1, 0.5, 1.1, 1.9, 2.9, 3.9, 5.0, 6.0, 6.9,
                            7.6, 7.9, 8.0, 7.6, 6.7, 5.3, 3.5, 1.2, -1.3 }));
                    PhaseCenterVariations = PCVAS10;
                    break;

                case GNSSAntennaCode.GS0506:
                    m_strAntennaName = "GS05/06";
                    m_strIGSAntennaName = "LEIGS05_06";
                    m_eAntennaType = GNSSAntennaType.L1;
                    SetOffsets(GNSSAntennaType.L1, new GNSSAntennaOffsets(0.0, 0.0, 0.0000));
                    break;

                case GNSSAntennaCode.GS08:
                    m_strAntennaName = "GS08";
                    m_strIGSAntennaName = "LEIGS08";
                    m_eAntennaType = GNSSAntennaType.L1 | GNSSAntennaType.L2;
                    SetOffsets(GNSSAntennaType.L1, new GNSSAntennaOffsets(0.0, 0.0, 0.0878));
                    SetOffsets(GNSSAntennaType.L2, new GNSSAntennaOffsets(0.0, 0.0, 0.0850));
                    break;

                case GNSSAntennaCode.GG02plus:
                    m_strAntennaName = "GG02 plus";
                    m_strIGSAntennaName = "LEIGG02plus";
                    m_eAntennaType = GNSSAntennaType.L1 | GNSSAntennaType.L2;
                    SetOffsets(GNSSAntennaType.L1, new GNSSAntennaOffsets(0.0, 0.0, 0.0878));
                    SetOffsets(GNSSAntennaType.L2, new GNSSAntennaOffsets(0.0, 0.0, 0.0850));
                    GNSSAzimuthElevationDependentPCV PCVGG02plus = new GNSSAzimuthElevationDependentPCV();
                    PCVGG02plus.AzimuthInterval = 360;
                    PCVGG02plus.ElevationInterval = 5;
                    PCVGG02plus.SetCorrections(GNSSAntennaType.L1,
                        new List<Double>(new Double[] { 
                            0.0, 0.4, 1.4, 2.8, 4.5, 6.3, 8.2, 10.0, 11.6, 13.0,
                            14.1, 14.9, 15.3, 15.3, 14.7, 13.6, 11.9, 9.6, 6.8 }));
                    PCVGG02plus.SetCorrections(GNSSAntennaType.L2,
                        new List<Double>(new Double[] { 
                            0.0, 0.1, 0.5, 1.1, 2.0, 2.9, 3.8, 4.7, 5.5, 6.2,
                            6.7, 7.2, 7.5, 7.5, 7.1, 5.9, 4.0, 1.3, -1.7 }));
                    PhaseCenterVariations = PCVGG02plus;
                    break;

                case GNSSAntennaCode.GG03:
                    m_strAntennaName = "GG03"; // helix antenna (AT1201 works only as L1)
                    m_strIGSAntennaName = "";
                    // The second model character decides: a model shorter than two characters, or
                    // one such as "X1", is L1-only. Any other second character, as in "X2", adds
                    // L2 offsets and the correction table.
                    if ((strModel.Length < 2) || (strModel[1] == '1'))
                    {
                        m_eAntennaType = GNSSAntennaType.L1;
                        SetOffsets(GNSSAntennaType.L1, new GNSSAntennaOffsets(0.0, 0.0, 0.0624));
                    }
                    else
                    {
                        m_eAntennaType = GNSSAntennaType.L1 | GNSSAntennaType.L2;
                        SetOffsets(GNSSAntennaType.L1, new GNSSAntennaOffsets(0.0, 0.0, 0.0624));
                        SetOffsets(GNSSAntennaType.L2, new GNSSAntennaOffsets(0.0, 0.0, 0.0627));
                        GNSSAzimuthElevationDependentPCV PCVGG03 = new GNSSAzimuthElevationDependentPCV();
                        PCVGG03.AzimuthInterval = 360;
                        PCVGG03.ElevationInterval = 5;
                        PCVGG03.SetCorrections(GNSSAntennaType.L1,
                            new List<Double>(new Double[] { 
                                0.0, 0.3, 1.0, 2.1, 3.5, 5.3, 7.5, 9.7, 11.9, 13.7,
                                14.9, 15.4, 15.3, 14.7, 14.1, 13.4, 12.4, 10.3, 6.5 }));
                        PCVGG03.SetCorrections(GNSSAntennaType.L2,
                            new List<Double>(new Double[] { 
                                0.0, 0.1, 0.5, 1.0, 1.7, 2.4, 3.1, 3.8, 4.6, 5.5,
                                6.6, 7.6, 8.4, 8.6, 7.7, 5.9, 3.4, 1.1, -0.1 }));
                        PhaseCenterVariations = PCVGG03;
                    }
                    break;

                case GNSSAntennaCode.Helix: // (delivered with GPS1200 receiver) (AT1201 works only as L1)
                    m_strAntennaName = "Helix";
                    m_strIGSAntennaName = "";
                    // Helix is dual-frequency only when the model contains "D2S" or "G2S"; a null,
                    // empty or other model gives L1 only. Offsets are zero either way.
                    if (String.IsNullOrEmpty(strModel) || ((strModel.IndexOf("D2S") < 0) && (strModel.IndexOf("G2S") < 0)))
                    {
                        m_eAntennaType = GNSSAntennaType.L1;
                        SetOffsets(GNSSAntennaType.L1, new GNSSAntennaOffsets(0.0, 0.0, 0.0000));
                    }
                    else
                    {
                        m_eAntennaType = GNSSAntennaType.L1 | GNSSAntennaType.L2;
                        SetOffsets(GNSSAntennaType.L1, new GNSSAntennaOffsets(0.0, 0.0, 0.0000));
                        SetOffsets(GNSSAntennaType.L2, new GNSSAntennaOffsets(0.0, 0.0, 0.0000));
                    }
                    break;

                case GNSSAntennaCode.SirfStarIV:
                    m_strAntennaName = "SiRFstar IV";
                    m_strIGSAntennaName = "";
                    m_eAntennaType = GNSSAntennaType.L1;
                    SetOffsets(GNSSAntennaType.L1, new GNSSAntennaOffsets(0.0, 0.0, 0.0000));
                    break;

                default:
                    throw new Exception("Unknown antenna");
            }
            m_eAntennaCode = eAntennaCode;
        }
        #endregion

        #region IGNSSAntenna Members

        public String Name // can be with "LEIAS10    NONE" from CONFIG.MDB
        {
            get
            {
                return m_strAntennaName;
            }
            set
            {
                m_strAntennaName = value;
            }
        }

        /// <summary>
        /// Identify a GNSS antenna originally
        /// </summary>
        public override int GetHashCode()
        {
            // Antennas with the same IGS name hash alike. Without an IGS name the hash falls back
            // to object identity, so two antennas with equal fields hash differently.
            if (!String.IsNullOrEmpty(m_strIGSAntennaName))
            {
                return m_strIGSAntennaName.GetHashCode();
            }
            return base.GetHashCode();
        }
        #endregion

        #region IGNSSAntenna2 Members

        public String IGSName
        {
            get
            {
                return m_strIGSAntennaName;
            }
            set
            {
                m_strIGSAntennaName = value;
            }
        }

        public String Description
        {
            get
            {
                return m_strAntennaDescription;
            }
            set
            {
                m_strAntennaDescription = value;
            }
        }

        /// <summary>
        /// A record-built antenna gets its code by a plain cast of byAntennaType, so a byte with no
        /// enum member is kept as it is.
        /// </summary>
        public GNSSAntennaCode Code
        {
            get
            {
                return m_eAntennaCode;
            }
            set
            {
                m_eAntennaCode = value;
            }
        }
        
        public GNSSAntennaType Type
        {
            get
            {
                return m_eAntennaType;
            }
            set
            {
                m_eAntennaType = value;
            }
        }

        /// <summary>
        /// OffsetHz and OffsetV are filled only from an MDB record or through these setters.
        /// </summary>
        public Double OffsetHz
        {
            get
            {
                return m_dOffsetHz;
            }
            set
            {
                m_dOffsetHz = value;
            }
        }

        public Double OffsetV
        {
            get
            {
                return m_dOffsetV;
            }
            set
            {
                m_dOffsetV = value;
            }
        }

        /// <summary>
        /// Set the offsets fo the GNSS antenna
        /// </summary>
        /// <param name="Type">aAy or more of GNSSAntennaType.L1, GNSSAntennaType.L2
        /// and GNSSAntennaType.L5</param>
        /// <param name="Offsets">Offsets for the Types</param>
        public void SetOffsets(GNSSAntennaType Type, IGNSSAntennaOffsets Offsets)
        {
            if (m_dicAntennaOffsets == null)
            {
                m_dicAntennaOffsets = new Dictionary<GNSSAntennaType, IGNSSAntennaOffsets>();
            }

            // Only the first matching bit is used, in the order L1, L2, L5, so L1|L2 stores the
            // offsets under L1 only. Dictionary.Add throws if that frequency already has offsets.
            // A value with none of the three bits throws "Invalid antenna type".
            if ((Type & GNSSAntennaType.L1) == GNSSAntennaType.L1)
            {
                m_dicAntennaOffsets.Add(GNSSAntennaType.L1, Offsets);
            }
            else
                if ((Type & GNSSAntennaType.L2) == GNSSAntennaType.L2)
                {
                    m_dicAntennaOffsets.Add(GNSSAntennaType.L2, Offsets);
                }
                else
                    if ((Type & GNSSAntennaType.L5) == GNSSAntennaType.L5)
                    {
                        m_dicAntennaOffsets.Add(GNSSAntennaType.L5, Offsets);
                    }
                    else
                        throw new Exception("Invalid antenna type");
        }

        /// <summary>
        /// Get the offsets for the GNSS antenna type
        /// </summary>
        /// <param name="Type">one of GNSSAntennaType.L1, GNSSAntennaType.L2, GNSSAntennaType.L5</param>
        /// <param name="Offsets">The offsets</param>
        public void GetOffsets(GNSSAntennaType Type, out IGNSSAntennaOffsets Offsets)
        {
            // The lookup is by exact key, so a combined value such as L1|L2 never matches. It
            // returns a new zero-offset object, as does a missing dictionary or frequency, and
            // changing that object does not affect the antenna.
            if (m_dicAntennaOffsets == null || !m_dicAntennaOffsets.ContainsKey(Type))
            {
                Offsets = new GNSSAntennaOffsets();
                return;
            }
            Offsets = m_dicAntennaOffsets[Type];
        }

        /// <summary>
        /// Null unless set by the record constructor, by SetupAntenna for codes with a table, or by
        /// this setter.
        /// </summary>
        public IGNSSPhaseCenterVariations PhaseCenterVariations
        {
            get
            {
                return m_PhaseCenterOffsets;
            }
            set
            {
                m_PhaseCenterOffsets = value;
            }
        }
        #endregion
    }
}
