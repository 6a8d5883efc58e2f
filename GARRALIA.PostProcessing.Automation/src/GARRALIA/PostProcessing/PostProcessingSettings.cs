/*
 * Holds the post-processing options, stores them as attributes of a single PostProcessingSettings
 * XML element, and copies them between instances. GetSettings is the usual entry point: it builds
 * the path from the application settings folder, then either deserializes that file through Load
 * or returns a fresh object carrying the field defaults. Save without arguments writes back to the
 * same computed path, so a GetSettings, change, Save cycle round-trips through one file. The
 * overloads that take a file name work on any path.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;
using TalraFen;

namespace GARRALIA.PostProcessing
{
    /// <summary>
    /// Handles the saving & loading of the post processing settings
    /// </summary>
    [XmlRootAttribute("PostProcessingSettings")]
    public class PostProcessingSettings
    {
        /// <summary>
        /// Each public field maps to an attribute of the root element. XmlSerializer constructs the
        /// object first and then assigns only the attributes it reads, so an attribute absent from
        /// the file leaves the initializer value in place.
        /// </summary>
        [XmlAttributeAttribute()]
        public string BaseDataLocalFolder = SSFPostProcessing.PFOBaseDataLocalFolder;
        [XmlAttributeAttribute()]
        public double RequiredHStarHorizontalEstimatedAccuracy = 100.0;
        [XmlAttributeAttribute()]
        public double RequiredHStarVerticalEstimatedAccuracy = 300.0;
        [XmlAttributeAttribute()]
        public double RequiredSingleBaseHorizontalEstimatedAccuracy = 200.0;
        [XmlAttributeAttribute()]
        public double RequiredSingleBaseVerticalEstimatedAccuracy = 600.0;
        [XmlAttributeAttribute()]
        public int NumBaseStationsInHStarGroup = 4;
        [XmlAttributeAttribute()]
        public int NumSingleBaseStationRetries = 4;
        /// <summary>
        /// This field has no initializer, so a new object holds the enum's first member, HAE, until
        /// a file or CopyTo sets it.
        /// </summary>
        [XmlAttributeAttribute()]
        public PFOExportConfig.ALTITUDE_MEASURED_FROM AltitudeMeasuredFrom;
        [XmlAttributeAttribute()]
        public double MinIntegrityIndex = 80.0;
        [XmlAttributeAttribute()]
        public double MaxDistance = 200.0;
        [XmlAttributeAttribute()]
        public bool AcceptUnknownIntegrities = true;
        [XmlAttributeAttribute()]
        public bool UseMultipleHStarProviders = false;
        [XmlAttributeAttribute()]
        public string GeoidName = "GEOID03 (Conus)";

        /// <summary>
        /// Assembles & returns full file name for post processing settings
        /// </summary>
        protected static string SAVE_FILE_NAME
        {
            get
            {
                // The path is evaluated on every access, so it follows whatever AppSettings folder
                // the configuration singleton reports at that moment.
                GARRALIA.Util.Configuration config = GARRALIA.Util.Configuration.Instance;
                string saveFileName = Path.Combine(config.AppSettings, "PostProcessingSettings.xml");
                return saveFileName;
            }
        }

        /// <summary>
        /// Loads post processing settings from a specific file
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static PostProcessingSettings Load(string filename)
        {
            try
            {
                // DTDs are refused and no external resolver is used, so a file carrying a DOCTYPE
                // fails to parse and ends in the catch block below.
                using (TextReader reader = new StreamReader(filename))
                using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(PostProcessingSettings));
                    PostProcessingSettings s = (PostProcessingSettings)serializer.Deserialize(xmlReader);
                    GARRALIA.Util.Logger.LogEvent("Post Processing Settings read from path: \"" + SAVE_FILE_NAME + "\"",
                        GARRALIA.Util.Logger.EventID.GENERAL_INFORMATION, GARRALIA.Util.Logger.Category.BusinessDebug);
                    return s;
                }
            }
            catch (Exception x)
            {
                // Any failure is logged and turned into null rather than rethrown, so callers of
                // Load and GetSettings must check for null. Failures include an unreadable file,
                // bad XML, or an attribute that does not convert to its field type.
                GARRALIA.Util.Logger.LogEvent("Error reading Post Processing Settings file on path: \"" + SAVE_FILE_NAME + "\", " + x.Message,
                    EventLogEntryType.Error, GARRALIA.Util.Logger.EventID.GENERAL_INFORMATION, GARRALIA.Util.Logger.Category.BusinessDebug);
                return null;
            }
        }
        /// <summary>
        /// Loads & returns post processing settings from the application folder
        /// </summary>
        /// <returns></returns>
        public static PostProcessingSettings GetSettings()
        {
            // A missing file yields a default object, but a file that is present and fails to load
            // yields null from Load.
            if (File.Exists(SAVE_FILE_NAME))
            {
                return Load(SAVE_FILE_NAME);
            }
            else
            {
                GARRALIA.Util.Logger.LogEvent("No Post Processing Settings found on path: \"" + SAVE_FILE_NAME + "\"",
                    GARRALIA.Util.Logger.EventID.GENERAL_INFORMATION, GARRALIA.Util.Logger.Category.BusinessDebug);
                return new PostProcessingSettings();
            }
        }
        /// <summary>
        /// Saves post processing settings to the application folder
        /// </summary>
        public void Save()
        {
            Save(SAVE_FILE_NAME);
        }
        /// <summary>
        /// Saves post processing settings to a specific file
        /// </summary>
        /// <param name="filename"></param>
        public void Save(string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PostProcessingSettings));
            // StreamWriter creates the file or truncates an existing one, so every attribute is
            // rewritten. Exceptions such as a missing folder are not caught here and reach the
            // caller.
            using (TextWriter writer = new StreamWriter(filename))
            {
                serializer.Serialize(writer, this);
            }
        }
        /// <summary>
        /// Copies post processing settings contained in this object
        /// to another, different object
        /// </summary>
        /// <param name="settings"></param>
        public virtual void CopyTo(PostProcessingSettings settings)
        {
            // All thirteen serialized fields are copied one by one, and a field added to the class
            // must be added here too, or copies keep the target's old value. The method is virtual
            // so a derived settings class can also copy its own fields.
            settings.AcceptUnknownIntegrities = this.AcceptUnknownIntegrities;
            settings.AltitudeMeasuredFrom = this.AltitudeMeasuredFrom;
            settings.BaseDataLocalFolder = this.BaseDataLocalFolder;
            settings.GeoidName = this.GeoidName;
            settings.MaxDistance = this.MaxDistance;
            settings.MinIntegrityIndex = this.MinIntegrityIndex;
            settings.NumBaseStationsInHStarGroup = this.NumBaseStationsInHStarGroup;
            settings.NumSingleBaseStationRetries = this.NumSingleBaseStationRetries;
            settings.RequiredHStarHorizontalEstimatedAccuracy = this.RequiredHStarHorizontalEstimatedAccuracy;
            settings.RequiredHStarVerticalEstimatedAccuracy = this.RequiredHStarVerticalEstimatedAccuracy;
            settings.RequiredSingleBaseHorizontalEstimatedAccuracy = this.RequiredSingleBaseHorizontalEstimatedAccuracy;
            settings.RequiredSingleBaseVerticalEstimatedAccuracy = this.RequiredSingleBaseVerticalEstimatedAccuracy;
            settings.UseMultipleHStarProviders = this.UseMultipleHStarProviders;
        }
    }
}
