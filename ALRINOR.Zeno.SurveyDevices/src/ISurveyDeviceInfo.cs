using System;

namespace ALRINOR.Zeno
{
	//This interface provided a common name, serial number and firmware for all the device types (GPS, RTS, Level). 
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("3764DD87-1633-445F-89B5-601A6B66DD0C")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISurveyDeviceInfo
	{
		string Name
		{
			get;
		}

		string SerialNumber
		{
			get;
		}

		string FirmwareVersion
		{
			get;
		}
	}
}
