/*
 * Defines shared GNSS types: a bit-flag set of satellite systems, parameterless delegate types for
 * connection, status and antenna-change events, interfaces that group those events with status
 * flags, and an antenna configuration setting. The types hold no state or logic.
 */
using System;

using ALRINOR.Zeno.Ports;

namespace ALRINOR.Zeno.GNSS.Devices
{
    /// <summary>
    /// Each member is a distinct power of two, so values combine with bitwise OR and are tested
    /// with AND; for example GPS | Glonass = 3 and Galileo | BeiDou = 12.
    /// </summary>
    [Flags]
    public enum GNSSSystemFlag
    {
        GPS = 1,
        Glonass = 2,
        Galileo = 4,
        BeiDou = 8,
        SBAS = 16,
        /// <summary>
        /// Unknown and Multiple are separate bits rather than zero, so a combination such as GPS |
        /// Unknown can occur.
        /// </summary>
        Unknown = 32,
        Multiple = 64
    }

    #region IGNSSDeviceEvents
    public interface IGNSSDeviceEvents
    {
        event GNSSDeviceEvents.OnConnectEventHandler OnConnect;
        event GNSSDeviceEvents.OnConnectedEventHandler OnConnected;

        event GNSSDeviceEvents.OnDisconnectEventHandler OnDisconnect;
        event GNSSDeviceEvents.OnDisconnectedEventHandler OnDisconnected;
    }

    // Keep sorted alphabetically !
    public class GNSSDeviceEvents
    {
        // Events
        public delegate void OnConnectEventHandler();
        public delegate void OnConnectedEventHandler();

        public delegate void OnDisconnectEventHandler();
        public delegate void OnDisconnectedEventHandler();

        public delegate void OnReferenceAntennaChangedEventHandler();
        public delegate void OnRoverAntennaChangedEventHandler();
    }
    #endregion

    #region IGNSSDeviceStatus

    public interface IGNSSDeviceStatus
    {
        Boolean RoverAntennaFault { get; }
        Boolean MemoryCardDetected { get; }
        Boolean OscillatorFault { get; }

        event GNSSDeviceStatus.ConnectionStatusChangedEventHandler ConnectionStatusChanged;
        event GNSSDeviceStatus.GNSSStatusChangedEventHandler GNSSStatusChanged;
    }

    public class GNSSDeviceStatus
    {
        // Events
        public delegate void ConnectionStatusChangedEventHandler();
        public delegate void GNSSStatusChangedEventHandler();
    }
    #endregion

    #region IAlrinorAntennaConfiguration

    /// <summary>
    /// No values are given, so Unknown is 0 and is the default of an unassigned field.
    /// </summary>
    public enum AlrinorAntennaConfigType
    {
        Unknown,
        GPSOnly,
        GPSAndGlonass
    }

    public interface IAlrinorAntennaConfiguration
    {
        AlrinorAntennaConfigType AlrinorAntennaConfiguration { get; set; }
    }
    #endregion IAlrinorAntennaConfiguration
}
