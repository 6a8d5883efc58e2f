using System;
using System.Collections.Generic;
using System.Management;
using System.Collections;
using System.IO.Ports;

namespace ALRINOR.SystemUtilities
{
    /// <summary>
    /// Combines SerialPort.GetPortNames with WMI Win32_PnPEntity data. It keeps two service lists:
    /// one adds descriptions and one removes whole ports.
    /// </summary>
    public class SerialPortEnumerator
    {
        public const string SER_NAME_SERIAL = "Serial";
        public const string SER_NAME_BLUETOOTH = "BTHMODEM";
        public const string SER_NAME_CS25GNNS = "NGPSSER";
        public const string SER_NAME_PROLIFIC_USB2SER = "Ser2pl";

        #region Structures

        /// <summary>
        /// A value type, so a copy taken from the hashtable or the result array can change without
        /// affecting the stored entry.
        /// </summary>
        public struct SerialPortInfo
        {
            /// <summary>
            /// This constructor is for a port with no WMI data. The other fields are empty strings,
            /// not null.
            /// </summary>
            public SerialPortInfo(string strName)
            {
                m_strPortName = strName;
                m_strDescription = "";
                m_strServiceName = "";
                m_strPNPDeviceID = "";
            }
            public SerialPortInfo(string strName, string strDescription, string strServiceName, string strPNPDeviceID)
            {
                m_strPortName = strName;
                m_strDescription = strDescription;
                m_strServiceName = strServiceName;
                m_strPNPDeviceID = strPNPDeviceID;
            }
            private string m_strPortName;
            private string m_strDescription;
            private string m_strServiceName;
            private string m_strPNPDeviceID;

