/*
 * Static, stateless helpers convert values between forms. Names are reduced to CP rules, strings
 * go to and from UTF-8 Base64, and colors become #RRGGBB text. Enum names become projection, datum
 * and database class values, and points go to and from a byte shape. The only shared member is the
 * UTF-8 encoding used by both Base64 methods. A point shape is a 4-byte type code followed by
 * 8-byte doubles in X, Y, Z, M order, holding only the coordinates its type carries.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Configuration.Install;
using System.Linq;
using System.Reflection;
using GARRALIA.GeoDb;
using System.Text;
using System.IO;

namespace GARRALIA.DataInterchange
{
    /// <summary>
    /// Because in the .Net framework, everything is a
    /// Type, methods are relegated to a class.
    /// 
    /// Profiled, keep old order (switch, if, delegate/Func.Invoke) 2/25/14
    /// </summary>
    public static class CustomConversions
    {
        #region Name Conversions

        /// <summary>
        /// Determines a CP Allowed name from the passed string.  CP Allowed names
        /// must: Only contain alphanumeric characters or underscores; not be a 
        /// double underscore (reserved); start with an alpha or @ symbol.
        /// </summary>
        /// <param name="originalName">Name to check for validity.</param>
        /// <returns>Original name if valid.  Otherwise a newly generated CP Allowed name</returns>
        public static string GetCPAllowedName(string originalName)
        {
            string returnString = "";
            // Null or empty input gets a fresh GUID string, so two calls with empty names give
            // different results.
            if (originalName == null || originalName.Length == 0)
                return System.Guid.NewGuid().ToString();

            //check for first digit
            if (Char.IsDigit(originalName[0]))
                returnString += "_";

            //Clean up the rest of the string
            for (int i = 0; i < originalName.Length; ++i)
            {
                if (IsCPAllowedNameCharacter(originalName[i]))
                {
                    returnString += originalName[i];
                    continue;
                }
                // This switch has no default, so any character it does not list, such as '(' or
                // '*', is dropped. Example: "2nd-Qtr #" becomes "_2nd_Qtr_Num", with an underscore
                // added for the leading digit, '-' and ' ' turned into underscores, and '#'
                // spelled as "Num".
                switch (originalName[i])
                {
                    case ' ':
                    case '-':
                    case '.':
                        returnString += '_';
                        continue;
                    case '!':
                        continue;
                    case '#':
                        // Some symbols are spelled out rather than lost, so "50%" becomes
                        // "_50Pcnt": a leading underscore for the digit, then "50", then "Pcnt".
                        returnString += "Num";
                        continue;
                    case '$':
                        continue;
                    case '%':
                        returnString += "Pcnt";
                        continue;
                    case '&':
                        returnString += "And";
                        continue;
                    case '/':
                        returnString += "Or";
                        continue;
                    case '\\':
                        continue;
                    case '"':
                        continue;
                }
            }

            //CP names are limited to 127 chars
            if (returnString.Length > 127)
                returnString = returnString.Substring(0, 127);

            // The 127-character cut runs after the digit prefix and the spelled-out symbols, so
            // those additions can push a name's tail past the limit and lose it.
            return returnString;
        }

        /// <summary>
        /// Char.IsLetterOrDigit accepts any Unicode letter or digit, so accented letters and
        /// non-Latin digits pass through, not only ASCII ones.
        /// </summary>
        private static bool IsCPAllowedNameCharacter(char character)
        {
            if (Char.IsLetterOrDigit(character) || '_' == character || '$' == character || '@' == character)
                return true;
            return false;
        }

        #endregion

        #region String Conversions

        /// <summary>
        /// Both Base64 methods share this encoding, so a round trip decodes with the same UTF-8
        /// that encoded the text.
        /// </summary>
        private static System.Text.Encoding StringEncoding = System.Text.Encoding.UTF8;

        public static string StringToBase64String(string originalString)
        {
            // Example: "Hi" becomes the bytes 0x48 0x69 and then "SGk=".
            byte[] stringBytes = StringEncoding.GetBytes(originalString);
            return Convert.ToBase64String(stringBytes);
        }

        public static string Base64StringToString(string base64String)
        {
            // Convert.FromBase64String throws FormatException on text that is not valid Base64,
            // and this method lets it propagate.
            byte[] stringBytes = Convert.FromBase64String(base64String);
            char[] stringChars = StringEncoding.GetChars(stringBytes);
            return new string(stringChars);
        }

        #endregion

        #region Color Conversions

        public static string ColorToHexColor(System.Drawing.Color colorObj)
        {
            string hexColor = "#";
            // "X" gives uppercase hex without padding, so PadLeft keeps each channel at two
            // digits: R=255, G=8, B=0 gives "#FF0800". Alpha is not written.
            hexColor += colorObj.R.ToString("X").PadLeft(2, '0');
            hexColor += colorObj.G.ToString("X").PadLeft(2, '0');
            hexColor += colorObj.B.ToString("X").PadLeft(2, '0');
            return hexColor;
        }

        /// <summary>
        /// Method to convert a string to a projection
        /// </summary>
        /// <param name="projectionString">A string representing a GeoDbProjection</param>
        /// <returns>GeoDbProjection</returns>
        public static GeoDbProjection ProjectionStringToProjection(string projectionString)
        {
            // Enum.IsDefined with a string matches member names exactly and case-sensitively, so
            // "3" or a lowercase name maps to Undefined. A null string throws
            // ArgumentNullException.
            if(!Enum.IsDefined(typeof(GeoDbProjection), projectionString))
                return GeoDbProjection.Undefined;
            return (GeoDbProjection)Enum.Parse(typeof(GeoDbProjection), projectionString);
        }

        /// <summary>
        /// Method to convert a string to datum
        /// </summary>
        /// <param name="datumString">A string representing a datum</param>
        /// <returns>GeoDbDatum</returns>
        public static GeoDbDatum DatumStringToDatum(string datumString)
        {
            // This uses the same name matching as projections, so an unmatched name gives
            // Undefined instead of an Enum.Parse exception.
            if(!Enum.IsDefined(typeof(GeoDbDatum), datumString))
            {
                return GeoDbDatum.Undefined;
            }
            return (GeoDbDatum)Enum.Parse(typeof(GeoDbDatum), datumString);
        }

        #endregion

        public static DatabaseClass DatabaseClassStringToDatabaseClass(string databaseClass)
        {
            // Unknown class names map to Unknown rather than an exception.
            if (!Enum.IsDefined(typeof(DatabaseClass), databaseClass))
                return DatabaseClass.Unknown;
            return (DatabaseClass)Enum.Parse(typeof(DatabaseClass), databaseClass);
        }

        public static byte[] DiscreteXYZMtoPointShape(PointType type, Point point)
        {
            // All four coordinates are passed on, and the overload below writes only those the
            // point type carries.
            return DiscreteXYZMtoPointShape(type, point.X, point.Y, point.Z, point.M);
        }

        public static byte[] DiscreteXYZMtoPointShape(PointType type, double x, double y, double z, double m)
        {
            byte[] shapeBytes;

            // Each size is 4 header bytes plus 8 per double: Normal holds X and Y (20),
            // NormalMeasure adds M (28), and ZMeasure adds Z and M (36). BitConverter writes in
            // the machine's byte order.
            switch (type)
            {
                case PointType.Normal:
                    shapeBytes = new byte[20];
                    // The header is the PointType value cast to int, so reading the shape back
                    // relies on that value matching the EsriShapeType codes checked in
                    // PointShapeToDiscreteXYZM.
                    Buffer.BlockCopy(BitConverter.GetBytes((int)type), 0, shapeBytes, 0, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes(x), 0, shapeBytes, 4, 8);
                    Buffer.BlockCopy(BitConverter.GetBytes(y), 0, shapeBytes, 12, 8);
                    break;
                case PointType.NormalMeasure:
                    shapeBytes = new byte[28];
                    Buffer.BlockCopy(BitConverter.GetBytes((int)type), 0, shapeBytes, 0, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes(x), 0, shapeBytes, 4, 8);
                    Buffer.BlockCopy(BitConverter.GetBytes(y), 0, shapeBytes, 12, 8);
                    Buffer.BlockCopy(BitConverter.GetBytes(m), 0, shapeBytes, 20, 8);
                    break;
                case PointType.ZMeasure:
                    shapeBytes = new byte[36];
                    Buffer.BlockCopy(BitConverter.GetBytes((int)type), 0, shapeBytes, 0, 4);
                    Buffer.BlockCopy(BitConverter.GetBytes(x), 0, shapeBytes, 4, 8);
                    Buffer.BlockCopy(BitConverter.GetBytes(y), 0, shapeBytes, 12, 8);
                    Buffer.BlockCopy(BitConverter.GetBytes(z), 0, shapeBytes, 20, 8);
                    Buffer.BlockCopy(BitConverter.GetBytes(m), 0, shapeBytes, 28, 8);
                    break;
                default:
                    throw new InvalidCastException("Cannot convert non-point features");
            }

            return shapeBytes;
        }

        public static Point PointShapeToDiscreteXYZM(byte[] shape)
        {
            // A buffer shorter than 4 bytes makes BitConverter throw here, before any type check.
            int shapeType = BitConverter.ToInt32(shape, 0);
            var p = new Point();
            // Type code 0 gives a Point with no coordinates set, not an error.
            if (shapeType == 0)
                return p;
            switch ((EsriShapeType)shapeType)
            {
                case EsriShapeType.Point:
                    // The length is checked before the doubles are read, so a short buffer reports
                    // InvalidDataException.
                    if (shape.Length < 20)
                        throw new InvalidDataException("Invalid Shape");
                    p.X = BitConverter.ToDouble(shape, 4);
                    p.Y = BitConverter.ToDouble(shape, 12);
                    return p;

                case EsriShapeType.PointM:
                    if (shape.Length < 28)
                        throw new InvalidDataException("Invalid Shape");
                    p.X = BitConverter.ToDouble(shape, 4);
                    p.Y = BitConverter.ToDouble(shape, 12);
                    p.M = BitConverter.ToDouble(shape, 20);
                    return p;
                
                // PointZ keeps Z, not M, at offset 20, so M stays unset.
                case EsriShapeType.PointZ:
                    if (shape.Length < 28)
                        throw new InvalidDataException("Invalid Shape");
                    p.X = BitConverter.ToDouble(shape, 4);
                    p.Y = BitConverter.ToDouble(shape, 12);
                    p.Z = BitConverter.ToDouble(shape, 20);
                    return p;

                // M is read at offset 28, after Z, which matches the 36-byte ZMeasure layout
                // written by DiscreteXYZMtoPointShape.
                case EsriShapeType.PointZM:
                    p.X = BitConverter.ToDouble(shape, 4);
                    p.Y = BitConverter.ToDouble(shape, 12);
                    p.Z = BitConverter.ToDouble(shape, 20);
                    p.M = BitConverter.ToDouble(shape, 28);
                    return p;

                default:
                    throw new InvalidDataException("Cannot convert non-point features");
            }
        }
    }
}
