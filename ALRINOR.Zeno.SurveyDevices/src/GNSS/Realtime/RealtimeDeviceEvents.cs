/*
 * Delegates for received correction bytes with their length, and for disconnection.
 */
namespace ALRINOR.Zeno.GNSS.Realtime
{
    internal abstract class RealtimeDeviceEvents
    {
        public delegate void OnCorrectionDataReceivedEventHandler(byte[] Data, int DataLength);
        public delegate void OnDisconnectedEventHandler();
    }
}
