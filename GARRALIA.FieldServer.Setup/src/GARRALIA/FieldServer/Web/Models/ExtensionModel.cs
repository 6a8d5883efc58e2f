/*
 * Describes one extension tab with its order, label, URL, token flag, permission name and frame
 * height, and builds its full URL with a default scheme.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GARRALIA.FieldServer.Web.Models
{
    public class ExtensionModel
    {
        public ExtensionModel()
        {
            // Each new model gets a fresh Guid key and a default frame height of 5000.
            ID = Guid.NewGuid();
            CrossDomainFrameHeight = 5000;
        }

        [Key, Required]
        public Guid ID { get; set; }

        [Display( Name = "Sort Order" ), Required]
        public int SortOrder { get; set; }

        [Display( Name = "Tab Label" ), Required]
        public string TabLabel { get; set; }

        [DataType( DataType.Url ), Required]
        public string Url { get; set; }

        [Display( Name = "Requires Token" )]
        public bool RequiresToken { get; set; }

        [Display( Name = "Permission Name" )]
        public string PermissionName { get; set; }

        [Display( Name = "IFrame Height" )]
        public int CrossDomainFrameHeight { get; set; }

        public string GetFullUrl() {
            string fullUrl = Url;
            if( !fullUrl.StartsWith( "http", StringComparison.CurrentCultureIgnoreCase ) )
                fullUrl = "http://" + Url;

            if( !RequiresToken ) return fullUrl;

            return fullUrl;
        }
    }
}
