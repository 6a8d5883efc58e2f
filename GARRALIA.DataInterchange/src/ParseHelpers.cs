using System.Xml.Xsl;
using GARRALIA.Util.Validation;
using GARRALIA.GeoDb.Converter;

namespace GARRALIA.DataInterchange {
    /// <summary>
    /// Extension helpers for scanning text where double-quoted sections must be skipped.
    /// </summary>
    internal static class ParseHelpers {

        /// <summary>
        /// Returns the index of the next found occurance of value if it's not contained within double-quotes
        /// </summary>
        /// <param name="str">This string</param>
        /// <param name="value">The value to search for</param>
        /// <returns>The 0-based index or -1 if not found</returns>
        public static int IndexOfUnquoted(this string str, string value) {
            bool insideQuote = false;
            // The bound stops before a match would run past the end; an empty value matches at
            // index 0 before any quote is seen.
            for (int i = 0; i <= str.Length - value.Length; i++) {
                // A quote toggles the state before the match test, so a value starting with a
                // quote is never matched.
                if (str[i] == '"') insideQuote = !insideQuote; 
                if (!insideQuote && str.Substring(i, value.Length) == value) return i;
            }
            return -1;
        }
    }
}
