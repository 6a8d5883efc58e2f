/*
 * Exposes the event for new binary messages from data logging.
 */
namespace ALRINOR.Zeno.GNSS.Devices
{
	internal interface IGNSSDataLoggingSystemEvents
	{
		event GNSSDataLoggingSystemEvents.OnNewBinaryMessageEventHandler OnNewBinaryMessage;
	}
}
