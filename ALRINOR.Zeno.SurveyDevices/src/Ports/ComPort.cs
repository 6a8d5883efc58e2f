/*
 * Presents a serial port through several port interfaces, including to COM clients, by pairing a
 * SerialPortAdapter, which does the writing and line settings, with a SerialDataBuffer built over
 * it, which serves all reads. Received-data notifications raised by the buffer are passed on to
 * whoever subscribed to DataReceived here. Open must run before reads deliver data: it opens the
 * adapter and then starts the buffer, and Close and Dispose stop the buffer before shutting the
 * adapter.
 */
using System;
using System.Text;

using System.Reflection;
using System.IO.Ports;
using ALRINOR.Zeno.Utilities;
using log4net;

using Array = System.Array;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.Ports
{
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("E7898986-510D-45F0-9BD9-45604627F1C6")]
  [ProgId("ALRINOR.Zeno.Ports.ComPort")]
  [ComVisible(true)]
  public class ComPort : IVirtualPort2,
                         IVirtualPort,
                         IVirtualPortEvents,
                         ISerialPort,
                         IBluetoothPort,
                         IDisposable
  {
    #region Private attributes
    private const int c_nWaitTimeToReOpen = 10000;
    private const int c_nReceivedBufferSize = 2048;
    /// <summary>
    /// Backing delegate for the public DataReceived event; it is invoked only from
    /// DataReceivedEventHandler.
    /// </summary>
    event SerialDataReceivedEventHandler m_DataReceived;
    
    private IntPtr m_hnd;
    private Int64 m_lBluetoothAddress;
    private byte[] m_byReadByteBuffer = new byte[8];
    private byte[] m_byWriteByteBuffer = new byte[8];
    private SerialDataBuffer m_DataBuffer;
    private SerialPortAdapter m_SerialPortDriver;
    private string m_strNewLine = "\r\n";
    /// <summary>
    /// Kept so that the finalizer can detach the exact delegate instance that Init attached to the
    /// buffer.
    /// </summary>
    private SerialDataReceivedEventHandler m_evhDataReceived;
    private Encoding m_Encoding = Encoding.ASCII;
    private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    #endregion
    #region Public events

    public event SerialDataReceivedEventHandler DataReceived
    {
      add
      {
        m_DataReceived += value;
      }
      remove
      {
        m_DataReceived -= value;
      }
    }
    #endregion
    #region Public constructors
    public ComPort()
      : base()
    {
      Init(new SerialPortAdapter());
    }

    public ComPort(string strPortName)
      : base()
    {
      Init(new SerialPortAdapter(strPortName));
    }

    public ComPort(string strPortName, int nBaudRate, System.IO.Ports.Parity eParity, int nDataBits, StopBits eStopBits)
      : base()
    {
      Init(new SerialPortAdapter(strPortName, nBaudRate, eParity, nDataBits, eStopBits));
    }
    #endregion

    #region Destructor
    /// <summary>
    /// Detaches from the buffer first so no notification reaches this object while Close stops the
    /// buffer and adapter; Dispose suppresses this finalizer.
    /// </summary>
    ~ComPort()
    {
      if (m_evhDataReceived != null)
        m_DataBuffer.DataReceived -= m_evhDataReceived;
      Close();
    }
    #endregion

    #region private methods
    /// <summary>
    /// Every constructor ends here, so the buffer always wraps the same adapter that the write and
    /// setting members use.
    /// </summary>
    private void Init(SerialPortAdapter drv)
    {
      m_SerialPortDriver = drv;
      m_DataBuffer = new SerialDataBuffer(m_SerialPortDriver);
      m_evhDataReceived = new SerialDataReceivedEventHandler(this.DataReceivedEventHandler);
      m_DataBuffer.DataReceived += m_evhDataReceived;
    }

    /// <summary>
    /// Forwards the buffer's notification unchanged, so subscribers receive the buffer's sender
    /// rather than this ComPort.
    /// </summary>
    private void DataReceivedEventHandler(Object sender, SerialDataReceivedEventArgs e)
    {
      if (m_DataReceived != null)
      {
          m_DataReceived(sender, e)    ;
      }
    } 
    #endregion

    #region IVirtualPort implementation

    /// <summary>
    /// Through IVirtualPort the name is always the constant "ComPort" and cannot be set; the real
    /// device name is reached through ISerialPort.PortName.
    /// </summary>
    public string PortName
    {
      get { return "ComPort"; }
      set { throw new System.NotSupportedException(); }
    }

    /// <summary>
    /// Returns null and ignores assignments while no adapter is set.
    /// </summary>
    public string Logfile
    {
      get
      {
        if (m_SerialPortDriver == null)
          return null;
        return m_SerialPortDriver.Logfile;
      }
      set
      {
        if (m_SerialPortDriver != null)
          m_SerialPortDriver.Logfile = value;
      }
    }

    #endregion

    #region ISerialPortImplementation
    public string NewLine
    {
      get
      {
        return m_strNewLine;
      }
      set
      {
        m_strNewLine = value;
      }
    }

    public Encoding Encoding
    {
      get
      {
        return m_Encoding;
      }
      set 
      { 
        m_Encoding = value; 
      }
    }

    public Int32 BytesToRead
    {
      get
      {
        return m_DataBuffer.BytesToRead;
      }
    }

    /// <summary>
    /// The adapter is opened before the buffer starts, so the buffer reads from an open port.
    /// </summary>
    public void Open()
    {
      m_SerialPortDriver.Open();
      m_DataBuffer.Start();
    }

    public void Close()
    {
      m_DataBuffer.Stop();
      m_SerialPortDriver.Close();
    }

    public bool IsOpen
    {
        get
        {
            return m_SerialPortDriver.IsOpen();
        }
    }

    /// <summary>
    /// Clears data already pulled into the buffer as well as the driver's pending input; clearing
    /// only one would leave stale bytes readable.
    /// </summary>
    public void DiscardInBuffer()
    {
      m_DataBuffer.Clear();
      m_SerialPortDriver.DiscardInBuffer();
    }

    /// <summary>
    /// Read timeouts live on the buffer, since reads go through it, while WriteTimeout goes to the
    /// adapter.
    /// </summary>
    public Int32 ReadTimeout
    {
      get
      {
        return m_DataBuffer.Timeout;
      }
      set
      {
        m_DataBuffer.Timeout = value;
      }
    }

    /// <summary>
    /// Uses the shared one-byte scratch buffer; a read of zero bytes means the buffer timed out,
    /// which becomes a TimeoutException.
    /// </summary>
    public Int32 ReadByte()
    {
      Int32 n = m_DataBuffer.Read(m_byReadByteBuffer, 0, 1);
      if (n == 0)
        throw new System.TimeoutException();
      return m_byReadByteBuffer[0];
    }

    public String ReadLine()
    {
      return m_DataBuffer.ReadLine(m_strNewLine);
    }

    /// <summary>
    /// Reuses the buffer's line reader with the caller's terminator in place of NewLine.
    /// </summary>
    public String ReadTo(String strTo)
    {
      return m_DataBuffer.ReadLine(strTo);
    }

    /// <summary>
    /// Converts the text from UTF-16 to ASCII bytes, so each character yields one byte and
    /// characters outside ASCII are replaced by the converter's fallback, usually '?'.
    /// </summary>
    public void WriteText(String strText)
    {
      Encoding ENC_U = Encoding.Unicode;
      byte[] byArrayU = ENC_U.GetBytes(strText);
      var buffer = Encoding.Convert(Encoding.Unicode, Encoding.ASCII, byArrayU);
      m_SerialPortDriver.Write(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// With the default NewLine, "ABC" is sent as the five bytes A, B, C, CR, LF.
    /// </summary>
    public void WriteLine(String strText)
    {
      WriteText(strText + m_strNewLine);
    }

    public void WriteBytes(byte[] byBuffer, int nOffset, int nCount)
    {
      m_SerialPortDriver.Write(byBuffer, nOffset, nCount);
    }

    public int WriteTimeout
    {
      get
      {
        return m_SerialPortDriver.WriteTimeout;
      }
      set
      {
        m_SerialPortDriver.WriteTimeout = value;
      }
    }

    /// <summary>
    /// Copies the byte into the shared scratch array and writes only its first element.
    /// </summary>
    public void WriteByte(byte by)
    {
      m_byWriteByteBuffer[0] = by;
      m_SerialPortDriver.Write(m_byWriteByteBuffer, 0, 1);
    }

    public void DiscardOutBuffer()
    {
      m_SerialPortDriver.DiscardOutBuffer();
    }

    /// <summary>
    /// May return fewer than nCount bytes; only a result of zero is treated as a timeout.
    /// </summary>
    public Int32 ReadBytes(byte[] byBuffer, int nOffset, int nCount)
    {
      Int32 n = m_DataBuffer.Read(byBuffer, nOffset, nCount);
      if (n == 0)
        throw new System.TimeoutException();
      return n;
    }

    public Int32 BaudRate
    {
      get
      {
        return m_SerialPortDriver.BaudRate;
      }
      set
      {
        m_SerialPortDriver.BaudRate = value;
      }
    }

    public Int32 DataBits
    {
      get
      {
        return m_SerialPortDriver.DataBits;
      }
      set
      {
        m_SerialPortDriver.DataBits = value;
      }
    }

    public SerialPortParity Parity
    {
      get
      {
        return m_SerialPortDriver.Parity;
      }
      set
      {
        m_SerialPortDriver.Parity = value;
      }
    }

    public SerialPortStopBits StopBits
    {
      get
      {
        return m_SerialPortDriver.StopBits;
      }
      set
      {
        m_SerialPortDriver.StopBits = value;
      }
    }

    public SerialPortHandshake Handshake
    {
      get
      {
        return m_SerialPortDriver.Handshake;
      }
      set
      {
        m_SerialPortDriver.Handshake = value;
      }
    }


    /// <summary>
    /// Explicit implementation so that ISerialPort callers get and set the adapter's actual port
    /// name.
    /// </summary>
    string ISerialPort.PortName
    {
      get
      {
        return m_SerialPortDriver.PortName;
      }
      set
      {
        m_SerialPortDriver.PortName = value;
      }
    }
    #endregion 
  
    #region IBluetoothPort implementation
    /// <summary>
    /// Address and Handle are only stored and returned here; nothing in this class passes them to
    /// the adapter.
    /// </summary>
    public Int64 Address
    {
      get
      {
        return m_lBluetoothAddress;
      }
      set
      {
        m_lBluetoothAddress = value;
      }
    }

    /// <summary>
    /// Gets or sets the handle.
    /// </summary>
    /// <value>The handle.</value>
    public IntPtr Handle
    {
      get
      {
        return m_hnd;
      }
      set
      {
        m_hnd = value;
      }
    }
    #endregion
    
    #region IDisposableImplementation
    /// <summary>
    /// Stops the buffer before disposing the adapter and suppresses the finalizer, so its Close
    /// does not run on an already disposed adapter.
    /// </summary>
    public void Dispose()
    {
        m_DataBuffer.Stop();
        m_SerialPortDriver.Dispose();
        GC.SuppressFinalize(this);
    }
    #endregion
  }
}
