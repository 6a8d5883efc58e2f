using GARRALIA.FieldServer.Web.Models;

namespace GARRALIA.FieldServer.Web
{
    /// <summary>
    /// Values the whole application shares: the web server settings file
    /// (MidaLia.FieldServer.Web.config, read once) and the server's map and CAM flags, asked of the
    /// FieldServer service (false while it does not answer).
    /// </summary>
    public static class ApplicationVariables
    {
        private static WebConfigurationModel _webServerConfig;

        public static WebConfigurationModel MidaLiaWebServerConfig
        {
            get { return _webServerConfig ?? (_webServerConfig = WebConfigurationModel.Load()); }
            set { _webServerConfig = value; }
        }

        public static bool MapEnabled
        {
            get { return AskService(s => s.GetMapEnabled()); }
        }

        public static bool CamEnabled
        {
            get { return AskService(s => s.GetIsCAMEnabled()); }
        }

        private static bool AskService(System.Func<IFieldServerService, bool> ask)
        {
            if (!Classes.ServiceAdmin.ServiceResponding())
                return false;
            var client = ClientFactory.GetFieldServerClient();
            try
            {
                return ask(client);
            }
            catch
            {
                return false;
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }
    }
}
