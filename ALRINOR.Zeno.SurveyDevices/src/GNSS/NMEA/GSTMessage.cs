using System;

namespace ALRINOR.Zeno.GNSS.NMEA
{
  /// <summary>
  /// This class represents a NMEA string telegram.
  /// </summary>
  class GSTMessage : NMEAMessage, IGSTMessage
  {
    /// <summary>
    /// Time portion of the position fix.
    /// </summary>
    private DateTime m_dtPositionTime;

    /// <summary>
    /// Standard deviation of latitude error (m).
    /// </summary>
    private Double m_dStdDevLat = Double.NaN;

    /// <summary>
    /// Standard deviation of longitude error (m).
    /// </summary>
    private Double m_dStdDevLon  = Double.NaN;

    /// <summary>
    /// Standard deviation of altitude error (m).
    /// </summary>
    private Double m_dStdDevHeight = Double.NaN;

    /// <summary>
    /// Orientation of standard deviation ellipse semi-major axis - combined error ellipse. (degress of True North).
    /// </summary>
    private Double m_dOriSemiMajorAxis = Double.NaN;

    /// <summary>
    /// Standard deviation of semi-major axis of error ellipse (m).
    /// </summary>
    private Double m_dStdDevSemiMajorAxis = Double.NaN;

    /// <summary>
    /// Standard deviation of semi-minor axis of error ellipse (m).
    /// </summary>
    private Double m_dStdDevSemiMinorAxis = Double.NaN;

    /// <summary>
    /// RMS standard deviation of pseudo range inputs to the position solution (m).
    /// </summary>
    private Double m_dStdDevRangeInputs = Double.NaN;
   
    /// <summary>
    /// CTOR
    /// </summary>
    /// <param name="strMsg">NMEA string telegram.</param>
    public GSTMessage(String strMsg)
    {
      Message = strMsg;
    }

    /// <summary>
    /// Default CTOR.
    /// </summary>
    public GSTMessage()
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
        // A bad identifier or checksum returns before any field is assigned.
        if (CheckMessageIdentifier(strTelegram[0], GSTMessage.MessageIdentifier) == false || CheckChecksum(strMsg, strTelegram[strTelegram.Length - 1]) == false)
          return false;

        // An empty time falls back to the current UTC time. ParseTime takes no, one or two
        // fraction digits, so the time is cut to nine characters first, as in RMC.
        if (strTelegram[1].Length > 9)
          strTelegram[1] = strTelegram[1].Remove(9, strTelegram[1].Length - 9);
        m_dtPositionTime = strTelegram[1] == "" ? DateTime.UtcNow : ParseTime(strTelegram[1]);
        // Fields run RMS, semi-major, semi-minor, orientation, then latitude, longitude and height
        // deviation; empty fields become NaN, and CreateMessage writes NaN back as empty.
        m_dStdDevRangeInputs = strTelegram[2] == "" ? Double.NaN : Double.Parse(strTelegram[2], m_nfi);
        m_dStdDevSemiMajorAxis = strTelegram[3] == "" ? Double.NaN : Double.Parse(strTelegram[3], m_nfi);
        m_dStdDevSemiMinorAxis = strTelegram[4] == "" ? Double.NaN : Double.Parse(strTelegram[4], m_nfi);
        m_dOriSemiMajorAxis = strTelegram[5] == "" ? Double.NaN : Double.Parse(strTelegram[5], m_nfi);
        m_dStdDevLat = strTelegram[6] == "" ? Double.NaN : Double.Parse(strTelegram[6], m_nfi);
        m_dStdDevLon = strTelegram[7] == "" ? Double.NaN : Double.Parse(strTelegram[7], m_nfi);
        m_dStdDevHeight = strTelegram[8] == "" ? Double.NaN : Double.Parse(strTelegram[8], m_nfi);
      }
      catch (Exception)
      {
        // Any parse or index failure returns false; earlier fields keep their new values.
        return false;
      }

