/*
 * Declares the settable device configuration: cut-off angle, linked realtime device, channel
 * layout and sky obstruction handling.
 */
using ALRINOR.Zeno.GNSS.Realtime;

namespace ALRINOR.Zeno.GNSS.Devices
{
	internal interface IGNSSDeviceConfiguration
		{
			double CutOffAngle
			{
				get;
				set;
			}

			IRealtimeDevice RealtimeDevice
			{
				get;
				set;
			}

			GNSSChannelConfig ChannelConfiguration
			{
				get;
				set;
			}

			SkyViewObstruction SkyViewConfiguration
			{
				get;
				set;
			}
		}
}
