namespace ALRINOR.Zeno.Ports
{
  /// <summary>
  /// Byte-level transfer over a named serial port. Open and Close may be called repeatedly without
  /// effect.
  /// </summary>
  internal interface ISerialDataTransfer
  {
    /// <summary>
    /// Port name.
    /// </summary>
    string PortName
    {
      // Set PortName before calling Open.
      get;
      set;
    }
    /// <summary>
    /// Initialize the serail port i.e.open the port and
    /// call appropriate functions.
    /// The port must be open before this is called.
    /// </summary>
    void Init();
    /// <summary>
    /// Open the serial port.
    /// After this call the port is opened.
    /// Another call for open port will not have any effect.
    /// </summary>
    void Open();
    /// <summary>
    /// Close the serial port.
    /// After this call the port is closed.
    /// Another call for close port will not have any effect.
    /// </summary>
    void Close();
    /// <summary>
    /// Check whether port is open.
    /// </summary>
    /// <returns>true if the serial port is open</returns>
    bool IsOpen();
    /// <summary>
    /// Read from the serial port.
    /// </summary>
    /// <param name="byBuffer">Reference to the buffer</param>
    /// <param name="nOffset">Offset with in the buffer</param>
    /// <param name="nCount">Number of bytes to read.</param>
    /// <returns>The number of bytes actually read. 0 represents the stream is empty.</returns>
    int Read(byte[] byBuffer, int nOffset, int nCount);
    /// <summary>
    /// Write to the serial port.
    /// </summary>
    /// <param name="byBuffer">Reference to the buffer</param>
    /// <param name="nOffset">Offset with in the buffer</param>
    /// <param name="nCount">Number of bytes to read.</param>
    /// <returns>The number of written bytes.</returns>
    int Write(byte[] byBuffer, int nOffset, int nCount);
  }
}
