using System;
using System.IO;

namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// Satellites used in the best solution: a count, then per satellite its system, ID, status
    /// and signal mask (four 32-bit words each).
    /// </summary>
    internal class NovatelBestSatellitesMessage : NovatelMessage
    {
        public struct SatelliteInfo
        {
            /// <summary>0 GPS, 1 GLONASS, 2 SBAS, 5 Galileo, 6 BeiDou</summary>
            public uint ulSystem;
            public uint ulSatelliteID;
            /// <summary>0 used in the solution; other values give the reason it is not</summary>
            public uint ulStatus;
            public uint ulSignalMask;
        }

        private NovatelBestSatellitesMessage()
        {
        }

        public NovatelBestSatellitesMessage(byte[] Msg)
            : base(Msg)
        {
        }

        public override MessageType Type
        { get { return MessageType.BestSatellites; } }

        public override void Read()
        {
            base.Read();
            long lNumEntries = m_BinaryReader.ReadUInt32();
            if (lNumEntries * 16 > m_BinaryReader.BaseStream.Length - m_BinaryReader.BaseStream.Position)
                throw new EndOfStreamException();
            arrSatInfo = new SatelliteInfo[lNumEntries];
            for (long i = 0; i < lNumEntries; i++)
            {
                arrSatInfo[i].ulSystem = m_BinaryReader.ReadUInt32();
                arrSatInfo[i].ulSatelliteID = m_BinaryReader.ReadUInt32();
                arrSatInfo[i].ulStatus = m_BinaryReader.ReadUInt32();
                arrSatInfo[i].ulSignalMask = m_BinaryReader.ReadUInt32();
            }
            if (!this.CheckCRCValue(m_BinaryReader.ReadUInt32()))
                throw new Exception("Corrupt data! CRC check failed");
        }

        public SatelliteInfo[] arrSatInfo;
    }
}
