/*
 * Holds the field server's web settings and saves them with XmlSerializer to a config file under
 * the application root. Load falls back to a default instance when the file is missing, and the
 * cache subfolders are derived from WebCacheFolder rather than stored.
 */
namespace GARRALIA.FieldServer.Web.Models
{
    using static GARRALIA.Util.Configuration;
    using System.ComponentModel.DataAnnotations;
    using System.IO;
    using System.Web;
    using System.Xml;
    using System.Xml.Serialization;

    public class WebConfigurationModel
    {
        /// <summary>
        /// XmlSerializer runs this constructor before applying the file's elements, so any setting
        /// missing from the file keeps these defaults.
        /// </summary>
        public WebConfigurationModel()
        {
            WebCacheFolder = @"C:\" + OEM.ShortName + "_FieldServer";
            TokenExpirationMinutes = 120;
            UseUppercaseGuids = false;
        }

        /// <summary>
        /// MapPath needs HttpContext.Current, so the parameterless Load and Save work only inside a
        /// request.
        /// </summary>
        public static string FileName
        {
            get
            {
                return HttpContext.Current.Server.MapPath(@"~/MidaLia.FieldServer.Web.config");
            }
        }

        public static WebConfigurationModel Load()
        {
            return Load(FileName);
        }
        public static WebConfigurationModel Load(string filename)
        {
            if (File.Exists(filename))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(WebConfigurationModel));
                // The reader prohibits DTDs and sets no resolver, so a file that contains a
                // DOCTYPE makes deserializing throw instead of being read.
                using (FileStream stream = File.OpenRead(filename))
                using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    return (WebConfigurationModel)serializer.Deserialize(reader);
                }
            }
            return new WebConfigurationModel();
        }

        public void Save()
        {
            this.Save(FileName);
        }

        public void Save(string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(WebConfigurationModel));
            // File.Create replaces any existing file, and the get-only folder properties are not
            // written.
            using (FileStream stream = File.Create(filename))
            {
                serializer.Serialize(stream, this);
            }
        }


        [Display(Name = "Web Cache Folder")]
        public string WebCacheFolder { get; set; }

        [Display(Name = "Project Status Folder")]
        public string ProjectStatusFolder
        {
            get
            {
                // For example, a WebCacheFolder of D:\Cache gives D:\Cache\ProjectCache.
                return string.Format(Path.Combine(WebCacheFolder, "ProjectCache"));
            }
        }

        [Display(Name = "Token Expiration")]
        public int TokenExpirationMinutes { get; set; }


        [Display(Name = "Use Uppercase Guids")]
        public bool UseUppercaseGuids { get; set; }

        [Display(Name = "Mobile Data Cache")]
        public string MobileDataCache
        {
          get
          {
            return string.Format(Path.Combine(WebCacheFolder, "MobileDataCache"));
          }
        }
  }
}
