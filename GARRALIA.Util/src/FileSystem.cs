using System;
using System.IO;
using GARRALIA.Util.Async;

namespace GARRALIA.Util
{
    public static class FileSystem
    {
        /// <summary>
        /// Copies every file and subfolder of source into target, creating target as needed and
        /// overwriting files that exist there.
        /// </summary>
        public static void CopyDirectory(string source, string target)
        {
            CopyDirectory(source, target, null);
        }

        /// <summary>
        /// Total size in bytes of the files in path, and with recursive also of its subfolders.
        /// </summary>
        public static long DirectorySize(string path, bool recursive = true)
        {
            long size = 0;
            foreach (string file in Directory.GetFiles(path, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                size += new FileInfo(file).Length;
            return size;
        }

        /// <summary>
        /// Number of files in path and all its subfolders.
        /// </summary>
        public static int NumFilesInDirectory(string path)
        {
            return Directory.GetFiles(path, "*", SearchOption.AllDirectories).Length;
        }

        /// <summary>
        /// A wrapper that copies args[0] to args[1] on a worker thread, reporting each copied
        /// file as progress (percent of the file count) and stopping between files once
        /// cancelled.
        /// </summary>
        public static AsyncMethodWrapper<VoidType, string[]> CreateCopyDirectoryAsync()
        {
            return new AsyncMethodWrapper<VoidType, string[]>((h, args) =>
            {
                CopyDirectory(args[0], args[1], h);
                return VoidType.Value;
            });
        }

        static void CopyDirectory(string source, string target, AsyncMethodWrapperHandle<VoidType, string[]> h)
        {
            source = Path.GetFullPath(source);
            string[] files = Directory.GetFiles(source, "*", SearchOption.AllDirectories);
            Directory.CreateDirectory(target);
            foreach (string dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(Path.Combine(target, dir.Substring(source.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)));

            for (int i = 0; i < files.Length; i++)
            {
                if (h != null && h.IsCancelled)
                    return;
                string relative = files[i].Substring(source.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                File.Copy(files[i], Path.Combine(target, relative), true);
                if (h != null)
                    h.FireUpdate(new CopyProgressChangedEventArgs(relative, (i + 1) * 100 / files.Length, h.UserState));
            }
        }
    }
}
