using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GARRALIA.Util
{
    public class Processes
    {
        /// <summary>
        /// Determines if a process is open based on name
        /// </summary>
        /// <param name="pName"></param>
        /// <returns></returns>
        public static bool IsOpen(string pName)
        {
            var s = Process.GetProcessesByName(pName);

            // Process names are given without the .exe extension.
            return s.Length >= 1;
        }

        public static bool IsTPCOpen()
        {
            var pcs = new List<string>
            {
                { "ZentaNor" },
                { "MidaLiaTouch" },
            };

            // Select runs lazily and Any stops at the first match, so later names are not queried
            // once one is found.
            var ie = pcs.Select(IsOpen);

            return ie.Any(b => b);
        }
    }
}
