using System;
using System.Runtime.InteropServices;
using System.IO.Ports;

namespace ALRINOR.Zeno.Ports
{
  /// <summary>
  /// Represents a virtual serial communication port on the target device.
  /// The port supports transmition/receiption of general data as well as specific text format data.
  /// </summary>
  [Guid("926F13D2-4A8B-4b4d-AEF4-D6E3FD731415"),
  ComVisible(true),
  InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface ISerialPort
  {
    /// <summary>
    /// Returns the name of the port that is used to communicate with a peripheral device.
    /// </summary>
    String PortName
    {
      // The interface is IUnknown-based, so COM clients bind by vtable slot. Reordering, inserting
      // or removing members breaks existing clients.
      get; set;
    }

    /// <summary>
    /// Returns the baud rate that is used for communication with a peripheral device.
    /// </summary>
    Int32 BaudRate
    {
      get; set;
    }

    /// <summary>
    /// Returns the number of data bits that is used for communication with a peripheral device.
    /// </summary>
    Int32 DataBits
    {
      get; set;
    }

    /// <summary>
    /// Returns the Parity that is set for the port.
    /// </summary>
    SerialPortParity Parity
    {
      get; set;
    }

    /// <summary>
    /// Returns the number of stop bits that is used for communication with a peripheral device.
    /// </summary>
    SerialPortStopBits StopBits
    {
      get; set;
    }

    /// <summary>
    /// Returns the Handshake that is set for the port.
    /// </summary>
    SerialPortHandshake Handshake
    {
      get; set;
    }
  };

  /// <summary>
  /// Specifies the parity that is used for communication with a peripheral device.
  /// </summary>
  [Guid("9F284EC4-0F8D-49F1-90F5-3DFCFA2622FE"),
  ComVisible(true)]
  public enum SerialPortParity
  {
    /// <summary>
    /// These values match System.IO.Ports.Parity, so the two can be converted with a plain cast.
    /// Keep the numbers unchanged.
    /// </summary>
    None = 0,
    Odd = 1,
    Even = 2,
    Mark = 3,
    Space = 4,
  }

  /// <summary>
  /// Specifies the number of stop bits that is used for communication with a peripheral device.
  /// </summary>
  [Guid("EA87B9CA-F8B6-4F86-8F4D-ACB953C8D7BE"),
  ComVisible(true)]
  public enum SerialPortStopBits
  {
    /// <summary>
    /// These values match System.IO.Ports.StopBits, including OnePointFive = 3, so a direct cast
    /// works.
    /// </summary>
    None = 0,
    One = 1,
    Two = 2,
    OnePointFive = 3
  }

  /// <summary>
  /// Specifies the handshake protocol that is used in reeive/send data with a peripheral device.
  /// </summary>
  [Guid("A2A4A656-F149-43CB-BC40-E6C25694338B"),
  ComVisible(true)]
  public enum SerialPortHandshake
  {
    /// <summary>
    /// These values match System.IO.Ports.Handshake, so a direct cast works.
    /// </summary>
    None = 0,
    XOnXOff = 1,
    RequestToSend = 2,
    RequestToSendXOnXOff = 3,
  }
}
