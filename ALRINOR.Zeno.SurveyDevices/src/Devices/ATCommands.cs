/*
 * Holds eight modem command strings (dial, hang-up, escape, connect, and two-step setups for GSM
 * CSD and GPRS Internet) as plain get/set properties with no checks. Any of them stays null until
 * set. The type is marked serializable, and its fields carry XML element names. Clone gives a copy
 * that callers can edit without touching the original.
 */
using System;
using System.Xml.Serialization;

namespace ALRINOR.Zeno.Devices
{
	[Serializable]
	[XmlType(TypeName = "ATCommands", Namespace = "ALRINOR.Devices")]
	internal class ATCommands : ICloneable
	{
		[XmlElement(ElementName = "Dial")]
		private string m_strDial;
		[XmlElement(ElementName = "Hangup")]
		private string m_strHangup;
		[XmlElement(ElementName = "Escape")]
		private string m_strEscape;
		[XmlElement(ElementName = "Connect")]
		private string m_strConnect;
		[XmlElement(ElementName = "GSMCSDInit1")]
		private string m_strGsmCsdInit1;
		[XmlElement(ElementName = "GSMCSDInit2")]
		private string m_strGsmCsdInit2;
		[XmlElement(ElementName = "GPRSInternetInit1")]
		private string m_strGprsInternetInit1;
		[XmlElement(ElementName = "GPRSInternetInit2")]
		private string m_strGprsInternetInit2;

		/// <summary>
		/// Leaves every command null; callers must set the commands they need before use.
		/// </summary>
		public ATCommands()
		{
		}

		/// <summary>
		/// Define the AT commands needed to establish a GSM CSD connection.
		/// </summary>
		public string GSM_CSD_Init1
		{
			get { return m_strGsmCsdInit1; }
			set { m_strGsmCsdInit1 = value; }
		}

		public string GSM_CSD_Init2
		{
			get { return m_strGsmCsdInit2; }
			set { m_strGsmCsdInit2 = value; }
		}

		/// <summary>
		/// Define the AT commands needed to establish a GPRS Internet connection.
		/// </summary>
		public string GPRS_Internet_Init1
		{
			get { return m_strGprsInternetInit1; }
			set { m_strGprsInternetInit1 = value; }
		}

		public string GPRS_Internet_Init2
		{
			get { return m_strGprsInternetInit2; }
			set { m_strGprsInternetInit2 = value; }
		}
		public string Dial
		{
			get { return m_strDial; }
			set { m_strDial = value; }
		}
		public string Hangup
		{
			get { return m_strHangup; }
			set { m_strHangup = value; }
		}

		public string Escape
		{
			get { return m_strEscape; }
			set { m_strEscape = value; }
		}

		public string Connect
		{
			get { return m_strConnect; }
			set { m_strConnect = value; }
		}


		/// <summary>
		/// MemberwiseClone makes a shallow copy, but every field is an immutable string, so
		/// changing a property on the copy never changes the original.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}
