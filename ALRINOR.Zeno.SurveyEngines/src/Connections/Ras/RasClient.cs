// RAS (dial-up networking) wrapper classes the connections use (missing from the part); they call the
// RAS functions declared in ALRINOR.SystemUtilities.Win32.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using ALRINOR.SystemUtilities;
using Microsoft.Win32;

namespace ALRINOR.Zeno.Connections.Ras
{
    /// <summary>
    /// Keeps the RAS return code next to the message. For example, ("RasDial", 5) reads "RasDial
    /// failed with RAS error 5".
    /// </summary>
    internal class RasException : Exception
    {
        public RasException(string functionName, uint errorCode)
            : base(String.Format("{0} failed with RAS error {1}", functionName, errorCode))
        {
            ErrorCode = errorCode;
        }

        public uint ErrorCode { get; private set; }
    }

    /// <summary>
    /// A phonebook entry: name, number to dial and the device that dials it.
    /// </summary>
    internal class RasEntry
    {
        /// <summary>
        /// Values are fixed at construction; SetEntry writes them into the phonebook entry Name.
        /// </summary>
        public RasEntry(string strName, string strPhoneNumber, string strDeviceType, string strDeviceName)
        {
            Name = strName;
            PhoneNumber = strPhoneNumber;
            DeviceType = strDeviceType;
            DeviceName = strDeviceName;
        }

        public string Name { get; private set; }
        public string PhoneNumber { get; private set; }
        public string DeviceType { get; private set; }
        public string DeviceName { get; private set; }
    }

    /// <summary>
    /// A GPRS PDP context: the APN, dialled as "*99***cid#".
    /// </summary>
    [Serializable]
    public class RasPDPContext
    {
        /// <summary>
        /// The APN constructor chains here, so both constructors start with context 1 and type
        /// "IP".
        /// </summary>
        public RasPDPContext() { ContextID = 1; PDPType = "IP"; }
        public RasPDPContext(string strAPN) : this() { APN = strAPN; }

        public int ContextID { get; set; }
        public string PDPType { get; set; }
        public string APN { get; set; }

        /// <summary>
        /// Context 1 dials "*99***1#"; context 3 dials "*99***3#".
        /// </summary>
        public string GetDialingString()
        {
            return "*99***" + ContextID + "#";
        }

        /// <summary>The modem command (without "AT") that defines this context: +CGDCONT=cid,"type","apn".</summary>
        public string GetDialModifierString()
        {
            // Context 1, type IP and APN "internet" give +CGDCONT=1,"IP","internet". A null APN
            // formats as empty quotes.
            return String.Format("+CGDCONT={0},\"{1}\",\"{2}\"", ContextID, PDPType, APN);
        }
    }

    internal class RasConnection : IDisposable
    {
        /// <summary>
        /// Kept only to fill the dial parameters in Dial.
        /// </summary>
        private readonly string m_strEntryName, m_strUser, m_strPassword, m_strDomain;
        /// <summary>
        /// Zero means no RAS connection is held; Dial sets the handle and HangUp clears it.
        /// </summary>
        private IntPtr m_hConn = IntPtr.Zero;

        internal RasConnection(string strEntryName, string strUser, string strPassword, string strDomain, IntPtr hConn)
        {
            m_strEntryName = strEntryName;
            m_strUser = strUser;
            m_strPassword = strPassword;
            m_strDomain = strDomain;
            m_hConn = hConn;
        }

        /// <summary>
        /// Any state other than RASCS_Connected counts as not connected, including the intermediate
        /// dialling states. A failing RasGetConnectStatus also counts as not connected.
        /// </summary>
        public bool IsConnected()
        {
            if (m_hConn == IntPtr.Zero) return false;
            Win32.RASCONNSTATUS status = new Win32.RASCONNSTATUS();
            status.dwSize = Marshal.SizeOf(typeof(Win32.RASCONNSTATUS));
            if (Win32.RasGetConnectStatus(m_hConn, ref status) != 0) return false;
            return status.rasconnstate == RasClient.RASCS_Connected;
        }

        /// <summary>
        /// With no notifier passed, RasDial runs synchronously. The handle is stored before the
        /// result is checked, so HangUp can still release a handle from a failed dial. An earlier
        /// handle is replaced without hanging it up.
        /// </summary>
        public void Dial()
        {
            Win32.RASDIALPARAMS p = new Win32.RASDIALPARAMS();
            p.dwSize = Marshal.SizeOf(typeof(Win32.RASDIALPARAMS));
            p.szEntryName = m_strEntryName;
            p.szUserName = m_strUser;
            p.szPassword = m_strPassword;
            p.szDomain = m_strDomain;
            IntPtr hConn;
            uint ret = Win32.RasDial(IntPtr.Zero, null, ref p, 0, IntPtr.Zero, out hConn);
            m_hConn = hConn;
            Ras.Check("RasDial", ret);
        }

