/*
 * Holds serializable settings and result types used by the field server: post-processing options,
 * user-management options, per-user preferences and a validation outcome. Both configuration
 * classes set their defaults in their constructors, and their Clone methods use MemberwiseClone,
 * so a clone shares its list instances with its source. UserManagementConfiguration is also
 * persisted as XML through XmlSerializer, which ignores the DataContract attributes and builds
 * objects with the parameterless constructor. UserSettings round-trips only part of its fields
 * through a JSON string.
 */
using System;
using System.Threading;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using GARRALIA.Util;

namespace GARRALIA.FieldServer
{
    [DataContract]
    public class PostProcessingConfiguration
    {
        /// <summary>
        /// Leaves ExcludedBaseStations null, unlike the other two lists, so code reading it must
        /// allow for null.
        /// </summary>
        public PostProcessingConfiguration()
        {
            RequiredHStarHorizontalEstimatedAccuracy = 100;
            RequiredHStarVerticalEstimatedAccuracy = 300;
            RequiredSingleBaseHorizontalEstimatedAccuracy = 200;
            RequiredSingleBaseVerticalEstimatedAccuracy = 600;
            NumBaseStationsInHStarGroup = 4;
            NumSingleBaseStationRetries = 4;
            MinIntegrityIndex = 80;
            MaxDistance = 200;
            AcceptUnknownIntegrities = false;
            AltitudeMeasuredFrom = "HAE";
            GeoidName = "GEOID03 (Conus)";
            ScheduledPostProcessingIsEnabled = true;
            ScheduledPostProcessingStartTimes = new List<DateTime>();
            ScheduledPostProcessingProjectSelectionFilter = new List<StringKeyValuePair>();
            ScheduledPostProcessingMinimumAgeHours = 24;
            // 30*24 gives 720, so the default scheduled window runs from 24 to 720 hours.
            ScheduledPostProcessingMaximumAgeHours = 30*24;
            SubProcessTimeoutMinutes = 10;
        }

        /// <summary>
        /// Relies on the constructor having created both lists: the nested collection initializers
        /// call Add on the existing lists rather than assigning new ones, so each default list ends
        /// with exactly these entries, one start time equal to DateTime.MinValue (time of day
        /// midnight) and two filter pairs.
        /// </summary>
        public static PostProcessingConfiguration GetDefault()
        {
            return new PostProcessingConfiguration()
            {
                ScheduledPostProcessingStartTimes =
                {
                    new DateTime(1, 1, 1, 0, 0, 0)
                },
                ScheduledPostProcessingProjectSelectionFilter =
                    {
                        new StringKeyValuePair("IsPostProcessed", "false"),
                        new StringKeyValuePair("IsPostProcessable", "true")
                    }
            };
        }

        /// <summary>
        /// MemberwiseClone copies references, so the clone and the original share the same
        /// start-time, filter and base-station lists; adding to a list on one shows up on the
        /// other.
        /// </summary>
        public PostProcessingConfiguration Clone()
        {
            return (PostProcessingConfiguration)MemberwiseClone();
        }

        [DataMember]
        [Display(Name = "Enabled")]
        public bool ScheduledPostProcessingIsEnabled { get; set; }

        [DataMember]
        public List<DateTime> ScheduledPostProcessingStartTimes { get; set; }

        [DataMember]
        public List<StringKeyValuePair> ScheduledPostProcessingProjectSelectionFilter { get; set; }

        [DataMember]
        [Display(Name = "Minimum Age Hours")]
        public int ScheduledPostProcessingMinimumAgeHours { get; set; }

        [DataMember]
        [Display(Name = "Maximum Age Hours")]
        public int ScheduledPostProcessingMaximumAgeHours { get; set; }

        [DataMember]
        [Display(Name = "Required H-STAR Horizontal Estimated Accuracy")]
        public double RequiredHStarHorizontalEstimatedAccuracy { get; set; }

        [DataMember]
        [Display(Name = "Required H-STAR Vertical Estimated Accuracy")]
        public double RequiredHStarVerticalEstimatedAccuracy { get; set; }

        [DataMember]
        [Display(Name = "Required Single Base Horizontal Estimated Accuracy")]
        public double RequiredSingleBaseHorizontalEstimatedAccuracy { get; set; }

        [DataMember]
        [Display(Name = "Required Single Base Vertical Estimated Accuracy")]
        public double RequiredSingleBaseVerticalEstimatedAccuracy { get; set; }

        [DataMember]
        [Display(Name = "Num Base Stations In H-STAR Group")]
        public int NumBaseStationsInHStarGroup { get; set; }

        [DataMember]
        [Display(Name = "Num Single Base Station Retries")]
        public int NumSingleBaseStationRetries { get; set; }

        [DataMember]
        [Display(Name = "Min Integrity Index")]
        public double MinIntegrityIndex { get; set; }

        [DataMember]
        [Display(Name = "Max Distance")]
        public double MaxDistance { get; set; }

        [DataMember]
        [Display(Name = "Accept Unknown Integrities")]
        public bool AcceptUnknownIntegrities { get; set; }

        [DataMember]
        [Display(Name = "Altitude Measured From")]
        public string AltitudeMeasuredFrom { get; set; }

