/*
 * Moves bytes between the program and a receiver through a device driver reached by name, such as
 * SAN1:. Open gets a handle with CreateFile. Read and Write pass a TransferData block to
 * DeviceIoControl and return the byte count the driver reports. Close releases the handle and any
 * log file. While no handle is open, Read and Write return 0. When Logfile is set before Open,
 * every byte read or written is appended to that file behind time-stamped markers. Errors in Read
 * and Write are logged and swallowed, not thrown.
 */
using System;
using System.Text;

using ALRINOR.Zeno.GNSS;
using ALRINOR.SystemUtilities;
using Win32 = ALRINOR.SystemUtilities.Win32;

namespace ALRINOR.Zeno.Ports
{
    internal class NovatelUSBAdapter : ISerialDataTransfer
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private const int OPEN_EXISTING = 3;
        private const int FILE_ANY_ACCESS = 0;
        private const int FILE_SHARE_READ  = 0x00000001; 
        private const int FILE_SHARE_WRITE = 0x00000002;
        private const int FILE_FLAG_OVERLAPPED  = 0x40000000; 
        private const int GENERIC_READ  = unchecked((int)0x80000000); 
        private const int GENERIC_WRITE = 0x40000000; 
        private const int METHOD_BUFFERED = 0; 
        private const int INVALID_HANDLE_VALUE = -1;
        private const int FILE_DEVICE_NOVME = 0x0000F001;
        /// <summary>
        /// These follow the Windows CTL_CODE layout: device type 0xF001 in bits 16 and up, access 0
        /// in bits 14–15, function in bits 2–13, method 0 in bits 0–1. Write uses function 0xF01,
        /// giving 0xF0013C04, and read uses 0xF02, giving 0xF0013C08.
        /// </summary>
        private const int IOCTL_NOVME_WRITE = unchecked((int)((FILE_DEVICE_NOVME << 16) | (FILE_ANY_ACCESS << 14) | (0xF01 << 2) | METHOD_BUFFERED));
        private const int IOCTL_NOVME_READ = unchecked((int)((FILE_DEVICE_NOVME << 16) | (FILE_ANY_ACCESS << 14) | (0xF02 << 2) | METHOD_BUFFERED));

        private string m_strPortName;
        /// <summary>
        /// Time of the last read marker in the log. Zero ticks means no marker has been written
        /// yet.
        /// </summary>
        private DateTime m_dt;

        private string m_strLogFile;
        private System.IO.FileStream m_CommunicationLogFile;

        private IntPtr m_hUSBPort = (IntPtr)INVALID_HANDLE_VALUE;

        /// <summary>
        /// Leaves the port name null, so PortName must be set before Open.
        /// </summary>
        public NovatelUSBAdapter()
        { 
        }

        public NovatelUSBAdapter(USBPort.Channel chn)
        {
            // Channels One, Two and Three map to SAN1:, SAN2: and SAN3:. Any other value throws.
            switch (chn)
            {
                case USBPort.Channel.One:
                    m_strPortName = "SAN1:";
                    break;
                case USBPort.Channel.Two:
                    m_strPortName = "SAN2:";
                    break;
                case USBPort.Channel.Three:
                    m_strPortName = "SAN3:";
                    break;
                default:
                    throw new Exception("Invlaid USB channel!");
            }
        }

        public NovatelUSBAdapter(string strPortName)
        {
            m_strPortName = strPortName;
        }

        #region public: class properties
        /// <summary>
        /// Takes effect only at the next Open, which is where the file is opened.
        /// </summary>
        internal string Logfile
        {
            get 
            {
                return m_strLogFile; 
            }
            set 
            {
                m_strLogFile = value; 
            }
        }

        public string PortName
        {
            get
            {
                return m_strPortName;
            }
            set
            {
                m_strPortName = value;
            }
        }
        #endregion

        #region public: class functions
        public void Init()
        {

        }