        /// <summary>
        /// Ignores RasHangUp's result and always forgets the handle.
        /// </summary>
        public void HangUp()
        {
            if (m_hConn != IntPtr.Zero)
            {
                Win32.RasHangUp(m_hConn);
                m_hConn = IntPtr.Zero;
            }
        }

        public void Dispose()
        {
            HangUp();
        }
    }

    internal static class RasClient
    {
        /// <summary>
        /// Value of the RASCONNSTATE state that marks a finished connection.
        /// </summary>
        internal const int RASCS_Connected = 0x2000;
        private const uint ERROR_ALREADY_EXISTS = 183;
        /// <summary>
        /// Under HKEY_LOCAL_MACHINE; SetDialModifier and DeleteDialModifier use it.
        /// </summary>
        private const string c_strDialModifierKey = @"Comm\Unimodem\Config";
        private const string c_strDialModifierValue = "DialModifier";

        /// <summary>
        /// Asks for the count first so it knows how many bytes to allocate, then enumerates into
        /// that buffer. With zero devices it returns an empty list without allocating. The buffer
        /// is freed in finally even if the second call throws.
        /// </summary>
        private static RASDEVINFO_LIST GetDevices()
        {
            int byteCount, deviceCount;
            Ras.Check("RasEnumDevices", Ras.GetDeviceCount(out byteCount, out deviceCount));
            RASDEVINFO_LIST list = new RASDEVINFO_LIST();
            if (deviceCount == 0) return list;
            int size = Marshal.SizeOf(typeof(Win32.RASDEVINFO));
            IntPtr buf = Marshal.AllocHGlobal(byteCount);
            try
            {
                // RAS reads dwSize of the first record to learn the structure version, so it must
                // be set before the call.
                Marshal.WriteInt32(buf, size);
                Ras.Check("RasEnumDevices", Win32.RasEnumDevices(buf, ref byteCount, ref deviceCount));
                // Entry i starts at buf + i × size; for example, the third device is read at buf +
                // 2 × size.
                for (int i = 0; i < deviceCount; i++)
                    list.Add((Win32.RASDEVINFO)Marshal.PtrToStructure(new IntPtr(buf.ToInt64() + i * size), typeof(Win32.RASDEVINFO)));
            }
            finally
            {
                Marshal.FreeHGlobal(buf);
            }
            return list;
        }

        private class RASDEVINFO_LIST : List<Win32.RASDEVINFO> { }

        /// <summary>
        /// The RAS device of the given name and type, or null.
        /// </summary>
        public static RasDeviceInfo GetDevice(string strName, string strType)
        {
            // Compares name and type without regard to case and returns the first device that
            // matches both.
            foreach (Win32.RASDEVINFO dev in GetDevices())
            {
                if (String.Compare(dev.szDeviceName, strName, true) == 0 &&
                    String.Compare(dev.szDeviceType, strType, true) == 0)
                    return new RasDeviceInfo(dev);
            }
            return null;
        }

        /// <summary>
        /// The RAS modem device of a Bluetooth phone (its name holds the phone's name), or null.
        /// </summary>
        public static RasDeviceInfo GetDevice(InTheHand.Net.Sockets.BluetoothDeviceInfo btDevice)
        {
            // Matches when the phone's name appears anywhere in the RAS device name, ignoring
            // case. An empty phone name is found at index 0, so it matches the first device. A
            // null phone returns null.
            foreach (Win32.RASDEVINFO dev in GetDevices())
            {
                if (btDevice != null && dev.szDeviceName != null && dev.szDeviceName.IndexOf(btDevice.DeviceName, StringComparison.OrdinalIgnoreCase) >= 0)
                    return new RasDeviceInfo(dev);
            }
            return null;
        }

        /// <summary>
        /// Uses the default phonebook. Any other result, including success or an invalid name,
        /// gives false.
        /// </summary>
        public static bool EntryExist(string strEntryName)
        {
            return Win32.RasValidateEntryName(null, strEntryName) == ERROR_ALREADY_EXISTS;
        }

        public static void DeleteEntry(string strEntryName)
        {
            Ras.Check("RasDeleteEntry", Win32.RasDeleteEntry(null, strEntryName));
        }

