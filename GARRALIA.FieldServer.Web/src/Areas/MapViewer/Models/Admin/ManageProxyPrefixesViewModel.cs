/*
 * Form model for editing the proxy prefix string and the action the form posts to.
 */
namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Admin
{
    public class ManageProxyPrefixesViewModel
    {
        public string ProxyPrefixes { get; set; }
        public string FormAction { get; set; }

        public ManageProxyPrefixesViewModel() 
        {
            ProxyPrefixes = "";
        }
        /// <summary>
        /// Stores the argument as given, so a null argument stays null.
        /// </summary>
        public ManageProxyPrefixesViewModel(string proxyPrefixes)
        {
            ProxyPrefixes = proxyPrefixes;
        }
    }
}
