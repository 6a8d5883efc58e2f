using System;
using System.Collections;
using System.Collections.Generic;
using ALRINOR.Zeno.SpatialReferences;
using ALRINOR.Zeno.Utilities;

namespace ALRINOR.Zeno.GNSS.NMEA
{
	/// <summary>
	/// GSAMessage child class of NMEAMessage class.
	/// </summary>
	internal class GSAMessage : NMEAMessage, IGSAMessage
	{
		private NMEAPosFixMode m_PositionFixMode;
		private double m_dPDOP = double.NaN;
		private double m_dHDOP = double.NaN;
		private double m_dVDOP = double.NaN;
		private List<int> m_lstUsedSatellites = new List<int>();
		private NMEAPosFixType m_PositionFixType = NMEAPosFixType.NotAvailable;

		public GSAMessage(string strMsg):base()
		{
			Message = strMsg;
		}
		
		public GSAMessage():base()
		{}

		/// <summary>
		/// Check if the string can become a message.
		/// </summary>
		/// <param name="strMsg"> The string to check.</param>	
		/// <returns>True is the string is a valid message.</returns>
		public override bool IsValid(string strMsg)
		{
			bool bValid = true;
			try
			{
				string[] arrStrings = strMsg.Split(',','*');
			
				// After the split, index 1 is the mode, 2 the fix type, 3 to 14 the twelve
				// satellite slots, 15 to 17 PDOP, HDOP and VDOP, and the checksum is last.
				if(!CheckMessageIdentifier( arrStrings[0], MessageIdentifier) ||
					!CheckChecksum( strMsg,arrStrings[arrStrings.Length-1]))
				{
					bValid = false;
					return bValid;
				}
				m_dPDOP = (arrStrings[15] == "")?double.NaN:Double.Parse(arrStrings[15],m_nfi);
				m_dHDOP = (arrStrings[16] == "")?double.NaN:Double.Parse(arrStrings[16],m_nfi);
				m_dVDOP = (arrStrings[17] == "")?double.NaN:Double.Parse(arrStrings[17],m_nfi);
				// The list object owned by this message is cleared and refilled, so a reference
				// returned earlier by UsedSatellites also changes.
				List<int> arrSatellites = m_lstUsedSatellites; 
				arrSatellites.Clear();
				for( int i = 3; i <= 14; i++)
				{
					// Empty satellite slots are skipped, so list positions do not keep the slot
					// numbers.
					if(arrStrings[i] == "") continue;
					arrSatellites.Add( Int32.Parse(arrStrings[i]));
				}
				m_PositionFixMode =  NMEAPosFixMode.Unknown;
				// A = This value is 'A' (Automatic) when 2D, 3D or WAAS fix is available
				// M = This value is 'M' (Manual) when the 2D or 3D fix has been forced

				if( arrStrings[1].Length == 1)
				{				
					switch( arrStrings[1][0])
					{
						case 'A':
							m_PositionFixMode = NMEAPosFixMode.Automatic;
							break;
						case 'M':
							m_PositionFixMode = NMEAPosFixMode.Manual;	
							break;
						default:
							bValid = false;
							return bValid;
					}				
				}
				m_PositionFixType = NMEAPosFixType.NotAvailable;
				// An empty fix type keeps NotAvailable, and any other single character rejects the
				// sentence.
				if( arrStrings[2].Length == 1)
				{
					switch( arrStrings[2][0])
					{
						case '1':
							m_PositionFixType = NMEAPosFixType.NotAvailable;
							break;
						case '2':
							m_PositionFixType = NMEAPosFixType.Fix2D;
							break;
						case '3':
							m_PositionFixType = NMEAPosFixType.Fix3D;
							break;
						default:
							bValid = false;
							return bValid;
					}
				}
			}
			catch(Exception )
			{
				bValid = false;
			}
			return bValid;			
		}

