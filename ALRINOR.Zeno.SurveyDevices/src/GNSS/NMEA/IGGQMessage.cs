/*
 * Declares read-only fields of a parsed GGQ sentence: position, time, satellite count and solution
 * type.
 */
using System;

namespace ALRINOR.Zeno.GNSS.NMEA
{
    internal interface IGGQMessage : INMEAMessage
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

        /// <summary>
        /// StdDev3D is the one settable member, so it can be assigned after construction.
        /// </summary>
        double StdDev3D
        {
            set;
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

        NMEAPosSolutionType PositionSolution
        {
            get;
        }
    }
}
