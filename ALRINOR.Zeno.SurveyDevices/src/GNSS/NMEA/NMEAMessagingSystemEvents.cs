/*
 * Delegate type for handlers that receive each new NMEA message.
 */
namespace ALRINOR.Zeno.GNSS.NMEA
{
    internal abstract class NMEAMessagingSystemEvents
    {
        public delegate void OnNewNMEAMessageEventHandler(INMEAMessage Message);
    }
}
