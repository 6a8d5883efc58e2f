/*
 * Declares paired connect and disconnect events in present and past tense, plus change events for
 * the rover and reference antennas.
 */
namespace ALRINOR.Zeno.GNSS.Devices
{
    internal interface IGNSSDeviceEvents
    {
        event GNSSDeviceEvents.OnConnectEventHandler OnConnect;
        event GNSSDeviceEvents.OnConnectedEventHandler OnConnected;
        event GNSSDeviceEvents.OnDisconnectEventHandler OnDisconnect;
        event GNSSDeviceEvents.OnDisconnectedEventHandler OnDisconnected;
        event GNSSDeviceEvents.OnRoverAntennaChangedEventHandler OnRoverAntennaChanged;
        event GNSSDeviceEvents.OnReferenceAntennaChangedEventHandler OnReferenceAntennaChanged;
    }
}
