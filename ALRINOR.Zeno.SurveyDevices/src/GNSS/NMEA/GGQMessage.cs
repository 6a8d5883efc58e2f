/*
 * Reads and writes the GGQ sentence, which carries a date and a 3D coordinate quality besides the
 * fix. It follows the same cycle as the GGA class: IsValid parses the fields, and the Message
 * getter rebuilds the text through CreateMessage after Height, StdDev3D or InvalidatePosition has
 * cleared the cache. A second constructor builds the sentence from a parsed GGA message. Its
 * quality digit has only four values, so several solution types share digit 1.
 */
using System;

namespace ALRINOR.Zeno.GNSS.NMEA
{
    /// <summary>
    /// GGQ sentence: time, date, latitude, N/S, longitude, E/W, quality (0 no fix, 1 navigated or
    /// differential, 2 RTK float, 3 RTK fixed), satellites used, 3D coordinate quality, height, M.
    /// </summary>
    internal class GGQMessage : NMEAMessage, IGGQMessage
    {
        private DateTime m_dtPositionTime;
        private double m_dLongitude = double.NaN;
        private double m_dLatitude = double.NaN;
        private double m_dHeight = double.NaN;
        /// <summary>
        /// This is filled only by parsing or by the setter. The GGA constructor leaves it NaN, so
        /// that sentence has an empty quality field until StdDev3D is set.
        /// </summary>
        private double m_dStdDev3D = double.NaN;
        private int m_nNumUsedSatellites;
        private NMEAPosSolutionType m_ePositionSolution = NMEAPosSolutionType.NoFix;

        public GGQMessage(string strMsg) : base()
        {
            // Invalid text throws ArgumentException from the inherited Message setter.
            Message = strMsg;
        }

        /// <summary>Takes position, time, satellites, height and solution of a GGA sentence.</summary>
        public GGQMessage(GGAMessage gga) : base()
        {
            // m_strNMEAMessage stays null and the talker ID stays "GP", so the first Message read
            // builds a new sentence. The GGA's geoid undulation, HDOP and differential fields are
            // not carried over.
            m_dtPositionTime = gga.PositionTime;
            m_dLatitude = gga.Latitude;
            m_dLongitude = gga.Longitude;
            m_dHeight = gga.Height;
            m_nNumUsedSatellites = gga.NumUsedSatellites;
            m_ePositionSolution = gga.PositionSolution;
        }

        public static string MessageIdentifier
        {
            get { return "GGQ"; }
        }

        public override NMEAMessageType MessageType
        {
            get { return NMEAMessageType.GGQ; }
        }

