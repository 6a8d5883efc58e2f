namespace ALRINOR.Zeno.GNSS
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Record type System (1)   Stream Name: GPSRAW2.0  File Name: GPSRAW2P0
    /// </summary>
    internal class AlrinorMdbSystemRecord : AlrinorMdbRecord
    {
        #region CONSTANTS
        /// <summary>
        /// Length of the software name
        /// </summary>
        public const int MDB_SW_NAME_LENGTH = 49;
        /// <summary>
        /// Length of the equipment no
        /// </summary>
        public const int MDB_EQUIPMENT_NO_LENGTH = 19;
        /// <summary>
        /// Length of the string instrument id
        /// </summary>
        public const int MDB_INSTRUMENT_ID_LENGTH = 5;        
        #endregion

        #region PUBLIC FIELDS
        /// <summary>
        /// Defines the ISO charset: ‘ISO date Release 1’ = 1,  (one would be assumed if this parameter is missing)    ‘ISO data Release 2’ =  2.    It is assumed that all 8-bit ISO charsets contain English (Latin), French and German,    all other languages used in this mode are determined from the bootstub or firmware    name headers rather than by the charset. In Release 1, only ISO charset 8859-1 (Latin 1)    was supported. In Release 2, the additional charsets 8859-2 (Latin 2), 8859-4 (Latin    4), 8859-5 (Cyrillic), 8859-7 (Greek) and 8859-9 (Turkish) are supported.
        /// </summary>
        public byte byCharSetId;
        /// <summary>
        /// Sensor type byte0: 1 = GPS 2 = GLONASS 3 = GPS+GLONASS byte1: Number of frequencies GPS: 1 = L1, 2 = L1+L2 GLONASS: 1 = LI, 2 = LI+L2
        /// </summary>
        public byte bySensorType;
        /// <summary>
        /// Bootstub release date. Optional.
        /// </summary>
        public ushort unBootRelease;    // lsb: year-1980(range 0…127)   mid: month (range 0…15)   msb: day (range 0…31)

        /// <summary>
        /// firmware or ME release date Optional
        /// </summary>
        public ushort unMeRelease;
        /// <summary>
        /// Serial number (decimal). Optional. In the MDB the number is represented as ASCII.
        /// </summary>
        public uint ulSerialNrId;
        /// <summary>
        /// Firmware build number (decimal). Optional In the MDB the number is represented as ASCII.
        /// </summary>
        public uint ulFirmwareBuildNr;
        /// <summary>
        /// String instrument id. Optional
        /// </summary>
        public String strInstrumentId;
        /// <summary>
        /// String equipment no
        /// </summary>
        public String strEquipmentNo;
        /// <summary>
        /// Version defaults that Save writes unless a caller changes them.
        /// </summary>
        public ushort unBootVersion = 4;
        public ushort unFirmwareVersion = 6;
        public ushort unFirmwareRelease = 1;
        public ushort unMeVersion = 4;
        #endregion

        #region ACCESSORS
        /// <summary>
        /// Gets the type of the record
        /// </summary>
        public override MdbRecordType Type
        {
            get
            {
                return MdbRecordType.System;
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
            // Writes the record header. The fields that follow are positional, so reordering or
            // changing any Write changes the file layout.
            base.Save(stm);

            // Stamped with the time of saving.
            GNSSTime Timestamp = GNSSTime.Now();
            Write(Timestamp.unGPSweek);
            Write(Timestamp.ulGPSMilliSeconds);
            // Zero pad byte, as in the job record.
            Write((byte)0);

            Write(this.byCharSetId);

            Write(this.unBootRelease);
            Write(this.unBootVersion);

            Write(this.unFirmwareRelease);
            Write(this.unFirmwareVersion);

            Write(this.unMeRelease);
            Write(this.unMeVersion);

            // Fixed values written for every record. They keep the offsets of the fields after
            // them.
            Write((byte)2);
            Write((byte)3);
            Write((ushort)0);

            // The instrument id is written as Unicode and the equipment number as ASCII, in fixed
            // slots of 5 and 19.
            Write(this.strInstrumentId, MDB_INSTRUMENT_ID_LENGTH, Encoding.Unicode);
            Write(this.strEquipmentNo, MDB_EQUIPMENT_NO_LENGTH, Encoding.ASCII);
            Write(this.ulSerialNrId);

            Write(this.bySensorType);
            Write(this.ulFirmwareBuildNr);

            Write((byte)0);   // software version of the data recorder
            // The software name slot is always written empty but still takes its full fixed
            // length.
            Write("", MDB_SW_NAME_LENGTH, Encoding.ASCII);

            Write((byte)0);   // software version of the Alrinor_Me
            Write((byte)0);   // software version of the Post_Processing engine

            this.FinalizeRecord();
        }

        public override void Load(Stream stm)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
        #endregion
    }   // class AlrinorMdbSystemRecord
}
