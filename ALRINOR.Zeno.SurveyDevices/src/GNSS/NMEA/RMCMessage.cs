using System;

namespace ALRINOR.Zeno.GNSS.NMEA
{
  /// <summary>
  /// This class represents a NMEA string telegram.
  /// </summary>
  class RMCMessage : NMEAMessage, IRMCMessage
  {
    /// <summary>
    /// Time portion of the position fix.
    /// </summary>
    private DateTime m_dtPositionTime;

    /// <summary>
    /// Longitude.
    /// </summary>
    private Double m_dLongitude = Double.NaN;

    /// <summary>
    /// Latitude.
    /// </summary>
    private Double m_dLatitude = Double.NaN;

    /// <summary>
    /// Course over ground
    /// </summary>
    private Double m_dCourseOverGround = Double.NaN;

    /// <summary>
    /// Speed over ground.
    /// </summary>
    private Double m_dSpeedOverGround = Double.NaN;

    /// <summary>
    /// Magnetic variation.
    /// </summary>
    private Double m_dMagneticVariation = Double.NaN;
    
    /// <summary>
    /// The quality of the positioning.
    /// </summary>
    private NMEAPosSolutionType m_ePositionSolution;

    /// <summary>
    /// CTOR
    /// </summary>
    /// <param name="strMsg">NMEA string telegram.</param>
    public RMCMessage(String strMsg)
    {
      Message = strMsg;
    }

    /// <summary>
    /// Default CTOR.
    /// </summary>
    public RMCMessage()
    {
    }

    /// <summary>
    /// Returns if this is a valid NMEA string message.
    /// </summary>
    /// <param name="strMsg">NMEA string message.</param>
    /// <returns>True/False.</returns>
    public override Boolean IsValid(String strMsg)
    {
      try
      {
        // Splitting on ',' and '*' puts the checksum last; fields are then indexed from 1 after
        // the identifier.
        String[] strTelegram = strMsg.Split(new char[] { ',', '*' });
        // No field is read unless the identifier and checksum match.
        if (CheckMessageIdentifier(strTelegram[0], RMCMessage.MessageIdentifier) == false || CheckChecksum(strMsg, strTelegram[strTelegram.Length - 1]) == false)
          return false;

        // Fields 3/4 and 5/6 are value plus hemisphere pairs; the helper gets both so it can apply
        // the sign.
        m_dLatitude = ExtractGeographicPosition(strTelegram[3], strTelegram[4]);
        m_dLongitude = ExtractGeographicPosition(strTelegram[5], strTelegram[6]);

        // An empty speed or course becomes NaN, and CreateMessage writes NaN back as an empty
        // field, so the value round-trips.
        m_dSpeedOverGround = strTelegram[7] == "" ? Double.NaN : Double.Parse(strTelegram[7], m_nfi);
        m_dCourseOverGround = strTelegram[8] == "" ? Double.NaN : Double.Parse(strTelegram[8], m_nfi);

        m_dMagneticVariation = strTelegram[10] == "" ? Double.NaN : Double.Parse(strTelegram[10], m_nfi);
        // The sign carries the hemisphere: east stays positive, and anything else, including an
        // empty letter, turns the value negative.
        if (!Double.IsNaN(m_dMagneticVariation))
          m_dMagneticVariation *= strTelegram[11] == "E" ? 1.0 : -1.0;

        // The time is cut to nine characters so that ParseTime, which takes no, one or two
        // fraction digits, accepts longer fractions, e.g. "123519.123" becomes "123519.12".
        if (strTelegram[1].Length > 9)
          strTelegram[1] = strTelegram[1].Remove(9, strTelegram[1].Length - 9);

        // An empty time falls back to the current UTC time; the date comes from field 9 (ddMMyy,
        // as CreateMessage writes it), and an empty date falls back to the current UTC date.
        m_dtPositionTime = strTelegram[1] == "" ? DateTime.UtcNow : ParseTime(strTelegram[1]);
        m_dtPositionTime = (strTelegram[9] == "" ? DateTime.UtcNow : DateTime.ParseExact(strTelegram[9], "ddMMyy", null)).Date + m_dtPositionTime.TimeOfDay;
        // Field 12 is the mode indicator, added in NMEA 2.3; an older sentence ends with the
        // checksum there, so its status field 2 stands in ('A' a fix, 'V' none). A sentence with
        // fewer fields throws here and is reported invalid; any unknown letter maps to NoFix.
        switch (strTelegram.Length == 13 ? strTelegram[2] : strTelegram[12])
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
          default:
            m_ePositionSolution = NMEAPosSolutionType.NoFix;
            break;
        }
      }
      catch (Exception)
      {
        // Fields parsed before a failure keep their new values even though false is returned.
        return false;
      }

      return true;
    }

    #region IZenoNMEARMCMessage Members
    /// <summary>
    /// Type of this message.
    /// </summary>
    public override NMEAMessageType MessageType
    {
      get { return NMEAMessageType.RMC; }
    }