      return true;
    }
    #region IZenoNMEAGSTMessage Members

    /// <summary>
    /// Type of this message.
    /// </summary>
    public override NMEAMessageType MessageType
    {
      get { return NMEAMessageType.GST; }
    }
    
    /// <summary>
    /// Standard deviation of latitude error (m).
    /// </summary>
    public Double StdDevLat
    {
      get { return m_dStdDevLat; }
      set 
      {
        m_dStdDevLat = value;
        // Clearing the cache forces the sentence to be rebuilt. Every setter does this, so the
        // cached text always reflects the current values.
        m_strNMEAMessage = null;
      }
    }

    /// <summary>
    /// Standard deviation of longitude error (m).
    /// </summary>
    public Double StdDevLon
    {
      get { return m_dStdDevLon; }
      set 
      {
        m_dStdDevLon = value;
        m_strNMEAMessage = null;
      }
    }

    /// <summary>
    /// Standard deviation of altitude error (m).
    /// </summary>
    public Double StdDevHeight
    {
      get { return m_dStdDevHeight; }
      set 
      {
        m_dStdDevHeight = value;
        m_strNMEAMessage = null;
      }
    }

    /// <summary>
    /// Orientation of standard deviation ellipse semi-major axis - combined error ellipse. (degress of True North).
    /// </summary>
    public Double OrientationSemiMajorAxis
    {
      get { return m_dOriSemiMajorAxis; }
      set { m_dOriSemiMajorAxis = value; m_strNMEAMessage = null; }
    }

    /// <summary>
    /// Standard deviation of semi-major axis of error ellipse (m).
    /// </summary>
    public Double StdDevSemiMajorAxis
    {
      get { return m_dStdDevSemiMajorAxis; }
      set { m_dStdDevSemiMajorAxis = value; m_strNMEAMessage = null; }
    }

    /// <summary>
    /// Standard deviation of semi-minor axis of error ellipse (m).
    /// </summary>
    public Double StdDevSemiMinorAxis
    {
      get { return m_dStdDevSemiMinorAxis; }
      set { m_dStdDevSemiMinorAxis = value; m_strNMEAMessage = null; }
    }

    /// <summary>
    /// RMS standard deviation of pseudo range inputs to the position solution (m).
    /// </summary>
    public Double StdDevRangeInputs
    {
      get { return m_dStdDevRangeInputs; }
      set { m_dStdDevRangeInputs = value; m_strNMEAMessage = null; }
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
    /// NMEA string message.
    /// </summary>
    public override String Message
    {
      get
      {
        // Rebuilt only when the cache is null, which every setter forces.
        if (m_strNMEAMessage == null)
        {
          m_strNMEAMessage = CreateMessage();
        }

        return m_strNMEAMessage;
      }
      set { base.Message = value; }
    }
    
    #endregion IZenoNMEAGSTMessage Members

    /// <summary>
    /// Message Identifier.
    /// </summary>
    public static String MessageIdentifier
    {
      get { return "GST"; }
    }

    /// <summary>
    /// Creates the NMEA message.
    /// </summary>
    /// <returns>NMEA message.</returns>
    private String CreateMessage()
    {
      // Field order must match IsValid; the orientation uses four decimals and the other fields
      // three.
      String strMessage = String.Format(m_nfi, "${0}GST,{1},{2},{3},{4},{5},{6},{7},{8}", m_strTalkerID, m_dtPositionTime.ToString("HHmmss.ff"), Double.IsNaN(m_dStdDevRangeInputs) ? "" : String.Format(m_nfi, "{0:0.000}", m_dStdDevRangeInputs), Double.IsNaN(m_dStdDevSemiMajorAxis) ? "" : String.Format(m_nfi, "{0:0.000}", m_dStdDevSemiMajorAxis), Double.IsNaN(m_dStdDevSemiMinorAxis) ? "" : String.Format(m_nfi, "{0:0.000}", m_dStdDevSemiMinorAxis), Double.IsNaN(m_dOriSemiMajorAxis) ? "" : String.Format(m_nfi, "{0:0.0000}", m_dOriSemiMajorAxis), Double.IsNaN(m_dStdDevLat) ? "" : String.Format(m_nfi, "{0:0.000}", m_dStdDevLat), Double.IsNaN(m_dStdDevLon) ? "" : String.Format(m_nfi, "{0:0.000}", m_dStdDevLon), Double.IsNaN(m_dStdDevHeight) ? "" : String.Format(m_nfi, "{0:0.000}", m_dStdDevHeight));

      AddChecksum(ref strMessage);

      return strMessage;
    }
  }
}
