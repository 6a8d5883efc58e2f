/*
 * Lists logging ports and turns one on or off by its name.
 */
namespace ALRINOR.Zeno.GNSS.NMEA
{
    internal interface INMEALoggingManager
    {
        INMEALoggingPort[] GetPorts();
        void ActivatePort(string PortName);
        void DeactivatePort(string PortName);
    }
}
