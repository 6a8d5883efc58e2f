using System;
using System.IO;
using ALRINOR.Zeno.GNSS.Utilities;
using ALRINOR.Zeno.Utilities;
using ALRINOR.Zeno.SurveyDevices;

namespace ALRINOR.Zeno.GNSS
{
    internal class NovatelMessageHeader
    {
        public ushort unMsgID;
        public byte byMessageType;
        public byte byPortAddress;
        public ushort unSequenceNr;
        public byte byIdleTime;
        public byte byTimeStatus;
        public GNSSTime MsgTime = new GNSSTime();
        public uint ulReceiverStatus;
        public ushort unReserved;
        public ushort unReceiverSWVersion;
    }

    /// <summary>
    /// Base of the binary receiver logs. A log is a 28-byte header (sync AA 44 12, header length,
    /// message ID, type, port, body length, sequence, idle time, time status, GPS week and
    /// milliseconds, receiver status, reserved, software version), the body, and a CRC32 over all
    /// bytes before it. Read() reads the header; the derived classes read the body and the CRC.
    /// </summary>
    internal abstract class NovatelMessage
    {
        public NovatelMessageHeader MsgHdr = new NovatelMessageHeader();
        /// <summary>Scratch buffer for floats and fixed-width texts of the body.</summary>
        protected byte[] m_byBuffer = new byte[64];
        protected BinaryReader m_BinaryReader;
        protected byte[] m_byMsg;

        protected NovatelMessage()
        {
        }

        protected NovatelMessage(byte[] Msg)
        {
            m_byMsg = Msg;
            m_BinaryReader = new BinaryReader(new MemoryStream(Msg, false));
        }

        public abstract MessageType Type { get; }

        public virtual void Read()
        {
            m_BinaryReader.BaseStream.Position = 0;
            if (m_BinaryReader.ReadByte() != 0xAA || m_BinaryReader.ReadByte() != 0x44 || m_BinaryReader.ReadByte() != 0x12)
                throw new Exception("Corrupt data! Sync bytes not found");
            byte byHeaderLength = m_BinaryReader.ReadByte();
            MsgHdr.unMsgID = m_BinaryReader.ReadUInt16();
            MsgHdr.byMessageType = m_BinaryReader.ReadByte();
            MsgHdr.byPortAddress = m_BinaryReader.ReadByte();
            m_BinaryReader.ReadUInt16();    // body length, already used for framing
            MsgHdr.unSequenceNr = m_BinaryReader.ReadUInt16();
            MsgHdr.byIdleTime = m_BinaryReader.ReadByte();
            MsgHdr.byTimeStatus = m_BinaryReader.ReadByte();
            MsgHdr.MsgTime.unGPSweek = m_BinaryReader.ReadUInt16();
            MsgHdr.MsgTime.ulGPSMilliSeconds = m_BinaryReader.ReadUInt32();
            MsgHdr.ulReceiverStatus = m_BinaryReader.ReadUInt32();
            MsgHdr.unReserved = m_BinaryReader.ReadUInt16();
            MsgHdr.unReceiverSWVersion = m_BinaryReader.ReadUInt16();
            // a longer header of a newer firmware: the body starts after it
            m_BinaryReader.BaseStream.Position = byHeaderLength;
        }

        protected int Read(byte[] byBuffer, int nOffset, int nCount)
        {
            return m_BinaryReader.Read(byBuffer, nOffset, nCount);
        }

        /// <summary>
        /// Compares the CRC just read with the CRC32 of all bytes before it.
        /// </summary>
        protected bool CheckCRCValue(uint ulCRC)
        {
            int nLength = (int)m_BinaryReader.BaseStream.Position - 4;
            return (uint)CRC32.ComputeCRCValue(m_byMsg, nLength) == ulCRC;
        }
    }

    internal class NovatelCutOffAngleMessage : NovatelMessage
    {
        public float fCutOffAngle;

        private NovatelCutOffAngleMessage()
        {

        }

        public NovatelCutOffAngleMessage(Byte[] Msg)
            : base(Msg)
        {

        }

        public override MessageType Type
        {
            get
            {
                MessageType eType = MessageType.Unknown;

                // Message 50 is the GPS cut-off angle and 735 the GLONASS one; any other ID yields
                // Unknown.
                if (MsgHdr.unMsgID == (ushort)MessageType.CutOffAngleGPS)
                    eType = MessageType.CutOffAngleGPS;
                else if ((ushort)MessageType.CutOffAngleGlonass == MsgHdr.unMsgID)
                    eType = MessageType.CutOffAngleGlonass;

                return eType;
            }
        }

        public override void Read()
        {
            // The header is read first, so the reader sits at the body: one float followed by the
            // CRC word.
            base.Read();

            unsafe
            {
                fixed (byte* p = &m_byBuffer[0])
                {
                    if (sizeof(float) != m_BinaryReader.Read(m_byBuffer, 0, sizeof(float)))
                        throw new EndOfStreamException();

                    // Reinterprets the four bytes in the machine's byte order.
                    fCutOffAngle = *(float*)p;
                }
            }
            // The CRC is read right after the float, so any added body field must be read before
            // it.
            if (!CheckCRCValue(m_BinaryReader.ReadUInt32()))
                throw new System.Exception("Corrupt data! CRC check failed");
        }
    }
}
