/*
 * Defines a COM-visible port contract shaped like SerialPort, with open and close, line- or
 * delimiter-based text reads, text and byte writes and a log file name; IVirtualPort2 adds a write
 * timeout, byte-level output, output discarding and bulk reads.
 */
using System;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;

namespace ALRINOR.Zeno.Ports
{
  [Guid("F615D90E-5152-4d0a-9FB3-8F3842229C41"),
   InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
   ComVisible(true)]
  public interface IVirtualPort
  {
    String PortName
    {
      get;
      set;
    }
    String Logfile
    {
      get;
      set;
    }
    String NewLine
    {
      get;
      set;
    }
    Encoding Encoding
    {
      get;
      set;
    }
    int BytesToRead
    {
      get;
    }
    Boolean IsOpen
    {
      get;
    }
    int ReadTimeout
    {
      get;
      set;
    }
    void Open();
    void Close();
    void DiscardInBuffer();
    int ReadByte();
    String ReadLine();
    String ReadTo(String strTo);
    void WriteText(String strText);
    void WriteLine(String strText);
    /// <summary>
    /// The offset and count let callers send part of a larger buffer.
    /// </summary>
    void WriteBytes(byte[] byBuffer, int nOffset, int nCount);
  };

  public interface IVirtualPort2 : IVirtualPort
  {
    int WriteTimeout
    {
      get;
      set;
    }
    void WriteByte(byte by);
    void DiscardOutBuffer();
    int ReadBytes(byte[] byBuffer, int nOffset, int nCount);
  };
}
