using System;

namespace ALRINOR.Zeno.GNSS.Realtime
{
  /// <summary>
  /// The physical link to a correction device. Type tells callers which concrete connection they
  /// hold.
  /// </summary>
  internal interface IRealtimeDeviceConnection
  {
    /// <summary>
    /// Physical connection type.
    /// </summary>
    RealtimeDeviceConnectionType Type
    {
      get;
    }
  };
}
