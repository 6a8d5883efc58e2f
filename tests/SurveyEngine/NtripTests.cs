/*
 * Runs a small NTRIP caster in the test process and checks the client against it. Caster accepts
 * each TCP connection on a background thread and answers once, based on the request line and the
 * Basic auth header: a 401 without the expected credentials, the source table for the root path,
 * or an endless-looking correction stream for MP1. The tests read the mountpoint list, subscribe
 * to correction data, run the blocking mountpoint connection on a worker thread and close it from
 * the test thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ALRINOR.Zeno.GNSS.Realtime;
using Xunit;

namespace GARRALIA.Tests.SurveyEngine
{
    /// <summary>
    /// A small NTRIP caster on 127.0.0.1: Basic auth user "rover" / "secret"; mountpoint MP1 streams
    /// numbered 4-byte correction blocks (D3 00 01 n) every 200 ms until the client hangs up.
    /// </summary>
    internal sealed class Caster : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port, so parallel or repeated runs do not collide;
        /// Port reads the chosen one back once the listener has started.
        /// </summary>
        private readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);

        public Caster()
        {
            m_listener.Start();
            // The accept loop runs on a background thread so it cannot keep the test process alive
            // after the caster is disposed.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; } }

        private void Serve()
        {
            try
            {
                // The loop ends only when Stop in Dispose makes the blocked accept throw; both
                // exception types are swallowed for that reason.
                while (true)
                {
                    TcpClient client = m_listener.AcceptTcpClient();
                    new Thread(() => Answer(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private static void Answer(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string strRequest = reader.ReadLine();
                bool bAuthorized = false;
                string strLine;
                // Headers are read up to the blank line that ends them, and any line equal to the
                // expected Authorization header marks the request as authorized.
                while (!string.IsNullOrEmpty(strLine = reader.ReadLine()))
                    if (strLine == "Authorization: Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("rover:secret")))
                        bAuthorized = true;
                Action<string> send = s => { byte[] b = Encoding.ASCII.GetBytes(s); stream.Write(b, 0, b.Length); };
                // Any other authorized request gets no reply, and the connection is closed when
                // the using block ends.
                if (!bAuthorized)
                    send("HTTP/1.1 401 Unauthorized\r\nWWW-Authenticate: Basic realm=\"/\"\r\n\r\n");
                else if (strRequest.StartsWith("GET / "))
                    send("SOURCETABLE 200 OK\r\nContent-Type: text/plain\r\n\r\n" +
                         "STR;MP1;Bern;RTCM 3.1;1004(1),1006(10);2;GPS;NET;CHE;46.95;7.44;1;0;sNTRIP;none;B;N;9600;\r\n" +
                         "STR;MP2;Zurich;RTCM 3.1;1004(1);2;GPS;NET;CHE;47.37;8.54;1;0;sNTRIP;none;B;N;9600;\r\n" +
                         "ENDSOURCETABLE\r\n");
                else if (strRequest.StartsWith("GET /MP1 "))
                {
                    send("ICY 200 OK\r\n");
                    try
                    {
                        // At most 150 blocks, one every 200 ms, so a stream runs at most about 30
                        // seconds; the last byte is the block counter 0 to 149.
                        for (byte n = 0; n < 150; n++)
                        {
                            Thread.Sleep(200);
                            // Once the client hangs up, the write throws IOException, which ends
                            // the stream quietly.
                            stream.Write(new byte[] { 0xD3, 0, 1, n }, 0, 4);
                        }
                    }
                    catch (IOException) { }
                }
            }
        }

        public void Dispose() { m_listener.Stop(); }
    }

    public class NtripTests
    {
        [Fact]
        public void FetchesSourceTableAndCorrectionsFromCaster()
        {
            using (Caster caster = new Caster())
            {
                NTRIPClient client = new NTRIPClient("127.0.0.1", caster.Port, "rover", "secret");
                // The list comes from the two STR lines of the source table, in table order.
                Assert.Equal(new[] { "MP1", "MP2" }, client.GetMountpoints());

                List<byte> received = new List<byte>();
                client.OnCorrectionDataReceived += (data, len) => { lock (received) for (int i = 0; i < len; i++) received.Add(data[i]); };
                // The mountpoint connection runs on its own thread because the test stops it from
                // outside; whatever it throws on close is swallowed.
                Thread thread = new Thread(() => { try { client.ConnectToMountpoint("MP1"); } catch (Exception) { } });
                thread.Start();
                // Waits up to 300 × 50 ms = 15 s for at least three 4-byte blocks.
                for (int i = 0; i < 300 && received.Count < 12; i++) Thread.Sleep(50);
                client.CloseConnection(5000);
                thread.Join(10000);

                // The stream arrives whole and in order from the block after the acknowledgement on.
                lock (received)
                {
                    Assert.True(received.Count >= 12 && received.Count % 4 == 0);
                    for (int i = 0; i < received.Count; i += 4)
                    {
                        Assert.Equal(new byte[] { 0xD3, 0, 1 }, received.GetRange(i, 3));
                        // Each block's counter is one more than the previous block's; for example,
                        // the block at i = 4 has its counter at index 7, which must equal index 3
                        // plus one.
                        if (i > 0) Assert.Equal(received[i - 1] + 1, received[i + 3]);
                    }
                }
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            using (Caster caster = new Caster())
            {
                NTRIPClient client = new NTRIPClient("127.0.0.1", caster.Port, "rover", "wrong");
                // The caster answers 401 to a bad password, which the client turns into an empty
                // mountpoint list here and an exception below.
                Assert.Empty(client.GetMountpoints());
                Exception ex = Assert.ThrowsAny<Exception>(() => client.ConnectToMountpoint("MP1"));
                Assert.Equal("Could not connect to the NTRIP Caster", ex.Message);
            }
        }
    }
}
