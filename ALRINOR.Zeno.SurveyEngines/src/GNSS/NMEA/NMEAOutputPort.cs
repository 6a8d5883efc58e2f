/*
 * Sends NMEA text or raw bytes to a serial port whose settings, name and active flag are kept
 * through XML serialization. The SerialPort object is created lazily from the settings and rebuilt
 * whenever the settings change. Closing runs on a background thread with pauses. Any later access
 * to the port first waits for that thread, and Open may also wait after a failed close. Writes
 * open the port on demand. After repeated IO failures, or when opening fails during a write, the
 * port is set inactive.
 */
using System;
using System.IO.Ports;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using ALRINOR.Zeno.Ports;
using log4net;

namespace ALRINOR.Zeno.GNSS.NMEA
{
  [Serializable]
  [XmlType(TypeName = "NMEAOutputPort", Namespace = "ALRINOR.Devices.GNSS")]
  class NMEAOutputPort : INMEALoggingPort, INMEALoggingPort2, IComparable<INMEALoggingPort>, IDisposable
  {
    private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    [XmlElement(ElementName = "DisplayName")]
    private string m_strDisplayName;
    [XmlElement(ElementName = "Active")]
    private bool m_bActive = true;
    [XmlElement(ElementName = "Settings")]
    private ALRINOR.Zeno.Ports.ISerialPort m_outputPortSettings = new ALRINOR.Zeno.Ports.ComPortConnection();
    [XmlIgnore]
    SerialPort m_spOutputPort;
    /// <summary>
    /// Ten seconds, used both as the longest wait for the closing thread and as the pause before
    /// reopening after a failed close.
    /// </summary>
    private const int c_nWaitTimeToReOpen = 10000;
    [XmlIgnore]
    object m_objLock = new object();
    [XmlIgnore]
    Thread m_threadSerialPort;
    [XmlIgnore]
    DateTime? m_dtSerialPortClosed;

    [XmlElement(ElementName = "IsBluetoothPort")]
    bool m_bIsBtPort;
    /// <summary>
    /// Count of consecutive IO failures in writes; every successful write resets it to 0.
    /// </summary>
    [XmlIgnore]
    int m_nFailCount;

    /// <summary>
    /// Default constructor for serialization
    /// </summary>
    public NMEAOutputPort() { }

    public NMEAOutputPort(ISerialPort portSettings)
    {
      this.Settings = portSettings;
    }

    /// <summary>
    /// Gets the port.
    /// </summary>
    /// <value>The port.</value>
    private SerialPort OutputPort
    {
      get
      {
        // Every access waits up to ten seconds for a pending background close, so the port is not
        // reused while it is still being closed.
        if (m_threadSerialPort != null)
          m_threadSerialPort.Join(c_nWaitTimeToReOpen);
        if (m_spOutputPort == null)
        {
          var settings = m_outputPortSettings;
          if (settings == null)
            m_spOutputPort = new SerialPort();
          else
            m_spOutputPort = new SerialPort(settings.PortName,
                                            settings.BaudRate, (System.IO.Ports.Parity)settings.Parity,
                                            settings.DataBits, (System.IO.Ports.StopBits)settings.StopBits);

          // NMEA sentences end in CR LF and are plain ASCII. The 50 ms write timeout turns a
          // blocked port into an exception instead of a long stall.
          m_spOutputPort.NewLine = "\r\n";
          m_spOutputPort.WriteTimeout = 50;
          m_spOutputPort.Encoding = Encoding.ASCII;
          m_spOutputPort.Handshake = (System.IO.Ports.Handshake)settings.Handshake;
        }
        return m_spOutputPort;
      }
    }
    private void CloseSerialPort()
    {
      try
      {
        if (m_spOutputPort.IsOpen)
        {
          try { 
            m_spOutputPort.DiscardInBuffer(); 
          }catch{ }
          try{ 
            m_spOutputPort.DiscardOutBuffer(); 
          }catch{ }
          // These pauses run on the background thread started by Close. Callers wait for them only
          // through the Join in OutputPort.
          Thread.Sleep(500);
          m_spOutputPort.Close();
          Thread.Sleep(2000);
          log.Debug("Successfully closed NMEA port: " + m_spOutputPort.PortName);
        }
      }
      catch (Exception e)
      {
        // On a failed close, the port object is dropped so the next access builds a fresh one, and
        // the time is recorded for Open's reopen wait.
        m_spOutputPort = null;
        m_dtSerialPortClosed = DateTime.Now;
        log.ErrorFormat("Exception in closing NMEA port '{0}' - Msg: {1}, Stack: {2}",
                        this.PortName, e.Message, e.StackTrace);
      }
    }
    private void CheckWriteFailCount(Exception ex)
    {
      try
      {
        log.Debug(String.Format("Failed {0} times to write to port: {1}", m_nFailCount + 1, PortName));
        log.Error(ex);
        // The count starts at 0, so the tenth failure in a row, logged as "Failed 10 times", finds
        // it at 9 and deactivates the port. Deactivating also closes it.
        if (m_nFailCount >= 9)
        {
          log.Debug(String.Format("Explicitly deactivating port: {0}", PortName));
          Active = false;
        }
        else
          ++m_nFailCount;
      }
      catch { }
    }

