/*
 * Wraps a System.IO.Ports.SerialPort behind the ISerialPort and ISerialDataTransfer interfaces.
 * Port settings are kept in fields until Open builds a new port from them. Access to the port goes
 * through thisLock. Close hands the slow shutdown to a background thread. Open, IsOpen, Read and
 * Write first wait up to ten seconds in IsPortReady for that thread and throw TimeoutException if
 * it is still running. When Logfile is set before Open, every byte read and written is appended to
 * that file, with short time tags.
 */
using System;
using System.Text;
using ALRINOR.Zeno.Ports;
using System.IO.Ports;
using System.Threading;
using System.Reflection;
using log4net;
using System.IO;

namespace ALRINOR.Zeno.Ports
{
    internal class SerialPortAdapter : ISerialDataTransfer, ISerialPort, IDisposable
    {
        static private  ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region data members
        /// <summary>
        /// Guards m_SerialPort across callers and the background closing thread.
        /// </summary>
        object             thisLock = new object();
        /// <summary>
        /// Time of the last read tag; zero ticks until the first logged read.
        /// </summary>
        DateTime           m_dt;
        string             m_strLogFile;
        /// <summary>
        /// Set by Close and cleared by IsPortReady once the thread has finished.
        /// </summary>
        Thread             m_threadCloseSerialPort;
        /// <summary>
        /// Opened by Open only when Logfile is set, and closed by Close.
        /// </summary>
        FileStream         m_CommunicationLogFile;
        private string                m_strPortName;
        private SerialPort            m_SerialPort;
        /// <summary>
        /// Defaults are 8 data bits, 115200 baud and one stop bit; parity and handshake start at
        /// their enum's zero value.
        /// </summary>
        private int                   m_nDataBits          = 8;
        private int                   m_nBaudRate          = 115200;
        private SerialPortParity      m_eParity;
        private SerialPortStopBits    m_eStopBits          = SerialPortStopBits.One;
        private SerialPortHandshake   m_eHandshake;
        #endregion

        #region constructor (public)
        public SerialPortAdapter()
        {
        }
        public SerialPortAdapter(string strPortName)
        {
            this.m_strPortName      = strPortName;
        }
        public SerialPortAdapter(string             strPortName,
                                 int                nBaudRate,
                                 Parity             eParity,
                                 int                nDataBits,
                                 StopBits           eStopBits)
        {
            this.m_strPortName      = strPortName;
            this.m_nDataBits        = nDataBits;
            this.m_nBaudRate        = nBaudRate;
            // The casts keep the numeric value, so these enums must use the same numbers as their
            // System.IO.Ports counterparts; Open casts them back.
            this.m_eParity          = (SerialPortParity)eParity;
            this.m_eStopBits        = (SerialPortStopBits)eStopBits;
        }

        /// <summary>
        /// Read only by Open, so a change takes effect at the next Open.
        /// </summary>
        public string Logfile
        {
            get { return this.m_strLogFile; }
            set { this.m_strLogFile = value; }
        }
        #endregion


        #region ISerialPort Member