    /// <summary>
    /// Longitude.
    /// </summary>
    public Double Longitude
    {
      get { return m_dLongitude; }
      set { m_dLongitude = value; m_strNMEAMessage = null; }
    }
    /// <summary>
    /// Latitude.
    /// </summary>
    public Double Latitude
    {
      get { return m_dLatitude; }
      set { m_dLatitude = value; m_strNMEAMessage = null; }
    }
    /// <summary>
    /// Time portion of the position fix.
    /// </summary>
    public DateTime PositionTime
    {
      get { return m_dtPositionTime; }
      set { m_dtPositionTime = value; m_strNMEAMessage = null; }
    }
    /// <summary>
    /// Course over ground
    /// </summary>
    public Double CourseOverGround
    {
      get { return m_dCourseOverGround; }
      set { m_dCourseOverGround = value; m_strNMEAMessage = null; }
    }
    /// <summary>
    /// Speed over ground.
    /// </summary>
    public Double SpeedOverGround
    {
      get { return m_dSpeedOverGround; }
      set { m_dSpeedOverGround = value; m_strNMEAMessage = null; }
    }
    /// <summary>
    /// Magnetic variation.
    /// </summary>
    public Double MagneticVariation
    {
      get { return m_dMagneticVariation; }
      set { m_dMagneticVariation = value; m_strNMEAMessage = null; }
    }

    /// <summary>
    /// The quality of the positioning.
    /// </summary>
    public NMEAPosSolutionType PositionSolution
    {
      get { return m_ePositionSolution; }
      set { m_ePositionSolution = value; m_strNMEAMessage = null; }
    }

    /// <summary>
    /// NMEA string message.
    /// </summary>
    public override String Message
    {
      get
      {
        // Built once and cached until a property setter or InvalidatePosition clears it.
        if (m_strNMEAMessage == null)
        {
          m_strNMEAMessage = CreateMessage();
        }

        return m_strNMEAMessage;
      }
      set { base.Message = value; }
    }

    /// <summary>
    /// Some one requests an invalidation of the current position.
    /// </summary>
    public override void InvalidatePosition()
    {
      // Only the solution type is reset; coordinates stay, and the sentence is built anew.
      m_ePositionSolution = NMEAPosSolutionType.NoFix;
      m_strNMEAMessage = null;
    }

    #endregion

    /// <summary>
    /// Message Identifier.
    /// </summary>
    public static String MessageIdentifier
    {
      get { return "RMC"; }
    }

    /// <summary>
    /// Creates the NMEA message.
    /// </summary>
    /// <returns>NMEA message.</returns>
    private String CreateMessage()
    {
      String strGps = "";
      String strLtype = "";
      // A NaN coordinate leaves its hemisphere letter empty, so empty input fields round-trip to
      // empty output.
      if (!Double.IsNaN(m_dLatitude))
        strGps = m_dLatitude >= 0 ? "N" : "S";
      if (!Double.IsNaN(m_dLongitude))
        strLtype = m_dLongitude >= 0 ? "E" : "W";

      // Several high-precision solution types collapse to 'D', so the exact type is lost when the
      // sentence is written and read back.
      Char chQuality = m_ePositionSolution == NMEAPosSolutionType.DifferentialGPSFix
          || m_ePositionSolution == NMEAPosSolutionType.PrecisePositionFix
          || m_ePositionSolution == NMEAPosSolutionType.RTKFixedSolution
          || m_ePositionSolution == NMEAPosSolutionType.RTKFloatingSolution
          || m_ePositionSolution == NMEAPosSolutionType.WAASSolution ? 'D'
        : m_ePositionSolution == NMEAPosSolutionType.GPSFix ? 'A'
        : m_ePositionSolution == NMEAPosSolutionType.Estimated ? 'E'
        : m_ePositionSolution == NMEAPosSolutionType.SimualtorMode ? 'S'
        : m_ePositionSolution == NMEAPosSolutionType.ManualInput ? 'M'
        : 'N';
      String strMessage = String.Format(m_nfi, "${0}RMC,{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12}"
        , m_strTalkerID
        , m_dtPositionTime.ToString("HHmmss.ff")
        , (chQuality == 'A' || chQuality == 'D') ? 'A' : 'V'
        , CompileGeographicPosition(m_dLatitude, "{0:0000.0000000}")
        , strGps
        , CompileGeographicPosition(m_dLongitude, "{0:00000.0000000}")
        , strLtype
        , Double.IsNaN(m_dSpeedOverGround) ? "" : String.Format(m_nfi, "{0:0.000}", m_dSpeedOverGround)
        , Double.IsNaN(m_dCourseOverGround) ? "" : String.Format(m_nfi, "{0:0.0}", m_dCourseOverGround)
        , m_dtPositionTime.ToString("ddMMyy")
        , Double.IsNaN(m_dMagneticVariation) ? "" : String.Format(m_nfi, "{0:0.0}", Math.Abs(m_dMagneticVariation))
        , Double.IsNaN(m_dMagneticVariation) || m_dMagneticVariation >= 0 ? "E" : "W"
        , chQuality);

      AddChecksum(ref strMessage);

      return strMessage;
    }
  }
}
