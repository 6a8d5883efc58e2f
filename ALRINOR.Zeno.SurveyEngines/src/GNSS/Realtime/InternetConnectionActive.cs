using System;

namespace ALRINOR.Zeno.GNSS.Realtime
{
	/// <summary>
	/// Summary description for InternetConnectionActive.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlType(TypeName="InternetConnectionActive", Namespace="ALRINOR.Devices.GNSS.Realtime")]
	internal class InternetConnectionActive : InternetConnection, ICloneable
	{
		/// <summary>
		/// Marks this connection as the already-present internet link, so no dialing or modem
		/// activation is done for it.
		/// </summary>
		public InternetConnectionActive()
		{
			m_eConnectionType = ALRINOR.Zeno.Devices.InternetConnectionType.Active_INTERNET_CONNECTION;
		}

		/// <summary>
		/// Function to check the connection before using the necessary connection
		/// </summary>
		public bool IsConnected()
		{
			bool bIsConncted = true;
			try
			{
				// Only name resolution is tried; any exception from the lookup counts as not
				// connected, and no data is sent to the host.
				System.Net.Dns.GetHostEntry("www.google.com");
			}
			catch(Exception)
			{
				bIsConncted = false;
			}
			return bIsConncted;
		}

		#region ICloneable Members

		// The memberwise clone method creates a new instance that is a copy of the current instance
		public object Clone()
		{
			// A shallow copy, so the clone shares any reference fields with this instance.
			return this.MemberwiseClone();
		}

		#endregion
	}
}
