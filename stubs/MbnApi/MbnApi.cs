// Stand-in for the Windows mobile broadband interop (MbnApi), which is not served; only the members this
// project calls. No mobile broadband device here: the manager lists no connections.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MbnApi
{
    public enum MBN_ACTIVATION_STATE
    {
        MBN_ACTIVATION_STATE_NONE = 0,
        MBN_ACTIVATION_STATE_ACTIVATED = 1,
        MBN_ACTIVATION_STATE_ACTIVATING = 2,
        MBN_ACTIVATION_STATE_DEACTIVATED = 3,
        MBN_ACTIVATION_STATE_DEACTIVATING = 4
    }

    [Guid("DCBBBAB6-200D-4BBB-AAEE-338E368AF6FA")]
    public interface IMbnConnection
    {
        void GetConnectionState(out MBN_ACTIVATION_STATE activationState, out string profileName);
        void Disconnect(out uint requestID);
    }

    [Guid("DCBBBAB6-200E-4BBB-AAEE-338E368AF6FA")]
    public interface IMbnConnectionEvents
    {
        void OnConnectComplete(IMbnConnection newConnection, uint requestID, int status);
        void OnDisconnectComplete(IMbnConnection newConnection, uint requestID, int status);
        void OnConnectStateChange(IMbnConnection newConnection);
        void OnVoiceCallStateChange(IMbnConnection newConnection);
    }

    [Guid("DCBBBAB6-201D-4BBB-AAEE-338E368AF6FA")]
    public interface IMbnConnectionManager
    {
        IMbnConnection[] GetConnections();
    }

    public interface IConnectionPoint
    {
        void Advise(object pUnkSink, out uint pdwCookie);
        void Unadvise(uint dwCookie);
    }

    public interface IConnectionPointContainer
    {
        void FindConnectionPoint(ref Guid riid, ref IConnectionPoint ppCP);
    }

    public class MbnConnectionManagerClass : IMbnConnectionManager, IConnectionPointContainer
    {
        public IMbnConnection[] GetConnections() { return new IMbnConnection[0]; }

        /// <summary>
        /// riid is ignored and each call hands out a new point; COM returns the one point for that
        /// event interface, or fails when there is none.
        /// </summary>
        public void FindConnectionPoint(ref Guid riid, ref IConnectionPoint ppCP) { ppCP = new ConnectionPoint(); }

        private sealed class ConnectionPoint : IConnectionPoint
        {
            private readonly List<object> m_sinks = new List<object>();
            public void Advise(object pUnkSink, out uint pdwCookie) { m_sinks.Add(pUnkSink); pdwCookie = (uint)m_sinks.Count; }
            /// <summary>
            /// The sink stays in the list, whereas COM's Unadvise ends the connection; nothing here
            /// ever calls the sinks.
            /// </summary>
            public void Unadvise(uint dwCookie) { }
        }
    }
}
