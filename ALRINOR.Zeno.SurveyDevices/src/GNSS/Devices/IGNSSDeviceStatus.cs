/*
 * Reports the device battery state as a single byte.
 */
namespace ALRINOR.Zeno.GNSS.Devices
{
	internal interface IGNSSDeviceStatus
	{
		byte BatteryState
		{
			get;
		}
	}
}
