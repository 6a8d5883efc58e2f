using System;

namespace GARRALIA.Util.Zip
{
    /// <summary>
    /// One file or folder of a zip archive. Names are kept relative with "/" separators, the
    /// zip convention: backslashes become "/", doubled and leading separators are dropped. A name
    /// ending in "/" is a folder.
    /// </summary>
    [Serializable]
    public class ZipEntry
    {
        public ZipEntry(string name)
        {
            name = name.Replace('\\', '/');
            while (name.Contains("//"))
                name = name.Replace("//", "/");
            Name = name.TrimStart('/');
            ModifiedTime = DateTime.Now;
        }

        public string Name { get; private set; }

        public DateTime ModifiedTime { get; set; }

        /// <summary>
        /// Uncompressed size in bytes; known for entries read from an archive.
        /// </summary>
        public long Length { get; internal set; }

        public bool IsDirectory
        {
            get { return Name.EndsWith("/"); }
        }
    }
}
