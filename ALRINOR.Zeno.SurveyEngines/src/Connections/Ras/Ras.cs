/*
 * Queries Windows RAS for how much buffer space its enumerations need, without passing a real
 * buffer, and turns those sizes into counts of devices, phonebook entries or active connections.
 * Each query treats ERROR_BUFFER_TOO_SMALL as success and returns 0, so a caller can pass any
 * result to Check, which throws RasException for every other code.
 */
using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using ALRINOR.SystemUtilities;

namespace ALRINOR.Zeno.Connections.Ras
{
    internal class Ras
    {
        internal static uint GetDeviceCount(out int byteCount, out int deviceCount)
        {
            byteCount = 0; deviceCount = 0;
            // With a null buffer and zero sizes, RAS reports the needed byte count and the device
            // count directly; any other error code is returned unchanged.
            uint retVal = Win32.RasEnumDevices(IntPtr.Zero, ref byteCount, ref deviceCount);
            if (retVal == (uint)Win32.ERROR_BUFFER_TOO_SMALL)
                retVal = 0;
            return retVal;
        }


        internal static uint GetEntryCount(out int byteCount, out int entryCount)
        {
            byteCount = 0; entryCount = 0;
            uint retVal = Win32.RasEnumEntries(null, null, IntPtr.Zero, ref byteCount, 0);
            if (retVal == (uint)Win32.ERROR_BUFFER_TOO_SMALL)
            {
                int oneEntry = Marshal.SizeOf(typeof(Win32.RASENTRYNAME));
                // RasEnumEntries reports only bytes, so the count is derived: a byteCount of three
                // times the RASENTRYNAME size gives 3.
                entryCount = byteCount / oneEntry; retVal = 0;
            }
            return retVal;
        }


        internal static uint GetEntryPropertySize(string entryname, out int byteCount)
        {
            byteCount = 0;
            uint retVal = Win32.RasGetEntryProperties(null, entryname, IntPtr.Zero, ref byteCount, 0, 0);
            if (retVal == (uint)Win32.ERROR_BUFFER_TOO_SMALL)
                retVal = 0;
            return retVal;
        }

    
        internal static uint GetConnectionCount(out int byteCount, out int connectionCount)
        {
            connectionCount = 0;
            // A one-element buffer lets the call succeed with zero or one connection, leaving
            // connectionCount as RAS set it; with more, it fails as too small and the count is
            // computed from byteCount.
            Win32.RASCONN[] connections = new Win32.RASCONN[1];
            connections[0].dwSize = Marshal.SizeOf(typeof(Win32.RASCONN));
            byteCount = connections.Length * connections[0].dwSize;

            uint retVal = Win32.RasEnumConnections(connections, ref byteCount, ref connectionCount);
            if (retVal == (uint)Win32.ERROR_BUFFER_TOO_SMALL)
            {
                int oneEntry = Marshal.SizeOf(typeof(Win32.RASCONN));
                connectionCount = byteCount / oneEntry;
                retVal = 0;
            }
            return retVal;
        }

        
        //Throws RasException if errorcode is anything but 'SUCCESS'
        internal static void Check(string functionName, uint errorCode)
        {
            if ((errorCode == (uint)Win32.SUCCESS) ||
                (errorCode == 0))
            {
                return;
            }
            throw new RasException(functionName, errorCode);
        }
    }
}
