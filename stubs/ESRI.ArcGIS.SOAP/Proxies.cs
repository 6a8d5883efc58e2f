// Stand-in for the ArcGIS Server SOAP proxies (ESRI.ArcGIS.SOAP), which are not served; only the members this project calls.
// ArcGIS Server is a host these machines lack: every request fails as the real proxy does when no
// server answers at its Url (a WebException with status ConnectFailure and no response).
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace ESRI.ArcGIS.SOAP
{
    /// <summary>
    /// Unlike the real proxies, which send a SOAP request to Url, each call here throws at once
    /// without touching the network. A server that is up at Url still gives this WebException with
    /// status ConnectFailure, and its Response is null, so callers always take their failure path.
    /// </summary>
    public abstract class ArcGisServerProxy : SoapHttpClientProtocol
    {
        protected T NoServer<T>()
        {
            throw new WebException("Unable to connect to the remote server (no ArcGIS Server at " + Url + ").", WebExceptionStatus.ConnectFailure);
        }
    }

    [WebServiceBinding(Name = "ServiceCatalogBinding", Namespace = "http://www.esri.com/schemas/ArcGIS/10.1")]
    public class ServiceCatalogProxy : ArcGisServerProxy
    {
        public bool RequiresTokens() { return NoServer<bool>(); }
        public string GetTokenServiceURL() { return NoServer<string>(); }
        public esriArcGISVersion GetMessageVersion() { return NoServer<esriArcGISVersion>(); }
        public ServiceDescription[] GetServiceDescriptions() { return NoServer<ServiceDescription[]>(); }
    }

    [WebServiceBinding(Name = "FeatureServerBinding", Namespace = "http://www.esri.com/schemas/ArcGIS/10.1")]
    public class FeatureServerProxy : ArcGisServerProxy
    {
        public DataObjectTable[] GetTables(ServerSymbolOutputOptions symbolOutputOptions, bool returnDomainsAndSubtypes) { return NoServer<DataObjectTable[]>(); }
        public int[] QueryIDs(int layerOrTableID, string definitionExpression, QueryFilter queryFilter, string gdbVersion) { return NoServer<int[]>(); }
        public ServiceData Query(int layerOrTableID, string definitionExpression, QueryFilter queryFilter, ServiceDataOptions serviceDataOptions, string gdbVersion, double maxAllowableOffset) { return NoServer<ServiceData>(); }
        public EditResult[] Add(int layerOrTableID, DataObjects dataObjects, string gdbVersion, bool rollbackOnFailure, bool returnEditResults) { return NoServer<EditResult[]>(); }
        public EditResult[] Update(int layerOrTableID, DataObjects dataObjects, string gdbVersion, bool rollbackOnFailure, bool returnEditResults) { return NoServer<EditResult[]>(); }
    }

    [WebServiceBinding(Name = "MapServerBinding", Namespace = "http://www.esri.com/schemas/ArcGIS/10.1")]
    public class MapServerProxy : ArcGisServerProxy
    {
        public string GetMapName(int index) { return NoServer<string>(); }
        public MapTableSubtypeInfo[] GetMapTableSubtypeInfos(string mapName, int[] tableIDs) { return NoServer<MapTableSubtypeInfo[]>(); }
        public string GetDefaultMapName() { return NoServer<string>(); }
        public MapServerInfo GetServerInfo(string mapName) { return NoServer<MapServerInfo>(); }
        public MapServerFindResult[] Find(MapDescription mapDescription, ImageDisplay mapImageDisplay, string searchString, bool contains, string searchFields, esriFindOption findOption, int[] layerIDs) { return NoServer<MapServerFindResult[]>(); }
    }

    [WebServiceBinding(Name = "GPServerBinding", Namespace = "http://www.esri.com/schemas/ArcGIS/10.1")]
    public class GPServerProxy : ArcGisServerProxy
    {
        public string SubmitJob(string task, GPValue[] inputValues, GPResultOptions resultOptions, MapDescription mapDescription) { return NoServer<string>(); }
        public esriJobStatus GetJobStatus(string jobID) { return NoServer<esriJobStatus>(); }
        public JobMessage[] GetJobMessages(string jobID) { return NoServer<JobMessage[]>(); }
    }

    public enum esriArcGISVersion
    {
        esriArcGISVersion83,
        esriArcGISVersion90,
        esriArcGISVersion92,
        esriArcGISVersion93,
        esriArcGISVersion10,
        esriArcGISVersion101,
        esriArcGISVersion102,
        esriArcGISVersion103,
        esriArcGISVersion104
    }

    public class ServiceDescription
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Url { get; set; }
    }
}
