using System;
using System.Collections.Generic;

namespace ALRINOR.Zeno.GNSS.NMEA
{
  /// <summary>
  /// This class represents a NMEA string telegram.
  /// </summary>
  class GSVMessage : NMEAMessage, IGSVMessage
  {
    /// <summary>
    /// Message Number.
    /// </summary>
    private Int32 m_nMessageNumber;

    /// <summary>
    /// Total Number of Message.
    /// </summary>
    private Int32 m_nTotalNumberOfMessages;

    /// <summary>
    /// Sats in View.
    /// </summary>
    private Int32 m_nTotalNumberOfSatsInView;

    /// <summary>
    /// Satellite Info.
    /// </summary>
    private IEnumerable<IGNSSSatelliteInfo> m_lstSatelliteInfo = new List<IGNSSSatelliteInfo>();
    
    /// <summary>
    /// CTOR
    /// </summary>
    /// <param name="strMsg">NMEA string telegram.</param>
    public GSVMessage(String strMsg)
    {
      Message = strMsg;
    }

    /// <summary>
    /// Default CTOR.
    /// </summary>
    public GSVMessage()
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
        // Splitting on both ',' and '*' leaves the checksum text as the last element, so field
        // indexes match the sentence fields after the identifier.
        String[] strTelegram = strMsg.Split(new char[] { ',', '*' });
        // Checks run before any field is parsed, so a sentence with the wrong identifier or a bad
        // checksum leaves the previous field values untouched.
        if (CheckMessageIdentifier(strTelegram[0], GSVMessage.MessageIdentifier) == false || CheckChecksum(strMsg, strTelegram[strTelegram.Length - 1]) == false)
          return false;

        // Field 1 holds the total count and field 2 the current number, so the assignments are
        // crossed on purpose; an empty field becomes 0.
        m_nMessageNumber = strTelegram[2] == "" ? 0 : Int32.Parse(strTelegram[2]);
        m_nTotalNumberOfMessages = strTelegram[1] == "" ? 0 : Int32.Parse(strTelegram[1]);
        m_nTotalNumberOfSatsInView = strTelegram[3] == "" ? 0 : Int32.Parse(strTelegram[3]);

        // This cast only succeeds while the backing field holds an IList; the setter always stores
        // a List, so the cast holds for any sequence that was assigned.
        IList<IGNSSSatelliteInfo> lstGSSInfo = (IList<IGNSSSatelliteInfo>)m_lstSatelliteInfo;

        // Cleared before refilling so that parsing a new sentence never keeps satellites from the
        // previous one.
        lstGSSInfo.Clear();
        // Each satellite takes four fields starting at index 4; the last element is the checksum,
        // so it is excluded. A partial group of fewer than four fields runs past the array, and
        // the exception makes the whole sentence invalid.
        for (Int32 i = 4; i < strTelegram.Length - 1; i += 4)
        {
          Int32 nSatelliteNr = strTelegram[i] == "" ? 0 : Int32.Parse(strTelegram[i]);
          // The wire order is number, elevation, azimuth, SNR, but here field i+1 is read as SNR
          // and i+3 as azimuth. The text "0." is treated as zero because Int32.Parse rejects it.
          Int32 nSnr = strTelegram[i + 1] == "" || strTelegram[i + 1] == "0." ? 0 : Int32.Parse(strTelegram[i + 1]);
          Int32 nElevation = strTelegram[i + 2] == "" ? 0 : Int32.Parse(strTelegram[i + 2]);
          Int32 nAzimutth = strTelegram[i + 3] == "" ? 0 : Int32.Parse(strTelegram[i + 3]);

          IGNSSSatelliteInfo sgSatelliteInfo = new GNSSSatelliteInfo(nSatelliteNr, nSnr, nElevation, nAzimutth);

          // Empty satellite slots parse to number 0 and are dropped, so the list can hold fewer
          // than four entries.
          if (sgSatelliteInfo.SatelliteNr != 0)
          {
            lstGSSInfo.Add(sgSatelliteInfo);
          }
        }
      }
      catch (Exception)
      {
        // Any parse or index failure returns false; fields already assigned before the failure
        // keep their new values.
        return false;
      }

      return true;
    }

    #region IGSVMessage Members

    /// <summary>
    /// Type of this message.
    /// </summary>
    public override NMEAMessageType MessageType
    {
      get { return NMEAMessageType.GSV; }
    }

    /// <summary>
    /// Message Number.
    /// </summary>
    public Int32 MessageNumber
    {
      get { return m_nMessageNumber; }
      set { m_nMessageNumber = value; m_strNMEAMessage = null; }
    }

    /// <summary>
    /// Total Number of Message.
    /// </summary>
    public Int32 TotalNumberOfMessages
    {
      get { return m_nTotalNumberOfMessages; }
      set { m_nTotalNumberOfMessages = value; m_strNMEAMessage = null; }
    }

    /// <summary>
    /// Sats in View.
    /// </summary>
    public Int32 TotalNumberOfSatsInView
    {
      get { return m_nTotalNumberOfSatsInView; }
      set { m_nTotalNumberOfSatsInView = value; m_strNMEAMessage = null; }
    }

    /// <summary>
    /// Satellite Info.
    /// </summary>
    public IEnumerable<IGNSSSatelliteInfo> SatelliteInfo
    {
      get { return m_lstSatelliteInfo; }
      // A List of IGNSSSatelliteInfo is kept as is; any other sequence is copied into a new List.
      set { m_lstSatelliteInfo = value as List<IGNSSSatelliteInfo> ?? new List<IGNSSSatelliteInfo>(value); m_strNMEAMessage = null; }
    }

    /// <summary>
    /// NMEA string message.
    /// </summary>
    public override String Message
    {
      get
      {
        // The sentence text is built lazily and cached; the setters here reset the cache,
        // so changes made after the first read are reflected in it.
        if (m_strNMEAMessage == null)
        {
          m_strNMEAMessage = CreateMessage();
        }

        return m_strNMEAMessage;
      }
      set { base.Message = value; }
    }

    /// <summary>
    /// Message Identifier.
    /// </summary>
    public static String MessageIdentifier
    {
      get { return "GSV"; }
    }

    #endregion IZenoNMEAGSVMessage Members

    /// <summary>
    /// Creates the NMEA message.
    /// </summary>
    /// <returns>NMEA message.</returns>
    private String CreateMessage()
    {
      String strMessage = String.Format(m_nfi, "${0}GSV,{1},{2},{3}", m_strTalkerID, m_nTotalNumberOfMessages, m_nMessageNumber, m_nTotalNumberOfSatsInView);

      foreach (IGNSSSatelliteInfo ssi in m_lstSatelliteInfo)
      {
        // An SNR of 0 is written as an empty field, matching how an empty SNR is read back as 0.
        String snr = ssi.SignalNoiseRatio == 0 ? "" : String.Format("{0:00}", ssi.SignalNoiseRatio);

        // A satellite number of 0 writes three commas, leaving four empty fields for that slot.
        // The order here is number, elevation, azimuth, SNR, e.g. 07,45,123,38.
        strMessage += "," + (ssi.SatelliteNr != 0 ? String.Format(m_nfi, "{0:00},{1:00},{2:000},{3}", ssi.SatelliteNr, ssi.Elevation, ssi.Azimuth, snr) : ",,,");
      }

      // Appends the checksum to the finished text, so nothing may be added after this call.
      AddChecksum(ref strMessage);

      return strMessage;
    }
  }
}
