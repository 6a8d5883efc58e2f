/*
 * Maps message kinds to numeric message IDs. The IDs are sparse, so casting an unlisted ID gives
 * an unnamed value, and only zero is Unknown.
 */
using System;
namespace ALRINOR.Zeno.GNSS
{
    internal enum MessageType
    {
        Unknown                     = 0,
        GPSEphemeris                = 7,
        IonoUtc                     = 8,
        Version                     = 37,
        BestPosition                = 42,
        Observation                 = 43,
        /// <summary>
        /// The cut-off angle has separate IDs for GPS (50) and Glonass (735).
        /// </summary>
        CutOffAngleGPS              = 50,
        ReceiverStatus              = 93,
        ReceiverStatusEvent         = 94,
        PseudoRangeDOP              = 174,
        GlonassAlmanac              = 718,
        GlonassEphemeris            = 723,
        CutOffAngleGlonass          = 735,
        AntennaType                 = 1147,
        ChannelConfiguration        = 1148,
        BestSatellites              = 1194
    }
}
