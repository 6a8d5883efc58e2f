using System.Collections.Generic;
using System.Runtime.Serialization;
using GARRALIA.Util;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using System;
using System.Linq;
using GARRALIA.FieldServer.MapViewer;
using static System.Environment;

using System.IO;

namespace GARRALIA.FieldServer
{
    /// <summary>
    /// Per-project map viewer settings, saved to XML. Save raises MapConfigSaved with the written
    /// XML.
    /// </summary>
    [DataContract(Namespace = "http://services.vendor.example")]
    public class MapViewerConfiguration
    {
        public delegate void SaveDelegate(string xml);

        #region Events + things

        /// <summary>
        /// Static, so every handler hears every save from every instance. Handlers stay referenced
        /// until they are removed.
        /// </summary>
        public static event SaveDelegate MapConfigSaved;

        #endregion

        #region Public Properties

        [DataMember]
        public CustomExtent InitialMapExtent { get; set; }

        [DataMember]
        public string InitialBaseMapUrl { get; set; }

        /// <summary>
        /// Custom "extent types" that have been configured for this project.
        /// </summary>
        [DataMember]
        public List<CustomExtent> CustomExtents { get; set; }

        [DataMember]
        public List<GeoProcessingService> GeoProcessingServices { get; set; }

        /// <summary>
        /// Defines how to find the static maps.
        /// </summary>
        [DataMember]
        public List<StaticMap> StaticMaps { get; set; }

        /// <summary>
        /// Defines which dynamic maps should show up in the MapViewer for this project, 
        /// which layers show up in dynamic maps and how layers "behave" in the MapViewer.
        /// </summary>
        [DataMember]
        public List<DynamicMap> DynamicMaps { get; set; }

        /// <summary>
        /// The custom column that identifies each feature.
        /// </summary>
        [DataMember]
        public CustomColumnConfiguration IndexColumnConfig { get; set; }

        [DataMember]
        public string ProxyPrefixes { get; set; }

        /// <summary>
        /// the list of external lookups to consider for ALL feature layers
        /// </summary>
        [DataMember]
        public List<LookupConfiguration> ExternalLookups { get; set; }

        /// <summary>
        /// Only enabled dynamic maps, and only layers with a StaticKey. Both this and the next
        /// property throw if DynamicMaps or a map's MapLayers is null.
        /// </summary>
        [XmlIgnore]
        public List<FeatureService> FeatureServices =>
                DynamicMaps.Where(it => it.Enabled)
                           .SelectMany(ofThe => ofThe.MapLayers)
                           .Where(theLayer => !string.IsNullOrEmpty(theLayer.StaticKey))
                           .ToList();

        /// <summary>
        /// Includes disabled maps and keyless layers, unlike FeatureServices above.
        /// </summary>
        [XmlIgnore]
        public List<FeatureService> AllFeatureServices =>
                DynamicMaps.SelectMany(ofThe => ofThe.MapLayers)
                           .ToList();

        /// <summary>
        /// The Geometry Service is only used when generating extents for the mobile application.
        /// </summary>
        [DataMember]
        public GeometryService GeometryService { get; set; }

        /// <summary>
        /// Team Configuration for this FieldServer
        /// </summary>
        [DataMember]
        public TeamConfiguration TeamConfig { get; set; }

        /// <summary>
        /// Configure Null dropdown text for this FieldServer.
        /// </summary>
        [DataMember]
        public string NullDropdownText { get; set; }

        #endregion

        #region Private Properties

        /// <summary>
        /// Takes the logical drive whose letter matches the current directory, then adds the OEM
        /// name and a suffix that begins with a space. If no drive matches, Find returns null and
        /// the result starts with the OEM name.
        /// </summary>
        private string _cacheDirectory = new List<string>(GetLogicalDrives()).Find(x => x.StartsWith(CurrentDirectory.Substring(0, 1))) + GARRALIA.Util.Configuration.OEM.ShortName + " _FieldServer";

        #endregion

        #region Constructor

        /// <summary>
        /// ExternalLookups and ProxyPrefixes are left null here, so callers must check them before
        /// use.
        /// </summary>
        public MapViewerConfiguration()
        {
            CustomExtents = new List<CustomExtent>();
            StaticMaps = new List<StaticMap>();
            DynamicMaps = new List<DynamicMap>();
            InitialBaseMapUrl = string.Empty;
            // Defaults to the public ArcGIS Online geometry service.
            GeometryService = GeometryService.CreateDefault();
            TeamConfig = new TeamConfiguration() { Type = TeamConfigType.None };
            IndexColumnConfig = new CustomColumnConfiguration();
            GeoProcessingServices = new List<GeoProcessingService>();
            NullDropdownText = "Select...";
        }

        #endregion

        #region Operations

        /// <summary>
        /// performs a shallow copy of all member variables
        /// </summary>
        /// <returns></returns>
        public MapViewerConfiguration Clone()
        {
            // Shallow copy: the lists and child objects are shared, so changing the copy's maps or
            // extents changes the source.
            var copy = (MapViewerConfiguration)MemberwiseClone();
            return copy;
        }

        public static MapViewerConfiguration CreateDefault()
        {
            // Sets the same GeometryService the constructor already sets, so the result matches a
            // plain new instance.
            return new MapViewerConfiguration { GeometryService = GeometryService.CreateDefault() };
        }

        /// <summary>
        /// Attempts to load the MapViewerConfiguration XML object from the file
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static MapViewerConfiguration Open(string filename)
        {
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException("Could not find file.", filename);
            }
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(MapViewerConfiguration));
            using (var fs = File.OpenRead(filename))
            {
                var result = (serializer.Deserialize(fs)) as MapViewerConfiguration;
                return result;
            }
        }

        /// <summary>
        /// Saves the MapViewerConfiguration XML object to the file
        /// </summary>
        /// <param name="filename"></param>
        public void Save(string filename)
        {
            if (!string.IsNullOrEmpty(Path.GetDirectoryName(filename)) && !Directory.Exists(Path.GetDirectoryName(filename)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filename));
            }
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(MapViewerConfiguration));
            using (var file = File.Create(filename))
            {
                serializer.Serialize(file, this);
            }

            // The file is read back after the write stream is closed, so handlers receive exactly
            // what was saved.
            if (MapConfigSaved != null)
            {
                using (var fs = File.OpenRead(filename))
                {
                    // The StreamReader is never disposed, but disposing fs closes the file.
                    var reader = new StreamReader(fs);
                    var newXml = reader.ReadToEnd();
                    MapConfigSaved(newXml);
                }
            }
        }

        #endregion
    }
}
