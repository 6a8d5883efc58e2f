/*
 * Finds a free COM port name among COM1 to COM9 and registers a Bluetooth serial port emulation on
 * it for a given device address and service GUID. The resulting handle and port name are kept in
 * an instance. CreateClient is the only way to obtain an instance and returns null when no index
 * could be registered. Close releases the registration through the stored handle.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO.Ports;
using System.Threading;
using ALRINOR.SystemUtilities;
using ALRINOR.Zeno.GNSS.Realtime;
namespace ALRINOR.Zeno.Connections.Bluetooth
{
    /// <summary>
    /// A registered bluetooth client that has an associated serial port.
    /// </summary>
    class BluetoothSerialPort
    {
        /// <summary>
        /// Name such as "COM4" chosen by CreateClient; its digit is the index that was passed to
        /// the registration.
        /// </summary>
        private String strPortName;
        /// <summary>
        /// Handle returned by the registration; IntPtr.Zero means Close has nothing to release.
        /// </summary>
        private IntPtr m_hwnd;


        /// <summary>
        /// Private, so instances come only from CreateClient, which sets both the handle and the
        /// port name.
        /// </summary>
        private BluetoothSerialPort()
        {
        }

        #region properties
        public String PortName
        {
            get
            {
                return strPortName;
            }
            set
            {
                this.strPortName = value;
            }
        }

        public IntPtr Handle
        {
            get
            {
                return m_hwnd;
            }
            set
            {
                m_hwnd = value;
            }
        }
        #endregion

        /// <summary>
        /// Deregisters only when a handle is held; any exception from deregistration is swallowed,
        /// and the handle field is left as it was.
        /// </summary>
        public void Close()
        {
            try
            {
                if (m_hwnd != IntPtr.Zero)
                {
                    Win32.DeregisterDevice(m_hwnd);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Create a Bluetooth client for a serial port on the given device ID and service ID
        /// </summary>
        public static BluetoothSerialPort CreateClient(Int64 lBluetoothAddress, Guid serviceId)
        {
            try
            {
                String startString = "COM";
                // Names already known to the system are skipped below, so no registration is tried
                // on an existing port name.
                String[] ports = SerialPort.GetPortNames();
                System.Collections.Generic.List<String> systemPorts = new System.Collections.Generic.List<string>();
                systemPorts.AddRange(ports);

                // Add com ports for on board modems
                if (InternalGSMConnection.IsModemInstalled)
                {
                    if (!systemPorts.Contains("COM3"))
                        systemPorts.Add("COM3");
                    if (!systemPorts.Contains("COM7"))
                        systemPorts.Add("COM7");
                }

                // Tries indexes 1 to 9 only. Example: with COM1 and COM2 present and the modem
                // installed (adding COM3 and COM7), the first attempt is COM4; if that returns a
                // zero handle the method waits 2 s and tries COM5, and so on.
                for (int i = 1; i < 10; i++)
                {
                    String portName = startString + i.ToString();
                    if (!systemPorts.Contains(portName))
                    {
                        Win32.PORTEMUPORTPARAMS emuPort;
                        emuPort = new Win32.PORTEMUPORTPARAMS();
                        emuPort.flocal = false;
                        emuPort.device = lBluetoothAddress;
                        emuPort.uuidService = serviceId;

                        // A zero handle is treated as failure for this index; the first non-zero
                        // handle ends the search.
                        IntPtr handle = Win32.RegisterDevice(startString, i, "btd.dll", ref emuPort);

                        if (handle == IntPtr.Zero)
                        {
                            Thread.Sleep(2000);
                            continue;
                        }

                        BluetoothSerialPort retVal = new BluetoothSerialPort();
                        retVal.Handle = handle;
                        retVal.PortName = portName;

                        return retVal;

                    }
                }

            }
            catch (Exception)
            {
            }
            // Reached when every candidate failed or an exception was swallowed; callers must
            // check for null.
            return null;
        }
    }
}
