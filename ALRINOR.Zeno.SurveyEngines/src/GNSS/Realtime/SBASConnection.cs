using System;
using log4net;

namespace ALRINOR.Zeno.GNSS.Realtime
{
    /// <summary>
    /// Describes a connection to one or more SBAS Satellites.
    /// </summary>
    [Serializable]
    internal class SBASConnection: IRealtimeSourceConnection
    {

        /// <summary>
        /// Default constructor
        /// </summary>
        public SBASConnection()
        {}

        #region IRealtimeSourceConnection Members

        /// <summary>
        /// Returns the type of the Realtime source upon which the connection is based.
        /// </summary>
        public RealtimeSourceConnectionType Type
        {
            // Fixed type; this connection holds no other settings.
            get { return RealtimeSourceConnectionType.SBASSource; }
        }
        #endregion
    }
}
