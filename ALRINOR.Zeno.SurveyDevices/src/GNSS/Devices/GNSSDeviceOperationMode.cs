namespace ALRINOR.Zeno.GNSS.Devices
{
    /// <summary>
    /// Rover or Reference selects which antenna and realtime settings apply.
    /// </summary>
    internal enum GNSSDeviceOperationMode
    {
        Unknown	            = 0,
        Rover               = 1,
        Reference           = 2,
    // names the survey engine (015) uses
    RealtimeRover = 3
  }
}
