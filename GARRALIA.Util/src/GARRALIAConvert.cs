using System;
using System.Globalization;
using System.Xml;

namespace GARRALIA.Util
{
    /// <summary>
    /// Conversions between native values and the text form of the suite's XML files.
    /// </summary>
    public static class GARRALIAConvert
    {
        const string ISO_DATE_FORMAT = "yyyy-MM-dd'T'HH:mm:ss";

        /// <summary>
        /// Null gives an empty string, any date "yyyy-MM-ddTHH:mm:ss".
        /// </summary>
        public static string SystemDateTimeToMidaLiaXMLISODate(DateTime? dateTime)
        {
            return dateTime.HasValue ? dateTime.Value.ToString(ISO_DATE_FORMAT, CultureInfo.InvariantCulture) : "";
        }

        /// <summary>
        /// Reads an ISO 8601 date. Text that is empty or no date gives null when nullOnError is
        /// set and throws FormatException otherwise.
        /// </summary>
        public static DateTime? MidaLiaXMLISODateToSystemDateTime(string isoDate, bool nullOnError)
        {
            DateTime result;
            if (DateTime.TryParse(isoDate, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out result))
                return result;
            if (nullOnError)
                return null;
            throw new FormatException("Not an ISO date: " + isoDate);
        }

        public static string XmlDocumentToString(XmlDocument document)
        {
            return document.OuterXml;
        }

        public static XmlDocument XmlDocumentFromString(string xml)
        {
            var document = new XmlDocument();
            document.LoadXml(xml);
            return document;
        }

        /// <summary>
        /// Reads a value written by CDIAttribute.ConvertToMidaLiaXmlString: dates in ISO form,
        /// byte arrays in Base64, everything else as ToString wrote it. Empty text is null for
        /// every type but string. Text that does not convert throws.
        /// </summary>
        public static object ConvertType(string value, Type type)
        {
            if (type == typeof(string))
                return value;
            if (string.IsNullOrEmpty(value))
                return null;
            if (type == typeof(DateTime))
                return MidaLiaXMLISODateToSystemDateTime(value, false).Value;
            if (type == typeof(byte[]))
                return Convert.FromBase64String(value);
            if (type == typeof(Guid))
                return new Guid(value);
            if (type.IsEnum)
                return Enum.Parse(type, value);
            return Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
        }

        public static bool CanConvert(string value, Type type)
        {
            try
            {
                ConvertType(value, type);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