    public bool IsBluetoothPort
    {
      get { return m_bIsBtPort; }
      set { m_bIsBtPort = value; }
    }
    public ALRINOR.Zeno.Ports.ISerialPort Settings
    {
      get { return m_outputPortSettings; }
      set
      {
        try
        {
          m_outputPortSettings = value;
          log.Debug("Set serial port settings");
          // The SerialPort is closed and dropped, reading OutputPort waiting for the background
          // close, so that it is created anew with the new settings; an open port is reopened.
          bool bWasOpen = OutputPort.IsOpen;
          Close();
          OutputPort.Dispose();
          m_spOutputPort = null;
          if (bWasOpen)
            Open();
        }
        catch (Exception) { }
      }
    }
    public bool Active
    {
      get
      {
        return m_bActive;
      }
      set
      {
        m_bActive = value;
        // Deactivating also closes the port. Activating does not open it; the next write or an
        // explicit Open does.
        if (!m_bActive)
          Close();
      }
    }
    public string DisplayName
    {
      get
      {
        // Without a stored name, the port name is used and kept, so it stays even if the settings
        // change later.
        if (string.IsNullOrEmpty(m_strDisplayName))
          m_strDisplayName = this.OutputPort.PortName;
        return m_strDisplayName;
      }
      set
      {
        m_strDisplayName = value;
      }
    }
    public string PortName
    {
      get
      {
        return m_outputPortSettings.PortName;
      }
    }

    public void Open()
    {
      try
      {
        lock (m_objLock)
        {
          // An inactive port is never opened. The lock keeps Open and Close from running at the
          // same time.
          if (Active && !OutputPort.IsOpen)
          {
            if (m_dtSerialPortClosed.HasValue)
              while ((DateTime.Now - m_dtSerialPortClosed.Value).TotalMilliseconds < c_nWaitTimeToReOpen)
                Thread.Sleep(50);

            if (this.m_outputPortSettings != null)
              log.Debug("Open NMEA port: " + m_outputPortSettings.PortName);
            OutputPort.Open();
          }
        }
      }
      catch (Exception e) 
      {
        log.DebugFormat("Exception Msg: {0} Stack: {1}", e.Message, e.StackTrace);
        throw;
      }
    }
    public void Close()
    {
      try
      {
        lock (m_objLock)
        {
          if (OutputPort.IsOpen)
          {
            log.Debug("Closing NMEA Port: " + OutputPort.PortName);

            // The close itself runs on a background thread, so Close returns without waiting for
            // the pauses in CloseSerialPort.
            m_threadSerialPort = new Thread(this.CloseSerialPort);
            m_threadSerialPort.IsBackground = true;
            m_threadSerialPort.Start();
          }
        }
      }
      catch (Exception) { }
    }
    public void WriteLine(string strMessage)
    {
      try
      {
        if (Active && OutputPort.IsOpen)
        {
          OutputPort.WriteLine(strMessage);
          m_nFailCount = 0;
        }
        else if (Active && !OutputPort.IsOpen)
        {
          // When the port is not open, this call only opens it and does not write the message. A
          // failure to open deactivates the port.
          try { Open(); }
          catch { Active = false; }
        }
      }
      catch (System.IO.IOException ex) { CheckWriteFailCount(ex); }
      catch { }
    }
    public void Write(byte[] arr, int nOffset, int nSize)
    {

      {
        try
        {
          if (Active)
          {
            if (!OutputPort.IsOpen)
            {
              try { Open(); }
              catch (Exception ex) {
                Active = false;
                // The rethrown exception is caught by the handlers below: an IOException counts
                // toward deactivation, and any other exception is ignored.
                throw ex;
              }
            }
            OutputPort.Write(arr, nOffset, nSize);
            m_nFailCount = 0;
          }
        }
        catch (System.IO.IOException ex) { CheckWriteFailCount(ex); }
        catch { }

      }
    }
    /// <summary>
    /// Ports are ordered by their port name with the default string comparison.
    /// </summary>
    public int CompareTo(INMEALoggingPort other)
    {
      return PortName.CompareTo(other.PortName);
    }
    public void Dispose()
    {
      if (this.m_spOutputPort != null)
        m_spOutputPort.Dispose();
    }
  }
}
