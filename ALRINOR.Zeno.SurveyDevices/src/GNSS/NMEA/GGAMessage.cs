/*
 * Reads and writes the GGA fix sentence. IsValid splits a sentence into fields and fills the
 * private fields. The Message setter inherited from NMEAMessage calls IsValid and then keeps the
 * text. The getter rebuilds the text through CreateMessage whenever a setter or InvalidatePosition
 * has cleared m_strNMEAMessage. Empty numeric fields are read as NaN, 0 or -1, and CreateMessage
 * writes those back as empty fields, so a parsed sentence and a rebuilt one carry the same fields.
 */
using System;

namespace ALRINOR.Zeno.GNSS.NMEA
{
    /// <summary>
    /// GGA sentence: time, latitude, N/S, longitude, E/W, quality (0-9, NMEAPosSolutionType - 1),
    /// satellites used, HDOP, height above the geoid, M, geoid undulation, M, age of the
    /// differential data, reference station ID.
    /// </summary>
    internal class GGAMessage : NMEAMessage, IGGAMessage
    {
        private DateTime m_dtPositionTime;
        private double m_dLongitude = double.NaN;
        private double m_dLatitude = double.NaN;
        private double m_dHeight = double.NaN;
        private double m_dGeoidUndulation = double.NaN;
        private double m_dHDOP = double.NaN;
        private int m_nNumUsedSatellites;
        private int m_nAgeOfDifferentialData = -1;
        private string m_strReferenceStationId = "";
        private NMEAPosSolutionType m_ePositionSolution = NMEAPosSolutionType.NoFix;

        public GGAMessage(string strMsg) : base()
        {
            // This goes through the Message setter, so invalid text throws ArgumentException and
            // the text is stored only after IsValid has parsed it.
            Message = strMsg;
        }

        public GGAMessage() : base()
        {
        }

        public static string MessageIdentifier
        {
            get { return "GGA"; }
        }

        public override NMEAMessageType MessageType
        {
            get { return NMEAMessageType.GGA; }
        }

