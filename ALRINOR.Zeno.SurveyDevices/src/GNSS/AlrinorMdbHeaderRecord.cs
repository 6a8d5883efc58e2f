/*
 * Writes the header record of a measurement database. After the base record data it stores the
 * main and sub version of the database and the number of record types. It then writes one pair of
 * bytes per record type: the type code and the layout version this writer uses. The pairs come
 * from a static table and are written in its row order.
 */
using System;
using System.IO;

namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// First record of a measurement database: the database version, the number of record types
    /// and, for each record type, its code and the version of its layout.
    /// </summary>
    internal class AlrinorMdbHeaderRecord : AlrinorMdbRecord
    {
        /// <summary>
        /// One row per record type: column 0 holds the type code cast to byte and column 1 the
        /// layout version constant; rows are written in this order.
        /// </summary>
        private static readonly byte[,] s_arrRecordVersions = new byte[,]
        {
            { (byte)MdbRecordType.Header, MdbDataStorage.HEADER_REC_VERSION },
            { (byte)MdbRecordType.Job, MdbDataStorage.JOB_REC_VERSION },
            { (byte)MdbRecordType.System, MdbDataStorage.SYSTEM_REC_VERSION },
            { (byte)MdbRecordType.AntennaType, MdbDataStorage.ANTENNA_TYPE_REC_VERSION },
            { (byte)MdbRecordType.MovingAntennaHeight, MdbDataStorage.MOVING_ANTENNA_HEIGHT_REC_VERSION },
            { (byte)MdbRecordType.DateTimePos, MdbDataStorage.DATE_TIME_POS_REC_VERSION },
            { (byte)MdbRecordType.Initialization, MdbDataStorage.INITIALIZATION_REC_VERSION },
            { (byte)MdbRecordType.Point, MdbDataStorage.POINT_REC_VERSION },
            { (byte)MdbRecordType.GPSEphemeris, MdbDataStorage.GPS_EPHEMERIS_REC_VERSION },
            { (byte)MdbRecordType.ObservationNew, MdbDataStorage.NEWOBSERVATION_REC_VERSION },
            { (byte)MdbRecordType.Observation, MdbDataStorage.OBSERVATION_REC_VERSION },
            { (byte)MdbRecordType.GPSAlmanac, MdbDataStorage.GPS_ALMANAC_REC_VERSION },
            { (byte)MdbRecordType.IonosphereUTC, MdbDataStorage.IONOSPHERE_UTC_REC_VERSION },
            { (byte)MdbRecordType.Page25_5, MdbDataStorage.PAGE25_5_REC_VERSION },
            { (byte)MdbRecordType.Page25_4, MdbDataStorage.PAGE25_4_REC_VERSION },
            { (byte)MdbRecordType.CanceledPoint, MdbDataStorage.CANCELED_POINT_REC_VERSION },
            { (byte)MdbRecordType.ObsLogRate, MdbDataStorage.OBS_LOG_RATE_REC_VERSION },
            { (byte)MdbRecordType.Survey, MdbDataStorage.SURVEY_REC_VERSION },
            { (byte)MdbRecordType.Interval, MdbDataStorage.INTERVAL_REC_VERSION },
            { (byte)MdbRecordType.GlonassAlmanac, MdbDataStorage.GLONASS_ALMANAC_REC_VERSION },
            { (byte)MdbRecordType.GlonassEphemeris, MdbDataStorage.GLONASS_EPHEMERIS_REC_VERSION },
            { (byte)MdbRecordType.GlonassClockInfo, MdbDataStorage.GLONASS_CLOCK_INFO_REC_VERSION }
        };

        public override MdbRecordType Type { get { return MdbRecordType.Header; } }

        /// <summary>
        /// The fields follow base.Save in a fixed order, and FinalizeRecord runs only after every
        /// field has been written.
        /// </summary>
        public override void Save(Stream stm)
        {
            base.Save(stm);
            Write(MdbDataStorage.MDB_MAIN_VERSION);
            Write(MdbDataStorage.MDB_SUB_VERSION);
            // The count comes from a constant, while the loop below writes one pair per table row
            // (22 rows), so adding a record type means changing both.
            Write(MdbDataStorage.NUMBER_OF_RECORD_TYPES);
            for (int i = 0; i < s_arrRecordVersions.GetLength(0); i++)
            {
                // Each row yields two bytes: first the type code, then its version.
                Write(s_arrRecordVersions[i, 0]);
                Write(s_arrRecordVersions[i, 1]);
            }
            FinalizeRecord();
        }

        public override void Load(Stream stm)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
