using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace GARRALIA.Util
{
    /// <summary>
    /// File handles in the shape of the Win32 file API, made from managed FileStreams so that
    /// they work on every platform. A handle stays open until CloseHandle; other code may write
    /// through it with new FileStream(handle, access, false). Also a Windows account logon.
    /// </summary>
    public static class Win32
    {
        public enum FILE_ACCESS : uint
        {
            GENERIC_WRITE = 0x40000000
        }

        static readonly Dictionary<IntPtr, FileStream> _open = new Dictionary<IntPtr, FileStream>();

        public static IntPtr CreateFile(string fileName, FILE_ACCESS access, int shareMode, IntPtr securityAttributes,
            FileMode creationDisposition, int flagsAndAttributes, IntPtr templateFile)
        {
            var stream = new FileStream(fileName, creationDisposition, FileAccess.Write, (FileShare)shareMode);
            IntPtr handle = stream.SafeFileHandle.DangerousGetHandle();
            lock (_open)
                _open[handle] = stream;
            return handle;
        }

        /// <summary>
        /// The current byte offset of the handle.
        /// </summary>
        public static uint GetFilePosition(IntPtr handle)
        {
            using (var stream = new FileStream(handle, FileAccess.Write, false))
                return (uint)stream.Position;
        }

        /// <summary>
        /// Moves the handle by distance (the high 32 bits in distanceHigh) from origin.
        /// </summary>
        public static uint SetFilePointer(IntPtr handle, int distance, ref int distanceHigh, SeekOrigin origin)
        {
            using (var stream = new FileStream(handle, FileAccess.Write, false))
            {
                long position = stream.Seek(((long)distanceHigh << 32) | (uint)distance, origin);
                distanceHigh = (int)(position >> 32);
                return (uint)position;
            }
        }

        public static bool CloseHandle(IntPtr handle)
        {
            FileStream stream;
            lock (_open)
            {
                if (!_open.TryGetValue(handle, out stream))
                    return false;
                _open.Remove(handle);
            }
            stream.Dispose();
            return true;
        }

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
        static extern bool CloseNativeHandle(IntPtr handle);

        /// <summary>
        /// Logs a Windows account on ("DOMAIN\user", "user@domain" or a local "user") and
        /// returns its identity; a refused logon throws Win32Exception. Where there is no Windows
        /// logon service (Mono on Linux) the call throws as well, so no account is accepted.
        /// </summary>
        public static WindowsIdentity GetWindowsIdentity(string userName, string password)
        {
            string domain = ".";
            int slash = userName.IndexOf('\\');
            if (slash >= 0)
            {
                domain = userName.Substring(0, slash);
                userName = userName.Substring(slash + 1);
            }
            else if (userName.Contains("@"))
            {
                domain = null;
            }

            IntPtr token;
            // LOGON32_LOGON_NETWORK (3) with the default provider (0).
            if (!LogonUser(userName, domain, password, 3, 0, out token))
                throw new Win32Exception(Marshal.GetLastWin32Error());
            try
            {
                return new WindowsIdentity(token);
            }
            finally
            {
                CloseNativeHandle(token);
            }
        }

        /// <summary>Window messages sent through SendMessage.</summary>
        public enum Msg : uint
        {
            TCM_GETCURSEL = 0x130B
        }

        /// <summary>The high 16 bits of a message parameter.</summary>
        public static short HIWORD(int value)
        {
            return (short)(value >> 16);
        }

        [DllImport("user32.dll")]
        public static extern IntPtr WindowFromPoint(System.Drawing.Point point);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetClassName(IntPtr hWnd, System.Text.StringBuilder className, int maxCount);

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
    }
}
