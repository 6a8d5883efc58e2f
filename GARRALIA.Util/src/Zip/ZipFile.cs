using System;
using System.IO;
using System.Collections.Generic;

namespace GARRALIA.Util.Zip
{
    /// <summary>
    /// A delegate to handle extracting progress.
    /// </summary>
    /// <param name="percentComplete"></param>
    public delegate void zipFile_UnZipProgress(int percentComplete);

    /// <summary>
    /// A helpful wrapper for <see cref="ZipReader"/> and <see cref="ZipWriter"/>.
    /// </summary>
    public class ZipFile
    {
        /// <summary>
        /// An event to receive progress updates.
        /// </summary>
        public event zipFile_UnZipProgress UnZipProgress;

        /// <summary>
        /// Every call opens the archive again, so no file handle is held between calls.
        /// </summary>
        private readonly string _path;
        
        /// <summary>
        /// Constructs a zipfile with a known file path
        /// </summary>
        /// <param name="path">the complete path of the zip file</param>
        public ZipFile(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Maps a source path or entry name to its destination name.
        /// </summary>
        private delegate string TranslateNameDelegate(string orignalName);

        /// <summary>
        /// Add a directory or file to the zip file.  
        /// </summary>
        /// <param name="path">the full path to a file or directory to add</param>
        public void AddToZip(string path)
        {
            // An empty zipRelativePath puts the entries at the archive root.
            AddToZip(path, "");
        }

        /// <summary>
        /// Adds a directory or file to the zip file relative to a base path
        /// </summary>
        /// <example>
        /// Given folder/
        ///     folder/file1.txt
        ///     folder/file2.txt
        /// Path = "c:/path/to/folder/file1.txt"
        /// zipRelativePath = "folder/file1.txt"
        /// 
        /// Path = "c:/path/to/folder"
        /// zipRelativePath = "folder"
        /// </example>
        /// <param name="path">the full path of the file to add</param>
        /// <param name="zipRelativePath">the path of the file in the zip where the source directory is the root</param>
        public void AddToZip(string path, string zipRelativePath)
        {
            List<string> fileList;
            string pathToTruncate;

            // Made absolute so that its length matches the prefix of the full names returned by
            // Directory.GetFiles.
            path = Path.GetFullPath(path);
            // Trims slashes, backslashes and spaces at both ends, e.g. "/docs/ " becomes "docs".
            // Must not be null here.
            zipRelativePath = zipRelativePath.Trim("\\/ ".ToCharArray());
            // build the list of files to add

            fileList = new List<string>();
            if (Directory.Exists(path))
            {
                // All files in every subfolder are added; empty folders yield no entry.
                fileList.AddRange(Directory.GetFiles(path, "*", SearchOption.AllDirectories));
                pathToTruncate = path;
            }
            else if (File.Exists(path))
            {
                fileList.Add(path);
                // A single file is named relative to its own folder, so only its file name stays.
                pathToTruncate = Path.GetDirectoryName(path);
            }
            else
            {
                throw new FileNotFoundException("File or directory not found: " + path);
            }


            TranslateNameDelegate translateName = delegate(string name)
            {
                // The remainder keeps its leading separator, e.g. prefix "C:\a\folder" and file
                // "C:\a\folder\sub\f.txt" give "\sub\f.txt".
                return (!String.IsNullOrEmpty(zipRelativePath) ? zipRelativePath + "\\" + name.Substring(pathToTruncate.Length) : name.Substring(pathToTruncate.Length));
            };

            ZipReader reader = null;
            if (File.Exists(_path))
            {
                // File.Move throws if the destination exists, so a leftover "~" file is deleted
                // first.
                if (File.Exists(_path + "~"))
                    File.Delete(_path + "~");
                // The current archive is moved aside and rewritten at _path: old entries are
                // copied first, then the new ones are appended.
                File.Move(_path, _path + "~");
                reader = new ZipReader(_path + "~");
            }
            int nBytes;
            byte[] buffer = new byte[4096];
            ZipWriter writer = new ZipWriter(_path);

            bool completed = false;
            try
            {
                // first, lets copy over the old file.
                ZipEntry fz;
                if (reader != null)
                {
                    // Names are not checked, so adding a name already in the archive writes a
                    // second entry with it.
                    while (reader.MoveNext())
                    {
                        fz = reader.Current;
                        writer.AddEntry(fz);
                        while ((nBytes = reader.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            writer.Write(buffer, 0, nBytes);
                        }
                    }
                }

                // now the new files
                foreach (string s in fileList)
                {
                    // create the new file entry
                    fz = new ZipEntry(translateName(s));

                    // get the last modified date.
                    FileInfo fi = new FileInfo(s);
                    // LastWriteTime is local time, and it becomes the entry's stored time.
                    fz.ModifiedTime = fi.LastWriteTime;

                    // add the new entry to the zip
                    writer.AddEntry(fz);

                    // now write the file to the zip file.
                    Stream stream = File.OpenRead(s);
                    while ((nBytes = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        writer.Write(buffer, 0, nBytes);
                    }
                    stream.Close();
                }
                completed = true;
            }
            finally
            {
                // The writer and reader are closed before the "~" copy is dealt with.
                writer.Close();
                if (reader != null)
                {
                    reader.Close();
                }
                EndUpdate(completed);
            }
        }

        /// <summary>
        /// Add a stream to the zip file
        /// </summary>
        /// <param name="stream">the data to add to the zip</param>
        /// <param name="zipPath">the relative zip path for the stream</param>
        public void AddToZip(Stream stream, string zipPath)
        {
            // Same rewrite as the path overload. The stream is read from its current position to
            // its end and is left open.
            ZipReader reader = null;
            if (File.Exists(_path))
            {
                if (File.Exists(_path + "~"))
                    File.Delete(_path + "~");
                File.Move(_path, _path + "~");
                reader = new ZipReader(_path + "~");
            }
            int nBytes;
            byte[] buffer = new byte[4096];
            ZipWriter writer = new ZipWriter(_path);

            bool completed = false;
            try
            {
                // first, lets copy over the old file.
                ZipEntry fz;
                if (reader != null)
                {
                    while (reader.MoveNext())
                    {
                        fz = reader.Current;
                        writer.AddEntry(fz);
                        while ((nBytes = reader.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            writer.Write(buffer, 0, nBytes);
                        }
                    }
                }

                // now the new files
                fz = new ZipEntry(zipPath);

                // add the new entry to the zip
                writer.AddEntry(fz);

                // now write the file to the zip file.
                while ((nBytes = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    writer.Write(buffer, 0, nBytes);
                }
                completed = true;
            }
            finally
            {
                writer.Close();
                if (reader != null)
                {
                    reader.Close();
                }
                EndUpdate(completed);
            }
        }

        /// <summary>
        /// Add a byte array to the zip file
        /// </summary>
        /// <param name="file">the data to add to the zip</param>
        /// <param name="zipPath">the relative zip path for the stream</param>
        public void AddToZip(byte[] file, string zipPath)
        {
            // Same rewrite; the whole array is written as one entry.
            ZipReader reader = null;
            if (File.Exists(_path))
            {
                if (File.Exists(_path + "~"))
                    File.Delete(_path + "~");
                File.Move(_path, _path + "~");
                reader = new ZipReader(_path + "~");
            }
            int nBytes;
            byte[] buffer = new byte[4096];
            ZipWriter writer = new ZipWriter(_path);

            bool completed = false;
            try
            {
                // first, lets copy over the old file.
                ZipEntry fz;
                if (reader != null)
                {
                    while (reader.MoveNext())
                    {
                        fz = reader.Current;
                        writer.AddEntry(fz);
                        while ((nBytes = reader.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            writer.Write(buffer, 0, nBytes);
                        }
                    }
                }

                // now the new files
                fz = new ZipEntry(zipPath);

                // add the new entry to the zip
                writer.AddEntry(fz);

                // now write the file to the zip file.
                writer.Write(file, 0, file.Length);
                completed = true;
            }
            finally
            {
                writer.Close();
                if (reader != null)
                {
                    reader.Close();
                }
                EndUpdate(completed);
            }
        }

        /// <summary>
        /// Ends an update of an existing archive: the "~" copy is deleted once the update completed,
        /// or moved back over the partial archive when it failed.
        /// </summary>
        private void EndUpdate(bool completed)
        {
            if (!File.Exists(_path + "~"))
                return;
            if (completed)
                File.Delete(_path + "~");
            else
            {
                File.Delete(_path);
                File.Move(_path + "~", _path);
            }
        }

        /// <summary>
        /// Extract a zip file to a directory
        /// </summary>
        /// <param name="target">the destination folder</param>
        public void Extract(string target)
        {
            Extract(target, "");
        }

        /// <summary>
        /// Extract a zip file to a directory
        /// </summary>
        /// <param name="target">the destination folder</param>
        /// <param name="zipRelativePath">the folder path relative to the zip root folder</param>
        public void Extract(string target, string zipRelativePath)
        {
            TranslateNameDelegate _tnd;

            if (UnZipProgress != null)
            {
                // Reports 0 before any work, even if opening the archive fails afterwards.
                UnZipProgress(0);
            }

            target = Path.GetFullPath(target);
            if (zipRelativePath == null)
            {
                // Null is treated like empty, which matches every entry.
                zipRelativePath = ""; 
            }
            zipRelativePath = zipRelativePath.Trim("\\/ ".ToCharArray());
            if (!Directory.Exists(target))
            {
                Directory.CreateDirectory(target);
            }

            // The trailing separator makes the prefix check reject sibling folders, e.g. C:\out2
            // when the target is C:\out.
            string targetRoot = target.EndsWith(Path.DirectorySeparatorChar.ToString()) ? target : target + Path.DirectorySeparatorChar;

            _tnd = delegate(string zipName)
            {
                // The matching prefix is stripped, so with "docs", entry "docs\a.txt" lands as
                // a.txt directly under target. GetFullPath resolves "..", so "..\x.txt" ends
                // outside target and is rejected below.
                string destination = Path.GetFullPath(!zipName.StartsWith(zipRelativePath, StringComparison.CurrentCultureIgnoreCase) ? target + Path.DirectorySeparatorChar + zipName : target + Path.DirectorySeparatorChar + zipName.Substring(zipRelativePath.Length));
                // An ordinal comparison keeps culture rules out of the containment check.
                if (!destination.StartsWith(targetRoot, StringComparison.OrdinalIgnoreCase) &&
                    !destination.Equals(target, StringComparison.OrdinalIgnoreCase))
                {
                    throw new ZipException("Zip entry is outside of the target directory: " + zipName);
                }
                return destination;
            };

            int nBytes;
            byte[] buffer = new byte[4096];
            ZipReader reader = new ZipReader(_path);
            int i = 0;
            try
            {
                // totalcount counts every entry but i counts only matching ones, so with a filter
                // the last report can stay below 100: 3 of 4 entries give 75.
                int totalcount = reader.Entries.Count;
                while (reader.MoveNext())
                {
                    ZipEntry z = reader.Current;
                    if (z.Name.StartsWith(zipRelativePath, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (z.IsDirectory)
                        {
                            Directory.CreateDirectory(_tnd(z.Name));
                        }
                        else
                        {
                            // be sure this directory exists.
                            if (!Directory.Exists(Path.GetDirectoryName(_tnd(z.Name))))
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(_tnd(z.Name)));
                            }

                            // write this file.
                            Stream stream = File.Open(_tnd(z.Name), FileMode.Create);
                            // The file was opened with FileMode.Create, so an existing file of
                            // that name is overwritten.
                            while ((nBytes = reader.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                stream.Write(buffer, 0, nBytes);
                            }
                            stream.Close();
                        }
                        i++;
                        if (UnZipProgress != null)
                        {
                            // Integer truncation: 1 of 3 entries reports 33.
                            UnZipProgress((int)(100.0 * i / totalcount));
                        }
                    }
                }
            }
            finally
            {
                reader.Close();
            }

        }

        /// <summary>
        /// Gets the data of an indvidual entry from the zip file
        /// </summary>
        /// <param name="zipPath">the zip path relative to the zip root</param>
        /// <returns>the data for the requested item</returns>
        public byte[] GetEntry(string zipPath)
        {
            ZipReader reader = new ZipReader(_path);
            try
            {
                while (reader.MoveNext())
                {
                    ZipEntry z = reader.Current;
                    // The first entry whose name matches, ignoring case, is returned; later
                    // entries with that name are never reached.
                    if (z.Name.Equals(zipPath, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (z.IsDirectory)
                        {
                            throw new DirectoryNotFoundException("Cannot get a directory stream.");
                        }

                        // The whole entry is held in memory, in a buffer sized from z.Length.
                        byte[] output = new byte[z.Length];
                        reader.Read(output, 0, output.Length);
                        return output;
                    }
                }
                throw new FileNotFoundException("Item not found in zip: " + zipPath);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Get a stream for a specific piece of data in the zip file
        /// </summary>
        /// <param name="zipPath">the path of the file/directory in the zip relative to the root directory</param>
        /// <returns>the stream of the requested item</returns>
        public Stream GetEntryStream(string zipPath)
        {
            // The entry is fully loaded before the MemoryStream is returned; the caller owns and
            // disposes it.
            return new MemoryStream(GetEntry(zipPath));
        }

        /// <summary>
        /// Lists the entries in the zip file.
        /// </summary>
        public string[] EntryNames
        {
            get
            {
                // Fails before any reader is opened when the archive is missing.
                if (!File.Exists(_path))
                {
                    throw new FileNotFoundException("File doesn't exist.");
                }
                List<string> names = new List<string>();
                ZipReader reader = new ZipReader(_path);
                try
                {
                    while (reader.MoveNext())
                    {
                        names.Add(reader.Current.Name);
                    }

                    return names.ToArray();
                }
                finally
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Removes all entries that start with a provided path.  This is useful for removing subdirectories of a zip archive.
        /// </summary>
        /// <param name="zipRelativePath">the path of the file/directory to remove</param>
        public void Remove(string zipRelativePath)
        {
            ZipReader reader = null;

            // Unlike the AddToZip overloads, a missing archive is an error here rather than a
            // reason to create one.
            if (!File.Exists(_path))
            {
                throw new FileNotFoundException("File not found.  Cannot delete sub directory.");
            }

            if (File.Exists(_path + "~"))
                File.Delete(_path + "~");
            File.Move(_path, _path + "~");
            reader = new ZipReader(_path + "~");

            int nBytes;
            bool completed = false;
            byte[] buffer = new byte[4096];
            ZipWriter writer = new ZipWriter(_path);

            try
            {
                // first, lets copy over the old file.
                if (reader != null)
                {
                    while (reader.MoveNext())
                    {
                        ZipEntry fz = reader.Current;
                        // Prefix match ignoring case: "docs" also drops "docs2\a.txt", and an
                        // empty path drops every entry.
                        if (!fz.Name.StartsWith(zipRelativePath, StringComparison.CurrentCultureIgnoreCase))
                        {
                            writer.AddEntry(fz);
                            while ((nBytes = reader.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                writer.Write(buffer, 0, nBytes);
                            }
                        }
                    }
                }
                completed = true;
            }
            finally
            {
                writer.Close();
                if (reader != null)
                {
                    reader.Close();
                }
                EndUpdate(completed);
            }
        }
    }
}