        /// <summary>
        /// Writes into a zeroed 2048-byte buffer. Fields that are not written stay zero.
        /// </summary>
        public static void SetEntry(RasEntry entry)
        {
            // RASENTRY of the device: the phone number, device type and device name are the fields set here.
            byte[] arrEntry = new byte[2048];
            int nSize = arrEntry.Length;
            byte[] arrNumber = System.Text.Encoding.Unicode.GetBytes(entry.PhoneNumber + "\0");
            // dwSize is set to the whole buffer length, 2048.
            BitConverter.GetBytes(nSize).CopyTo(arrEntry, 0);
            // The number is UTF-16 plus a terminator, capped at 256 bytes; "*99***1#" takes 18
            // bytes, at offsets 4 to 21.
            Array.Copy(arrNumber, 0, arrEntry, 4, Math.Min(arrNumber.Length, 256));
            byte[] arrType = System.Text.Encoding.Unicode.GetBytes(entry.DeviceType + "\0");
            byte[] arrName = System.Text.Encoding.Unicode.GetBytes(entry.DeviceName + "\0");
            // The type is capped at 34 bytes at offset 1024 and the name at 258 bytes at offset
            // 1060, so longer strings are cut short.
            Array.Copy(arrType, 0, arrEntry, 1024, Math.Min(arrType.Length, 34));
            Array.Copy(arrName, 0, arrEntry, 1060, Math.Min(arrName.Length, 258));
            Ras.Check("RasSetEntryProperties", Win32.RasSetEntryProperties(null, entry.Name, arrEntry, nSize, null, 0));
        }

        /// <summary>
        /// Never returns null. An active connection with exactly this entry name, compared
        /// case-sensitively, gets its handle. Otherwise the handle is zero and the caller must
        /// Dial.
        /// </summary>
        public static RasConnection GetConnection(string strEntryName, string strUser, string strPassword, string strDomain)
        {
            int byteCount, connectionCount;
            Ras.Check("RasEnumConnections", Ras.GetConnectionCount(out byteCount, out connectionCount));
            if (connectionCount > 0)
            {
                Win32.RASCONN[] conns = new Win32.RASCONN[connectionCount];
                // Only the first element's dwSize is set, because RAS reads the structure size
                // from the first entry.
                conns[0].dwSize = Marshal.SizeOf(typeof(Win32.RASCONN));
                Ras.Check("RasEnumConnections", Win32.RasEnumConnections(conns, ref byteCount, ref connectionCount));
                foreach (Win32.RASCONN c in conns)
                {
                    if (c.szEntryName == strEntryName)
                        return new RasConnection(strEntryName, strUser, strPassword, strDomain, c.hrasconn);
                }
            }
            return new RasConnection(strEntryName, strUser, strPassword, strDomain, IntPtr.Zero);
        }

        /// <summary>
        /// Sets the AT command the modem sends before dialling (e.g. the bearer service "+CBST=...").
        /// </summary>
        public static void SetDialModifier(string strModifier)
        {
            // Opens the key, or creates it if missing, and replaces any existing value. Needs
            // write access to HKEY_LOCAL_MACHINE.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(c_strDialModifierKey))
                key.SetValue(c_strDialModifierValue, strModifier);
        }

        public static void DeleteDialModifier()
        {
            // Opened for writing. A missing key or value leaves the registry unchanged.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(c_strDialModifierKey, true))
            {
                if (key != null && key.GetValue(c_strDialModifierValue) != null)
                    key.DeleteValue(c_strDialModifierValue);
            }
        }

        /// <summary>
        /// Parses the answer to AT+CGDCONT?: lines of +CGDCONT: cid,"type","apn",...
        /// </summary>
        public static RasPDPContext[] ParsePDPContextString(string strResponse)
        {
            List<RasPDPContext> list = new List<RasPDPContext>();
            // A null or unmatched response gives an empty array, not null.
            if (strResponse == null) return list.ToArray();
            // Extra fields after the APN are ignored, and empty quotes give an empty APN.
            // '+CGDCONT: 1,"IP","internet",…' yields context 1, type IP, APN internet. A context
            // id too large for int makes int.Parse throw OverflowException.
            foreach (Match m in Regex.Matches(strResponse, "\\+CGDCONT:\\s*(\\d+)\\s*,\\s*\"([^\"]*)\"\\s*,\\s*\"([^\"]*)\""))
            {
                RasPDPContext ctx = new RasPDPContext(m.Groups[3].Value);
                ctx.ContextID = int.Parse(m.Groups[1].Value);
                ctx.PDPType = m.Groups[2].Value;
                list.Add(ctx);
            }
            return list.ToArray();
        }
    }
}
