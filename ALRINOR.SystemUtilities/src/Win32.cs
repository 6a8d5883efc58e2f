/*
 * Declares the native entry points and marshaled layouts used to reach the operating system:
 * kernel32 for handles, device control and setting the clock, coredll for power status and driver
 * registration, and rasapi32 for dial-up phonebook entries and connections. The structs mirror the
 * native layouts field by field, with sequential layout and fixed inline strings, so their field
 * order and types must not change. The RAS calls follow a size-negotiation pattern. The caller
 * sets each struct's dwSize and passes a buffer size in lpcb. A result of ERROR_BUFFER_TOO_SMALL
 * means lpcb now holds the size needed.
 */
using System;
using System.Runtime.InteropServices;

namespace ALRINOR.SystemUtilities
{
    /// <summary>
    /// Operating system calls and structures used by the Zeno parts: file/device I/O, system time,
    /// power status, RAS dial-up and Bluetooth port registration (device.dll/coredll on the field device).
    /// </summary>
    public static class Win32
    {
        /// <summary>
        /// Zero is the success result of the RAS functions declared below, which return an error
        /// code instead of setting the last error.
        /// </summary>
        public const int SUCCESS = 0;
        /// <summary>
        /// RAS result meaning the buffer given through lpcb was too small; the call then writes the
        /// required byte count back into lpcb.
        /// </summary>
        public const int ERROR_BUFFER_TOO_SMALL = 603;

        /// <summary>
        /// Milliseconds since system start, wrapping after 49.7 days (the same counter as kernel32's
        /// GetTickCount, which Environment.TickCount reads on every platform).
        /// </summary>
        public static uint GetTickCount()
        {
            // Environment.TickCount is a signed int that turns negative once the counter passes
            // int.MaxValue. The unchecked cast reinterprets the bits, so -1 becomes 4294967295,
            // and the value keeps rising until it wraps to 0.
            return unchecked((uint)Environment.TickCount);
        }

        /// <summary>
        /// The caller must set nLength to the marshaled size before passing it. bInheritHandle is a
        /// 4-byte BOOL; a nonzero value lets child processes inherit the handle.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SECURITY_ATTRIBUTES
        {
            public int nLength;
            public IntPtr lpSecurityDescriptor;
            public int bInheritHandle;
        }

        /// <summary>
        /// Offset and OffsetHigh together form the 64-bit file position for overlapped I/O; hEvent
        /// is signaled when the operation completes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct OVERLAPPED
        {
            public IntPtr Internal;
            public IntPtr InternalHigh;
            public int Offset;
            public int OffsetHigh;
            public IntPtr hEvent;
        }

        /// <summary>
        /// Eight 16-bit fields, sixteen bytes in all; SetSystemTime reads them as UTC and ignores
        /// wDayOfWeek.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SYSTEMTIME
        {
            public short wYear;
            public short wMonth;
            public short wDayOfWeek;
            public short wDay;
            public short wHour;
            public short wMinute;
            public short wSecond;
            public short wMilliseconds;
        }

        /// <summary>
        /// A class, so that GetSystemPowerStatusEx2 fills the caller's instance.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class SYSTEM_POWER_STATUS_EX2
        {
            /// <summary>
            /// ACLineStatus and the battery percentages use 255 for unknown; the Reserved bytes
            /// keep their places so the marshaled offsets match the native layout.
            /// </summary>
            public byte ACLineStatus;
            public byte BatteryFlag;
            public byte BatteryLifePercent;
            public byte Reserved1;
            public uint BatteryLifeTime;
            public uint BatteryFullLifeTime;
            public byte Reserved2;
            public byte BackupBatteryFlag;
            public byte BackupBatteryLifePercent;
            public byte Reserved3;
            public uint BackupBatteryLifeTime;
            public uint BackupBatteryFullLifeTime;
            public uint BatteryVoltage;
            public uint BatteryCurrent;
            public uint BatteryAverageCurrent;
            public uint BatteryAverageInterval;
            public uint BatterymAHourConsumed;
            public uint BatteryTemperature;
            public uint BackupBatteryVoltage;
            public byte BatteryChemistry;
        }

        /// <summary>
        /// dwSize must be set to the marshaled size of one element before enumerating; CharSet.Auto
        /// makes szEntryName an inline array of 257 wide characters on Unicode platforms.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct RASCONN
        {
            public int dwSize;
            public IntPtr hrasconn;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szEntryName;
        }

        /// <summary>
        /// Read element by element out of the raw IntPtr buffer given to RasEnumEntries, each
        /// element starting with its dwSize.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct RASENTRYNAME
        {
            public int dwSize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szEntryName;
        }

        /// <summary>
        /// Element layout of the buffer filled by RasEnumDevices; each fixed string size includes
        /// the terminating null.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct RASDEVINFO
        {
            public int dwSize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string szDeviceType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szDeviceName;
        }

