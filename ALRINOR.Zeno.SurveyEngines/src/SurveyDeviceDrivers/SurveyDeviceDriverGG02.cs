using System;
using System.IO;
using ALRINOR.Zeno;
using ALRINOR.Zeno.SurveyDeviceDrivers;
using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.Zeno.GNSS;
using Logger = log4net.ILog;
using log4net;
using ALRINOR.Zeno.Ports;
using System.Reflection;


namespace ALRINOR.Zeno.SurveyDeviceDrivers
{
    /// <summary>
    /// Represents a survey device driver of a GG02 device.
    /// </summary>
    internal class SurveyDeviceDriverGG02 : ISurveyDeviceDriver, IGNSSDeviceDriver
    {

        /// <summary>
        /// Created on first Device access and kept for the lifetime of the driver.
        /// </summary>
        private ISurveyDevice m_surveyDevice;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SurveyDeviceDriverGG02()
        {
        }

        #region ISurveyDeviceDriver Members

        /// <summary>
        /// Gets the ID of this driver.
        /// </summary>
        /// <value>GUID. Fixed value.</value>
        public Guid ID
        {
            get { return AlrinorSurveyDeviceDriverIDs.GNSS.GG02; }
        }

        /// <summary>
        /// Gets the image of surveying device that is supported by this driver.
        /// </summary>
        /// <value>Image.</value>
        public System.Drawing.Bitmap Image
        {
            get { return ALRINOR.Zeno.SurveyEngines.Resource.GG02AntennaImageColor; }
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
            get { return "GG02 Plus"; }
        }

        /// <summary>
        /// Gets the description of this driver.
        /// </summary>
        /// <value>String. Fixed value.</value>
        public string Description
        {
            get { return ALRINOR.Zeno.SurveyEngines.Resource.GnssGisSmartAntenna; }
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
                // Created once; later calls return the cached device.
                if (m_surveyDevice == null)
                {
                    String strLogfile = SurveyDeviceDriverFactory.DeviceDriverLogfile;
                    try
                    {
                        // Removes the previous driver logfile first. Failures such as a missing or
                        // locked file are ignored.
                        File.Delete(strLogfile);
                    }
                    catch
                    {
                    }

                    // No installation check is made, so a device is always created here. The
                    // logfile is passed only when the engine requires one.
                    m_surveyDevice = new GNSSNovatelDevice(GNSSSensorType.GG02Antenna, GNSSMeasurementEngine.LogfileRequired == true ? strLogfile : null);
                    // The port comes from the application settings rather than from fixed serial
                    // parameters.
                    m_surveyDevice.Port = AppUtilities.GetNewPort();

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
            // Not embedded, so the driver is able to turn the device off.
            return false;
        }

        /// <summary>
        /// Returns the status whether the necessary driver for support of this surveying device is installed on the system.
        /// </summary>
        /// <returns>TRUE, if driver is installed. FALSE, otherwise.</returns>
        public bool IsDriverInstalled()
        {
            // There is no driver needed.

            return true;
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
                IGNSSAntenna[] arrGNSSAntennas = new IGNSSAntenna[1];
                arrGNSSAntennas[0] = new GNSSAntenna(GNSSAntennaCode.GG02Antenna);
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
            // Case-sensitive substring match. "GG02 Plus" and "Rover GG 02" match, but "gg02" does
            // not. A null name throws.
            return ((strName.IndexOf("GG02") >= 0) || (strName.IndexOf("GG 02") >= 0));
        }

        /// <summary>
        /// Checks if the connected antenna is supported by this driver.
        /// </summary>
        /// <param name="vtPort">The referring virtual port.</param>
        /// <param name="strAntennaName">The name of the connected supported antenna - if an antenna was found, else empty.</param>
        public bool IsConnectedAntennaSupported(IVirtualPort vtPort, out string strAntennaName)
        {
            strAntennaName = "";

            // A temporary device used only to query the port. It is separate from the cached
            // device.
            GNSSNovatelDevice gnssNov = new GNSSNovatelDevice(GNSSSensorType.GG02Antenna);
            if (GNSSAntennaCode.GG02Antenna == gnssNov.QueryConnectedAntenna(vtPort))
            {
                // Differs in case from the Name property, which is "GG02 Plus".
                strAntennaName = "GG02 plus";
            }


            // True exactly when the port reported the GG02 antenna code.
            return !String.IsNullOrEmpty(strAntennaName);
        }

        #endregion

        # region Logging
        /// <summary>
        /// Reference to Log4Net
        /// </summary>
        private static readonly ILog log =
          LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        # endregion
    }
}
