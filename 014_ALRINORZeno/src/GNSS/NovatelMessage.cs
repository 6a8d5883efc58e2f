using System;
using System.IO;
using ALRINOR.Zeno.SpatialReferences.Elements.ReferenceElements;
using ALRINOR.Zeno.GNSS.Utilities;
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
                if (MsgHdr.unMsgID == 50)
                    eType = MessageType.CutOffAngleGPS;
                else if (735 == MsgHdr.unMsgID)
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
