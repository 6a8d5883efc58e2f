using System;

namespace ALRINOR.Zeno.GNSS.Realtime
{
  /// <summary>
  /// The virtual source of correction data. Type tells callers which kind of source they hold.
  /// </summary>
  internal interface IRealtimeSourceConnection
  {
    /// <summary>
    /// Virtual connection type.
    /// </summary>
    RealtimeSourceConnectionType Type
    {
      get;
    }
  };
}
