/*
 * Derives an eight-digit uppercase hex checksum from the arguments via Crc32.Get; Check compares a
 * supplied string case-insensitively.
 */
using System;
using System.Text;

namespace GARRALIA.Util
{
    public class CHK
    {

        public static string Get(params object[] args)
        {
            string chkStr = "garralia";

            for (int x = 0; x < args.Length; x++)
            {
                // Lowercasing makes argument case irrelevant; a null argument throws.
                chkStr += ":" + args[x].ToString().ToLower();
            }

            return Crc32.Get(System.Text.Encoding.Unicode.GetBytes(chkStr)).ToString("X8");
        }

        public static bool Check(string chk, params object[] args)
        {
            return chk.ToUpper() == Get(args);
        }

    }
}
