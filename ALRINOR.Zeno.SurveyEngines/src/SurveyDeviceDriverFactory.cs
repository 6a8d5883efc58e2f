using System;
using System.Collections.Generic;

using System.Reflection;
using ALRINOR.SystemUtilities;
using Logger = log4net.ILog;
using log4net;

namespace ALRINOR.Zeno
{
    /// <summary>
    /// Represents a factory for loading and querying device drivers.
    /// </summary>
    internal class SurveyDeviceDriverFactory : ISurveyDeviceDriverFactory
    {
        #region Fields

        /// <summary>
        /// Name of device driver logfile.
        /// </summary>
        public const string c_strDriverLogFile = "GNSSDriverCom.log";

        /// <summary>
        /// Null until the first lookup, then filled once by LoadDrivers and reused.
        /// </summary>
        private IDictionary<Guid, ISurveyDeviceDriver> m_dicDeviceDrivers;
        
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public SurveyDeviceDriverFactory()
        {
        }

        #endregion

        #region Public class properties

        /// <summary>
        /// Gets the full path of the device driver logfile.
        /// </summary>
        public static string DeviceDriverLogfile
        {
            // Plain concatenation, so LogfilePath must end with a separator. For example, a path
            // ending in "\Logs\" gives "...\Logs\GNSSDriverCom.log".
            get { return (SysUtil.LogfilePath + SurveyDeviceDriverFactory.c_strDriverLogFile); }
        }

        #endregion

        #region Private members

        private IDictionary<Guid, ISurveyDeviceDriver> GetDrivers()
        {
            if (m_dicDeviceDrivers == null)
            {
                LoadDrivers();
            }

            return m_dicDeviceDrivers;
        }

        /// <summary>
        /// Each class in the driver namespace is created through its parameterless constructor.
        /// Types that are not drivers, or that fail to construct, are skipped.
        /// </summary>
        private void LoadDrivers()
        {
            // Find all concrete classes of this assembly that belong to the
            // driver namespace and implement ISurveyDeviceDriver.


            Type[] objArrayTypes = GetType().Assembly.GetTypes();

            // Assigned before the loop, so a failing type still leaves a non-null, partly filled
            // set, and loading is not repeated.
            m_dicDeviceDrivers = new Dictionary<Guid, ISurveyDeviceDriver>();
            ISurveyDeviceDriver surDevDriver;
            foreach (Type objType in objArrayTypes)
            {
                if (objType.IsClass && !objType.IsAbstract)
                {
                    // Exact namespace match, so classes in nested namespaces are not loaded.
                    if (objType.Namespace != "ALRINOR.Zeno.SurveyDeviceDrivers")
                    {
                        continue;
                    }

                    try
                    {
                        // try to create an instance of the driver and treat this instance as an ISurveyDeviceDriver.
                        // If we can't convert it or it's not the correct type, then it's not derived from
                        // ISurveyDeviceDriver and therefore it's not the type we are looking for.
                        surDevDriver = Activator.CreateInstance(objType) as ISurveyDeviceDriver;
                        // Add throws on a duplicate ID. The exception is caught below, so the
                        // first driver with that ID is kept and later ones are dropped.
                        if (surDevDriver != null)
                        {
                            // We found an instance of the desired type and add it to our internal dictionary.
                            m_dicDeviceDrivers.Add(surDevDriver.ID, surDevDriver);
                        }
                    }
                    catch (Exception exc)
                    {
                        // Failures are logged only at debug level, and loading continues with the
                        // next type.
                        log.Debug("Exception in LoadDrivers: " + exc.Message);
                    }
                }
            }
        }
        #endregion

        #region ISurveyDeviceDriverFactory Members

        /// <summary>
        /// Gets device driver of a surveying device by its ID.
        /// </summary>
        /// <param name="ID">Unique ID of a surveying device (GUID).</param>
        /// <returns><see langword="null"/> if no device driver with passed ID was found, otherwise the reference of this specific device driver.</returns>
        public ISurveyDeviceDriver GetDriverByID( Guid ID )
        {
            ISurveyDeviceDriver driver = null;
            IDictionary<Guid, ISurveyDeviceDriver> devDrivers = GetDrivers();

            if (devDrivers != null)
            {
                // An unknown ID leaves the driver null, and null is returned.
                if (devDrivers.ContainsKey(ID))
                {
                    devDrivers.TryGetValue(ID, out driver);
                }
            }

            return driver;
        }

        /// <summary>
        /// Gets device drivers of a specified surveying device type.
        /// </summary>
        /// <param name="eType"><see cref="SurveyDeviceDriverType"/> Driver Type</param>
        /// <returns>A list of all device drivers of the specified surveying device type.</returns>
        /// <remarks> eType is a value or combination of values of <see cref="SurveyDeviceDriverType"/></remarks>
        public IList<ISurveyDeviceDriver> GetDrivers( SurveyDeviceDriverType eType )
        {
            IDictionary<Guid, ISurveyDeviceDriver> devDrivers = GetDrivers();
            IList<ISurveyDeviceDriver> ret = new List<ISurveyDeviceDriver>();
                    
            if (devDrivers != null)
            {
                foreach (ISurveyDeviceDriver surveyDeviceDriver in devDrivers.Values)
                {
                    // Every bit of eType must be set in the driver's type. An eType of zero
                    // therefore matches every driver.
                    if ((surveyDeviceDriver.Type & eType) == eType)
                    {
                        ret.Add(surveyDeviceDriver);
                    }
                }
            }

            return ret;
        }

        #endregion

        #region Logging
        private static readonly ILog log =
          LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}