        [DataMember]
        [Display(Name = "GEOID Name")]
        public string GeoidName { get; set; }

        [DataMember]
        [Display(Name = "Excluded Base Stations")]
        public List<String> ExcludedBaseStations { get; set; }

        [DataMember]
        [Display(Name = "Sub-Process Timeout")]
        public int SubProcessTimeoutMinutes { get; set; }
    }

    [DataContract(Namespace = "http://services.vendor.example")]
    public class UserManagementConfiguration
    {
        public UserManagementConfiguration()
        {
            AuthenticationProviderName = "Windows";
            EnableGetTokenWithTrust = true;
            // Each GUID loses its four dashes and leaves 32 hex digits, so the two together give a
            // 64-character key that differs for every new instance, including instances
            // XmlSerializer creates while reading a file.
            GetTokenWithTrustKey = string.Format("{0}{1}", Guid.NewGuid().ToString().Replace("-", ""), Guid.NewGuid().ToString().Replace("-", ""));
            LockedDownPermissions = new List<string>();
        }

        public UserManagementConfiguration Clone()
        {
            return (UserManagementConfiguration)MemberwiseClone();
        }

        /// <summary>
        /// Throws FileNotFoundException before the serializer is touched when the path does not
        /// exist; any member absent from the XML keeps the value the parameterless constructor gave
        /// it.
        /// </summary>
        public static UserManagementConfiguration Open(string filename)
        {
            if (!System.IO.File.Exists(filename))
            {
                throw new System.IO.FileNotFoundException("Could not find file.", filename);
            }

            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(UserManagementConfiguration));

            using (var inStream = System.IO.File.OpenRead(filename))
            {
                return serializer.Deserialize(inStream) as UserManagementConfiguration;
            }
        }

        /// <summary>
        /// Creates the parent directory only when the path names one, so a bare file name is
        /// written to the current directory; File.Create replaces any existing file.
        /// </summary>
        public void Save(string filename)
        {
            if (!string.IsNullOrEmpty(System.IO.Path.GetDirectoryName(filename)) && !System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(filename)))
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filename));
            }

            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(UserManagementConfiguration));

            using (var outStream = System.IO.File.Create(filename))
            {
                serializer.Serialize(outStream, this);
            }
        }

        [DataMember]
        [Display(Name = "Authentication Provider Name")]
        public String AuthenticationProviderName { get; set; }

        [DataMember]
        [Display(Name = "Authentication Provider Configuration Parameters")]
        public List<StringKeyValuePair> ConfigurationAttributes { get; set; }


        /// <summary>
        /// Returns an empty dictionary when ConfigurationAttributes is null; Dictionary.Add throws
        /// ArgumentException when two pairs share a key, so one repeated key makes the whole call
        /// fail.
        /// </summary>
        public Dictionary<string, string> GetConfigurationDictionary()
        {
            var retval = new Dictionary<string, string>();

            if (ConfigurationAttributes != null)
            {
                foreach (var kvp in ConfigurationAttributes)
                {
                    retval.Add(kvp.Key, kvp.Value);
                }
            }

            return retval;
        }


        [DataMember]
        [Display(Name = "Trusted Token Generation Enabled")]
        public bool EnableGetTokenWithTrust { get; set; }

        [DataMember]
        [Display(Name = "Trusted Token Generation Key")]
        public string GetTokenWithTrustKey { get; set; }

        [DataMember]
        [Display(Name = "Locked Down Permissions")]
        public List<string> LockedDownPermissions { get; set; }
    }

    [DataContract]
    public class UserSettings
    {

        [DataMember]
        public String Username { get; set; }

        [DataMember]
        public Boolean EmailAlertsDisabled { get; set; }

        [DataMember]
        public List<MapViewer.LayerVisibilityConfig> LayerVisibility { get; set; }

        /// <summary>
        /// Serializes an anonymous object holding just EmailAlertsDisabled and LayerVisibility, so
        /// Username never appears in the JSON; a user with alerts off and no layer list gives
        /// {"EmailAlertsDisabled":true,"LayerVisibility":null}.
        /// </summary>
        public String SerializeConfig()
        {
            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();

            var serialized = serializer.Serialize(new
            {
                EmailAlertsDisabled = EmailAlertsDisabled,
                LayerVisibility = LayerVisibility
            });

            return serialized;
        }

        /// <summary>
        /// Null or empty input leaves the object untouched; otherwise the two preference fields are
        /// overwritten and Username is kept.
        /// </summary>
        public void RestoreConfig(String serializedInfo)
        {
            if (String.IsNullOrEmpty(serializedInfo))
            {
                return;
            }

            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            var deserialized = serializer.Deserialize<UserSettings>(serializedInfo);
            EmailAlertsDisabled = deserialized.EmailAlertsDisabled;
            LayerVisibility = deserialized.LayerVisibility;
        }
    }

    /// <summary>
    /// Plain pass/fail result with accompanying text; it has no logic of its own.
    /// </summary>
    [DataContract]
    public class ValidationResult
    {

        [DataMember]
        public Boolean Successful { get; set; }

        [DataMember]
        public String ValidationText { get; set; }
    }
}
