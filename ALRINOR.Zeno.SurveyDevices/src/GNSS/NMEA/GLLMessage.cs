using System;
using ALRINOR.Zeno.Utilities;
using ALRINOR.Zeno.SpatialReferences;

namespace ALRINOR.Zeno.GNSS.NMEA
{
	/// <summary>
	/// GLLMessage child class of NMEAMessage class.
	/// </summary>
	internal class GLLMessage : NMEAMessage, IGLLMessage
	{
		private DateTime m_dtPositionTime;
		private NMEAPosSolutionType m_ePositionSolution;
		private double m_dLongitude = double.NaN;
		private double m_dLatitude = double.NaN;
		
		public GLLMessage(string strMsg):base()
		{
			Message = strMsg;
		}

		public GLLMessage():base()
		{}

		/// <summary>
		/// Fields are latitude, N/S, longitude, E/W, time, status, then mode indicator at index 7;
		/// a sentence without the mode field (before NMEA 2.3) takes its fix from the status at
		/// index 6.
		/// </summary>
		public override bool IsValid(string strMsg)
		{
			bool bValid = true;
			try
			{
				string[] arrRaw = strMsg.Split(',','*');
				if(!CheckMessageIdentifier( arrRaw[0], MessageIdentifier) ||
					!CheckChecksum( strMsg,arrRaw[arrRaw.Length-1]))
				{
					bValid = false;
					return bValid;
				}
				// The hemisphere letter is passed along with the value so the sign can be applied.
				m_dLatitude = ExtractGeographicPosition(arrRaw[1],arrRaw[2]);
				m_dLongitude = ExtractGeographicPosition(arrRaw[3],arrRaw[4]);
				// remove everything after seconds and hundredth's of a second.
				if(arrRaw[5].Length > 9)
				{
					// Shortens the time to "HHmmss.ff" so ParseTime accepts receivers that send
					// more decimals.
					arrRaw[5] = arrRaw[5].Remove(9, arrRaw[5].Length-9);
				}		
				// GLL has no date, so only the time of day is meaningful here; a missing time
				// falls back to the current UTC time.
				m_dtPositionTime = (arrRaw[5] == "")?System.DateTime.UtcNow:ParseTime(arrRaw[5]);
				switch( arrRaw.Length == 8 ? arrRaw[6] : arrRaw[7])
				{
					case "D":
						m_ePositionSolution = NMEAPosSolutionType.DifferentialGPSFix;
						break;
					case "A":
						m_ePositionSolution = NMEAPosSolutionType.GPSFix;
						break;
					case "E":
						m_ePositionSolution = NMEAPosSolutionType.Estimated;
						break;
					case "S":
						m_ePositionSolution = NMEAPosSolutionType.SimualtorMode;
						break;
					case "M":
						m_ePositionSolution = NMEAPosSolutionType.ManualInput;
						break;
					// An unknown or empty mode letter, or the status 'V', counts as no fix instead of
					// rejecting the sentence.
					default:
						m_ePositionSolution = NMEAPosSolutionType.NoFix;
						break;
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
			get { return NMEAMessageType.GLL; }
		}

		/// <summary>
		/// Geographic longitude for a specific position.
		/// </summary>
		public double Longitude
		{
			get{return m_dLongitude;}
			set{ m_dLongitude = value;m_strNMEAMessage = null;} 
		}
		
		/// <summary>
		/// Geographic latitude for a specific position.
		/// </summary>
		public double Latitude
		{
			get{return m_dLatitude;}
			set{ m_dLatitude = value;m_strNMEAMessage = null;} 
		}

		/// <summary>
		/// Time this position was generated in hours, minutes and seconds.
		/// </summary>
		public DateTime PositionTime
		{
			get{return m_dtPositionTime;}
			set{ m_dtPositionTime = value;m_strNMEAMessage = null;}
		}

		/// <summary>
		/// Solution status for this position.
		/// </summary>
		public NMEAPosSolutionType PositionSolution
		{
			get{return m_ePositionSolution;}
			set{ m_ePositionSolution = value;m_strNMEAMessage = null;}
		}


		/// <summary>
		/// Complete GLL message.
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
		/// Only the solution is reset; the sentence is built anew from the fields.
		/// </summary>
		public override void InvalidatePosition()
		{
			m_ePositionSolution = NMEAPosSolutionType.NoFix;
			m_strNMEAMessage = null;
		}

		/// <summary>
		/// Message identifier part of the NMEA Message.
		///<para>This information is specific to the NMEA message and not to the message string for instance.
		///</para>
		/// </summary>
		public static string MessageIdentifier
		{
			get{return "GLL";}
		}

		private string CreateMessage()
		{
			char StatusA;			
			string EW ="";
			string NS = "";
		
            // A missing coordinate leaves its hemisphere field empty instead of defaulting to N or
            // E.
            if(!double.IsNaN(m_dLatitude)) NS = m_dLatitude >= 0?"N":"S";
            if(!double.IsNaN( m_dLongitude)) EW = m_dLongitude >= 0?"E":"W";
			// All differential and RTK style solutions share the letter 'D' because the mode field
			// has no finer value.
			switch( m_ePositionSolution)
			{
				case NMEAPosSolutionType.DifferentialGPSFix:
				case NMEAPosSolutionType.PrecisePositionFix:
				case NMEAPosSolutionType.RTKFixedSolution:
				case NMEAPosSolutionType.RTKFloatingSolution:
				case NMEAPosSolutionType.WAASSolution:
					StatusA = 'D';
					break;
				case NMEAPosSolutionType.GPSFix:
					StatusA = 'A';
					break;
				case NMEAPosSolutionType.Estimated:
					StatusA = 'E';
					break;
				case NMEAPosSolutionType.SimualtorMode:
					StatusA = 'S';
					break;
				case NMEAPosSolutionType.ManualInput:
					StatusA = 'M';
					break;
				default:
					StatusA = 'N';
					break;
			}
			
			string strMessage = string.Format(m_nfi,@"${0}GLL,{1},{2},{3},{4},{5},{6},{7}",
				m_strTalkerID,
				CompileGeographicPosition(m_dLatitude,"{0:0000.0000000}"),NS,
                CompileGeographicPosition(m_dLongitude, "{0:00000.0000000}"),
				EW,m_dtPositionTime.ToString("HHmmss.ff"),StatusA=='A'||StatusA=='D'?'A':'V',
				StatusA);
			NMEAMessage.AddChecksum( ref strMessage);
			return strMessage; 	
		}
	}	
}
