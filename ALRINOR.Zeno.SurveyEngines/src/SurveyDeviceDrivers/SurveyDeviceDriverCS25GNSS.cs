using System;
using System.Collections.Generic;
using ALRINOR.Zeno;
using ALRINOR.Zeno.SurveyDeviceDrivers;
using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.Zeno.GNSS;
using Logger = log4net.ILog;
using log4net;
using System.Diagnostics;
using System.Reflection;
using System.Management;
using ALRINOR.Zeno.Ports;
using System.IO;

namespace ALRINOR.Zeno.SurveyDeviceDrivers
{
    /// <summary>
    /// Represents a survey device driver of a CS25GNSS device.
    /// </summary>
    internal class SurveyDeviceDriverCS25GNSS : ISurveyDeviceDriver, IGNSSDeviceDriver
    {
        /// <summary>
        /// Port name found during driver detection, for example "COM7". It stays null until
        /// IsDriverInstalled finds the device.
        /// </summary>
        private String m_strComPort;
        /// <summary>
        /// Once set, this stays true, and the detection query is not run again.
        /// </summary>
        private bool m_bDriverInstalled;
        private ISurveyDevice m_surveyDevice;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SurveyDeviceDriverCS25GNSS()
        {
        }

        #region ISurveyDeviceDriver Members

        /// <summary>
        /// Gets the ID of this driver.
        /// </summary>
        /// <value>GUID. Fixed value.</value>
        public Guid ID
        {
            get { return AlrinorSurveyDeviceDriverIDs.GNSS.CS25GNSS; }
        }

        /// <summary>
        /// Gets the image of surveying device that is supported by this driver.
        /// </summary>
        /// <value>Image.</value>
        public System.Drawing.Bitmap Image
        {
            get { return ALRINOR.Zeno.SurveyEngines.Resource.CS25GNSSAntennaImageColor; }
        }

        /// <summary>
        /// Gets the surveying device type of this driver.
        /// </summary>
        /// <value>Type enum. Fixed value, dependent on the surveying device.</value>
        public SurveyDeviceDriverType Type
        {
            get { return SurveyDeviceDriverType.GNSS; }
        }

        /// <summary>
        /// Gets the name of surveying device that is supported by this driver.
        /// </summary>
        /// <value>String.</value>
        public string Name
        {
            get { return ALRINOR.Zeno.SurveyEngines.Resource.CS25GNSSAntennaName; }
        }

        /// <summary>
        /// Gets the description of this driver.
        /// </summary>
        /// <value>String. Fixed value.</value>
        public string Description
        {
            get { return ""; }
        }

        /// <summary>
        /// Gets the manufacturer of surveying device that is supported by this driver.
        /// </summary>
        /// <value>String.</value>
        public string Manufacturer
        {
            get { return "Northwind Survey AG"; }
        }

        /// <summary>
        /// Gets the <see cref="ISurveyDevice"/> belonging to this driver.
        /// </summary>
        /// <value><see cref="ISurveyDevice"/> object.</value>
        public ISurveyDevice Device
        {
            get
            {
                // The device is created on first access and the same instance is returned
                // afterwards.
                if (m_surveyDevice == null)
                {
                    String strLogfile = SurveyDeviceDriverFactory.DeviceDriverLogfile;
                    try
                    {
                        // Removes the previous driver logfile before a new device is created.
                        // Failures such as a missing or locked file are ignored.
                        File.Delete(strLogfile);
                    }
                    catch
                    {
                    }
                    // If no driver is detected, nothing is created and null is returned. The next
                    // access tries again.
                    if (IsDriverInstalled() == true)
                    {
                        // A logfile path is passed only when the measurement engine requires one;
                        // otherwise null.
                        m_surveyDevice = new GNSSNovatelDevice(GNSSSensorType.CS25GNSSAntenna, GNSSMeasurementEngine.LogfileRequired == true ? strLogfile : null);
                        // Fixed serial settings: 115200 baud, 8 data bits, no parity, one stop
                        // bit, on the port found by detection.
                        m_surveyDevice.Port = new ComPort( m_strComPort, 115200, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One ); 
                    }
                }
                return m_surveyDevice;
            }
        }

        /// <summary>
        /// Returns the status whether the surveying device of this driver is embedded or not.
        /// <para />If it is embedded, device driver will be unable to turn surveying device off.
        /// </summary>
        /// <returns>TRUE, if surveying device is embedded. FALSE, otherwise.</returns>
        public bool IsDeviceEmbedded()
        {
            // Always embedded, so the driver cannot turn this device off.
            return true;
        }

        /// <summary>
        /// Returns the status whether the necessary driver for support of this surveying device is installed on the system.
        /// </summary>
        /// <returns>TRUE, if driver is installed. FALSE, otherwise.</returns>
        public bool IsDriverInstalled()
        {
            try
            {
                if (m_bDriverInstalled == false)
                {
                    // WMI query for Plug and Play entities served by the NGPSSER service.
                    ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"SELECT Caption FROM Win32_PnPEntity WHERE Service='NGPSSER'");
                    ManagementObjectCollection collection = searcher.Get();
                    
                    foreach (ManagementObject m in collection)
                    {
                        string strCaption = m["Caption"].ToString();
                        // The first matching entity is used, and any others are ignored.
                        if (strCaption.Contains("NovAtel USB Virtual Serial Port"))
                        {
                            m_bDriverInstalled = true;
                            // The caption is expected to end in "(COMn)". Example: "NovAtel USB
                            // Virtual Serial Port (COM7)" gives "(COM7)" from the last "(COM", and
                            // removing the brackets leaves "COM7".
                            m_strComPort = strCaption.Substring(strCaption.LastIndexOf("(COM")).Replace("(", "").Replace(")", "");
                            break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors are logged only at debug level, and the last known flag is returned.
                log.DebugFormat("Exception in get_Device: Msg {0} Stack: {1}", exc.Message, exc.StackTrace);
            }
            return m_bDriverInstalled;
        }

        #endregion

        #region IGNSSDeviceDriver Members

        /// <summary>
        /// Returns all GNSS antennas supported by this driver.
        /// </summary>
        public IGNSSAntenna[] SupportedAntennas
        {
            get
            {
                // One driver covers three antenna codes.
                IGNSSAntenna[] arrGNSSAntennas = new IGNSSAntenna[3];
                arrGNSSAntennas[0] = new GNSSAntenna(GNSSAntennaCode.CS25GNSSAntenna);
                arrGNSSAntennas[1] = new GNSSAntenna(GNSSAntennaCode.GGX03GNSSAntenna);
                arrGNSSAntennas[2] = new GNSSAntenna(GNSSAntennaCode.GGX06GNSSAntenna);
                return arrGNSSAntennas;
            }
        }

        /// <summary>
        /// Checks, whether the passed antenna name is supported for this driver.
        /// </summary>
        /// <param name="strName">Name of the antenna to check</param>
        /// <returns>True, if the driver supports the passed antenna name</returns>
        public bool IsAntennaNameValid(string strName)
        {
            // Never matches by name.
            return false;
        }

        /// <summary>
        /// Checks if the connected antenna is supported by this driver.
        /// </summary>
        /// <param name="vtPort">The referring virtual port.</param>
        /// <param name="strAntennaName">The name of the connected supported antenna - if an antenna was found, else empty.</param>
        public bool IsConnectedAntennaSupported(IVirtualPort vtPort, out string strAntennaName)
        {
            // Never reports a connected antenna found through a port query.
            strAntennaName = "";
            return false;
        }

        #endregion

        #region Logging
        private static readonly ILog log =
          LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}
