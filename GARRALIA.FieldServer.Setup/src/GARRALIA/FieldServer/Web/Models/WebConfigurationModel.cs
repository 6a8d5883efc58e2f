using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using GARRALIA.Util.Configuration;

namespace GARRALIA.FieldServer.Web.Models
{
    public class WebConfigurationModel
    {
        public WebConfigurationModel() {
            // The default cache folder is placed on drive C and named after OEM.ShortName.
            WebCacheFolder = @"C:\" + OEM.ShortName + "_FieldServer";
            TokenExpirationMinutes = 120;
            UseUppercaseGuids = false;
        }

        public static string FileName {
            // The path is resolved through HttpContext, so it works only inside a web request.
            // Callers outside a request should pass a filename instead.
            get { return HttpContext.Current.Server.MapPath("~/MidaLia.FieldServer.Web.config"); }
        }

        public static WebConfigurationModel Load() {
            return Load( FileName );
        }

        public static WebConfigurationModel Load( string filename ) {
            // A missing file gives the constructor defaults. Nothing is written to disk until Save
            // is called.
            if ( !File.Exists( filename ) ) return new WebConfigurationModel();
            var serializer = new XmlSerializer( typeof( WebConfigurationModel ) );
            using ( var stream = File.OpenRead( filename ) )
            using ( var reader = XmlReader.Create( stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null } ) )
            {
                return ( WebConfigurationModel )serializer.Deserialize( reader );
            }
        }

        public void Save() {
            Save( FileName );
        }

        public void Save( string filename ) {
            var serializer = new XmlSerializer( typeof( WebConfigurationModel ) );
            // File.Create truncates any existing file before the model is written.
            using ( var stream = File.Create( filename ) )
            {
                serializer.Serialize( stream, this );
            }
        }

        /// <summary>
        /// The folder to use for a web cache (where logs and downloads will go)
        /// </summary>
        [Display(Name = "Web Cache Folder")]
        public string WebCacheFolder { get; set; }

        /// <summary>
        /// This folder holds project meta-data and the download log.  Ideally
        /// For resilience across versions it would be in its own folder.
        /// </summary>
        [Display(Name = "Project Status Folder")]
        public string ProjectStatusFolder { get { return string.Format( WebCacheFolder + @"\ProjectCache" ); } }

        /// <summary>
        /// The length of time in minutes to keep a download token valid
        /// </summary>
        [Display(Name = "Token Expiration")]
        public int TokenExpirationMinutes { get; set; }

        /// <summary>
        /// Whether to create uppercase project guids
        /// </summary>
        [Display(Name = "Use Uppercase Guids")]
        public bool UseUppercaseGuids { get; set; }

        /// <summary>
        /// The folder to create to extract downloaded data
        /// </summary>
        [Display( Name = "Mobile Data Cache" )]
        public string MobileDataCache { get { return string.Format( WebCacheFolder + @"\MobileDataCache" ); } }
    }
}
