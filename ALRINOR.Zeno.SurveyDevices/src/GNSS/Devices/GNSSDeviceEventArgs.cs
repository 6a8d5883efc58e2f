/*
 * Declares delegate types for GNSS device events, grouped in abstract classes by area: binary data
 * logging, position and accuracy updates, satellite information, and antenna and connection
 * changes of the device. The classes hold only the delegate types and raise no events.
 */
using System.Collections.Generic;

namespace ALRINOR.Zeno.GNSS.Devices
{
    internal abstract class GNSSDataLoggingSystemEvents
    {
        public delegate void OnNewBinaryMessageEventHandler(object objMsg);
    }

    internal abstract class GNSSPositioningSystemEvents
    {
        public delegate void OnNewPositionEventHandler(IGNSSPosition NewPosition);
        public delegate void OnPositionLostEventHandler();
        public delegate void OnPositionTypeChangedEventHandler(GNSSSolutionType PositionType);
        public delegate void OnPositionAccuracyChangedEventHandler(double PositionAccuracy);
        public delegate void OnDOPValuesChangedEventHandler(IGNSSPositionDOP DOPValues);
        public delegate void OnAntennaHeightChangedEventHandler(double AntennaHeight);
    }

    internal abstract class GNSSSatelliteInfoSystemEvents
    {
        public delegate void OnSatellitesInfoChangedEventHandler(IEnumerable<IGNSSSatelliteInfo> Satellites);
        /// <summary>
        /// Counts are passed together with the GNSSSystem they belong to.
        /// </summary>
        public delegate void OnVisibleSatellitesChangedEventHandler(GNSSSystem System, int nNumSatellites);
        public delegate void OnTrackedSatellitesChangedEventHandler(GNSSSystem System, int nNumSatellites);
    }

    internal abstract class GNSSDeviceEvents
    {
        public delegate void OnRoverAntennaChangedEventHandler();
        public delegate void OnReferenceAntennaChangedEventHandler();

        public delegate void OnConnectEventHandler();
        public delegate void OnConnectedEventHandler();

        public delegate void OnDisconnectEventHandler();
        public delegate void OnDisconnectedEventHandler();
    }
}