            /// <summary>
            /// Name of the serial port
            /// </summary>
            public string PortName
            {
                get { return m_strPortName; }
                set { m_strPortName = value; }
            }
            /// <summary>
            /// Description of the serial port
            /// </summary>
            public string Description
            {
                get { return m_strDescription; }
                set { m_strDescription = value; }
            }
            /// <summary>
            /// Service name of the serial port (e.g. Serial, BTHMODEM, etc...)
            /// </summary>
            public string ServiceName
            {
                get { return m_strServiceName; }
                set { m_strServiceName = value; }
            }
            /// <summary>
            /// PNP device id of the serial port
            /// </summary>
            public string PNPDeviceID
            {
                get { return m_strPNPDeviceID; }
                set { m_strPNPDeviceID = value; }
            }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// With false, both service lists stay null, so GetSerialPorts returns bare port names
        /// until AddService is called.
        /// </summary>
        public SerialPortEnumerator(bool bAddDefaultServices)
        {
            if (bAddDefaultServices)
            {
                AddDefaultServices();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Includes a certain serial port service in further enumerations
        /// </summary>
        /// <param name="strServiceName">service name to include in further enumerations</param>
        public void AddService(string strServiceName)
        {
            // The list is created on first use. Repeated names are ignored, which keeps the WQL
            // condition free of duplicates.
            if (m_lstServicesToInclude == null)
            {
                m_lstServicesToInclude = new ArrayList();
            }

            if (!m_lstServicesToInclude.Contains(strServiceName))
            {
                m_lstServicesToInclude.Add(strServiceName);
            }
        }

        /// <summary>
        /// Removes a certain serial port service from serial port enumerations
        /// </summary>
        /// <param name="strServiceName">service name to exclude from further enumerations</param>
        public void RemoveService(string strServiceName)
        {
            // Excluding a service does not remove it from the include list. Exclusion still takes
            // priority in GetSerialPorts.
            if (m_lstServicesToExclude == null)
            {
                m_lstServicesToExclude = new ArrayList();
            }

            if (!m_lstServicesToExclude.Contains(strServiceName))
            {
                m_lstServicesToExclude.Add(strServiceName);
            }
        }

        /// <summary>
        /// Return all COM port informations for services to include and without services to exclude
        /// </summary>
        /// <returns></returns>
        public SerialPortInfo[] GetSerialPorts()
        {
            // Every call queries SerialPort and WMI afresh, so the result reflects the devices
            // present at that moment.
            string[] portnames = SerialPort.GetPortNames();
            Hashtable htIncluded = GetIncludedCOMPorts(m_lstServicesToInclude);
            Hashtable htExcluded = GetExcludedCOMPorts();

            // Tracks whether a CS25 GNSS port has already been added during this call only.
            bool addedCS25 = false;
            ArrayList allComPortInfo = new ArrayList();
            foreach (string port in portnames)
            {
                // Exclusion is checked before inclusion, so a port matched by both lists is left
                // out.
                if (htExcluded != null && htExcluded.Contains(port))
                {
                    continue;
                }
                // Ports that SerialPort knows but WMI did not match to an included service still
                // appear. They carry only the port name, with empty description, service and
                // device ID.
                SerialPortInfo newInfo = (htIncluded != null && htIncluded.Contains(port))
                                            ? (SerialPortInfo)htIncluded[port]
                                            : new SerialPortInfo(port);

                // Only the first port whose service is the CS25 GNSS service is kept. Any later
                // port with that service is skipped, so the list shows that service once even if
                // several ports report it.
                if (newInfo.ServiceName == SER_NAME_CS25GNNS)
                {
                    if(addedCS25)
                    {
                        continue;
                    }
                    addedCS25 = true;
                }

                // append the info about the serial port
                allComPortInfo.Add(newInfo);
            }

            // now append all bluetooth ports if these are specified
            if (m_lstServicesToInclude != null && m_lstServicesToInclude.Contains(SER_NAME_BLUETOOTH))
            {
                // get all bluetooth ports
                SerialPortInfo[] btInfo = GetSerialPortsByService(SER_NAME_BLUETOOTH);
                // Bluetooth ports found by WMI but not returned by GetPortNames are added after
                // the others. They are added only if BTHMODEM is in the include list, and
                // excluded ports are skipped.
                foreach(SerialPortInfo info in btInfo)
                {
                    // WMI entries that produced an empty port name, or excluded ports, are not added.
                    if (info.PortName != null && info.PortName != "" && (htExcluded == null || !htExcluded.Contains(info.PortName)))
                    {
                        //check whether this serial port is not already contained
                        bool bAlreadyAdded = false;
                        // This is a linear search by port name, so a port already taken from
                        // GetPortNames keeps that earlier entry.
                        foreach(SerialPortInfo listInfo in allComPortInfo)
                        {
                            if (info.PortName == listInfo.PortName)
                            {
                                bAlreadyAdded = true;
                                break;
                            }
                        }
                        if (!bAlreadyAdded)
                        {
                            allComPortInfo.Add(info);
                        }
                    }
                }
            }

            // convert results to array and return them
            return (SerialPortInfo[])allComPortInfo.ToArray(typeof(SerialPortInfo));
        }

        /// <summary>
        /// Return only the com port informations for the specified service
        /// </summary>
        /// <param name="strServiceName">service name to search for</param>
        /// <returns>a list of found serial ports; empty if no ports with the specified service are available.</returns>
        public SerialPortInfo[] GetSerialPortsByService(string strServiceName)
        {
            ArrayList lst = new ArrayList();
            lst.Add(strServiceName);
            Hashtable htIncluded = GetIncludedCOMPorts(lst);

            // The list passed in has one entry, so the lookup never returns null here. The result
            // order follows the hashtable, not the port numbers.
            SerialPortInfo[] info = new SerialPortInfo[htIncluded.Count];
            htIncluded.Values.CopyTo(info, 0);
            return info;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Add the standard service names to the list of services to include
        /// </summary>
        private void AddDefaultServices()
        {
            // The order here sets the order of the terms in the WQL condition.
            AddService(SER_NAME_SERIAL);
            AddService(SER_NAME_BLUETOOTH);
            AddService(SER_NAME_CS25GNNS);
            AddService(SER_NAME_PROLIFIC_USB2SER);
        }

        /// <summary>
        /// Escapes a value for use inside a quoted WQL string literal
        /// </summary>
        private static string EscapeWqlValue(string strValue)
        {
            // Backslashes are doubled first. If quotes were escaped first, the backslash added
            // before each quote would be doubled again. For example, a'b becomes a\'b.
            return strValue.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Enumerates all available COM ports with all specified services
        /// </summary>
        /// <returns>all available serial ports the hardware bus</returns>
        private Hashtable GetIncludedCOMPorts(ArrayList lstServicesToInclude)
        {
            // Returning null rather than an empty table means no service filter applies. Callers
            // must check for null before calling Contains.
            if (lstServicesToInclude == null || lstServicesToInclude.Count == 0)
            {
                return null;
            }

            // build the query
            string strQuery = "SELECT Caption, PNPDeviceID, Service FROM Win32_PnPEntity WHERE ";
            int i = 0;
            for (i = 0; i < lstServicesToInclude.Count; i++)
            {
                // Each service is joined with "or", so one query returns devices of any listed
                // service. For Serial and BTHMODEM the condition is Service='Serial' or
                // Service='BTHMODEM'.
                if (i != 0)
                {
                    strQuery += " or Service='" + EscapeWqlValue(lstServicesToInclude[i].ToString()) + "'";
                }
                else
                {
                    strQuery += " Service='" + EscapeWqlValue(lstServicesToInclude[i].ToString()) + "'";
                }
            }

            Hashtable htComPortInfo = new Hashtable();
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(strQuery))
            {
                // use the management object searcher 
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    // get the caption value from the query object
                    string strCaption = queryObj["Caption"].ToString();

                    // only consider caption values with com ports in there
                    if (strCaption.Contains("(COM"))
                    {
                        // get additional device informations
                        string strService = queryObj["Service"].ToString();
                        // Service and PNPDeviceID are read only for devices whose caption names a
                        // COM port.
                        string strPNPID = queryObj["PNPDeviceID"].ToString();

                        // extract the com port from the caption
                        string strCOM = strCaption.Substring(strCaption.LastIndexOf("(COM")).Replace("(", string.Empty).Replace(")", string.Empty);

                        // remove the com port from the caption string
                        strCaption = strCaption.Replace("(" + strCOM + ")", "").Trim();

                        // CS25 issue: give the GNSS device a readable name
                        if (strCaption == "NovAtel USB Virtual Serial Port")
                        {
                            strCaption = "CS25 GNSS device";
                        }

                        // The port is cut from the last "(COM" to the end, and the parentheses are
                        // dropped. "USB Serial Port (COM3)" gives the port COM3 and the caption
                        // "USB Serial Port".
                        SerialPortInfo newInfo = new SerialPortInfo(strCOM, strCaption, strService, strPNPID);

                        // add the enumerated com port into the hashtable
                        htComPortInfo.Add(strCOM, newInfo);
                    }
                }
            }

            // The table is keyed by port name such as COM3, with a SerialPortInfo as each value.
            // GetSerialPorts casts the values back to that type.
            return htComPortInfo;
        }

        /// <summary>
        /// Returns hashtable containing all com ports to be ignored.
        /// </summary>
        /// <returns>all serial ports to exclude</returns>
        private Hashtable GetExcludedCOMPorts()
        {
            // With no exclusions this returns null, and GetSerialPorts then keeps every port.
            if (m_lstServicesToExclude == null || m_lstServicesToExclude.Count == 0)
            {
                return null;
            }

            // build the query
            string strQuery = "SELECT Caption FROM Win32_PnPEntity WHERE ";
            int i = 0;
            for (i = 0; i < m_lstServicesToExclude.Count; i++)
            {
                if (i != 0)
                {
                    strQuery += " or Service='" + EscapeWqlValue(m_lstServicesToExclude[i].ToString()) + "'";
                }
                else
                {
                    strQuery += " Service='" + EscapeWqlValue(m_lstServicesToExclude[i].ToString()) + "'";
                }
            }

            Hashtable htComPortInfo = new Hashtable();
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(strQuery))
            {
                // use the management object searcher 
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    // get the caption value from the query object
                    string strCaption = queryObj["Caption"].ToString();

                    // only consider caption values with com ports in there
                    if (strCaption.Contains("(COM"))
                    {
                        // extract the com port from the caption
                        string strCOM = strCaption.Substring(strCaption.LastIndexOf("(COM"))
                                                    .Replace("(", string.Empty)
                                                    .Replace(")", string.Empty);

                        // add the enumerated com port into the hashtable
                        htComPortInfo.Add(strCOM, strCOM);
                    }
                }
            }

            // Keys and values are both the port name. Only the keys are used, through Contains.
            return htComPortInfo;
        }

        #endregion

        #region Member variables

        private ArrayList m_lstServicesToInclude = null;
        private ArrayList m_lstServicesToExclude = null;

        #endregion
    }
}
