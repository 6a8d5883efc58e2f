/*
 * Holds one process-wide OpenNETCF RAPI instance and relays its connected, disconnected and
 * status-changed events to lists of parameterless delegates. InitRAPI must run first; until it
 * creates the instance, Rapi returns null and nothing is relayed. Each dispatcher swallows a
 * listener's exception so the remaining listeners still run.
 */
using System.Collections.Generic;
using OpenNETCF.Desktop.Communication;
using GARRALIA.Util;

namespace GARRALIA.FieldCast
{
    public static class RapiHook
    {
        /// <summary>
        /// Set only by InitRAPI; if construction succeeds but a subscription then throws,
        /// IsInitialized reports true while RapiAvaliable stays false.
        /// </summary>
        private static RAPI _rapi = null;
        private static bool _rapiAvaliable = false;

        public static bool IsInitialized
        {
            get { return _rapi != null; }
        }

        public static RAPI Rapi
        {
            get { return _rapi; }
        }

        public static void InitRAPI()
        {
            try
            {
                _rapi = new RAPI();

                _rapi.RAPIConnected += new RAPIConnectedHandler(_RAPI_RAPIConnected);
                _rapi.RAPIDisconnected += new RAPIDisconnectedHandler(_RAPI_RAPIDisconnected);
                _rapi.RAPIDeviceStatusChanged += new RAPIConnectedHandler(_RAPI_RAPIDeviceStatusChanged);
                


                _rapiAvaliable = true;
            }
            catch (System.Exception ex)
            {
                _rapiAvaliable = false;
                // The failure is logged only when the configured event source lacks the FieldCast
                // member name of SoftwareType; otherwise it passes silently and only RapiAvaliable
                // shows it.
                if (!Configuration.Instance.EventSource.Contains(System.Enum.GetName(typeof(SoftwareType), SoftwareType.FieldCast)))
                {
                    Logger.LogError("Could not initialize RAPI", ex);
                }
            }
        }

        public static bool RapiAvaliable
        {
            get { return _rapiAvaliable; }
        }


        public delegate void SimpleDelegate();
        /// <summary>
        /// These lists are returned by reference through the properties below, so callers subscribe
        /// by adding to them directly.
        /// </summary>
        private static List<SimpleDelegate> _connectedEvents = new List<SimpleDelegate>();
        private static List<SimpleDelegate> _disconnectedEvents = new List<SimpleDelegate>();
        private static List<SimpleDelegate> _deviceStatusChangedEvents = new List<SimpleDelegate>();

        public static List<SimpleDelegate> RapiConnectedEvents { get { return _connectedEvents; } }
        public static List<SimpleDelegate> RapiDisconnectedEvents { get { return _disconnectedEvents; } }
        public static List<SimpleDelegate> RapiDeviceStatusChangedEvents { get { return _deviceStatusChangedEvents; } }

        private static void _RAPI_RAPIDisconnected()
        {
            // The list is enumerated directly, so listeners must not add to or remove from it
            // while it dispatches.
            foreach (SimpleDelegate del in _disconnectedEvents)
            {
                try
                {
                    del();
                }
                catch
                {
                }
            }
        }
        private static void _RAPI_RAPIConnected()
        {
            // Like the disconnect relay, this iterates the live list rather than a copy.
            foreach (SimpleDelegate del in _connectedEvents)
            {
                try
                {
                    del();
                }
                catch
                {
                }
            }
        }
        private static void _RAPI_RAPIDeviceStatusChanged()
        {
            // Iterates a ToArray snapshot, so a listener may add or remove entries during
            // dispatch.
            foreach (SimpleDelegate del in _deviceStatusChangedEvents.ToArray())
            {
                try
                {
                    del();
                }
                catch (System.Exception)
                {
                }
            }
        }


    }
}
