// Windows API declarations the status bar and its controls call (missing from the part).
using System;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// Sequential layout matches the Win32 RECT field order, so GetWindowRect can fill it in place
    /// through the ref parameter.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    internal static class NativeMethods
    {
        /// <summary>
        /// Index values for GetWindowLong and SetWindowLong: -16 selects the window style and -20
        /// the extended style.
        /// </summary>
        internal enum GWL
        {
            GWL_STYLE = -16,
            GWL_EXSTYLE = -20
        }

        /// <summary>
        /// The flags combine by OR. For example, NOSIZE | NOMOVE | NOZORDER | FRAMECHANGED gives
        /// 0x0027, which makes SetWindowPos apply a changed style without moving, resizing or
        /// reordering the window.
        /// </summary>
        [Flags]
        internal enum SWP : uint
        {
            NOSIZE = 0x0001,
            NOMOVE = 0x0002,
            NOZORDER = 0x0004,
            NOACTIVATE = 0x0010,
            FRAMECHANGED = 0x0020
        }

        internal static class HWND
        {
            /// <summary>
            /// Zero is the Win32 HWND_TOP value for SetWindowPos's insert-after argument.
            /// </summary>
            public static readonly IntPtr TOP = IntPtr.Zero;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();

        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, ref RECT lpRect);

        /// <summary>
        /// A nonzero bRepaint makes the window repaint after it is moved.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool MoveWindow(IntPtr hWnd, int x, int y, int nWidth, int nHeight, int bRepaint);

        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SWP uFlags);

        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll")]
        public static extern IntPtr SetFocus(IntPtr hWnd);

        /// <summary>
        /// The Unicode charset selects the wide-character entry point. All three out values are in
        /// bytes.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out long lpFreeBytesAvailable, out long lpTotalNumberOfBytes, out long lpTotalNumberOfFreeBytes);
    }
}
