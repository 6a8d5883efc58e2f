/*
 * Declares read-only fields of a parsed LLQ sentence that give easting and northing instead of
 * latitude and longitude.
 */
using System;

namespace ALRINOR.Zeno.GNSS.NMEA
{
    internal interface ILLQMessage : INMEAMessage
    {
        double Easting
        {
            get;
        }

        double Northing
        {
            get;
        }

        double Height
        {
            get;
        }

        /// <summary>
        /// StdDev3D is the only settable member.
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

        /// <summary>
        /// Quality is a long code, not a solution type enum.
        /// </summary>
        long PositionQuality
        {
            get;
        }
    }
}
