/*
 * Delegate types for raw-data logging start and stop, point occupation start, abort and stop, and
 * a new estimated position accuracy.
 */
namespace ALRINOR.Zeno.GNSS
{
    internal abstract class GNSSRawDataLoggingEvents
    {
        public delegate void OnLoggingStartedEventHandler();
        public delegate void OnLoggingStoppedEventHandler();

        public delegate void OnPointOccupationStartedEventHandler();
        public delegate void OnPointOccupationAbortedEventHandler();
        public delegate void OnPointOccupationStoppedEventHandler();

        public delegate void OnEstimatedPositionAccuracyChangedEventHandler(double NewAccuracy);

    }
}
