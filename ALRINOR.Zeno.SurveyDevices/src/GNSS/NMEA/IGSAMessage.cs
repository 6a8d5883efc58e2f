/*
 * Declares read-only fields of a parsed GSA sentence: PDOP, HDOP, VDOP, fix mode and type, and the
 * numbers of the used satellites.
 */
using System.Collections.Generic;

namespace ALRINOR.Zeno.GNSS.NMEA
{
    internal interface IGSAMessage : INMEAMessage
    {
        double PDOP
        {
            get;
        }

        double HDOP
        {
            get;
        }

        double VDOP
        {
            get;
        }

        NMEAPosFixMode PosFixMode
        {
            get;
        }

        NMEAPosFixType PosFixType
        {
            get;
        }

        IEnumerable<int> UsedSatellites
        {
            get;
        }
    }
}
