/*
 * Writes a new zip archive one entry at a time: each AddEntry closes the previous entry's stream
 * and opens one for the new entry, Write sends bytes into it, and Close ends the archive.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace GARRALIA.Util.Zip
{
    /// <summary>
    /// Writes a new zip file: AddEntry starts an entry, Write appends its bytes, Close finishes
    /// the archive.
    /// </summary>
    public class ZipWriter
    {
        readonly ZipArchive _archive;
        Stream _current;

        public ZipWriter(string path)
        {
            // File.Create replaces any file already at path; the archive owns that stream and
            // closes it when disposed in Close.
            _archive = new ZipArchive(File.Create(path), ZipArchiveMode.Create);
        }

        public void AddEntry(ZipEntry entry)
        {
            CloseCurrent();
            // Folder entries, whose names end in "/", are stored without compression.
            ZipArchiveEntry e = _archive.CreateEntry(entry.Name, entry.IsDirectory ? CompressionLevel.NoCompression : CompressionLevel.Optimal);
            // Zip times cover 1980 to 2107 only.
            if (entry.ModifiedTime.Year >= 1980 && entry.ModifiedTime.Year <= 2107)
                e.LastWriteTime = entry.ModifiedTime;
            // Only one entry stream is open at a time, and Write goes to it until the next
            // AddEntry or Close.
            _current = e.Open();
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (_current == null)
                throw new InvalidOperationException("AddEntry must be called before Write.");
            _current.Write(buffer, offset, count);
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
