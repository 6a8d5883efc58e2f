/*
 * Plain data holder for a basemap choice in the viewer: its id, URL, display name and whether it
 * is selected.
 */
using GARRALIA.FieldServer.MapViewer;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web.Script.Serialization;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Default
{
    public class CustomBasemapViewModel
    {
        public Guid Id { get; set; }
        public String Url { get; set; }
        public String DisplayName { get; set; }
        public Boolean IsSelected { get; set; }
    }
}
