/*
 * Wraps a RASDEVINFO structure given at construction and exposes its device type and name strings
 * read-only.
 */
using ALRINOR.Zeno.GNSS;
using static ALRINOR.SystemUtilities.Win32;

namespace ALRINOR.Zeno.Connections.Ras
{
	internal class RasDeviceInfo
	{
		RASDEVINFO m_DevInfo;

		internal RasDeviceInfo(RASDEVINFO devInfo)
		{
			m_DevInfo = devInfo;
		}

		public string DeviceType
		{
			get{ return m_DevInfo.szDeviceType;}
		}

		public string DeviceName
		{
			get { return m_DevInfo.szDeviceName;}
		}
	}
}
