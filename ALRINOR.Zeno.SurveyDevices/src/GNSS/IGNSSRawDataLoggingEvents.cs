/*
 * Declares events for logging start and stop, for point occupation start, stop and abort, and for
 * changes in estimated accuracy.
 */
namespace ALRINOR.Zeno.GNSS
{
	internal interface IGNSSRawDataLoggingEvents
	{
		event GNSSRawDataLoggingEvents.OnLoggingStartedEventHandler OnLoggingStarted;
		event GNSSRawDataLoggingEvents.OnLoggingStoppedEventHandler OnLoggingStopped;
		event GNSSRawDataLoggingEvents.OnPointOccupationStartedEventHandler OnPointOccupationStarted;
		/// <summary>
		/// Stopped and aborted use the started handler type, so all three events share one
		/// signature.
		/// </summary>
		event GNSSRawDataLoggingEvents.OnPointOccupationStartedEventHandler OnPointOccupationStopped;
		event GNSSRawDataLoggingEvents.OnPointOccupationStartedEventHandler OnPointOccupationAborted;
		event GNSSRawDataLoggingEvents.OnEstimatedPositionAccuracyChangedEventHandler OnEstimatedPositionAccuracyChanged;
	}
}
