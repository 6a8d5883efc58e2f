using GARRALIA.GeoDb;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange.AdoNet
{
    /// <summary>
    /// Contains custom conversions for AdoNet data.
    /// </summary>
    public static class CustomConversions
    {
        /// <summary>
        /// Parses out a name that is allows within Access versus a Sql Sever naming syntax.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string GetCPAllowedName(string name)
        {
            // The replacements run in order, so "[My Table$]" becomes "My_Table".
            return name.ReplaceInsensitive(@"$", "").ReplaceInsensitive(@"[", "").ReplaceInsensitive(@"]", "").ReplaceInsensitive(@" ", "_");
        }

    }
}
