using Encryption;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using GARRALIA.Util;
using static System.Environment;

namespace GARRALIA.FieldServer
{
    /// <summary>
    /// Exchanged with clients as a data contract and saved to disk with XmlSerializer, so members
    /// need public setters and a parameterless constructor. The derived path properties carry no
    /// DataMember and are read-only, so neither serializer writes them.
    /// </summary>
    [DataContract(Namespace = "http://services.vendor.example")]
    public class FieldServerConfiguration
    {
        #region Public Properties

        /// <summary>
        /// Where the FieldServer caches data on the server.  Examples: 
        /// C:\FieldServer-Cache
        /// /FieldServer/Cache
        /// </summary>
        [Display(Name = "Cache Directory")]
        [DataMember]
        [Required]
        public string CacheDirectory { get; set; }

        /// <summary>
        /// How many solution instances to keep in memory cache
        /// </summary>
        [Display(Name = "Number of Solution Instances to Cache")]
        [DataMember]
        public int NumSolutionInstancesToCache { get; set; }

        /// <summary>
        /// Whether to keep the *.pfo file after downloading it.  
        /// Only affects downstream projects.
        /// </summary>
        [DataMember]
        [Display(Name = "Keep a Copy of Downloaded Projects?")]
        public bool CacheDownloadedProjects { get; set; }

        /// <summary>
        /// A friendly name for this FieldServer that can be displayed in the
        /// client application footer, such as "QA", "PROD", or "Integration Testing"
        /// </summary>
        [DataMember]
        [Display(Name = "Server Friendly Name")]
        public string FieldServerFriendlyName { get; set; }

        /// <summary>
        /// Whether or not the FieldServer wants to checkout an ArcGIS license.
        /// </summary>
        [Display(Name = "Checkout ArcGIS License?")]
        [DataMember]
        public bool CheckoutArcGISLicense { get; set; }

        /// <summary>
        /// Configuration options that determine the behavior of post-processing.
        /// </summary>
        [DataMember]
        [Display(Name = "Post Processing Configuration")]
        public PostProcessingConfiguration PostProcessingConfiguration { get; set; }

        /// <summary>
        /// Gets the Solutions Directory.  
        /// </summary>
        [Display(Name = "Solutions Path")]
        public string SolutionsPath { get { return Path.Combine(CacheDirectory, "Solutions"); } }

        /// <summary>
        /// Gets the Plugins Directory.
        /// </summary>
        [Display(Name = "Plugin Cache Path")]
        public string PluginsPath { get { return Path.Combine(CacheDirectory, "Plugins"); } }

        /// <summary>
        /// Gets the ProjectCachePath Directory.
        /// </summary>
        [Display(Name = "Project Cache Path")]
        public string ProjectCachePath { get { return Path.Combine(CacheDirectory, "ProjectCache"); } }

        /// <summary>
        /// Gets the MobileDataCachePath Directory.
        /// </summary>
        [Display(Name = "Mobile Data Cache Path")]
        public string MobileDataCachePath { get { return Path.Combine(CacheDirectory, "MobileDataCache"); } }

        /// <summary>
        /// Whether or not to always display the basic layer of miscellaneous layers on the MapViewer.
        /// </summary>
        [Display(Name = "Enable Basic Map?")]
        [DataMember]
        public bool EnableBasicMap { get; set; }

        /// <summary>
        /// Indicates if the FieldServer supports custom plugins, either as Solution-based FSPlugin.json
        /// files or as .dlls placed in the Plugins directory.
        /// </summary>
        [DataMember]
        [Display(Name = "Allow Custom FieldServer Plugins")]
        public bool EnablePlugins { get; set; }

        /// <summary>
        /// A complete FTP or HTTP url that is commonly visited from your network.  This is used to determine if "Offline mode"
        /// is necessary.  Example: ftp://ftp.trimble.com/pub/mech/pfo/cbs_list.csv
        /// </summary>
        [DataMember]
        public List<string> InternetUrlsToCheck { get; set; }

        /// <summary>
        /// A list of permission names that are not related to any team or extent, and that do not conform
        /// to a specific format.  This is used in the FieldServer admin pages for Users. This should not be
        /// confused with user group permissions, which is where "Manage Permissions" is in the UI.
        /// </summary>
        [DataMember]
        public List<string> CustomPermissionNames { get; set; }

        /// <summary>
        /// Default basemap for the mapViewer when no base map exists in the solution config.
        /// </summary>
        [DataMember]
        public string DefaultBaseMap { get; set; }

        /// <summary>
        /// Root URL where the Field Server client app is hosted. Used when sending emails to user,
        /// to include a link back to the client application.
        /// </summary>
        [DataMember]
        public string ClientAppUrl { get; set; }

