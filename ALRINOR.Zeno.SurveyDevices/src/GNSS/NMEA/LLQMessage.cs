using System;
using ALRINOR.Zeno.Utilities;

namespace ALRINOR.Zeno.GNSS.NMEA
{
	/// <summary>
	/// LLQMessage child class of NMEAMessage class.
	/// </summary>
	internal class LLQMessage : NMEAMessage,ILLQMessage
	{
		/// <summary>
		/// Date and time of day are merged into this one field; the date comes from the second
		/// sentence field and the time from the first.
		/// </summary>
		private DateTime m_dtPositionTime;
		private int m_nNumUsedSatellites;
		private long m_lPositionQuality;
		/// <summary>
		/// NaN means "no value" here and is written back as an empty field by CreateMessage.
		/// </summary>
		private double m_dStdDev3D = double.NaN;
		private double m_dEasting = double.NaN;
		private double m_dNorthing = double.NaN;
		private double m_dHeight = double.NaN;
			
		public LLQMessage(string strMsg):base()
		{
			Message = strMsg;
		}
		
		/// <summary>
		/// LLQMessage class Constructor. Create a LLQMessage from a GGA message.
		/// Warning: For Geographic coordinate system easting = longitude, northing = latitude.
		/// </summary>	
		/// <param name="gga">GGA message.</param>
		public LLQMessage( GGAMessage gga):base()
		{
			m_strNMEAMessage = null;
			m_dtPositionTime = gga.PositionTime;
			m_nNumUsedSatellites = gga.NumUsedSatellites;
			// The GGA solution value is shifted down by one before remapping, so this code depends
			// on the numeric order of that enum.
			m_lPositionQuality = (int)gga.PositionSolution;			
			m_lPositionQuality -=1;
			switch( m_lPositionQuality)
			{
				// After the shift, 3 and 9 both map to quality 2 and 4 maps to 3; anything outside
				// 0 to 5 becomes 0.
				case 3: case 9:
					m_lPositionQuality = 2;
					break;
				case 4:
					m_lPositionQuality = 3;
					break;
				default:
					if( m_lPositionQuality < 0 || m_lPositionQuality > 5) m_lPositionQuality = 0;
					break;
			}
		}
		
		public LLQMessage():base()
		{}
		