        /// <summary>
        /// Does nothing when no port exists yet, and swallows errors from the port.
        /// </summary>
        public void DiscardInBuffer()
        {
            try
            {
                lock (thisLock)
                {
                    if (m_SerialPort != null)
                    {
                        m_SerialPort.DiscardInBuffer();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void DiscardOutBuffer()
        {
            try
            {
                lock (thisLock)
                {
                    if (m_SerialPort != null)
                    {
                        m_SerialPort.DiscardOutBuffer();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns -1 when no port exists. A value set before Open is lost, because Open creates a
        /// new port with a 500 ms write timeout.
        /// </summary>
        public int WriteTimeout
        {
            get
            {
                if (m_SerialPort == null)
                    return -1;
                else
                    return m_SerialPort.WriteTimeout;
            }
            set
            {
                if (m_SerialPort != null)
                    m_SerialPort.WriteTimeout = value;
            }
        }

        /// <summary>
        /// COM probs: sometimes Windows holds the serial port after the .Close() is called.
        /// So this will want for the port to free after the close. If it can't do it in a reasonable
        /// amount of time it throws an exception.
        /// </summary>
        private void IsPortReady()
        {
            // With no pending close there is nothing to wait for.
            if (null != m_threadCloseSerialPort)
            {
                // Waits at most 10000 ms for CloseSerialPort to finish.
                if (this.m_threadCloseSerialPort.Join(10000))
                {
                    // Clearing the field lets later calls skip the join.
                    this.m_threadCloseSerialPort = null;
                    return;
                }
                else
                { 
                    log.Error(String.Format("IsPortReady: The serial port: {0} seems not to be closed yet.",
                                            this.m_strPortName));
                    throw new TimeoutException();
                }
            }
        }

        /// <summary>
        /// Runs on the thread started by Close. It holds the lock through both sleeps, about two
        /// seconds in all, so other port access waits that long.
        /// </summary>
        private void CloseSerialPort()
        {
            try
            {
                try
                {
                    lock (thisLock)
                    {
                        if (m_SerialPort.IsOpen)
                        {
                            try { m_SerialPort.DiscardInBuffer(); }
                            catch { };
                            try { m_SerialPort.DiscardOutBuffer(); }
                            catch { };
                            Thread.Sleep(500);

                            m_SerialPort.Close();

                            Thread.Sleep(1500);

                            log.Debug("Successfully closed serial port: " + m_SerialPort.PortName);
                        }
                    } // lock
                }
                catch (Exception e)
                {
                    log.Error("Exception in SerialPortAdapter::CloseSerialPort: ", e);
                }
            }
            finally
            {
                // Runs even if closing throws, so IsOpen then reports false and the next Open
                // builds a fresh port.
                m_SerialPort = null;
            }
        }


        public string PortName
        {
            get
            {
                return this.m_strPortName;
            }
            set
            {
                this.m_strPortName = value;
            }
        }

        public void Init()
        {
        }

        public void Open()
        {
            // Must come before taking the lock, so a port still being closed is finished before a
            // new one is made.
            IsPortReady();

            lock (thisLock)
            {
                log.DebugFormat("Open COM port: {0} / Baudrate: {1}",
                    string.IsNullOrEmpty(this.m_strPortName) ? "" : this.m_strPortName,
                    this.m_nBaudRate);

                if (m_SerialPort != null)
                {
                    // Any earlier port object is disposed before it is replaced.
                    m_SerialPort.Dispose();
                }

                m_SerialPort = new SerialPort(this.m_strPortName, this.m_nBaudRate,
                    (System.IO.Ports.Parity)this.m_eParity, this.m_nDataBits,
                    (System.IO.Ports.StopBits)this.m_eStopBits);

                // SerialPort.Read throws TimeoutException when no byte arrives within 50 ms.
                m_SerialPort.ReadTimeout = 50;
                m_SerialPort.WriteTimeout = 500;
                m_SerialPort.Handshake = (System.IO.Ports.Handshake)this.m_eHandshake;
                // If the port cannot be opened the exception propagates, and the log file is not
                // opened.
                m_SerialPort.Open();
            }

            try
            {
                if (string.IsNullOrEmpty(this.m_strLogFile) == false)
                {
                    // OpenOrCreate plus seeking to the end appends to an existing log. Failures
                    // are swallowed, so logging then stays off.
                    this.m_CommunicationLogFile = File.Open(m_strLogFile, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                    this.m_CommunicationLogFile.Seek(0, SeekOrigin.End);
                }
            }
            catch
            {
            }
        }

        public void Close()
        {
            if (IsOpen())
            {
                log.Debug("Closing SerialPort: " + m_SerialPort.PortName);

                // Close returns before the port is actually closed; IsPortReady waits for this
                // thread.
                m_threadCloseSerialPort = new Thread(CloseSerialPort);
                // A background thread does not keep the process alive.
                m_threadCloseSerialPort.IsBackground = true;
                m_threadCloseSerialPort.Start();
                // The log file is closed at once on the caller's thread, not on the closing
                // thread.
                if (this.m_CommunicationLogFile != null)
                {
                    this.m_CommunicationLogFile.Flush();
                    this.m_CommunicationLogFile.Close();
                }
                this.m_CommunicationLogFile = null;
            }
        }

        /// <summary>
        /// Waits for any pending close first, then reports false when no port object exists.
        /// </summary>
        public bool IsOpen()
        {
            IsPortReady();

            lock (thisLock)
            {
                if (m_SerialPort == null)
                {
                    return false;
                }

                return m_SerialPort.IsOpen;
            }
        }

        /// <summary>
        /// Expects a successful Open, since the port is used without a null check. The count
        /// returned comes from SerialPort.Read and can be less than nCount.
        /// </summary>
        public int Read(byte[] byBuffer, int nOffset, int nCount)
        {
            int nRead = 0;

            IsPortReady();

            lock (thisLock)
            {
                nRead = m_SerialPort.Read(byBuffer, nOffset, nCount);
            }
            if (this.m_CommunicationLogFile != null && nRead > 0)
            {
                DateTime dt = DateTime.Now;
                // Ticks are 100 ns, so dividing by 10000 and then by 1000 gives seconds; 5,000,000
                // ticks is 0.5 s, which is over the 0.4 s limit and writes a tag. "hh" is a
                // 12-hour clock without an AM/PM marker.
                if (m_dt.Ticks == 0 || ((dt.Ticks - m_dt.Ticks) / 10000.0 / 1000.0) > 0.4)
                {
                    // Updated only when a tag is written, so the gap is measured from the last
                    // tag, not from the last read.
                    this.m_dt = dt;
                    string strTimeInfo = string.Format("[R:{0}]", DateTime.Now.ToString("hh:mm:ss.fff"));
                    byte[] byComBuffer = Encoding.ASCII.GetBytes(strTimeInfo);
                    this.m_CommunicationLogFile.Write(byComBuffer, 0, byComBuffer.Length);
                }

                // The raw bytes follow the tag, or follow the previous read's bytes when no tag
                // was due.
                this.m_CommunicationLogFile.Write(byBuffer, nOffset, nRead);
            }

            return nRead;
        }

        public int Write(byte[] byBuffer, int nOffset, int nCount)
        {
            IsPortReady();

            lock (thisLock)
            {
                m_SerialPort.Write(byBuffer, nOffset, nCount);
            }

            if (this.m_CommunicationLogFile != null)
            {
                // Every write gets a tag with the byte count shown twice, followed by the bytes
                // written.
                string strTimeInfo = string.Format("[W:{0}({1}/{2})]",
                    DateTime.Now.ToString("hh:mm:ss.fff"),
                    nCount, nCount);
                byte[] byComBuffer = Encoding.ASCII.GetBytes(strTimeInfo);
                this.m_CommunicationLogFile.Write(byComBuffer, 0, byComBuffer.Length);
                this.m_CommunicationLogFile.Write(byBuffer, nOffset, nCount);
            }
            // SerialPort.Write either sends all bytes or throws, so nCount is returned.
            return nCount;
        }

        /// <summary>
        /// These settings, like the ones below, are used only when Open creates the next port.
        /// </summary>
        public int BaudRate
        {
            get { return this.m_nBaudRate; }
            set { this.m_nBaudRate = value; }
        }

        public int DataBits
        {
            get { return this.m_nDataBits; }
            set { this.m_nDataBits = value; }
        }

        public SerialPortParity Parity
        {
            get { return this.m_eParity; }
            set { this.m_eParity = value; }
        }

        public SerialPortStopBits StopBits
        {
            get { return this.m_eStopBits; }
            set { this.m_eStopBits = value; }
        }

        public SerialPortHandshake Handshake
        {
            get { return this.m_eHandshake; }
            set { this.m_eHandshake = value; }
        }

        /// <summary>
        /// Disposes only the port and swallows errors. It does not go through Close, so it neither
        /// waits for a pending close nor touches the log file.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (this.m_SerialPort != null)
                    this.m_SerialPort.Dispose();
            }
            catch (Exception)
            {
            }
        }

        #endregion

    }
}
