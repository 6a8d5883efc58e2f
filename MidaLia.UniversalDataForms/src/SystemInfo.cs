/*
 * Reports to COM clients whether the machine's manufacturer, as read through the WMI class
 * Win32_ComputerSystem, contains "Dell".
 */
using System;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace MidaLia.UniversalDataForms
{
    /// <summary>
    /// Retrieves system information for the purpose of creating system specific tweaks
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("31D21A3D-2B0E-435D-8909-9DDE923ADAB9")]
    [ComVisible(true)]
    public class SystemInfo : ISystemInfo
    {
        /// <summary>
        /// Reads only the first instance. The match is case-sensitive, and the result is false when
        /// there are no instances or when any exception occurs.
        /// </summary>
        public bool DellComputer
        {
            get
            {
                string sTablet = "";

                try
                {
                    ManagementClass ms;
                    ms = new ManagementClass("Win32_ComputerSystem");
                    ManagementObjectCollection objectCollection = ms.GetInstances();
                    if (objectCollection.Count != 0)
                    {
                        foreach (ManagementObject mo in ms.GetInstances())
                        {
                            // If Manufacturer is null, ToString throws, and the catch below turns
                            // that into false.
                            sTablet = mo.GetPropertyValue("Manufacturer").ToString();
                            return (sTablet.Contains("Dell") ? true : false);
                        }
                    }
                }
                catch (Exception)
                {
                    return (false);
                }
                return (false);
            }
        }

    }
}
