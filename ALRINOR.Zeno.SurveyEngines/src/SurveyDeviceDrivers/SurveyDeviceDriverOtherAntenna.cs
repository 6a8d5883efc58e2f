using System;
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
    /// Represents a survey device driver of another GNSS antenna.
    /// </summary>
    internal class SurveyDeviceDriverOtherAntenna : ISurveyDeviceDriver, IGNSSDeviceDriver
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SurveyDeviceDriverOtherAntenna()
        {
        }

        #region ISurveyDeviceDriver Members

        /// <summary>
        /// Gets the ID of this driver.
        /// </summary>
        /// <value>GUID. Fixed value.</value>
        public Guid ID
        {
            // Catch-all GNSS driver with no device of its own, no antenna list and no name or port
            // matching.
            get { return AlrinorSurveyDeviceDriverIDs.GNSS.OtherAntenna; }
        }

        /// <summary>
        /// Gets the image of surveying device that is supported by this driver.
        /// </summary>
        /// <value>Image.</value>
        public System.Drawing.Bitmap Image
        {
            get { return ALRINOR.Zeno.SurveyEngines.Resource.NMEAAntenna; }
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
            get { return ALRINOR.Zeno.SurveyEngines.Resource.GNSSAntenna; }
        }

        /// <summary>
        /// Gets the description of this driver.
        /// </summary>
        /// <value>String. Fixed value.</value>
        public string Description
        {
            get { return ALRINOR.Zeno.SurveyEngines.Resource.OtherGNSSAntenna; }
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
            // Callers always get null here and must handle having no device.
            get { return null; } // No Default Device              
        }

        /// <summary>
        /// Returns the status whether the surveying device of this driver is embedded or not.
        /// <para />If it is embedded, device driver will be unable to turn surveying device off.
        /// </summary>
        /// <returns>TRUE, if surveying device is embedded. FALSE, otherwise.</returns>
        public bool IsDeviceEmbedded()
        {
            // Not embedded.
            return false;
        }

        /// <summary>
        /// Returns the status whether the necessary driver for support of this surveying device is installed on the system.
        /// </summary>
        /// <returns>TRUE, if driver is installed. FALSE, otherwise.</returns>
        public bool IsDriverInstalled()
        {
            // Always reports installed, so this driver is never excluded for a missing driver.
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
                // Returns null, not an empty array. Callers that iterate must check for null.
                return null;
            }
        }

        /// <summary>
        /// Checks, whether the passed antenna name is supported for this driver.
        /// </summary>
        /// <param name="strName">Name of the antenna to check</param>
        /// <returns>True, if the driver supports the passed antenna name</returns>
        public bool IsAntennaNameValid(string strName)
        {
            // Never matches any antenna name.
            return false;
        }

        /// <summary>
        /// Checks if the connected antenna is supported by this driver.
        /// </summary>
        /// <param name="vtPort">The referring virtual port.</param>
        /// <param name="strAntennaName">The name of the connected supported antenna - if an antenna was found, else empty.</param>
        public bool IsConnectedAntennaSupported(IVirtualPort vtPort, out string strAntennaName)
        {
            // Never reports a connected antenna.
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
