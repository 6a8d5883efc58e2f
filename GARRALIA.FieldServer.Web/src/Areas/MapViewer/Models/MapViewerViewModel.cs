/*
 * Gathers everything the map viewer page needs into one model: map configuration, service lists,
 * project rows, and the choices and current selections for filters. The constructor fills every
 * collection and dictionary and MapAttributes with empty instances. It also sets InitialBaseMapUrl
 * to an empty string, so views can loop or read them without null checks. LayerVisibilityConfig,
 * GeometryService, InitialMapExtent, FeaturePoint and the string keys stay null until a caller
 * assigns them. Each Available dictionary sits beside a string Selected property that holds the
 * current choice.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin;
using GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Default;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models
{
    public class MapViewerViewModel
    {
        public MapViewerViewModel()
        {            
            // Projects and both service lists are HashSets behind ICollection. ProjectViewModel
            // does not override Equals here, so it de-duplicates only identical references; two
            // objects with the same ProjectId both stay.
            Projects = new HashSet<ProjectViewModel>();
            DynamicMapServices = new HashSet<DynamicMapServiceViewModel>();               
            TiledMapServices = new HashSet<StaticMapServiceViewModel>();
            AvailableFilterUsers = new Dictionary<string, string>();
            AvailableFilterProjects = new Dictionary<string, string>();
            AvailableFilterDownloads = new Dictionary<string, string>();
            AvailableFilterStatus = new Dictionary<string, string>();
            AvailableExtents = new Dictionary<string, string>();
            PostProcessingTimes = new Dictionary<string, string>();            
            MapAttributes = new MapAttributesViewModel();
            // An empty string rather than null, so string operations on it in views do not throw.
            InitialBaseMapUrl = "";
        }

        /// <summary>
        /// Not set by the constructor; these stay null until assigned.
        /// </summary>
        public List<GARRALIA.FieldServer.MapViewer.LayerVisibilityConfig> LayerVisibilityConfig { get; set; }
        public GeometryServiceViewModel GeometryService { get; set; }
        public GARRALIA.FieldServer.MapViewer.CustomExtent InitialMapExtent { get; set; }
        public MapAttributesViewModel MapAttributes { get; set; }
        public ICollection<ProjectViewModel> Projects { get; set; }
        public ICollection<DynamicMapServiceViewModel> DynamicMapServices { get; set; }
        public IDictionary<string, string> AvailableExtents { get; set; }                
        public IDictionary<string, string> AvailableFilterUsers { get; set; }
        public IDictionary<string, string> AvailableFilterProjects { get; set; }
        public IDictionary<string, string> AvailableFilterDownloads { get; set; }
        public IDictionary<string, string> AvailableFilterStatus { get; set; } 
        public IDictionary<string, string> PostProcessingTimes { get; set; }
        public ICollection<StaticMapServiceViewModel> TiledMapServices { get; set; }        
        public string FeatureServiceStaticKey { get; set; }
        public int OID { get; set; }
        public ESRI.ArcGIS.SOAP.Point FeaturePoint { get; set; }
        public string ProxyPrefixes { get; set; }
        
        [Display(Name="User")]
        public string SelectedFilterUser { get; set; }
        
        [Display(Name = "Project Name")]
        public string SelectedFilterProject { get; set; }
        
        [Display(Name = "Download Name")]
        public string SelectedFilterDownload { get; set; }
        
        [Display(Name = "Status")]
        public string SelectedFilterStatus { get; set; }
        
        [Display(Name = "Quick Zoom")]
        public string SelectedExtent { get; set; }
        
        [Display(Name = "Post-process projects merged more than")]
        public string SelectedPostProcessingTime { get; set; }
        
        /// <summary>
        /// Nullable, unlike the DateTime fields on ProjectViewModel, so either merge date bound can
        /// be absent without a sentinel value.
        /// </summary>
        [Display(Name = "Merge Begin")]
        public DateTime? FilterMergeBeginDate { get; set; }
        
        [Display(Name = "Merge End")]
        public DateTime? FilterMergeEndDate { get; set; }
        
        public string InitialBaseMapUrl { get; set; }
    }
}
