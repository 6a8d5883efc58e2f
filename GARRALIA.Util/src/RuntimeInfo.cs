using System;
using System.IO;

namespace GARRALIA.Util
{
    public static class RuntimeInfo
    {
        /// <summary>
        /// The link time stamp in this assembly's PE header (seconds since 1970, UTC), as local
        /// time; the file's write time if the header cannot be read.
        /// </summary>
        public static DateTime CompileDate
        {
            get
            {
                string path = typeof(RuntimeInfo).Assembly.Location;
                try
                {
                    var header = new byte[2048];
                    using (var stream = File.OpenRead(path))
                        stream.Read(header, 0, header.Length);
                    int peOffset = BitConverter.ToInt32(header, 0x3C);
                    int seconds = BitConverter.ToInt32(header, peOffset + 8);
                    return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds).ToLocalTime();
                }
                catch
                {
                    return File.GetLastWriteTime(path);
                }
            }
        }
    }
}
