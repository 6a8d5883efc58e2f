using System;

namespace ALRINOR.Zeno.GNSS.NMEA
{
  /// <summary>
  /// This class represents a NMEA string telegram.
  /// </summary>
  class VTGMessage : NMEAMessage, IVTGMessage
  {
    /// <summary>
    /// The quality of the positioning.
    /// </summary>
    private NMEAPosSolutionType m_ePositionSolution;

    /// <summary>
    /// Magnetic deviation. - True - Magnetic
    /// </summary>
    private Double m_dMagneticDeviation = Double.NaN;

    /// <summary>
    /// Speed over ground.
    /// </summary>
    private Double m_dSpeedOverGround = Double.NaN;

    /// <summary>
    /// Course over ground.
    /// </summary>
    private Double m_dCourseOverGround = Double.NaN;

    /// <summary>
    /// CTOR
    /// </summary>
    /// <param name="strMsg">NMEA string telegram.</param>
    public VTGMessage(String strMsg)
    {
      Message = strMsg;
    }

    /// <summary>
    /// Default CTOR.
    /// </summary>
    public VTGMessage()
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
        // Splitting on ',' and '*' puts the checksum last.
        String[] strTelegram = strMsg.Split(new char[] { ',', '*' });
        if (CheckMessageIdentifier(strTelegram[0], VTGMessage.MessageIdentifier) == false || CheckChecksum(strMsg, strTelegram[strTelegram.Length - 1]) == false)
          return false;

        m_dCourseOverGround = strTelegram[1] == "" ? Double.NaN : Double.Parse(strTelegram[1], m_nfi);
        // Stores the magnetic course minus the true course rather than the raw magnetic course,
        // e.g. 54.7 and 52.1 give 2.6. If the true course is empty, the result is NaN.
        m_dMagneticDeviation = strTelegram[3] == "" ? Double.NaN : Double.Parse(strTelegram[3], m_nfi) - m_dCourseOverGround;
        // Field 7 is speed in km/h; field 5, the speed in knots, is ignored.
        m_dSpeedOverGround = strTelegram[7] == "" ? Double.NaN : Double.Parse(strTelegram[7], m_nfi);

        // Field 9 is the mode indicator; a missing field throws and the sentence counts as
        // invalid.
        switch (strTelegram[9])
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
        // Fields parsed before a failure keep their new values.
        return false;
      }

      return true;
    }
    #region IZenoNMEAVTGMessage Members

    /// <summary>
    /// Type of this message.
    /// </summary>
    public override NMEAMessageType MessageType
    {
      get { return NMEAMessageType.VTG; }
    }

    /// <summary>
    /// Magnetic deviation.
    /// </summary>
    public Double MagneticDeviation
    {
      get { return m_dMagneticDeviation; }
      set { m_dMagneticDeviation = value; m_strNMEAMessage = null; }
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
    /// Course over ground.
    /// </summary>
    public Double CourseOverGround
    {
      get { return m_dCourseOverGround; }
      set { m_dCourseOverGround = value; m_strNMEAMessage = null; }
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
        if (m_strNMEAMessage == null)
        {
          // Cached after the first build until a setter clears it.
          m_strNMEAMessage = CreateMessage();
        }

        return m_strNMEAMessage;
      }
      set { base.Message = value; }
    }
    #endregion
   
    /// <summary>
    /// Message Identifier.
    /// </summary>
    public static String MessageIdentifier
    {
      get { return "VTG"; }
    }

    /// <summary>
    /// Creates the NMEA message.
    /// </summary>
    /// <returns>NMEA message.</returns>
    private String CreateMessage()
    {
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

      // The magnetic course is rebuilt as true course plus the stored difference, with NaN treated
      // as 0. Knots are km/h divided by about 1.852, e.g. 18.52 km/h gives 10.000. When the true
      // course is NaN, both course fields are empty.
      String strMessage = String.Format(m_nfi, "${0}VTG,{1},T,{2},M,{3},N,{4},K,{5}", m_strTalkerID, Double.IsNaN(m_dCourseOverGround) ? "" : String.Format(m_nfi, "{0:0.000}", m_dCourseOverGround), Double.IsNaN(m_dCourseOverGround) ? "" : String.Format(m_nfi, "{0:0.000}", m_dCourseOverGround + (Double.IsNaN(m_dMagneticDeviation) ? 0.0 : m_dMagneticDeviation)), Double.IsNaN(m_dSpeedOverGround) ? "" : String.Format(m_nfi, "{0:0.000}", m_dSpeedOverGround / 1.8519995164), Double.IsNaN(m_dSpeedOverGround) ? "" : String.Format(m_nfi, "{0:0.000}", m_dSpeedOverGround), chQuality);

      // The checksum must be added last, after the full body is built.
      AddChecksum(ref strMessage);

      return strMessage;
    }
  }
}
