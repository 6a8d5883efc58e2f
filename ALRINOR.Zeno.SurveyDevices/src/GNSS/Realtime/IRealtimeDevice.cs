namespace ALRINOR.Zeno.GNSS.Realtime
{
  /// <summary>
  /// A correction device pairs a physical connection to the hardware with a virtual source
  /// connection for the data.
  /// </summary>
  internal interface IRealtimeDevice
  {
    /// <summary>
    /// Device name 
    /// </summary>
    string Name
    {
      get;
    }
    /// <summary>
    /// Multi-lingual device description
    /// </summary>
    string Description
    {
      get;
    }
    /// <summary>
    /// Physical device connection.
    /// </summary>
    IRealtimeDeviceConnection DeviceConnection
    {
      // Both connections are settable, so they can be replaced before Connect is called.
      get;
      set;
    }
    /// <summary>
    /// VIrtual source connection.
    /// </summary>
    IRealtimeSourceConnection SourceConnection
    {
      get;
      set;
    }
    /// <summary>
    /// Connect the device.
    /// </summary>
    void Connect();
    /// <summary>
    /// Disconnect the device.
    /// </summary>
    void Disconnect();
  };
}
