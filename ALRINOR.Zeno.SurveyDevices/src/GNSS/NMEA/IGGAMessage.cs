/*
 * Declares read-only fields of a parsed GGA sentence: position, geoid undulation, HDOP, time,
 * satellite count, correction age, reference station and solution type.
 */
using System;

namespace ALRINOR.Zeno.GNSS.NMEA
{
    internal interface IGGAMessage : INMEAMessage
    {

        double Longitude
        {
            get;
        }

        double Latitude
        {
            get;
        }

        double Height
        {
            get;
        }

        double GeoidUndulation
        {
            get;
        }

        double HDOP
        {
            get;
        }

        DateTime PositionTime
        {
            get;
        }

        int NumUsedSatellites
        {
            get;
        }

        /// <summary>
        /// The age is an integer, so any fractional part is not kept.
        /// </summary>
        int AgeOfDifferentialData
        {
            get;
        }

        string ReferenceStationId
        {
            get;
        }

        NMEAPosSolutionType PositionSolution
        {
            get;
        }
    }
}