        /// <summary>
        /// Number of minutes between auto-refreshes of user group membership. To disable, set to 0.
        /// Note: if a value is set, the minimum is 1.
        /// </summary>
        [DataMember]
        public double AutoRefreshGroupMembershipMinutes { get; set; }

        /// <summary>
        /// Connection information for the Field Server system database.
        /// </summary>
        [DataMember]
        public DataConnection SystemDataConnection { get; set; }

        /// <summary>
        /// indicates if the file system log should log "Debug" entries
        /// </summary>
        [DataMember]
        public bool EnableDebugLogging { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Defaults used for a fresh object and for any element missing from an XML file, since
        /// XmlSerializer runs this constructor before it assigns what the file holds.
        /// </summary>
        public FieldServerConfiguration()
        {
            // Builds a path at the root of the C drive from the OEM short name, so the default
            // differs between OEM builds.
            CacheDirectory = @"C:\" + GARRALIA.Util.Configuration.OEM.ShortName + "_FieldServer";

            NumSolutionInstancesToCache = 5;

            // The machine name is the default label, so two servers stay told apart until someone
            // names them.
            FieldServerFriendlyName = MachineName;

            CheckoutArcGISLicense = false;

            // Holds an empty post-processing configuration. CreateDefault swaps it for the
            // populated default.
            PostProcessingConfiguration = new PostProcessingConfiguration();

            EnableBasicMap = true;

            // Empty lists rather than null let callers add or enumerate without a null check.
            // XmlSerializer appends file items to these lists.
            InternetUrlsToCheck = new List<string>();
            CustomPermissionNames = new List<string>();

            ClientAppUrl = "";

            // Fifteen minutes between group refreshes. Zero turns the refresh off.
            AutoRefreshGroupMembershipMinutes = 15;

            SystemDataConnection = new DataConnection();

            EnableDebugLogging = false;
            EnablePlugins = false;
        }

        #endregion

        #region Operations

        /// <summary>
        /// performs a shallow copy of all member variables, with a deep copy of PostProcessingConfiguration
        /// </summary>
        /// <returns></returns>
        public FieldServerConfiguration Clone()
        {
            // MemberwiseClone shares the lists and SystemDataConnection with the source, so adding
            // to InternetUrlsToCheck on the copy also changes the original.
            var copy = (FieldServerConfiguration)this.MemberwiseClone();
            //handle child objects manually
            if (PostProcessingConfiguration == null)
            {
                copy.PostProcessingConfiguration = null;
            }
            else
            {
                // Only this child gets its own copy, so a change to the copy's post-processing
                // settings leaves the source alone.
                copy.PostProcessingConfiguration = this.PostProcessingConfiguration.Clone();
            }
            return copy;
        }

        /// <summary>
        /// Fuller than the constructor: it adds default post-processing and two reachability URLs.
        /// Open never calls it, so a loaded file gets only constructor defaults.
        /// </summary>
        public static FieldServerConfiguration CreateDefault()
        {
            var result = new FieldServerConfiguration();
            result.PostProcessingConfiguration = PostProcessingConfiguration.GetDefault();
            // Adds to the list the constructor created. Calling this on an object that already
            // holds entries would leave duplicates.
            result.InternetUrlsToCheck.AddRange(new string[] { "ftp://ftp.trimble.com/pub/mech/pfo/cbs_list.csv", "http://www.ngs.noaa.gov/" });
            return result;
        }

        /// <summary>
        /// Attempts to load the FieldServerConfiguration XML object from the file
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static FieldServerConfiguration Open(string filename)
        {
            // Checked up front so a missing file gives a FileNotFoundException carrying the file
            // name.
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException("Could not find file.", filename);
            }
            var serializer = new XmlSerializer(typeof(FieldServerConfiguration));
            using (var fs = File.OpenRead(filename))
            {
                // Malformed XML makes Deserialize throw an InvalidOperationException. The "as"
                // cast gives null only when the root object is not this type.
                return (serializer.Deserialize(fs)) as FieldServerConfiguration;
            }
        }

        /// <summary>
        /// Saves the FieldServerConfiguration XML object to the file
        /// </summary>
        /// <param name="filename"></param>
        public void Save(string filename)
        {
            // Creates any missing folders first, because File.Create fails when the directory is
            // absent. A bare file name with no folder is saved in the current directory.
            if (!string.IsNullOrEmpty(Path.GetDirectoryName(filename)) && !Directory.Exists(Path.GetDirectoryName(filename)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filename));
            }
            var serializer = new XmlSerializer(typeof(FieldServerConfiguration));
            // File.Create truncates an existing file. An exception partway through serializing
            // leaves a partial file.
            using (var file = File.Create(filename))
            {
                serializer.Serialize(file, this);
            }
        }

        #endregion
    }
}
