/*
 * Declares one part of a multi-part GSV sequence; MessageNumber out of TotalNumberOfMessages tells
 * where it sits, for example 2 of 3.
 */
using System.Collections.Generic;

namespace ALRINOR.Zeno.GNSS.NMEA
{
    internal interface IGSVMessage : INMEAMessage
    {
        int MessageNumber
        {
            get;
        }

        int TotalNumberOfMessages
        {
            get;
        }

        int TotalNumberOfSatsInView
        {
            get;
        }

        IEnumerable<IGNSSSatelliteInfo> SatelliteInfo
        {
            get;
        }
    }
}