		/// <summary>
		/// Message type of the NMEA message that the child class must implement.
		/// </summary>
		public override NMEAMessageType  MessageType
		{
			get { return NMEAMessageType.GSA; }
		}

		/// <summary>
		/// PDOP: Position Delusion Of Precision
		/// </summary>
		public double PDOP
		{
			get{return m_dPDOP;}
			set{ m_strNMEAMessage = null; m_dPDOP = value;} 
		}

		/// <summary>
		/// HDOP: Horizontal Delusion Of Precision
		/// </summary>		
		public double HDOP
		{
			get{return m_dHDOP;}
			set{ m_strNMEAMessage = null; m_dHDOP = value;} 
		}

		/// <summary>
		/// VDOP: Vertical Delusion Of Precision
		/// </summary>		
		public double VDOP
		{
			get{return m_dVDOP;}
			set{ m_strNMEAMessage = null; m_dVDOP = value;} 
		}

		/// <summary>
		/// Position fix mode. It is up to the NMEA driver to make sense of this number.
		///</summary>
		///<remarks>
		/// A = This value is 'A' (Automatic) when 2D, 3D or WAAS fix is available
		/// M = This value is 'M' (Manual) when the 2D or 3D fix has been forced.
		/// U = This is a non standard value that indicates that the fix mode has not yet been set.
		///</remarks>
		public NMEAPosFixMode PosFixMode
		{
			get{return m_PositionFixMode;}
			set{ m_strNMEAMessage = null; m_PositionFixMode = value;}		
		}

		/// <summary>
		/// Position fix type.
		/// </summary>
		public NMEAPosFixType PosFixType
		{
			get{return m_PositionFixType;}
			set{ m_strNMEAMessage = null; m_PositionFixType = value;}
		}

		/// <summary>
		/// The list of the id's of the used satellites.
		/// </summary>
		public IEnumerable<int> UsedSatellites
		{
			get{return m_lstUsedSatellites;}
			// Throws InvalidCastException unless the value is actually a List<int>; the list is
			// stored, not copied.
			set{ m_strNMEAMessage = null; m_lstUsedSatellites = (List<int>)value;}
		}
		
		/// <summary>
		/// Complete GSA message.
		/// </summary>				
		public override string Message
		{
			get 
			{
				if(m_strNMEAMessage == null) m_strNMEAMessage = CreateMessage();
				return m_strNMEAMessage;
			}
			set { base.Message = value ;}
		}

		/// <summary>
		/// Message identifier part of the NMEA Message.
		/// </summary>
		public static string MessageIdentifier
		{
			get{ return "GSA";}
		}
		
		private string CreateMessage()
		{
			string positionMode = "";
			// Unknown mode is written as an empty field.
			switch( m_PositionFixMode)
			{
				case NMEAPosFixMode.Manual:
					positionMode = "M";
					break;
				case NMEAPosFixMode.Automatic:
					positionMode = "A";
					break;
			}
			string strSatellites = "";
			// Always writes twelve slots joined by eleven commas, padding with empty fields;
			// satellites past the twelfth are dropped.
			for( int i = 0; i < 12; i++)
			{
				if( i > 0) strSatellites += ",";
				if( i < m_lstUsedSatellites.Count)
				{
					strSatellites += m_lstUsedSatellites[i];
				}
			}
			string strMessage = string.Format(m_nfi,@"${0}GSA,{1},{2},{3},{4},{5},{6}",
			m_strTalkerID,
				positionMode,
				((int)m_PositionFixType).ToString(),
				strSatellites,
				(Double.IsNaN(m_dPDOP)?"":string.Format(m_nfi,@"{0:0.0}",m_dPDOP)),
				(Double.IsNaN(m_dHDOP)?"":string.Format(m_nfi,@"{0:0.0}",m_dHDOP)),
				(Double.IsNaN(m_dVDOP)?"":string.Format(m_nfi,@"{0:0.0}",m_dVDOP)));					
			NMEAMessage.AddChecksum(ref strMessage);
			return strMessage;
		}					
	}
}
