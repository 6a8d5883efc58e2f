namespace GARRALIA.FieldServer.Web.Models
{
    /// <summary>The About page: this site's version and, when the service answers, its server info.</summary>
    public class AboutViewModel
    {
        public string Version { get; set; }
        public ServerInfo FieldServerInfo { get; set; }
        public PfoInfo PfoInfo { get; set; }
    }
}