        public void Open()
        {
            Win32.SECURITY_ATTRIBUTES SecurityAttributes = new Win32.SECURITY_ATTRIBUTES();   // Needed for CreateFile(...)
            m_hUSBPort = (IntPtr)Win32.CreateFile(m_strPortName, GENERIC_READ | GENERIC_WRITE, 
                                                  FILE_SHARE_READ | FILE_SHARE_WRITE, ref SecurityAttributes, 
                                                  OPEN_EXISTING, FILE_ANY_ACCESS, IntPtr.Zero);
                                                  

            // A failed CreateFile throws with the Win32 error code, and the handle stays invalid.
            if (m_hUSBPort == (IntPtr)INVALID_HANDLE_VALUE)
            {
                throw new Exception("Could not open Device: " + Win32.GetLastError());
            }

            try
            {
                if (!String.IsNullOrEmpty(m_strLogFile))
                {
                    // OpenOrCreate followed by seeking to the end appends to an existing log. If
                    // the file cannot be opened, the error is logged and the port stays open
                    // without a log.
                    m_CommunicationLogFile = System.IO.File.Open(m_strLogFile, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
                    m_CommunicationLogFile.Seek(0, System.IO.SeekOrigin.End);
                }
            }
            catch (Exception exct)
            {
                log.Error("Exception: Message: " + exct.Message + " StackTrace: " + exct.StackTrace);
            }
        }

        public void Close()
        {
            if (m_hUSBPort != (IntPtr)INVALID_HANDLE_VALUE)
            {
                Win32.CloseHandle(m_hUSBPort);
            }
            
            // After Close the handle and log are cleared, so a second Close does nothing more and
            // IsOpen returns false.
            m_hUSBPort = (IntPtr)INVALID_HANDLE_VALUE;

            if (m_CommunicationLogFile != null)
                m_CommunicationLogFile.Close();
            m_CommunicationLogFile = null;
        }

        public bool IsOpen()
        {
            return m_hUSBPort != (IntPtr)INVALID_HANDLE_VALUE ? true : false;
        }

        public unsafe int Read(byte[] byBuffer, int nOffset, int nCount)
        {
            if (m_hUSBPort == (IntPtr)INVALID_HANDLE_VALUE)
                return 0;

            int nNrOfBytes = 0;
            try
            {
                TransferData instTransferData = new TransferData();
                instTransferData.Version = 1;
                instTransferData.Timeout = 500;
                instTransferData.NoOfBytes = nCount;
                // For a read the TransferData carries no buffer pointer. The driver fills the
                // output buffer p, up to nCount bytes.
                instTransferData.lpBuffer = IntPtr.Zero;

                // Pinning byBuffer[nOffset] needs nOffset inside the array. Otherwise the
                // exception is logged and 0 is returned.
                fixed (byte* p = &byBuffer[nOffset])
                {
                    Win32.OVERLAPPED overlapped = new Win32.OVERLAPPED();
                    Win32.DeviceIoControl(m_hUSBPort, IOCTL_NOVME_READ, (IntPtr)(&instTransferData), 
                                          sizeof(TransferData), (IntPtr)p, nCount, ref nNrOfBytes, ref overlapped);

                    if (m_CommunicationLogFile != null && nNrOfBytes > 0)
                    {
                        DateTime dtnow = DateTime.Now;
                        // A new "[R:time]" marker is written only on the first logged read or when
                        // more than 0.4 s (4,000,000 ticks) have passed since the last marker.
                        // Reads at 10.00 s and 10.30 s share one marker, and a read at 10.45 s
                        // gets a new one.
                        if (m_dt.Ticks == 0 || (dtnow.Ticks - m_dt.Ticks) / 10000000.0 > 0.4)
                        {
                            m_dt = dtnow;
                            string strPre = String.Format("[R:{0}]", dtnow.ToString("hh:mm:ss.fff"));
                            byte[] byPre = System.Text.Encoding.ASCII.GetBytes(strPre);
                            m_CommunicationLogFile.Write(byPre, 0, byPre.Length);
                        }
                        m_CommunicationLogFile.Write(byBuffer, nOffset, nNrOfBytes);
                    }
                }
            }
            catch (Exception exct)
            {
                log.Error("Exception: Message: " + exct.Message + " StackTrace: " + exct.StackTrace);
            }      

            return nNrOfBytes;
        }

        public unsafe int Write(byte[] byBuffer, int nOffset, int nCount)
        {
            if (m_hUSBPort == (IntPtr)INVALID_HANDLE_VALUE)
                return 0;

            // Moving the marker time back 5 s, well over the 0.4 s gap, makes the next read after
            // a write start with its own "[R:...]" marker.
            if (m_CommunicationLogFile != null && m_dt.Ticks > 0)
                m_dt = m_dt.Subtract(new TimeSpan(0, 0, 5));

            int nNrOfBytes = 0;
            try
            {
                TransferData instTransferData = new TransferData();
                instTransferData.Version = 1;
                instTransferData.Timeout = 500;              
                instTransferData.NoOfBytes = nCount;

                fixed (byte* p = &byBuffer[nOffset])
                {
                    // For a write the data pointer goes inside TransferData, and no output buffer
                    // is passed.
                    instTransferData.lpBuffer = (IntPtr)p;

                    Win32.OVERLAPPED overlapped = new Win32.OVERLAPPED();
                    Win32.DeviceIoControl(m_hUSBPort, IOCTL_NOVME_WRITE, (IntPtr)(&instTransferData), sizeof(TransferData), (IntPtr)0, 0, ref nNrOfBytes, ref overlapped);

                    if (m_CommunicationLogFile != null)
                    {
                        // The marker shows requested and sent counts, for example
                        // "[W:10:15:02.123(20/20)]". All nCount bytes are logged even when fewer
                        // were sent.
                        string strPre = String.Format("[W:{0}({1}/{2})]", DateTime.Now.ToString("hh:mm:ss.fff"), nCount, nNrOfBytes);
                        byte[] byPre = System.Text.Encoding.ASCII.GetBytes(strPre);
                        m_CommunicationLogFile.Write(byPre, 0, byPre.Length);
                        m_CommunicationLogFile.Write(byBuffer, nOffset, nCount);
                    }
                }
            }
            catch (Exception exct)
            {
                log.Error("Exception: Message: " + exct.Message + " StackTrace: " + exct.StackTrace);
            }   
            return nNrOfBytes;
        }
        #endregion
    }
}
