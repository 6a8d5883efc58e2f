/*
 * Plays the receiver end of a serial link for GNSS tests and builds the binary logs it sends back.
 * Bytes pass through one locked queue: Send appends, Read drains, and Write splits outgoing text
 * into CRLF-terminated commands, records each one, and queues a prompt plus any reply registered
 * under that exact command. NovatelLog.Build frames every log the same way, little-endian through
 * BinaryWriter, and each specific builder only supplies the body through a delegate. Replies must
 * be filled before the command is written, because the reply is looked up when the command's line
 * completes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ALRINOR.Zeno.Ports;

namespace GARRALIA.Tests.Gnss
{
    /// <summary>
    /// Stands in for the receiver behind its USB driver: bytes queued here are what the receiver
    /// sends; each command line written to it is answered with the receiver prompt and, for the
    /// commands in Replies, with the log bytes given there.
    /// </summary>
    internal class ReceiverStandIn : ISerialDataTransfer
    {
        /// <summary>
        /// Receiver-to-host bytes in arrival order; Send and Read both lock on this queue, so an
        /// append and a drain never interleave within one call.
        /// </summary>
        private readonly Queue<byte> m_queue = new Queue<byte>();
        /// <summary>
        /// Holds text written so far that has not yet ended in CRLF, so a command split across
        /// several Write calls is still recognised.
        /// </summary>
        private readonly StringBuilder m_sbCommand = new StringBuilder();
        private bool m_bOpen;
        /// <summary>
        /// Keyed by the exact command line without its CRLF, compared ordinally and
        /// case-sensitively; a reply is not consumed and is queued again every time its command is
        /// written.
        /// </summary>
        public readonly Dictionary<string, byte[]> Replies = new Dictionary<string, byte[]>();
        /// <summary>
        /// Every complete command line in the order written, including those with no entry in
        /// Replies.
        /// </summary>
        public readonly List<string> Commands = new List<string>();

        public string PortName { get; set; }
        public void Init() { }
        public void Open() { m_bOpen = true; }
        public void Close() { m_bOpen = false; }
        public bool IsOpen() { return m_bOpen; }

        public void Send(byte[] byData)
        {
            lock (m_queue)
                foreach (byte by in byData)
                    m_queue.Enqueue(by);
        }

        /// <summary>
        /// Never waits: copies at most nCount queued bytes into byBuffer from nOffset and returns
        /// the count, 0 when the queue is empty; with 5 bytes queued and nCount 3 it returns 3 and
        /// 2 stay for the next call.
        /// </summary>
        public int Read(byte[] byBuffer, int nOffset, int nCount)
        {
            lock (m_queue)
            {
                int n = 0;
                while (n < nCount && m_queue.Count > 0)
                    byBuffer[nOffset + n++] = m_queue.Dequeue();
                return n;
            }
        }

        public int Write(byte[] byBuffer, int nOffset, int nCount)
        {
            // ASCII decoding turns any byte above 0x7F into '?', so only plain ASCII commands can
            // match a Replies key.
            m_sbCommand.Append(Encoding.ASCII.GetString(byBuffer, nOffset, nCount));
            string strText = m_sbCommand.ToString();
            int nEnd;
            // Several commands can complete in one write: "A\r\nB\r\nC" records A and B and keeps
            // "C" for later.
            while ((nEnd = strText.IndexOf("\r\n")) >= 0)
            {
                string strCommand = strText.Substring(0, nEnd);
                strText = strText.Substring(nEnd + 2);
                Commands.Add(strCommand);
                // The prompt is queued ahead of any reply, so a reader sees the prompt first and
                // then the log bytes.
                Send(Encoding.ASCII.GetBytes("\r\n<OK\r\n[USB1]"));
                byte[] byReply;
                if (Replies.TryGetValue(strCommand, out byReply))
                    Send(byReply);
            }
            // Keeps only the unterminated tail: writing "LOG VER" and then "SIONA\r\n" leaves "LOG
            // VER" buffered after the first call and records "LOG VERSIONA" on the second.
            m_sbCommand.Length = 0;
            m_sbCommand.Append(strText);
            // Reports every byte as written, however many commands completed.
            return nCount;
        }
    }

    /// <summary>
    /// Builds binary receiver logs: sync AA 44 12, 28-byte header, body, CRC32 (reflected
    /// polynomial EDB88320, start value 0, no final inversion) over header and body.
    /// </summary>
    internal static class NovatelLog
    {
        /// <summary>
        /// Bitwise CRC without a table: each byte is XORed into the low end and shifted out bit by
        /// bit, with the polynomial XORed in whenever the dropped bit is 1; nLength 0 returns 0.
        /// </summary>
        public static uint Crc32(byte[] byData, int nLength)
        {
            uint ulCrc = 0;
            for (int i = 0; i < nLength; i++)
            {
                ulCrc ^= byData[i];
                for (int j = 0; j < 8; j++)
                    ulCrc = (ulCrc & 1) != 0 ? (ulCrc >> 1) ^ 0xEDB88320 : ulCrc >> 1;
            }
            return ulCrc;
        }

        /// <summary>
        /// The 28 header bytes include the three sync bytes and the length byte; all fields are
        /// fixed except message ID, body length, week and milliseconds, so a log is 28 + body + 4
        /// bytes long.
        /// </summary>
        public static byte[] Build(ushort unMsgID, ushort unWeek, uint ulMilliSeconds, Action<BinaryWriter> writeBody)
        {
            // The body is written first so that its length is known before the header is built.
            MemoryStream body = new MemoryStream();
            writeBody(new BinaryWriter(body));
            MemoryStream stm = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stm);
            w.Write(new byte[] { 0xAA, 0x44, 0x12, 28 });
            w.Write(unMsgID);
            w.Write((byte)0);               // binary message
            w.Write((byte)0x20);            // port
            // The cast to ushort wraps a body longer than 65535 bytes here, while the whole body
            // is still appended below.
            w.Write((ushort)body.Length);
            w.Write((ushort)0);             // sequence
            w.Write((byte)0);               // idle time
            w.Write((byte)160);             // time status FINE
            w.Write(unWeek);
            w.Write(ulMilliSeconds);
            w.Write(0x00000020u);           // receiver status
            w.Write((ushort)0);
            w.Write((ushort)1234);          // software version
            w.Write(body.ToArray());
            // Snapshot of sync, header and body taken before the CRC is appended; the CRC covers
            // all of these bytes, sync included.
            byte[] byLog = stm.ToArray();
            w.Write(Crc32(byLog, byLog.Length));
            return stm.ToArray();
        }

        public static byte[] BestPosition(ushort unWeek, uint ulMs, double dLatDeg, double dLonDeg, double dHeight, float fUndulation, uint ulPositionType)
        {
            // The body comes to 72 bytes, so each of these logs is 28 + 72 + 4 = 104 bytes.
            return Build(42, unWeek, ulMs, w =>
            {
                w.Write(0u);                    // solution computed
                w.Write(ulPositionType);
                w.Write(dLatDeg); w.Write(dLonDeg); w.Write(dHeight);
                w.Write(fUndulation);
                w.Write(61u);                   // WGS84
                w.Write(0.3f); w.Write(0.4f); w.Write(0.9f);
                w.Write(Encoding.ASCII.GetBytes("AB\0\0"));
                w.Write(0f); w.Write(0f);
                w.Write((byte)9); w.Write((byte)8); w.Write((byte)8); w.Write((byte)8);
                w.Write(0u);
            });
        }

        public static byte[] PseudoRangeDop(ushort unWeek, uint ulMs, float fHDOP, uint[] arrPRN)
        {
            return Build(174, unWeek, ulMs, w =>
            {
                w.Write(2.5f); w.Write(2.0f); w.Write(fHDOP); w.Write(0f); w.Write(1.1f); w.Write(10f);
                // The count is written as an int, followed by one uint per PRN; {3, 7} gives a
                // body of 24 + 4 + 8 = 36 bytes.
                w.Write(arrPRN.Length);
                foreach (uint prn in arrPRN) w.Write(prn);
            });
        }

        public static byte[] BestSatellites(ushort unWeek, uint ulMs, uint[] arrSystemAndStatus)
        {
            return Build(1194, unWeek, ulMs, w =>
            {
                // The count is half the array length; an odd length makes the last pass read past
                // the end and throw IndexOutOfRangeException.
                w.Write((uint)(arrSystemAndStatus.Length / 2));
                for (int i = 0; i < arrSystemAndStatus.Length; i += 2)
                {
                    // Each entry is 16 bytes: system word, index i+1 (1, 3, 5 for successive
                    // pairs), status word and 3.
                    w.Write(arrSystemAndStatus[i]); w.Write((uint)(i + 1)); w.Write(arrSystemAndStatus[i + 1]); w.Write(3u);
                }
            });
        }

        /// <summary>One GPS L1 C/A range with code and phase lock.</summary>
        public static byte[] Range(ushort unWeek, uint ulMs, ushort unPRN, double dRange)
        {
            // The body is a count of 1 and one 44-byte record, 48 bytes in all.
            return Build(43, unWeek, ulMs, w =>
            {
                w.Write(1);
                w.Write(unPRN); w.Write((short)0);
                w.Write(dRange); w.Write(0.2f);
                // Phase is the range negated and divided by the fixed constant, so both values
                // follow from one input.
                w.Write(-dRange / 0.19029367279836487); w.Write(0.01f);
                w.Write(-1200.5f); w.Write(45.0f); w.Write(300.0f);
                // The status word is 0x1C04 (7172): bits 10, 11 and 12 plus 4.
                w.Write((1u << 10) | (1u << 11) | (1u << 12) | 4u);
            });
        }

        public static byte[] GpsEphemeris(ushort unWeek, uint ulMs, uint ulPRN)
        {
            return Build(7, unWeek, ulMs, w =>
            {
                w.Write(ulPRN); w.Write(345600.0); w.Write(0u); w.Write(12u); w.Write(12u);
                w.Write((uint)unWeek); w.Write((uint)unWeek); w.Write(345600.0); w.Write(26560000.0);
                // 14 doubles from 1e-9 to 1.4e-8, so every field holds a different value.
                for (int i = 0; i < 14; i++) w.Write(1e-9 * (i + 1));
                w.Write(12u);
                for (int i = 0; i < 5; i++) w.Write(1e-10 * (i + 1));
                w.Write(1);
                w.Write(1.4e-4); w.Write(2.0);
            });
        }

        public static byte[] ReceiverStatus(ushort unWeek, uint ulMs)
        {
            return Build(93, unWeek, ulMs, w =>
            {
                w.Write(0u);                     // error word
                w.Write(4u);                     // number of status codes
                // The four status codes are written as four groups of four words; only the first
                // word is nonzero, 0x20, the same value as the header's receiver status.
                w.Write(0x00000020u); w.Write(0u); w.Write(0u); w.Write(0u);
                w.Write(0u); w.Write(0u); w.Write(0u); w.Write(0u);
                w.Write(0u); w.Write(0u); w.Write(0u); w.Write(0u);
                w.Write(0u); w.Write(0u); w.Write(0u); w.Write(0u);
            });
        }

        public static byte[] Version(string strModel, string strSerial, string strHardware, string strFirmware)
        {
            // Each text field has a fixed width and is zero-padded; a string longer than n throws
            // from CopyTo because the target array is too small.
            Func<string, int, byte[]> text = (s, n) => { byte[] b = new byte[n]; Encoding.ASCII.GetBytes(s).CopyTo(b, 0); return b; };
            // Week and milliseconds are fixed for this log, unlike in the other builders.
            return Build(37, 2086, 1000, w =>
            {
                w.Write(1u); w.Write(1u);
                w.Write(text(strModel, 16)); w.Write(text(strSerial, 16)); w.Write(text(strHardware, 16));
                w.Write(text(strFirmware, 16)); w.Write(text("BOOT1", 16)); w.Write(text("2012/Jan/10", 12)); w.Write(text("12:00:00", 12));
            });
        }
    }
}
