/*
 * Declares events for changes in tracked satellites, visible satellites and satellite details,
 * matching the satellite info queries.
 */
namespace ALRINOR.Zeno.GNSS.Devices
{
    internal interface IGNSSSatelliteInfoSystemEvents
    {
        event GNSSSatelliteInfoSystemEvents.OnTrackedSatellitesChangedEventHandler OnTrackedSatellitesChanged;
        event GNSSSatelliteInfoSystemEvents.OnVisibleSatellitesChangedEventHandler OnVisibleSatellitesChanged;
        event GNSSSatelliteInfoSystemEvents.OnSatellitesInfoChangedEventHandler OnSatellitesInfoChanged;
    }
}