        public override bool IsValid(string strMsg)
        {
            try
            {
                string[] arrRaw = strMsg.Split(',', '*');
                if (!CheckMessageIdentifier(arrRaw[0], MessageIdentifier) || !CheckChecksum(strMsg, arrRaw[arrRaw.Length - 1]))
                    return false;
                if (arrRaw[1].Length > 9)
                    arrRaw[1] = arrRaw[1].Remove(9, arrRaw[1].Length - 9);
                DateTime dtTime = (arrRaw[1] == "") ? DateTime.UtcNow : ParseTime(arrRaw[1]);
                // The date field is month, day, year, and an empty field takes today's UTC date.
                // ParseExact with a null provider uses the current culture.
                DateTime dtDate = (arrRaw[2] == "") ? DateTime.UtcNow : DateTime.ParseExact(arrRaw[2], "MMddyy", null);
                // This joins the date part of one value with the hour through millisecond of the
                // other; anything finer than a millisecond is dropped.
                m_dtPositionTime = new DateTime(dtDate.Year, dtDate.Month, dtDate.Day, dtTime.Hour, dtTime.Minute, dtTime.Second, dtTime.Millisecond);
                m_dLatitude = ExtractGeographicPosition(arrRaw[3], arrRaw[4]);
                m_dLongitude = ExtractGeographicPosition(arrRaw[5], arrRaw[6]);
                // Any digit other than 1 to 3, including an empty field, is read as no fix.
                switch (arrRaw[7])
                {
                    case "1": m_ePositionSolution = NMEAPosSolutionType.GPSFix; break;
                    case "2": m_ePositionSolution = NMEAPosSolutionType.RTKFloatingSolution; break;
                    case "3": m_ePositionSolution = NMEAPosSolutionType.RTKFixedSolution; break;
                    default: m_ePositionSolution = NMEAPosSolutionType.NoFix; break;
                }
                m_nNumUsedSatellites = (arrRaw[8] == "") ? 0 : int.Parse(arrRaw[8], m_nfi);
                m_dStdDev3D = (arrRaw[9] == "") ? double.NaN : double.Parse(arrRaw[9], m_nfi);
                // Field 11, the unit "M", is not read.
                m_dHeight = (arrRaw[10] == "") ? double.NaN : double.Parse(arrRaw[10], m_nfi);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Position, time, satellites and solution are read-only here; only Height and StdDev3D can
        /// change after parsing.
        /// </summary>
        public double Longitude { get { return m_dLongitude; } }
        public double Latitude { get { return m_dLatitude; } }
        public DateTime PositionTime { get { return m_dtPositionTime; } }
        public int NumUsedSatellites { get { return m_nNumUsedSatellites; } }
        public NMEAPosSolutionType PositionSolution { get { return m_ePositionSolution; } }

        public double Height
        {
            get { return m_dHeight; }
            set { m_dHeight = value; m_strNMEAMessage = null; }
        }

        public double StdDev3D
        {
            get { return m_dStdDev3D; }
            set { m_dStdDev3D = value; m_strNMEAMessage = null; }
        }

        public override string Message
        {
            get
            {
                if (m_strNMEAMessage == null) m_strNMEAMessage = CreateMessage();
                return m_strNMEAMessage;
            }
            set { base.Message = value; }
        }

        public override void InvalidatePosition()
        {
            // The coordinates stay; the rebuilt sentence gets quality 0.
            m_ePositionSolution = NMEAPosSolutionType.NoFix;
            m_strNMEAMessage = null;
        }

        private int Quality
        {
            get
            {
                // This maps back to the digits IsValid reads. Any other solution type, such as one
                // taken from a GGA, is written as 1 and read back as GPSFix.
                switch (m_ePositionSolution)
                {
                    case NMEAPosSolutionType.Unknown:
                    case NMEAPosSolutionType.NoFix: return 0;
                    case NMEAPosSolutionType.RTKFloatingSolution: return 2;
                    case NMEAPosSolutionType.RTKFixedSolution: return 3;
                    default: return 1;
                }
            }
        }

        private string CreateMessage()
        {
            // The time is always written with two fraction digits and the date as MMddyy. NaN
            // fields are left empty, and the height's unit appears only together with a height.
            string strMessage = string.Format(m_nfi, "${0}GGQ,{1},{2},{3},{4},{5},{6},{7},{8:00},{9},{10},{11}",
                m_strTalkerID,
                m_dtPositionTime.ToString("HHmmss.ff", m_nfi),
                m_dtPositionTime.ToString("MMddyy", m_nfi),
                CompileGeographicPosition(m_dLatitude, "{0:0000.0000000}"),
                double.IsNaN(m_dLatitude) ? "" : (m_dLatitude >= 0 ? "N" : "S"),
                CompileGeographicPosition(m_dLongitude, "{0:00000.0000000}"),
                double.IsNaN(m_dLongitude) ? "" : (m_dLongitude >= 0 ? "E" : "W"),
                Quality,
                m_nNumUsedSatellites,
                double.IsNaN(m_dStdDev3D) ? "" : string.Format(m_nfi, "{0:0.000}", m_dStdDev3D),
                double.IsNaN(m_dHeight) ? "" : string.Format(m_nfi, "{0:0.000}", m_dHeight),
                double.IsNaN(m_dHeight) ? "" : "M");
            // The checksum is computed over the whole sentence built above, after the '$'.
            AddChecksum(ref strMessage);
            return strMessage;
        }
    }
}
