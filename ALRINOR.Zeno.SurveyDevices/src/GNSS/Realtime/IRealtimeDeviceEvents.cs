namespace ALRINOR.Zeno.GNSS.Realtime
{
  /// <summary>
  /// Events raised by a realtime device when it disconnects or when correction data arrives.
  /// </summary>
  internal interface IRealtimeDeviceEvents
  {
    /// <summary>
    /// OnDisconnected event
    /// </summary>
    event RealtimeDeviceEvents.OnDisconnectedEventHandler OnDisconnected;
    /// <summary>
    /// OnCorrectionDataReceived event
    /// </summary>
    event RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler OnCorrectionDataReceived;
  };
}
