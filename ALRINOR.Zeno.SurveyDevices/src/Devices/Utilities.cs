/*
 * Lazily builds one shared GNSSAntennaFile for a list.ant file kept below the application data
 * folder. The static constructor turns the platform directory separator into a string first. The
 * AntennaFile getter can then use that string when it formats the path. The object is created on
 * the first read of AntennaFile and the same instance is returned afterwards. Creating it only
 * stores the path; the file is read later through the antenna file's own read methods.
 */
namespace ALRINOR.Zeno.Devices
{
    using System.IO;
    using ALRINOR.Zeno.GNSS;
    using SysUtil = ALRINOR.SystemUtilities.SysUtil;

    internal class Utilities
    {
        internal const string PublicKey = "0024000004800000" +
                                          "940000000602000000" +
                                          "2400005253413100040" +
                                          "00001000100933dc4764" +
                                          "e8a6688e1a32fb8df98" +
                                          "5b0b5fd7fe611c1fe89" +
                                          "a45c1ea396869318bd5" +
                                          "d4f55683c9992897dc2" +
                                          "c48f85ae9dfb59cea90" +
                                          "1664ec04aaa326289" +
                                          "4bca72f89a21c33dbd6" +
                                          "815a08a68d228fcba43" +
                                          "f421ca95be17f4ec4ae" +
                                          "2984080d9b0dcf20346" +
                                          "e24b86215b3e6edb5d9" +
                                          "07af9c8a45fc822428c" +
                                          "d957a5fd2c86c0bc243" +
                                          "eb";

        /// <summary>
        /// File name joined as the last path element by AntennaFile.
        /// </summary>
        private const string c_strAntennaFile = "list.ant";
        /// <summary>
        /// Null until AntennaFile is first read, then kept for the life of the process.
        /// </summary>
        private static GNSSAntennaFile m_GNSSAntennaFile;
        static private string m_strDirSep;

        /// <summary>
        /// Runs before any static member is used, so m_strDirSep is already set when AntennaFile
        /// formats the path.
        /// </summary>
        static Utilities()
        {
            char[] sep = { Path.DirectorySeparatorChar };
            m_strDirSep = new string(sep);
        }

        internal static GNSSAntennaFile AntennaFile
        {
            get
            {
                // Only the first call builds the path and the object; later calls skip straight to
                // the return.
                if (m_GNSSAntennaFile == null)
                {
                    string strAntennaFile;
                    // Builds the path ApplicationData/.Alrinor Geosystems/Zeno/GNSS/list.ant; {1}
                    // is the platform directory separator.
                    strAntennaFile = string.Format("{0}{1}.{1}Alrinor Geosystems{1}Zeno{1}GNSS{1}{2}",
                        SysUtil.ApplicationDataFolder, m_strDirSep, c_strAntennaFile);
                    m_GNSSAntennaFile = new GNSSAntennaFile(strAntennaFile);
                }
                return m_GNSSAntennaFile;
            }
        }
    }
}