        /// <summary>
        /// Parameters handed to RegisterDevice for an emulated Bluetooth serial port; flocal is
        /// marshaled as a 4-byte BOOL and uuidService holds the service UUID.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PORTEMUPORTPARAMS
        {
            public int channel;
            [MarshalAs(UnmanagedType.Bool)]
            public bool flocal;
            public long device;
            public int imtu;
            public int iminmtu;
            public int imaxmtu;
            public int isendquota;
            public int irecvquota;
            public Guid uuidService;
            public uint uiportflags;
        }

        /// <summary>
        /// Returns the handle, or INVALID_HANDLE_VALUE (-1) on failure with the reason in the last
        /// error; the handle must be released with CloseHandle.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr CreateFile(string lpFileName, int dwDesiredAccess, int dwShareMode,
            ref SECURITY_ATTRIBUTES lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, IntPtr hTemplateFile);

        /// <summary>
        /// Nonzero on success; lpBytesReturned receives the number of bytes written to lpOutBuffer,
        /// whose size the caller passes in nOutBufferSize.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern int DeviceIoControl(IntPtr hDevice, int dwIoControlCode, IntPtr lpInBuffer, int nInBufferSize,
            IntPtr lpOutBuffer, int nOutBufferSize, ref int lpBytesReturned, ref OVERLAPPED lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern int CloseHandle(IntPtr hObject);

        [DllImport("kernel32.dll")]
        public static extern int GetLastError();

        /// <summary>
        /// Returns 0 on failure, for example when the process lacks the privilege to change the
        /// system time.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern int SetSystemTime(ref SYSTEMTIME lpSystemTime);

        /// <summary>
        /// dwLen should be the marshaled size of the class; fUpdate true asks the battery driver
        /// for fresh values instead of cached ones. Returns the number of bytes written, or 0 on
        /// failure.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern uint GetSystemPowerStatusEx2([In, Out] SYSTEM_POWER_STATUS_EX2 pSystemPowerStatusEx2, uint dwLen, bool fUpdate);

        /// <summary>
        /// Loads lpszLib as the driver for device prefix lpszType with index dwIndex. Returns a
        /// handle, or zero on failure; DeregisterDevice takes this handle to remove the device.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr RegisterDevice(string lpszType, int dwIndex, string lpszLib, ref PORTEMUPORTPARAMS dwInfo);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern int DeregisterDevice(IntPtr hDevice);

        /// <summary>
        /// Called with a zero-size buffer, it returns ERROR_BUFFER_TOO_SMALL and puts the needed
        /// size in lpcb. A second call with that size fills the RASDEVINFO elements and sets
        /// lpcDevices.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        public static extern uint RasEnumDevices(IntPtr lpRasDevInfo, ref int lpcb, ref int lpcDevices);

        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        public static extern uint RasEnumEntries(string reserved, string lpszPhonebook, IntPtr lprasentryname, ref int lpcb, int lpcEntries);

        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        public static extern uint RasGetEntryProperties(string lpszPhonebook, string lpszEntry, IntPtr lpRasEntry, ref int lpdwEntryInfoSize,
            int lpbDeviceInfo, int lpdwDeviceInfoSize);

        /// <summary>
        /// Each element's dwSize must be set and lpcb set to the array's total byte size; on return
        /// lpcConnections holds the number of elements filled.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        public static extern uint RasEnumConnections([In, Out] RASCONN[] lprasconn, ref int lpcb, ref int lpcConnections);
            /// <summary>
            /// Every string is a fixed inline array of SizeConst characters including the null
            /// terminator; the marshaler cuts longer values.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct RASDIALPARAMS
        {
            public int dwSize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string szEntryName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szPhoneNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
            public string szCallbackNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szUserName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szPassword;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szDomain;
        }

        /// <summary>
        /// dwSize must be set before RasGetConnectStatus; rasconnstate receives the connection
        /// state and dwError is nonzero when the connection failed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct RASCONNSTATUS
        {
            public int dwSize;
            public int rasconnstate;
            public int dwError;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string szDeviceType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
            public string szDeviceName;
        }

        /// <summary>
        /// With lpvNotifier zero the call blocks until dialing ends. lphRasConn receives the
        /// connection handle, which must be passed to RasHangUp even when dialing fails.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        public static extern uint RasDial(IntPtr lpRasDialExtensions, string lpszPhonebook, ref RASDIALPARAMS lpRasDialParams,
            int dwNotifierType, IntPtr lpvNotifier, out IntPtr lphRasConn);

        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        public static extern uint RasHangUp(IntPtr hRasConn);

        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        public static extern uint RasGetConnectStatus(IntPtr hRasConn, ref RASCONNSTATUS lpRasConnStatus);

        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        public static extern uint RasSetEntryProperties(string lpszPhonebook, string lpszEntry, byte[] lpRasEntry, int dwEntryInfoSize,
            byte[] lpbDeviceInfo, int dwDeviceInfoSize);

        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        public static extern uint RasDeleteEntry(string lpszPhonebook, string lpszEntry);

        /// <summary>
        /// Returns 0 when the name is valid and not yet in the phonebook, otherwise an error code.
        /// </summary>
        [DllImport("rasapi32.dll", CharSet = CharSet.Auto)]
        public static extern uint RasValidateEntryName(string lpszPhonebook, string lpszEntry);
    }
}
