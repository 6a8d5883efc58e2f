/*
 * Declares read-only fields of a parsed GST sentence: standard deviations of latitude, longitude
 * and height, error ellipse axes and orientation, range input deviation, and time.
 */
using System;

namespace ALRINOR.Zeno.GNSS.NMEA
{
    internal interface IGSTMessage : INMEAMessage
    {
        double StdDevLat
        {
            get;
        }

        double StdDevLon
        {
            get;
        }

        double StdDevHeight
        {
            get;
        }

        double OrientationSemiMajorAxis
        {
            get;
        }

        double StdDevSemiMajorAxis
        {
            get;
        }

        double StdDevSemiMinorAxis
        {
            get;
        }

        double StdDevRangeInputs
        {
            get;
        }

        DateTime PositionTime
        {
            get;
        }
    }
}