		public override bool IsValid(string strMsg)
		{
			bool bValid = true;
			
			try
			{
				// Splitting on '*' as well as ',' makes the checksum the last element, so field
				// indexes below count from the identifier at 0.
				string[] arrRaw = strMsg.Split(',','*');
				if(!CheckMessageIdentifier( arrRaw[0], MessageIdentifier) ||
					!CheckChecksum( strMsg,arrRaw[arrRaw.Length-1]))
				{
					bValid = false;
					return bValid;
				}
			
				// Easting is field 3 and northing field 5; fields 4 and 6 hold the "M" unit
				// markers written by CreateMessage.
				m_dEasting = (arrRaw[3] == "")?double.NaN:Double.Parse(arrRaw[3],m_nfi);
				m_dNorthing = (arrRaw[5] == "")?double.NaN:Double.Parse(arrRaw[5],m_nfi);
				m_dHeight = (arrRaw[10] == "")?double.NaN:Double.Parse(arrRaw[10],m_nfi);
				m_dStdDev3D = (arrRaw[9] == "")?double.NaN:Double.Parse(arrRaw[9],m_nfi);
				// Any missing field past the checksum split, or an unparsable number, throws and
				// is caught below as an invalid sentence.
				m_nNumUsedSatellites = (arrRaw[8] == "")?0:Int32.Parse(arrRaw[8],m_nfi);
				m_lPositionQuality = (arrRaw[7] == "")?-1:Int32.Parse(arrRaw[7],m_nfi);
				// remove everything after seconds and hundredth's of a second.
				if(arrRaw[1].Length > 9)
				{
					// Keeps "HHmmss.ff", for example "123456.789" becomes "123456.78", so
					// ParseTime does not fail on extra digits.
					arrRaw[1] = arrRaw[1].Remove(9, arrRaw[1].Length-9);
				}

				// An empty time or date falls back to the current UTC clock instead of rejecting
				// the sentence.
				DateTime dtPositionTime = (arrRaw[1] == "")?System.DateTime.UtcNow : ParseTime(arrRaw[1]);
				DateTime dtDate = (arrRaw[2] == "")?System.DateTime.UtcNow:DateTime.ParseExact(arrRaw[2],"MMddyy",null);
				// Fractions of a second are dropped here, although CreateMessage writes
				// hundredths.
				m_dtPositionTime = new DateTime(dtDate.Year,dtDate.Month, dtDate.Day,dtPositionTime.Hour,dtPositionTime.Minute,dtPositionTime.Second);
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
			get { return NMEAMessageType.LLQ; }
		}

		public double Easting
		{
			get{return m_dEasting;}
			set{ m_dEasting = value;m_strNMEAMessage = null;} 
		}
		
		public double Northing
		{
			get{return m_dNorthing;}
			set{ m_dNorthing = value;m_strNMEAMessage = null;} 
		}
		/// <summary>
		/// Antenna height.
		/// </summary>				
		public double Height
		{
			get {return m_dHeight;}
			set{ m_dHeight = value;m_strNMEAMessage = null;}
		}
		/// <summary>
		/// Standard deviation 3D.
		/// </summary>				
		public double StdDev3D
		{
			get {return m_dStdDev3D;}
			// Setters clear the cached sentence so that Message is rebuilt with the new values.
			set{ m_dStdDev3D = value;m_strNMEAMessage = null;}
		}
		/// <summary>
		/// Position date and time in UTC.
		/// </summary>				
		public DateTime PositionTime
		{
			get {return m_dtPositionTime;}
			set{ m_dtPositionTime = value;m_strNMEAMessage = null;}
		}
	
		/// <summary>
		/// Number of used satellites.
		/// </summary>				
		public int NumUsedSatellites
		{
			get {return m_nNumUsedSatellites;}
			set{ m_nNumUsedSatellites = value;m_strNMEAMessage = null;}
		}

		public long PositionQuality
		{
			get {return m_lPositionQuality;}
			set{ m_lPositionQuality = value;m_strNMEAMessage = null;}
		}
		
		/// <summary>
		/// Expects at least three values in easting, northing, height order.
		/// </summary>
		public void SetCoordinates(ref double[] arrCrd)
		{
			m_dEasting = arrCrd[0];
			m_dNorthing = arrCrd[1];
			m_dHeight = arrCrd[2];
			m_strNMEAMessage = null;
		}
			
		/// <summary>
		/// Complete LLQ message.
		/// </summary>				
		public override string Message
		{
			get 
			{
				// The sentence is built lazily and cached until a setter or InvalidatePosition
				// clears it.
				if(m_strNMEAMessage == null) m_strNMEAMessage = CreateMessage();
				return m_strNMEAMessage;
			}
			set { base.Message = value ;}
		}
		
		public override void  InvalidatePosition()
		{
			m_dEasting = double.NaN;
			m_dNorthing = double.NaN;
			m_dHeight = double.NaN;
			m_lPositionQuality = 0;
			m_strNMEAMessage = null;
		}
		
		/// <summary>
		/// Message identifier part of the NMEA Message.
		///<para>This information is specific to the NMEA message and not to the message string for instance.
		///</para>
		/// </summary>
		public static string MessageIdentifier
		{
			get{return "LLQ";}
		}

		private string CreateMessage()
		{
			string strMessage = string.Format(m_nfi,@"${0}LLQ,{1},{2},{3},M,{4},M,{5},{6},{7},{8},{9}",
				m_strTalkerID,
				m_dtPositionTime.ToString("HHmmss.ff"),
				m_dtPositionTime.ToString("MMddyy"),				
				(double.IsNaN(m_dEasting)?"":string.Format(m_nfi,@"{0:0.000}",m_dEasting)),
				(double.IsNaN(m_dNorthing)?"":string.Format(m_nfi,@"{0:0.000}",m_dNorthing)),
				m_lPositionQuality,				
				m_nNumUsedSatellites,
				(double.IsNaN(m_dStdDev3D)?"":string.Format(m_nfi,@"{0:0.000}",m_dStdDev3D)), 
				(double.IsNaN(m_dHeight)?"":string.Format(m_nfi,@"{0:0.000}",m_dHeight)),
				(double.IsNaN(m_dHeight)?"":"M"));			
			NMEAMessage.AddChecksum(ref strMessage);
			return strMessage;
		}
	}	
}
