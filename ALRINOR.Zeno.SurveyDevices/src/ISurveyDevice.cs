/*
 * Sets the base COM contract for survey devices: a name, a settable virtual port, and calls to
 * connect, disconnect and query the connection.
 */
using System;
using ALRINOR.Zeno.Ports;

namespace ALRINOR.Zeno
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("C5A1A04D-8607-449b-9ED8-A21CC590ABFD")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISurveyDevice
	{
		string Name
		{
			get;
		}

		IVirtualPort Port
		{
			get;
			set;
		}

		void Connect();

		void Disconnect();

		bool IsConnected();
	}
}
