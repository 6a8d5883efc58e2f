/*
 * Exposes the event for new NMEA messages.
 */
namespace ALRINOR.Zeno.GNSS.NMEA
{
    internal interface INMEAMessagingSystemEvents
    {
        event NMEAMessagingSystemEvents.OnNewNMEAMessageEventHandler OnNewNMEAMessage;
    }
}