        public override bool IsValid(string strMsg)
        {
            try
            {
                // Splitting on '*' as well makes the last element the checksum and keeps it out of
                // the reference station ID at index 14. A sentence with too few fields raises an
                // index exception, which the catch turns into false.
                string[] arrRaw = strMsg.Split(',', '*');
                if (!CheckMessageIdentifier(arrRaw[0], MessageIdentifier) || !CheckChecksum(strMsg, arrRaw[arrRaw.Length - 1]))
                    return false;
                // ParseTime accepts at most two fraction digits, so "123519.123" is cut to
                // "123519.12" before parsing.
                if (arrRaw[1].Length > 9)
                    arrRaw[1] = arrRaw[1].Remove(9, arrRaw[1].Length - 9);
                // An empty time field gives the current UTC time instead of a failure.
                m_dtPositionTime = (arrRaw[1] == "") ? DateTime.UtcNow : ParseTime(arrRaw[1]);
                m_dLatitude = ExtractGeographicPosition(arrRaw[2], arrRaw[3]);
                m_dLongitude = ExtractGeographicPosition(arrRaw[4], arrRaw[5]);
                // The quality digit is stored one higher in the enum and Quality subtracts the one
                // again, so digit 4 is stored as value 5 and written back as 4.
                m_ePositionSolution = (arrRaw[6] == "") ? NMEAPosSolutionType.NoFix : (NMEAPosSolutionType)(int.Parse(arrRaw[6], m_nfi) + 1);
                m_nNumUsedSatellites = (arrRaw[7] == "") ? 0 : int.Parse(arrRaw[7], m_nfi);
                m_dHDOP = (arrRaw[8] == "") ? double.NaN : double.Parse(arrRaw[8], m_nfi);
                m_dHeight = (arrRaw[9] == "") ? double.NaN : double.Parse(arrRaw[9], m_nfi);
                m_dGeoidUndulation = (arrRaw[11] == "") ? double.NaN : double.Parse(arrRaw[11], m_nfi);
                // The age is parsed as a double and truncated, so "2.7" is kept as 2 seconds.
                m_nAgeOfDifferentialData = (arrRaw[13] == "") ? -1 : (int)double.Parse(arrRaw[13], m_nfi);
                m_strReferenceStationId = arrRaw[14];
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public double Longitude
        {
            get { return m_dLongitude; }
            // Each setter clears the cached sentence, so the next Message read rebuilds it from
            // the fields.
            set { m_dLongitude = value; m_strNMEAMessage = null; }
        }

        public double Latitude
        {
            get { return m_dLatitude; }
            set { m_dLatitude = value; m_strNMEAMessage = null; }
        }

        /// <summary>Height above the geoid; the ellipsoidal height is Height + GeoidUndulation.</summary>
        public double Height
        {
            get { return m_dHeight; }
            set { m_dHeight = value; m_strNMEAMessage = null; }
        }

        public double GeoidUndulation
        {
            get { return m_dGeoidUndulation; }
            set { m_dGeoidUndulation = value; m_strNMEAMessage = null; }
        }

        public double HDOP
        {
            get { return m_dHDOP; }
            set { m_dHDOP = value; m_strNMEAMessage = null; }
        }

        public DateTime PositionTime
        {
            get { return m_dtPositionTime; }
            set { m_dtPositionTime = value; m_strNMEAMessage = null; }
        }

        public int NumUsedSatellites
        {
            get { return m_nNumUsedSatellites; }
        }

        /// <summary>Seconds; -1 when no differential data is used.</summary>
        public int AgeOfDifferentialData
        {
            get { return m_nAgeOfDifferentialData; }
        }

        public string ReferenceStationId
        {
            get { return m_strReferenceStationId; }
        }

        public NMEAPosSolutionType PositionSolution
        {
            get { return m_ePositionSolution; }
            set { m_ePositionSolution = value; m_strNMEAMessage = null; }
        }

        public override string Message
        {
            get
            {
                // After parsing, the cache holds the received text unchanged; it is rebuilt only
                // after a field has been set.
                if (m_strNMEAMessage == null) m_strNMEAMessage = CreateMessage();
                return m_strNMEAMessage;
            }
            set { base.Message = value; }
        }

        public override void InvalidatePosition()
        {
            // The coordinates stay; only the quality written into the rebuilt sentence drops to 0.
            m_ePositionSolution = NMEAPosSolutionType.NoFix;
            m_strNMEAMessage = null;
        }

        /// <summary>The quality digit of the sentence: 0 no fix, 1 GPS, 2 DGPS, 4 RTK fixed, 5 RTK float, ...</summary>
        internal int Quality
        {
            // Any solution at or below NoFix is written as 0.
            get { return m_ePositionSolution <= NMEAPosSolutionType.NoFix ? 0 : (int)m_ePositionSolution - 1; }
        }

        private string CreateMessage()
        {
            // Latitude -48.1173 is written as 4807.0380000 with S: 48 degrees times 100, plus
            // 0.1173 * 60 = 7.038 minutes. A NaN value leaves both the value and its hemisphere or
            // unit field empty. The satellite count is padded to two digits, so 8 gives "08".
            string strMessage = string.Format(m_nfi, "${0}GGA,{1},{2},{3},{4},{5},{6},{7:00},{8},{9},{10},{11},{12},{13},{14}",
                m_strTalkerID,
                m_dtPositionTime.ToString("HHmmss.ff", m_nfi),
                CompileGeographicPosition(m_dLatitude, "{0:0000.0000000}"),
                double.IsNaN(m_dLatitude) ? "" : (m_dLatitude >= 0 ? "N" : "S"),
                CompileGeographicPosition(m_dLongitude, "{0:00000.0000000}"),
                double.IsNaN(m_dLongitude) ? "" : (m_dLongitude >= 0 ? "E" : "W"),
                Quality,
                m_nNumUsedSatellites,
                double.IsNaN(m_dHDOP) ? "" : string.Format(m_nfi, "{0:0.0}", m_dHDOP),
                double.IsNaN(m_dHeight) ? "" : string.Format(m_nfi, "{0:0.000}", m_dHeight),
                double.IsNaN(m_dHeight) ? "" : "M",
                double.IsNaN(m_dGeoidUndulation) ? "" : string.Format(m_nfi, "{0:0.000}", m_dGeoidUndulation),
                double.IsNaN(m_dGeoidUndulation) ? "" : "M",
                m_nAgeOfDifferentialData < 0 ? "" : m_nAgeOfDifferentialData.ToString(m_nfi),
                m_strReferenceStationId);
            // The checksum covers everything after '$', including the talker ID kept from the last
            // parsed sentence.
            AddChecksum(ref strMessage);
            return strMessage;
        }
    }
}
