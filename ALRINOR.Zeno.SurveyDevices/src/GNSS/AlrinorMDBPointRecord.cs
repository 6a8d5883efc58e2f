namespace ALRINOR.Zeno.GNSS
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Record type Point data (11)    Stream Name: POS3.0 File Name: POS3P0
    /// </summary>
    internal class AlrinorMdbPointRecord : AlrinorMdbRecord
    {
        #region CONSTANTS
        /// <summary>
        /// Indicates that the coordinates are 3D - every bit signalize different information
        /// </summary>
        public const int PNT_STAT_3D_POSITION = (1 << 10) + (1 << 11);
        #endregion

        #region PUBLIC FIELDS
        /// <summary>
        /// Observation start time
        /// </summary>
        public GNSSTime ObsStartTime;
        /// <summary>
        /// Time measured in seconds of measurement end – start.
        /// </summary>
        public uint ulOccupationTime;
        /// <summary>
        /// Point number, 0…999 Optional
        /// </summary>
        public uint ulPntNum;
        /// <summary>
        /// Used antenna height Optional(not set means unknown or not computed)
        /// </summary>
        public float fAntennaHeight;
        /// <summary>
        /// Stochastic confidence (e.g. RMS) weighted average  of the lat/lon/height components,  converted to meter  (e.g. 0.97 m RMS if the value is 970).      Optional and not included in the MDB so far
        /// </summary>
        public ushort unConfidenceIndicator;
        /// <summary>
        /// Used by Geo++ RINEX converter to determine how the 3D-position has been computed. Optional
        /// </summary>
        public byte byCoordSubClass;
        /// <summary>
        /// North / South
        /// </summary>
        public double dLat;
        /// <summary>
        /// East / West
        /// </summary>
        public double dLon;
        /// <summary>
        /// height
        /// </summary>
        public double dHeight;
        /// <summary>
        /// if value is != 0 all DOPs are valid (at least one bit set)
        /// byte0:  bit00 = horizontal value available (HDOP)  bit01 = vertical value available (VDOP)  bit02 = horizontal+vertical value (PDOP) available  bit03 = time value available (TDOP) byte1: reserved
        /// </summary>
        public byte byDOPValidityFlag;
        /// <summary>
        /// The Qxx values checked (1) indicate the presence of recorded values.       If none of these bits is set, Qxx values are unknown and the associated fields      in the data area are non-significant.    If the Qxx validity flag indicates that there is no Qxx value at all, then the Qxx floats      exist nonetheless, but they contain undefined values.
        /// byte0: bit00 = Qxx value  bit01 = Qyy value  bit02 = Qzz value  byte1: Reserved
        /// </summary>
        public byte byQxxValidityFlag;
        /// <summary>
        /// Horizontal dilution
        /// </summary>
        public ushort unHDOP;
        /// <summary>
        /// Vertical dilution
        /// </summary>
        public ushort unVDOP;
        /// <summary>
        /// Time dilution
        /// </summary>
        public ushort unTDOP;
        /// <summary>
        /// Number of satellites that provide data for the point calculation in the receiver environment
        /// </summary>
        public byte byNumAvailableSats;
        /// <summary>
        /// Number of satellites used for calculation
        /// </summary>
        public byte byNumUsedSats;
        /// <summary>
        /// Number of GPS satellites that provide data for the point calculation in the receiver environment
        /// </summary>
        public byte byNumUsedGPSSats;
        /// <summary>
        /// Number of Glonass satellites that provide data for the point calculation in the receiver environment
        /// </summary>
        public byte byNumUsedGlonassSats;
        /// <summary>
        /// Number of GPS satellites used for calculation
        /// </summary>
        public byte byNumAvailableGPSSats;
        /// <summary>
        /// Number of GLONASS satellites used for calculation
        /// </summary>
        public byte byNumAvailableGlonassSats;
        #endregion

        #region CONSTANTS       
        /// <summary>
        /// Point data available
        /// </summary>
        public const int POINT_DATA_AV = 1;
        /// <summary>
        /// Label for the point
        /// </summary>
        public const int POINT_ID_AV = 2;
        /// <summary>
        /// Available antenna info 
        /// </summary>
        public const int ANTENNA_INFO_AV = 4;
        /// <summary>
        /// Coordinates (and point height if available) available
        /// </summary>
        public const int COORD_AV = 16;
        /// <summary>
        /// Standard deviations of unit weight values and Qxx,Qyy,Qzz available
        /// </summary>
        public const int M0_Q_AV = 32;
        /// <summary>
        /// Dossi (HDOP etc) data available (see DOPs div. 04)
        /// </summary>
        public const int DOPS_AV = 128;      
        /// <summary>
        /// Satellite number info available
        /// </summary>
        public const int SAT_INFO_AV = 256;
        /// <summary>
        /// Here the thinks are said... me, glonass... info avilable (see GNSS specific data bit00 = GPS data
        /// </summary>
        public const int GNSS_INFO_AV = 4096;

        /// <summary>
        /// Bits of byQxxValidityFlag. They do not change how many Q floats Save writes.
        /// </summary>
        public const int M0_QXX = 1;
        public const int M0_QYY = 2;
        public const int M0_QZZ = 4;

        /// <summary>
        /// Bits of byDOPValidityFlag. Each set bit adds one ushort after the flag, e.g. flag 5
        /// writes HDOP and then TDOP.
        /// </summary>
        public const int DOPS_HDOP = 1;
        public const int DOPS_VDOP = 2;
        public const int DOPS_TDOP = 4;

        /// <summary>
        /// Bits of byGNSSContentFlag. Each set bit adds one three-byte block.
        /// </summary>
        public const int PNT_GNSS_GPS = 1;
        public const int PNT_GNSS_GLONASS = 2;
        #endregion

        #region MEMBERS
        /// <summary>
        /// By default only the point-data block is written. Callers OR in further *_AV bits to add
        /// sections, which Save writes in ascending bit order.
        /// </summary>
        public ushort unPointContentFlag = POINT_DATA_AV;
        public String strPntId = "";
        /// <summary>
        /// Bits 3 and 5 give 8 + 32 = 40.
        /// </summary>
        public byte byCoordClass = (1 << 3) + (1 << 5);    // acording to BczsPoint this means NAD83(CORS) + Fixed solution
        public float fM0 = 1.0F;
        /// <summary>
        /// All entries are written whenever M0_Q_AV is set, so the array length sets the float
        /// count.
        /// </summary>
        public float[] arrQ = new float[6];             // Maximum now is six floats, Position Q in text
        /// <summary>
        /// 1 + 2 = 3, so both the GPS and the GLONASS blocks are written when GNSS_INFO_AV is set.
        /// </summary>
        public byte byGNSSContentFlag = PNT_GNSS_GPS + PNT_GNSS_GLONASS;
        #endregion

        #region ACCESSORS
        /// <summary>
        /// Gets the type of the record
        /// </summary>
        public override MdbRecordType Type
        {
            get
            {
                return MdbRecordType.Point;
            }
        }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Save the content of the record to the specified stream
        /// </summary>
        /// <param name="stm">Destination stream</param>
        public override void Save(Stream stm)
        {
            // The header comes first, then start time, occupation time and the content flag. A
            // reader needs that flag to know which blocks follow.
            base.Save(stm);

            this.Write(this.ObsStartTime.unGPSweek);
            this.Write(this.ObsStartTime.ulGPSMilliSeconds);
            this.Write(this.ulOccupationTime);

            this.Write(this.unPointContentFlag);

            if ((this.unPointContentFlag & POINT_DATA_AV) == POINT_DATA_AV)
            {
                // Six bytes taken from the shared current interval id at save time.
                this.Write(MdbDataStorage.s_byCurrentIntervalID, 0, 6);                                   // interval id
                this.Write((byte)1);                                                                      // measurement approach as 1 for static
                this.Write((byte)2);                                                                      // included antenna types as 2 for standard antenna types
                // (1 << 10) + (1 << 11) = 1024 + 2048 = 3072, written as four unsigned bytes.
                this.Write((UInt32)PNT_STAT_3D_POSITION);                                                 // 3d position
            }
            if ((this.unPointContentFlag & POINT_ID_AV) == POINT_ID_AV)
            {
                // The point id is written as Unicode into a fixed slot of 17.
                this.Write(this.strPntId, 17, Encoding.Unicode);                                          // point id
                this.Write(this.ulPntNum);
            }
            if ((this.unPointContentFlag & ANTENNA_INFO_AV) == ANTENNA_INFO_AV)
            {
                this.Write(this.fAntennaHeight);                                                          // antenna height
                this.Write((byte)0);                                                                      // antenna key
            }
            if ((this.unPointContentFlag & COORD_AV) == COORD_AV)
            {
                this.Write(this.unConfidenceIndicator);                                                   // confidence indicator
                this.Write(this.byCoordClass);                                                            // cordinate class, Geo++
                this.Write(this.byCoordSubClass);                                                         // cordinate class, Geo++
                this.Write(this.dLat);                                                                    // geodetic latitude
                this.Write(this.dLon);                                                                    // geodetic  longitude
                this.Write(this.dHeight);                                                                 // geodetic  height
            }
            // Flag byte, m0 float and the Q floats. With six floats that is 1 + 4 + 24 = 29 bytes.
            if ((this.unPointContentFlag & M0_Q_AV) == M0_Q_AV)
            {            
                this.Write(this.byQxxValidityFlag);     // Qxx validity flag
                this.Write(this.fM0);                   // m0 value
                foreach (float f in this.arrQ)          // Q matrix
                {
                    this.Write(f);
                }
            }
            // This block varies from 1 to 7 bytes depending on how many DOP bits are set.
            if ((this.unPointContentFlag & DOPS_AV) == DOPS_AV)
            {
                this.Write(this.byDOPValidityFlag);     // DOP validity flag
                if ((this.byDOPValidityFlag & DOPS_HDOP) == DOPS_HDOP)
                {
                    this.Write(this.unHDOP);            // HDOP value
                }
                if ((this.byDOPValidityFlag & DOPS_VDOP) == DOPS_VDOP)
                {
                    this.Write(this.unVDOP);            // VDOP value
                }
                if ((this.byDOPValidityFlag & DOPS_TDOP) == DOPS_TDOP)
                {
                    this.Write(this.unTDOP);            // TDOP value
                }
            }
            if ((this.unPointContentFlag & SAT_INFO_AV) == SAT_INFO_AV)
            {
                this.Write(this.byNumAvailableSats);             // number of satellites
                this.Write(this.byNumUsedSats);                  // number of satellites used in computation
            }
            if ((this.unPointContentFlag & GNSS_INFO_AV) == GNSS_INFO_AV)
            {                
                this.Write(this.byGNSSContentFlag);     // GNSS specific data flag
                if ((this.byGNSSContentFlag & PNT_GNSS_GPS) == PNT_GNSS_GPS)
                {
                    this.Write((byte)PNT_GNSS_GPS);     // GNSS type
                    this.Write(this.byNumAvailableGPSSats);      // GPS available satellites
                    this.Write(this.byNumUsedGPSSats);           // GPS used  satellites
                }
                if ((this.byGNSSContentFlag & PNT_GNSS_GLONASS) == PNT_GNSS_GLONASS)
                {
                    this.Write((byte)PNT_GNSS_GLONASS);           // GNSS type                    
                    this.Write(this.byNumAvailableGlonassSats);   // Glonass available satellites
                    this.Write(this.byNumUsedGlonassSats);        // Glonass used  satellites
                }
            }

            this.FinalizeRecord();
        }

        public override void Load(Stream stm)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
        #endregion
    }   // class AlrinorMdbPointRecord
}
