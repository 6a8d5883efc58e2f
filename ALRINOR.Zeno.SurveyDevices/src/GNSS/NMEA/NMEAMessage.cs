using System;
using System.Globalization;

namespace ALRINOR.Zeno.GNSS.NMEA
{
    /// <summary>
    /// Base of the NMEA 0183 sentences: "$" + talker ID + identifier + comma separated fields +
    /// "*" + checksum, the checksum being the two hex digits of the XOR of all characters between
    /// "$" and "*". Geographic positions are decimal degrees (south and west negative); in the
    /// sentence they are ddmm.mmmm / dddmm.mmmm with a hemisphere letter.
    /// </summary>
    internal abstract class NMEAMessage : INMEAMessage
    {
        protected NumberFormatInfo m_nfi = NumberFormatInfo.InvariantInfo;
        protected string m_strTalkerID = "GP";
        /// <summary>The sentence; null until it is set or built again from the fields.</summary>
        protected string m_strNMEAMessage;

        protected NMEAMessage()
        {
        }

        public abstract NMEAMessageType MessageType { get; }

        /// <summary>Parses strMsg into the fields of this message; false if it is no valid sentence of this type.</summary>
        public abstract bool IsValid(string strMsg);

        /// <summary>
        /// The sentence. Setting it parses the fields and throws for a sentence that is not valid.
        /// </summary>
        public virtual string Message
        {
            get { return m_strNMEAMessage; }
            set
            {
                if (!IsValid(value))
                    throw new ArgumentException("Invalid NMEA message: " + value);
                m_strNMEAMessage = value;
            }
        }

        /// <summary>A sentence's time of day, hhmmss with no, one or two fraction digits.</summary>
        protected static DateTime ParseTime(string strTime)
        {
            return DateTime.ParseExact(strTime, new string[] { "HHmmss", "HHmmss.f", "HHmmss.ff" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        /// <summary>Marks the position of this message as not available.</summary>
        public virtual void InvalidatePosition()
        {
        }

        /// <summary>
        /// Creates the message object for a sentence; null for an unknown identifier or a sentence
        /// that is not valid.
        /// </summary>
        public static INMEAMessage CreateObject(string strMsg)
        {
            if (string.IsNullOrEmpty(strMsg) || strMsg.Length < 6 || strMsg[0] != '$')
                return null;
            try
            {
                switch (strMsg.Substring(3, 3))
                {
                    case "GGA": return new GGAMessage(strMsg);
                    case "GGQ": return new GGQMessage(strMsg);
                    case "GLL": return new GLLMessage(strMsg);
                    case "GSA": return new GSAMessage(strMsg);
                    case "GST": return new GSTMessage(strMsg);
                    case "GSV": return new GSVMessage(strMsg);
                    case "LLQ": return new LLQMessage(strMsg);
                    case "RMC": return new RMCMessage(strMsg);
                    case "VTG": return new VTGMessage(strMsg);
                }
            }
            catch (ArgumentException)
            {
            }
            return null;
        }

        /// <summary>Two hex digits of the XOR of the characters between '$' and '*' (or the end).</summary>
        public static string ComputeChecksum(string strMsg)
        {
            int nStart = strMsg.StartsWith("$") ? 1 : 0;
            int nEnd = strMsg.IndexOf('*');
            if (nEnd < 0)
                nEnd = strMsg.Length;
            byte byChecksum = 0;
            for (int i = nStart; i < nEnd; i++)
                byChecksum ^= (byte)strMsg[i];
            return byChecksum.ToString("X2");
        }

        /// <summary>Appends "*" and the checksum to a sentence.</summary>
        public static void AddChecksum(ref string strMsg)
        {
            strMsg = strMsg + "*" + ComputeChecksum(strMsg);
        }

        /// <summary>
        /// True when the identifier field ("$GPGGA") is a sentence of the given identifier; its
        /// talker ID is kept for writing the sentence again.
        /// </summary>
        protected bool CheckMessageIdentifier(string strField, string strIdentifier)
        {
            if (strField == null || strField.Length != 3 + strIdentifier.Length || strField[0] != '$' || !strField.EndsWith(strIdentifier))
                return false;
            m_strTalkerID = strField.Substring(1, 2);
            return true;
        }

        /// <summary>True when the checksum field (the text after '*') matches the sentence.</summary>
        protected bool CheckChecksum(string strMsg, string strChecksum)
        {
            return strMsg.IndexOf('*') > 0 &&
                string.Compare(ComputeChecksum(strMsg), strChecksum.Trim(), StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>"ddmm.mmmm" (or "dddmm.mmmm") and a hemisphere letter to decimal degrees; NaN when empty.</summary>
        protected double ExtractGeographicPosition(string strValue, string strHemisphere)
        {
            if (string.IsNullOrEmpty(strValue))
                return double.NaN;
            double dValue = double.Parse(strValue, m_nfi);
            double dDegrees = Math.Floor(dValue / 100.0);
            dDegrees += (dValue - dDegrees * 100.0) / 60.0;
            return (strHemisphere == "S" || strHemisphere == "W") ? -dDegrees : dDegrees;
        }

        /// <summary>Decimal degrees to degrees*100 + minutes of the absolute value in the given format; empty for NaN.</summary>
        protected string CompileGeographicPosition(double dDegrees, string strFormat)
        {
            if (double.IsNaN(dDegrees))
                return "";
            double dAbs = Math.Abs(dDegrees);
            double dDeg = Math.Floor(dAbs);
            return string.Format(m_nfi, strFormat, dDeg * 100.0 + (dAbs - dDeg) * 60.0);
        }
    }
}
