/*
 * Declares the antennas a driver supports, a name check, and a check of the antenna reached
 * through a port that returns its name.
 */
using ALRINOR.Zeno.Ports;

namespace ALRINOR.Zeno
{
    internal interface IGNSSDeviceDriver
    {
        GNSS.IGNSSAntenna[] SupportedAntennas
        {
            get;
        }

        bool IsAntennaNameValid(string strName);

        bool IsConnectedAntennaSupported(IVirtualPort vtPort, out string strAntennaName);
    }
}
