using System;
using System.IO;
using System.IO.Compression;

namespace GARRALIA.Util.Zip
{
    /// <summary>
    /// Reads a zip file entry by entry: MoveNext selects the next entry, Read returns its
    /// uncompressed bytes until 0 marks its end.
    /// </summary>
    public class ZipReader
    {
        readonly ZipArchive _archive;
        readonly ZipEntryCollection _entries = new ZipEntryCollection();
        int _index = -1;
        Stream _current;

        public ZipReader(string path)
        {
            _archive = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read);
            foreach (ZipArchiveEntry e in _archive.Entries)
                _entries.Add(new ZipEntry(e.FullName) { ModifiedTime = e.LastWriteTime.LocalDateTime, Length = e.Length });
        }

        /// <summary>
        /// All entries of the archive, in archive order.
        /// </summary>
        public ZipEntryCollection Entries
        {
            get { return _entries; }
        }

        public ZipEntry Current
        {
            get
            {
                if (_index < 0 || _index >= _entries.Count)
                    throw new InvalidOperationException("No current zip entry.");
                return _entries[_index];
            }
        }

        public bool MoveNext()
        {
            CloseCurrent();
            if (_index < _entries.Count)
                _index++;
            if (_index >= _entries.Count)
                return false;
            _current = _archive.Entries[_index].Open();
            return true;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            if (_current == null)
                throw new InvalidOperationException("No current zip entry.");
            // Fills the request fully unless the entry ends, so one Read can take a whole entry.
            int total = 0, n;
            while (total < count && (n = _current.Read(buffer, offset + total, count - total)) > 0)
                total += n;
            return total;
        }

        public void Close()
        {
            CloseCurrent();
            _archive.Dispose();
        }

        void CloseCurrent()
        {
            if (_current != null)
            {
                _current.Dispose();
                _current = null;
            }
        }
    }
}
