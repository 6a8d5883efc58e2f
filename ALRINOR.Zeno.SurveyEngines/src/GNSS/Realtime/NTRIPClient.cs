/*
 * Talks to an NTRIP caster over TCP, either to list its mount points or to stream correction data
 * from one of them. GetMountpoints opens its own short-lived TcpClient, sends "GET /", reads until
 * the source table ends or the stream goes idle, and returns the first field of each "STR;" record
 * that ParseSourceTable splits out. ConnectToMountpoint blocks the calling thread on the socket
 * made in the constructor. It connects, reports the outcome through OnConnectedToMountpoint,
 * requests the mount point and waits for "ICY 200 OK", then loops, forwarding received blocks to
 * OnCorrectionDataReceived and sending GGA position sentences when the timer allows.
 * CloseConnection, called from another thread, sets m_bDisconnect and waits on
 * m_waitHandleCloseConn, which ConnectToMountpoint's finally block signals after closing the
 * socket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ALRINOR.Zeno.GNSS.Realtime
{
    internal class NTRIPClient
    {
        // GGA messages are sent to the NTRIP Caster every c_nGGAMsgInterval milliseconds.
        const int c_nGGAMsgInterval = 10 * 1000;

        // Response to GET /
        const string c_strCasterHeader = "CAS;";
        /// <summary>
        /// Mount point record tag. ParseSourceTable starts the span here and splits the span into
        /// one entry per occurrence.
        /// </summary>
        const string c_strMountPtHeader = "STR;";
        /// <summary>
        /// ParseSourceTable returns an empty list when this text is absent from the response.
        /// </summary>
        const string c_strSourceTableStart = "SOURCETABLE"; // Source Table starts after \r\n
        /// <summary>
        /// GetMountpoints stops reading once this appears at any index above 0.
        /// </summary>
        const string c_strSourceTableEnd = "ENDSOURCETABLE";

        // Response to GET /BaseStream
        const string c_strNtripConnSuccessMsg = "ICY 200 OK";

        /// <summary>
        /// The delegate is invoked to send correction data received from the caster.
        /// </summary>
        public event RealtimeDeviceEvents.OnCorrectionDataReceivedEventHandler OnCorrectionDataReceived;
        private int m_nPort;
        /// <summary>
        /// Created once in the constructor. It is shut down and closed in ConnectToMountpoint's
        /// finally block.
        /// </summary>
        private Socket m_socket;
        /// <summary>
        /// Set by CloseConnection on another thread. The receive loop polls it between steps.
        /// </summary>
        private bool m_bDisconnect;
        /// <summary>
        /// Starts true so a GGA can go out on the first pass after the acknowledgement. The loop
        /// clears it after the first-GGA retry phase, and each timer tick sets it again.
        /// </summary>
        private bool m_bSendGGAMsg = true;
        private string m_strUserName = "";
        private string m_strPassword = "";
        string m_strServerAddress;
        System.Threading.Timer m_thrdTimer;

        /// <summary>
        /// Raised once per ConnectToMountpoint call with whether the TCP connect succeeded, before
        /// any HTTP exchange.
        /// </summary>
        public delegate void OnConnectedToMountpointEventHandler(bool Success);
        public event OnConnectedToMountpointEventHandler OnConnectedToMountpoint;

        /// <summary>
        /// Set at the end of every ConnectToMountpoint run, including early returns and exceptions.
        /// CloseConnection waits on it.
        /// </summary>
        AutoResetEvent m_waitHandleCloseConn = new AutoResetEvent(false);

        private static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Only stores the settings and creates an IPv4 TCP socket; no network traffic happens
        /// until a method is called.
        /// </summary>
        public NTRIPClient(string strServerAddress, int nPort, string strUserName, string strPassword)
        {
            this.m_strServerAddress = strServerAddress;
            this.m_nPort = nPort;
            this.m_strUserName = strUserName;
            this.m_strPassword = strPassword;

            this.m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        }


        public string ServerAddress
        {
            get { return m_strServerAddress; }
        }
        public int Port
        {
            get { return m_nPort; }
        }
        public string UserName
        {
            get { return m_strUserName; }
        }
        public string Password
        {
            get { return m_strPassword; }
        }

        /// <summary>
        /// Gets the list of mount points from the caster. A connection with the caster is established,
        /// and the mount points are received and be parsed.
        /// </summary>
        /// <returns></returns>
        public string[] GetMountpoints()
        {
            List<string> lstMntPts = new List<string>();

            try
            {
                // A literal IP address is parsed first. If parsing throws, the name is resolved
                // through DNS and only the first returned address is used.
                IPAddress ipAddress = null;
                // Connect to host
                try
                {
                    ipAddress = IPAddress.Parse(this.m_strServerAddress);
                }
                catch
                {
                    // The server address is probably the host name. Use the DNS to 
                    // derive the IP address.
                    IPHostEntry hostEntry = Dns.GetHostEntry(this.m_strServerAddress);
                    ipAddress = hostEntry.AddressList[0];
                }

                // Send request to the server.
                TcpClient tcpClient = new TcpClient();
                tcpClient.Connect(ipAddress, this.m_nPort);
                NetworkStream networkStream = tcpClient.GetStream();
                // Reads and writes that stall for 2000 ms throw. The exception goes through the
                // outer catch, which logs it and rethrows.
                networkStream.WriteTimeout = 2000; networkStream.ReadTimeout = 2000;
                StringBuilder sbHttpByte = new StringBuilder();
                sbHttpByte.Append("GET / HTTP/1.1\r\n");
                sbHttpByte.Append("User-Agent: NTRIP\r\n");

                // Basic Authentication.
                if (!string.IsNullOrEmpty(m_strUserName))
                {
                    // Builds Basic credentials as ASCII "user:password" in Base64; for example,
                    // user "a" and password "b" give "a:b", sent as "YTpi". The header is added
                    // only when a user name is set, and the password may be empty.
                    byte[] byteArray = Encoding.ASCII.GetBytes(this.m_strUserName + ":" + this.m_strPassword);
                    string auth = System.Convert.ToBase64String(byteArray, 0, byteArray.Length);
                    sbHttpByte.Append("Authorization: Basic " + auth + "\r\n");
                }

                // Asks the caster to close the connection after sending the source table.
                sbHttpByte.Append("Accept: */*\r\nConnection: close\r\n");
                // The empty line ends the HTTP headers; without it the caster keeps waiting for
                // more headers.
                sbHttpByte.Append("\r\n");

                byte[] byteHttp = Encoding.ASCII.GetBytes(sbHttpByte.ToString());
                networkStream.Write(byteHttp, 0, byteHttp.Length);
                // Gives the caster one second to start answering before the first blocking read.
                Thread.Sleep(1000);

                int iRead = 0; byte[] byteTemp = new byte[1024];
                StringBuilder sbResponse = new StringBuilder();

                // Counts consecutive reads after which no more data was pending. When another read
                // has data waiting, the count goes back to 0.
                int nDataUnavainableCount = 0;
                do
                {
                    // Reads up to 1024 bytes. Once the caster has closed the stream, this returns
                    // 0, so the idle counter rises on each pass and ends the loop after ten such
                    // reads.
                    iRead = networkStream.Read(byteTemp, 0, byteTemp.Length);
                    sbResponse.Append(Encoding.ASCII.GetString(byteTemp, 0, iRead));
                    if(sbResponse.ToString().IndexOf(c_strSourceTableEnd) > 0 || nDataUnavainableCount >= 10)
                    {
                        break;
                    }
                    nDataUnavainableCount = (!networkStream.DataAvailable) ? ++nDataUnavainableCount : 0;
                } while (true);

                networkStream.Close();
                tcpClient.Close();

                // ParseSourceTable returns each "STR;" record with its tag removed.
                IList<string> arrMntPts = ParseSourceTable(sbResponse.ToString());

                string[] values = null;
                char[] splitter = { ';' };
                foreach(string strMntpt in arrMntPts)
                {
                    values = strMntpt.Split(splitter);
                    // Keeps only the text before the first ';'. For example, the entry "A;x"
                    // yields the mount point name "A".
                    lstMntPts.Add(values[0]);
                }
            }
            catch (Exception ex)
            {
                // Logs the error and rethrows, so the caller sees the failure and receives no
                // partial list.
                log.Error("Exception: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
                throw;
            }
            return lstMntPts.ToArray();
        }

        /// <summary>
        /// Connects to the caster service at the mountpoint specified by its name.
        /// </summary>
        /// <param name="strMountptName">Name of the mountpoint to connect.</param>
        /// <remarks>
        /// Name of the mountpont should be obtained by invoking the <see cref="GetMountpoints"/> method.
        /// </remarks>
        /// Precondition: Must specify the callback delegate to receive the correction data.<br/>
        /// Postcondition: Connected to the caster service. Correction data begin sent, that should be received
        /// via callback delegate.
        public void ConnectToMountpoint(string strMountptName)
        {
            try
            {
                // Cleared at the start of each run so that a flag left by an earlier
                // CloseConnection does not stop this connection at once.
                this.m_bDisconnect = false;

                // Connect to host
                bool bConnected = false;
                try
                {
                    // A new TCP connection is opened only when the socket is not already
                    // connected.
                    if (!this.m_socket.Connected)
                    {
                        IPAddress ipAddress = null;
                        try
                        {
                            ipAddress = IPAddress.Parse(this.m_strServerAddress);
                        }
                        catch
                        {
                            // The server address is probably the host name. Use the DNS to 
                            // derive the IP address.
                            IPHostEntry hostEntry = Dns.GetHostEntry(this.m_strServerAddress);
                            ipAddress = hostEntry.AddressList[0];
                        }

                        this.m_socket.Connect(new IPEndPoint(ipAddress, this.m_nPort));
                    }
                    bConnected = m_socket.Connected;
                }
                catch (Exception ex)
                {
                    log.Error("Exception: StackTrace: " + ex.StackTrace + " Message: " + ex.Message);
                    bConnected = false;
                }
                finally
                {
                    // The finally block raises the event whether the connect succeeded or threw.
                    if (OnConnectedToMountpoint != null)
                        OnConnectedToMountpoint(bConnected);
                }

                // A failed connect returns without throwing. The outer finally still disposes the
                // timer, closes the socket and signals the wait handle.
                if (!bConnected) return;

                log.Debug("Connected to NTRIP server");

                StringBuilder sbHttpByte = new StringBuilder();
                // Send request to the server.
                sbHttpByte.Append("GET /" + strMountptName + " HTTP/1.1\r\n");
                sbHttpByte.Append("User-Agent: NTRIP Alrinor\r\n");

                // Basic Authentication.
                if (!string.IsNullOrEmpty(m_strUserName))
                {
                    byte[] byteArray = Encoding.ASCII.GetBytes(this.m_strUserName + ":" + this.m_strPassword);
                    string auth = System.Convert.ToBase64String(byteArray, 0, byteArray.Length);
                    sbHttpByte.Append("Authorization: Basic " + auth + "\r\n");
                }

                sbHttpByte.Append("Accept: */*\r\nConnection: close\r\n");
                sbHttpByte.Append("\r\n");

                byte[] byteHttp = Encoding.ASCII.GetBytes(sbHttpByte.ToString());
                this.m_socket.Send(byteHttp);
                // Waits three seconds so the HTTP response is likely to be queued before the loop
                // first checks Available.
                Thread.Sleep(3000); // There can be a delay in receiving http response.

                TimerCallback callBack = new TimerCallback(SendGGAMessage);
                // A due time of 0 fires the callback immediately, then every c_nGGAMsgInterval ms
                // on a thread-pool thread. The callback only sets m_bSendGGAMsg.
                this.m_thrdTimer = new System.Threading.Timer(callBack, null, 0, c_nGGAMsgInterval);

                // Stays null when the engine's device is not a positioning system, and then no GGA
                // is ever sent.
                ALRINOR.Zeno.GNSS.Devices.IGNSSPositioningSystem gnssPositioningSystem = GNSSMeasurementEngine.Device as ALRINOR.Zeno.GNSS.Devices.IGNSSPositioningSystem;

                int nReadLen = 0, iTryCount = 0;

                bool bRepeatFirstGGAMsg = true;

                // True until the first received block is checked for "ICY 200 OK". That block is
                // treated as the HTTP response, not as correction data.
                bool bNtripAckWait = true;
                while (true)
                {
                    if (this.m_bDisconnect) return;

                    // A GGA goes out only after the acknowledgement, when a positioning system
                    // exists, has a solution other than NoPosition, and the timer flag is set.
                    if (!bNtripAckWait && null != gnssPositioningSystem
                        && gnssPositioningSystem.PositionType != ALRINOR.Zeno.GNSS.GNSSSolutionType.NoPosition && this.m_bSendGGAMsg)
                    {
                        // Converts the current position into an NMEA GGA sentence. CRLF is
                        // appended before sending it as ASCII.
                        string strReadableStr = ALRINOR.Zeno.GNSS.GNSSPosition.ToGGAMessage(gnssPositioningSystem.Position).Message;

                        byteHttp = Encoding.ASCII.GetBytes(strReadableStr + "\r\n");
                        int nSentGGAMsgBytes = this.m_socket.Send(byteHttp);

                        log.Debug(string.Format("Sent GGA message to the NTRIP Caster: Message: {0}, ToSend: {1} bytes, Sent: {2} Bytes", strReadableStr, byteHttp.Length, nSentGGAMsgBytes));
                    }

                    // Retry phase after the acknowledgement. While no bytes are waiting, it sleeps
                    // one second and loops back; the flag stays set, so the GGA is sent again on
                    // each pass. iTryCount++ < 20 allows at most 20 passes, counting on from the
                    // value the 10 ms poll loop below left in iTryCount.
                    if (!bNtripAckWait && bRepeatFirstGGAMsg && iTryCount++ < 20 && 0 >= this.m_socket.Available)
                    {
                        log.Debug(string.Format("Not receiving correction data. Resending the first GGA message - Try {0}", iTryCount));
                        Thread.Sleep(1000);
                        continue;
                    }

                    // Once data is waiting or the retries run out, the retry phase ends. The GGA
                    // flag is cleared, so the next sentence waits for a timer tick.
                    bRepeatFirstGGAMsg = false;
                    m_bSendGGAMsg = false;

                    //Receive data in 1024 byte blocks.
                    iTryCount = 0;
                    // Polls Available up to 1000 times at 10 ms, about ten seconds, and stops
                    // early when a disconnect is requested.
                    while (0 >= (nReadLen = this.m_socket.Available) && iTryCount++ < 1000 && !this.m_bDisconnect)
                    {
                        Thread.Sleep(10);
                    }

                    // No bytes within the poll window end the loop. The method then returns
                    // normally through the finally block.
                    if (nReadLen <= 0)
                    {
                        log.Debug("No data has been received. Breaking out of the loop."); 
                        break;
                    }

                    if (this.m_bDisconnect) return;

                    byte[] byteArray = new byte[nReadLen];
                    // The buffer is sized to the bytes already available. Receive returns the
                    // count actually read, and that count is what is passed on.
                    nReadLen = this.m_socket.Receive(byteArray, nReadLen, SocketFlags.None);
                    if (bNtripAckWait)
                    {
                        string strHttpResp = Encoding.ASCII.GetString(byteArray, 0, nReadLen);

                        if (strHttpResp.IndexOf(c_strNtripConnSuccessMsg) < 0)
                        {
                            // The outer catch clears the subscribers and rethrows this to the
                            // caller.
                            throw new Exception("Could not connect to the NTRIP Caster");
                        }
                        else
                        {
                            bNtripAckWait = false;
                            bRepeatFirstGGAMsg = true;
                        }
                    }
                    else
                    {
                        log.Debug(string.Format("Received {0} bytes from the NTRIP Caster.", byteArray.Length.ToString()));

                        if (byteArray.Length > 0)
                        {
                            if (this.OnCorrectionDataReceived != null)
                            {
                                // Passes the raw bytes and their count to the subscriber; the
                                // bytes are not parsed here.
                                this.OnCorrectionDataReceived(byteArray, nReadLen);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in ConnectToMountpoint: " + ex.Message + ex.StackTrace);
                // Drops all correction-data subscribers on any error, so a caller must subscribe
                // again before reconnecting.
                this.OnCorrectionDataReceived = null;
                throw;
            }
            finally
            {
                if (m_thrdTimer != null)
                    m_thrdTimer.Dispose();
                m_thrdTimer = null;

                if (m_socket != null)
                {
                    try
                    {
                        try
                        {
                            // Shutdown and Close each sit in their own try block, so a failing
                            // Shutdown does not skip Close.
                            m_socket.Shutdown(SocketShutdown.Both);
                            log.Debug("NTRIPClient socket shutdown properly.");
                        }
                        catch (Exception e)
                        {
                            AppUtilities.LogError(log, e);
                        }
                    }
                    finally
                    {
                        try
                        {
                            m_socket.Close();
                            log.Debug("NTRIPClient socket closed.");
                        }
                        catch (Exception e)
                        {
                            AppUtilities.LogError(log, e);
                        }   
                    }
                }

                m_waitHandleCloseConn.Set();
            }
        }

        /// <summary>
        /// Disconnects from an NTRIP Caster mountpoint. 
        /// </summary>
        /// Disconnects from an NTRIP Caster Mountpoint. This should be invoked when the application
        /// saves the mountpoint.
        public void CloseConnection(int TimeOutInMilliSeconds)
        {
            // Clears any signal left from an earlier run so that the wait below only returns once
            // the current run finishes.
            m_waitHandleCloseConn.Reset();           

            this.m_bDisconnect = true;
            // Removing subscribers here stops delivery right away, even before the receive loop
            // notices m_bDisconnect.
            this.OnCorrectionDataReceived = null;
            // Waits up to the given time for ConnectToMountpoint's finally block. A timeout is
            // only logged. When no connection is running, the call waits for the full timeout.
            bool signalled = m_waitHandleCloseConn.WaitOne(TimeOutInMilliSeconds, false);
            log.Debug("Signalled from NTRIPClient.AutoResetEvent: " + signalled.ToString());
        }

        /// <summary>
        /// Parse the source table received from the server.
        /// </summary>
        /// <param name="strSourceTable"></param>
        /// <returns></returns>
        private IList<string> ParseSourceTable(string strSourceTable)
        {
            IList<string> lst = new List<string>();
            try
            {
                if (strSourceTable.IndexOf(c_strSourceTableStart) < 0)
                {
                    // Source table is not recieved.
                    return lst;
                }
                int nMntPtStartPos = strSourceTable.IndexOf(c_strMountPtHeader);
                // If "CAS;" is missing (-1) or comes before the first "STR;", the span runs to the
                // next-to-last character. With no "STR;" at all, Substring gets a negative start
                // and throws, and the catch returns the empty list.
                int nMntPtEndPos = strSourceTable.IndexOf(c_strCasterHeader);
                // The source table to take in account is from the first mountpoint, till the next caster or the END SOURCETABLE.
                if (nMntPtEndPos < nMntPtStartPos)
                    nMntPtEndPos = strSourceTable.Length - 1;

                string strMountPts = strSourceTable.Substring(nMntPtStartPos, nMntPtEndPos - nMntPtStartPos);

                int nMntStrPos = strMountPts.IndexOf(c_strMountPtHeader);
                if (nMntStrPos < 0)
                {
                    lst.Add(strMountPts);
                    return lst;
                }
                string strMntPt;
                while (true)
                {
                    nMntStrPos = strMountPts.IndexOf(c_strMountPtHeader);
                    // Removes the leading tag and looks for the next one. The text up to it
                    // becomes one trimmed entry, and the rest keeps its tag for the next pass.
                    // Example: "STR;A;x\r\nSTR;B;y\r\n" gives "A;x", then the untrimmed last entry
                    // "B;y\r\n".
                    string strWithoutHeader = strMountPts.Remove(nMntStrPos, c_strMountPtHeader.Length);
                    int nEndPos = strWithoutHeader.IndexOf(c_strMountPtHeader);
                    if (nEndPos < 0)
                    {
                        lst.Add(strWithoutHeader);
                        break;
                    }
                    strMntPt = strWithoutHeader.Substring(0, nEndPos);
                    strMountPts = strWithoutHeader.Remove(0, strMntPt.Length);
                    lst.Add(strMntPt.Trim());
                }
            }
            catch (Exception ex)
            {
                // Parse errors are logged and not rethrown; entries collected before the error are
                // returned.
                log.Error("Target: " + ex.StackTrace + " Message: " + ex.Message);
            }
            return lst;
        }
        /// <summary>
        /// Timer callback. It runs on a thread-pool thread and only raises the flag read by
        /// ConnectToMountpoint.
        /// </summary>
        private void SendGGAMessage(object objStateInfo)
        {
            this.m_bSendGGAMsg = true;
        }
    }
}
