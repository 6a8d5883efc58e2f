/*
 * Exposes an ArcGIS Server feature service as a transfer database: it lists the service's layers
 * and tables, reads their records in blocks of object IDs and merges incoming rows back as inserts
 * or updates through the SOAP proxies. Connection settings live only in ConnectionString and are
 * re-parsed on each property read. The constructor authenticates against the catalog, checks the
 * server version, finds the service and loads layer and subtype metadata; LoadTables then builds
 * one Table per requested name. Table constructors derive lookup tables and relationships from
 * coded-value domains and subtypes into lists held on the database, which LoadTables adds after
 * the layer tables. One ServiceSecurityInfo per database holds the probe results and cached token
 * used by every proxy it creates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

using ESRI.ArcGIS.SOAP;

using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;
using GARRALIA.Project;
using GARRALIA.Util;
using GARRALIA.Util.Async;
using GARRALIA.Util.Validation;
using SpatialReference = ESRI.ArcGIS.SOAP.SpatialReference;
using StaticTable = GARRALIA.DataInterchange.Base.Database.StaticTable;

namespace GARRALIA.DataInterchange.ArcGisServer
{
    /// <summary>
    /// Only ServiceUrl, TableInfos and EsriMapSubTypeAndDomainInfo are fixed by the constructor;
    /// every other setting is read from ConnectionString on demand. Changing the string later
    /// therefore changes credentials, timeout and block size for new proxies, but not the service
    /// or its metadata.
    /// </summary>
    public class FeatureServiceDatabase : Base.Database, IDatabaseRelationships
    {
        /// <summary>
        /// WKID 4326 identifies WGS 84; WKIDSpecified must be true or the SOAP serializer omits the
        /// WKID. Used as the output reference of queries, the declared reference of edits and the
        /// reference of the area-of-interest filter.
        /// </summary>
        internal static readonly SpatialReference WGS_84 = new GeographicCoordinateSystem()
        { WKID = 4326, WKIDSpecified = true };

        /// <summary>
        /// Passed by ref to GetSecuredCatalogProxy in the constructor, which fills it on first use;
        /// every later proxy reuses the same probe results and cached token.
        /// </summary>
        private ServiceSecurityInfo SecurityInfo;

        #region Capabilities
        /// <summary>
        /// A single provider; Provider returns element 0.
        /// </summary>
        public static string[] AvailableProviders
        {
            get
            {
                return new[] { "Default" };
            }
        }

        /// <summary>
        /// Returns new property descriptors on each call. The ServiceName descriptor gets a handler
        /// so a caller can list available services from a partly filled connection string.
        /// </summary>
        public static Base.ConnectionProperty[] GetConnectionStringProperties(string provider)
        {
            var serviceNameConnectionProperty = new ConnectionProperty("ServiceName");
            serviceNameConnectionProperty.EnumerableValuesRequested += serviceNameProp_EnumerableValuesRequested;

            return new Base.ConnectionProperty[] {
                new ConnectionProperty("ArcGisServerInstance"),
                new ConnectionProperty("Username"),
                new ConnectionProperty("password", false, true),
                new ConnectionProperty("MaxRecordsPerRequest"),
                new ConnectionProperty("Timeout"),
                serviceNameConnectionProperty
            };
        }

        /// <summary>
        /// Lists the feature service names for the instance and credentials in a connection string.
        /// An empty string returns an empty list without contacting the server. A fresh, null
        /// security cache is used, so each call probes the server again. A WebException while
        /// listing gives an empty list, but CouldNotOpenConnectionException from the probe still
        /// propagates.
        /// </summary>
        private static List<string> serviceNameProp_EnumerableValuesRequested(ConnectionProperty ths, string connectionString)
        {
            var pairs = Base.Database.ConnectionStringToComponents(connectionString);
            if (pairs.Count == 0)
            {
                return new List<string>();
            }

            // Keys are matched case-insensitively by lowering both sides, so "TIMEOUT=5000"
            // matches "timeout". A missing key yields the Value of the default pair.
            string instance = pairs.FirstOrDefault(it => it.Key.ToLower() == "ArcGisServerInstance".ToLower()).Value,
                username = pairs.FirstOrDefault(it => it.Key.ToLower() == "Username".ToLower()).Value,
                password = pairs.FirstOrDefault(it => it.Key.ToLower() == "password".ToLower()).Value,
                timeOut = pairs.FirstOrDefault(it => it.Key.ToLower() == "timeout".ToLower()).Value;

            // Milliseconds for the SOAP proxy, default 10000. "Timeout=30000" gives 30000;
            // "Timeout=abc" fails TryParse and keeps 10000.
            int actualTimeOut = 10000, newValue;
            if (timeOut != string.Empty)
            {
                if (int.TryParse(timeOut, out newValue))
                {
                    actualTimeOut = newValue;
                }
            }

            ServiceSecurityInfo securityInfo = null;
            // A null cache forces the full security probe for this listing.
            var factory = GetSecuredCatalogProxy(instance, username, password, ref securityInfo, actualTimeOut);

            ServiceDescription[] serviceDescriptors;
            try
            {
                serviceDescriptors = factory.GetServiceDescriptions();
            }
            catch (WebException)
            {
                serviceDescriptors = new ServiceDescription[0];
            }

            // Only entries typed "FeatureServer" are offered, so map or other services on the same
            // instance are left out.
            return serviceDescriptors
                .Where(itr => itr.Type == "FeatureServer")
                .Select(itr => itr.Name)
                .ToList();
        }

        /// <summary>
        /// Builds a catalog proxy and, when the cache is null, probes how the server authenticates
        /// and stores the outcome in securityInfo. Errors are turned into
        /// CouldNotOpenConnectionException where a status can be read. The proxy is always returned
        /// with ApplySecurity applied.
        /// </summary>
        private static ServiceCatalogProxy GetSecuredCatalogProxy(string instance, string username, string password, ref ServiceSecurityInfo securityInfo, int timeout)
        {
            var factory = new ServiceCatalogProxy()
            {
                Url = instance.TrimEnd('/') + "/services"
            };

            // A non-null cache skips every network probe and only reapplies credentials.
            if (securityInfo == null)
            {
                // Create a security info cache
                securityInfo = new ServiceSecurityInfo();

                try
                {
                    securityInfo.RequiresTokens = factory.RequiresTokens();
                    securityInfo.TokenServerUrl = factory.GetTokenServiceURL();

                    if (securityInfo.TokenServerUrl.StartsWith("http:///") ||
                        securityInfo.TokenServerUrl.StartsWith("https:///"))
                    {
                        securityInfo.TokenServerUrl = instance.TrimEnd('/') + "/tokens";
                    }
                }
                catch (WebException ex)
                {
                    // A 401 on the anonymous probe is taken to mean Windows or Basic
                    // authentication. Credentials are applied and GetMessageVersion is used as a
                    // second probe; a WebException from it is raised as "Invalid username or
                    // password."
                    if (ex.Response is HttpWebResponse && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // IWA
                        securityInfo.IsWindowsAuth = true;
                        ApplySecurity(factory, username, password, securityInfo, timeout);
                        try
                        {
                            factory.GetMessageVersion();
                        }
                        catch (WebException subException)
                        {
                            if (ex.Response is HttpWebResponse && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.Unauthorized)
                            {
                                throw new CouldNotOpenConnectionException("Invalid username or password.", subException);
                            }
                            throw ex;
                        }
                    }
                    else
                    {
                        // Other failures: 404 means no server at the URL; anything else reports
                        // the WebExceptionStatus of the first failure.
                        if (ex.Response is HttpWebResponse && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.NotFound)
                        {
                            throw new CouldNotOpenConnectionException("ArcGISServer instance not found at specified URL.");
                        }
                        else
                        {
                            throw new CouldNotOpenConnectionException("Could not connect to ArcGIS Server. Request failed with message: " + ex.Status);
                        }
                    }
                }
            }

            // Runs on every path. In the 401 path the same credential settings are applied a
            // second time, with the same result.
            return ApplySecurity(factory, username, password, securityInfo, timeout);
        }
        /// <summary>
        /// Configures one proxy from the shared cache, in three cases: Windows/Basic credentials, a
        /// query-string token, or neither. The timeout is set in every case. Returns the same proxy
        /// instance for chaining.
        /// </summary>
        private static T ApplySecurity<T>(T proxy, string username, string password, ServiceSecurityInfo securityInfo, int timeout)
            where T : System.Web.Services.Protocols.SoapHttpClientProtocol
        {
            if (securityInfo.IsWindowsAuth)
            {
                // Security uses Basic auth and IWA
                proxy.PreAuthenticate = true;
                // No username means the process's own Windows credentials are sent.
                if (string.IsNullOrWhiteSpace(username))
                {
                    proxy.UseDefaultCredentials = true;
                }
                else
                {
                    string[] parts = username.Split('\\');
                    string uddomain = "", uduser = username;
                    if (parts.Length == 2)
                    {
                        uddomain = parts[0];
                        uduser = parts[1];
                    }
                    proxy.Credentials = new NetworkCredential(uduser, password, uddomain);
                }
            }
            else if (securityInfo.RequiresTokens && !string.IsNullOrWhiteSpace(username))
            {
                // A token is reused until it is 45 minutes old, against a requested expiration
                // value of "60". An empty cached token, which GetNewTokenWithPOST returns on a
                // failed request, triggers a new request on the next call.
                if (string.IsNullOrWhiteSpace(securityInfo.CachedToken) ||
                    (securityInfo.TokenTimestamp.AddMinutes(45) < DateTime.Now))
                {
                    var newToken = GetNewTokenWithPOST(securityInfo.TokenServerUrl, username, password);
                    securityInfo.CachedToken = newToken;
                    securityInfo.TokenTimestamp = DateTime.Now;
                }

                // Appends to the existing Url, so the token must be applied once per proxy; the
                // Create*Proxy methods build a new proxy each time.
                proxy.Url += "?token=" + securityInfo.CachedToken;
            }

            proxy.Timeout = timeout;

            return proxy;
        }
        /// <summary>
        /// Posts username, password, clientid=requestip and expiration=60 as a form, blocking on
        /// each task's Result. The response body text is returned unchanged and used as the token;
        /// a non-success status returns "".
        /// </summary>
        private static string GetNewTokenWithPOST(string url, string username, string password)
        {
            using (var clnt = new HttpClient())
            {
                var values = new Dictionary<string, string>
                {
                    { "username", username },
                    { "password", password },
                    { "clientid", "requestip" },
                    { "expiration", "60" }
                };
                var content = new FormUrlEncodedContent(values);

                var response = clnt.PostAsync(url, content).Result;

                var jsonresp = "";
                if (response.IsSuccessStatusCode)
                {
                    HttpContent respContent = response.Content;
                    jsonresp = respContent.ReadAsStringAsync().Result;
                }

                return jsonresp;
            }
        }

        /// <summary>
        /// Per-database security state: how the server authenticates, where tokens come from, and
        /// the last token with the time it was obtained.
        /// </summary>
        private class ServiceSecurityInfo
        {
            public string TokenServerUrl { get; set; }
            public bool IsWindowsAuth { get; set; }
            public bool RequiresTokens { get; set; }
            public string CachedToken { get; set; }
            public DateTime TokenTimestamp { get; set; }

            public ServiceSecurityInfo()
            {
                IsWindowsAuth = false;
                RequiresTokens = false;
            }
        }
        #endregion

        /// <summary>
        /// Builds a database from XML settings. A null element is rejected at once; Name and
        /// ConnectionString come from attributes of the same names.
        /// </summary>
        public static FeatureServiceDatabase Create(TransferDef transferDef, System.Xml.XmlElement databaseSettings)
        {
            if (databaseSettings == null)
            {
                throw (new ArgumentNullException("Database settings cannot be null."));
            }

            bool encryptConnString = false;
            if (databaseSettings.HasAttribute("EncryptConnectionString"))
            {
                // A missing or unparsable attribute leaves encryption off and the connection
                // string is used as stored.
                bool.TryParse(databaseSettings.GetAttribute("EncryptConnectionString"), out encryptConnString);
            }

            string connStr = databaseSettings.GetAttribute("ConnectionString");
            if (encryptConnString) { connStr = DecryptConnectionString(connStr); }
            // The encryption flag is carried into StoreConnectionStringEncrypted on the new
            // instance.
            return new FeatureServiceDatabase(
                databaseSettings.GetAttribute("Name"),
                transferDef,
                connStr)
            { StoreConnectionStringEncrypted = encryptConnString };
        }

        /// <summary>
        /// Opens the connection eagerly: every step below makes network calls, and failures surface
        /// as CouldNotOpenConnectionException or as the proxies' own exceptions.
        /// </summary>
        public FeatureServiceDatabase(string name, TransferDef transferDef, string connectionString)
            : base(name, transferDef, DatabaseCapabilities.None)
        {
            // Must come first: ArcGisServerInstance, ServiceName and the other settings below
            // parse this string.
            ConnectionString = connectionString;

            if (string.IsNullOrWhiteSpace(ArcGisServerInstance)) { throw new CouldNotOpenConnectionException("ArcGIS Server instance not specified."); }
            if (string.IsNullOrWhiteSpace(ServiceName)) { throw new CouldNotOpenConnectionException("Service name not specified."); }

            // SecurityInfo is still null here, so the probe runs and fills the field used by all
            // later proxies.
            var factory = GetSecuredCatalogProxy(ArcGisServerInstance, Username, Password, ref SecurityInfo, Timeout);
            var versionInfo = factory.GetMessageVersion();
            // The string form of the reported message version must end in 101, 102, 103 or 104;
            // any other value is rejected.
            if (!versionInfo.ToString().EndsWith("101") &&
                !versionInfo.ToString().EndsWith("102") &&
                !versionInfo.ToString().EndsWith("103") &&
                !versionInfo.ToString().EndsWith("104")
                )
            {
                throw new CouldNotOpenConnectionException("Unsupported connection: " + ServiceName + ". ArcGIS Server version must be 10.1 through 10.4.");
            }

            var serviceDescriptors = factory.GetServiceDescriptions();
            // Both the type and an exact, case-sensitive name must match.
            var desiredService = serviceDescriptors.FirstOrDefault(itr => itr.Type == "FeatureServer" && itr.Name == ServiceName);
            if (desiredService == null)
            {
                throw new CouldNotOpenConnectionException("Service not found: " + ServiceName + ". Is the service available and are your credentials correct?");
            }
            // Must be set before CreateCredentialedServiceProxy and
            // CreateCredentialedMapServiceProxy, which both read it.
            ServiceUrl = desiredService.Url;

            var serviceProxy = CreateCredentialedServiceProxy();

            // TableInfos is the list the Table constructor searches by name and ID, and the list
            // shown in AvailableRootLevelTables.
            TableInfos = serviceProxy.GetTables(new ServerSymbolOutputOptions(), false);

            // Subtype and domain details come from the map service behind the feature service.
            // Table constructors read this list, so it must be loaded before LoadTables runs.
            EsriMapSubTypeAndDomainInfo = CreateCredentialedMapServiceProxy().GetMapTableSubtypeInfos(GetDataFrameRootName(), null).ToList();
        }

        /// <summary>
        /// Returns the name of the service's first data frame, or "Layers" if it cannot be determined
        /// </summary>
        /// <returns></returns>
        private string GetDataFrameRootName()
        {
            string rootName = "Layers";
            try
            {
                // Index 0 asks the map service for its first data frame.
                rootName = CreateCredentialedMapServiceProxy().GetMapName(0);
            }
            catch (Exception ex)
            {
                Logger.LogError("Problem getting data frame root name.", ex);
            }
            return rootName;
        }

        /// <summary>
        /// Each setting below parses ConnectionString on every read; a missing key returns the
        /// Value of the default pair.
        /// </summary>
        public string ArcGisServerInstance
        {
            get
            {
                var pairs = Base.Database.ConnectionStringToComponents(ConnectionString);
                return pairs.FirstOrDefault(itr => itr.Key.ToLower() == "ArcGisServerInstance".ToLower()).Value;
            }
        }

        public string ServiceName
        {
            get
            {
                var pairs = Base.Database.ConnectionStringToComponents(ConnectionString);
                return pairs.FirstOrDefault(itr => itr.Key.ToLower() == "ServiceName".ToLower()).Value;
            }
        }

        public string Username
        {
            get
            {
                var pairs = Base.Database.ConnectionStringToComponents(ConnectionString);
                return pairs.FirstOrDefault(itr => itr.Key.ToLower() == "Username".ToLower()).Value;
            }
        }

        public string Password
        {
            get
            {
                var pairs = Base.Database.ConnectionStringToComponents(ConnectionString);
                return pairs.FirstOrDefault(itr => itr.Key.ToLower() == "password".ToLower()).Value;
            }
        }

        /// <summary>
        /// Only the first "timeout" entry counts. A missing key or a value that fails to parse,
        /// such as "Timeout=" or "Timeout=ten", gives 10000.
        /// </summary>
        public int Timeout
        {
            get
            {
                var pairs = Base.Database.ConnectionStringToComponents(ConnectionString);
                var timeOutValues = pairs.Where(itr => itr.Key.ToLower() == "timeout".ToLower());
                var defaultValue = 10000;
                if (timeOutValues.Count() == 0)
                {
                    return defaultValue;
                }

                int timeOut;
                bool result = int.TryParse(timeOutValues.First().Value, out timeOut);
                if (result)
                {
                    return timeOut;
                }
                return defaultValue;
            }
        }

        public string ServiceUrl { get; private set; }

        /// <summary>
        /// Block size used by DataReader. "MaxRecordsPerRequest=1000" gives 1000; a missing or
        /// unparsable value gives 500. Zero or negative numbers are returned as given.
        /// </summary>
        public int MaxRecordCountPerRequest
        {
            get
            {
                var pairs = Base.Database.ConnectionStringToComponents(ConnectionString);
                var maxRecordCounts = pairs.Where(itr => itr.Key.ToLower() == "MaxRecordsPerRequest".ToLower());
                var defaultValue = 500;
                if (maxRecordCounts.Count() == 0)
                {
                    return defaultValue;
                }

                int maxRecordCount;
                bool result = int.TryParse(maxRecordCounts.First().Value, out maxRecordCount);
                if (result)
                {
                    return maxRecordCount;
                }
                return 500;
            }
        }

        /// <summary>
        /// Every layer and table the service reports, loaded once by the constructor.
        /// </summary>
        protected DataObjectTable[] TableInfos { get; private set; }

        /// <summary>
        /// Each call builds a new proxy, so the token query string is added once and reflects the
        /// cached token at that moment.
        /// </summary>
        protected FeatureServerProxy CreateCredentialedServiceProxy()
        {
            var service = new FeatureServerProxy()
            {
                Url = ServiceUrl
            };

            return ApplySecurity(service, Username, Password, SecurityInfo, Timeout);
        }

        protected MapServerProxy CreateCredentialedMapServiceProxy()
        {
            // Cuts ServiceUrl at "/FeatureServer", e.g. "a/b/FeatureServer" becomes "a/b".
            // ServiceUrl must contain that text; IndexOf would return -1 and Remove would throw.
            var mapServiceURL = ServiceUrl.Remove(ServiceUrl.IndexOf("/FeatureServer"));
            var mapService = new MapServerProxy()
            {
                Url = mapServiceURL
            };
            return ApplySecurity(mapService, Username, Password, SecurityInfo, Timeout);
        }

        /// <summary>
        /// One entry per service layer or table; the lookup tables built in LoadTables are not
        /// listed.
        /// </summary>
        public override TableList AvailableRootLevelTables
        {
            get
            {
                var tables = new TableList();
                tables.AddRange(TableInfos.Select(table =>
                    new TableListItem(table.Name)));
                return tables;
            }
        }

        public override DatabaseClass Architecture
        {
            get { return DatabaseClass.RestEndpoint; }
        }

        public override string Provider
        {
            get { return AvailableProviders[0]; }
        }

        public override int MaxIdentifierLength
        {
            get { return 30; }
        }

        public override bool SupportsTableCaching
        {
            get { return false; }
        }

        public override bool SupportsCustomGuidCase
        {
            get { return true; }
        }

        /// <summary>
        /// Shared with Table constructors. EsriMapSubTypeAndDomainInfo is filled once by the
        /// constructor. The other three are refilled by the Table constructors on each LoadTables
        /// call: shared coded-value tables, per-subtype lookup tables, and the relationships that
        /// link fields to them.
        /// </summary>
        protected readonly List<MapTableSubtypeInfo> EsriMapSubTypeAndDomainInfo = new List<MapTableSubtypeInfo>();
        protected readonly List<DomainTable> ReferencedDomains = new List<DomainTable>();
        protected readonly List<StaticTable> SubtypeDomainTables = new List<StaticTable>();
        protected readonly List<RelationshipInfo> SubTypeAndDomainRelationships = new List<RelationshipInfo>();

        public override string ConnectionString { get; set; }

        /// <summary>
        /// Builds a Table for each requested name, then adds the lookup tables those constructors
        /// produced.
        /// </summary>
        protected override void LoadTables(Base.TableList tables)
        {
            base.LoadTables(tables);

            // Cleared so a second load does not keep tables or relationships from the first.
            ReferencedDomains.Clear();
            SubtypeDomainTables.Clear();
            SubTypeAndDomainRelationships.Clear();

            foreach (var tableName in tables)
            {
                // Names the service no longer reports are logged and skipped, so the Table
                // constructor never sees an unknown name.
                if (TableInfos.Count(itr => itr.Name == tableName.Name) == 0)
                {
                    Logger.LogWarning("Warning: missing table in database " + Name + " (" + tableName.Name + ").");
                    continue;
                }

                Table table = new Table(this, tableName);
                AddTable(table);
            }

            // Added only after the loop, because a shared domain table is complete only once every
            // Table constructor has run. Subtype tables are added before shared domain tables.
            SubtypeDomainTables.ForEach(itr => AddTable(itr));
            ReferencedDomains.ForEach(itr => AddTable(itr));
        }


        /// <summary>
        /// Collects keys for every table of this database. Tables cropped by another layer are
        /// deferred into cropByLayers and handled later by AddCropByLayersToTransferSet.
        /// </summary>
        protected override TransferSet BuildTransferSet(AsyncMethodWrapperHandle<TransferSet, TransferDef.BuildTransferSetArgs> h, TransferDef.BuildTransferSetArgs args, List<ITable> cropByLayers)
        {
            TransferSet transferSet = new TransferSet();

            // Keys chosen in advance go in first; tables set to WhereClause or Selected add
            // nothing themselves and rely on these entries.
            if (args.SelectedKeys != null)
            {
                foreach (TableTransferList tableTransferList in args.SelectedKeys.TableTransferLists)
                {
                    transferSet.Add(tableTransferList);
                }
            }

            foreach (ITable itable in Tables)
            {
                if (itable is Table)
                {
                    // Attachment exports keep only attachment tables, DataOnly exports drop them,
                    // and every other export type keeps all tables.
                    if ((args.ExportType == TransferDefExportType.Attachment && !itable.IsAttachmentTable)
                        || (args.ExportType == TransferDefExportType.DataOnly && itable.IsAttachmentTable)
                        )
                    {
                        continue;
                    }

                    SelectionType selectionType = itable.SelectionType;
                    // Deferred because the crop step reads the crop layer's keys from the set; if
                    // that layer has none yet, the cropped table gets nothing.
                    if (selectionType == SelectionType.IntersectsLayer)
                    {
                        cropByLayers.Add(itable);
                    }
                    else
                    {
                        Table table = (Table)itable;
                        h.FireUpdate("Adding table " + table.Name, 0);
                        table.AddToTransferSet(h, args, transferSet);
                    }
                }
                else if (itable is StaticTable || itable is DomainTable)
                {
                    // Lookup tables get an empty key list; their readers ignore keys and emit
                    // every row.
                    transferSet.Add(new TableTransferList(itable, itable.KeyAttribute, new object[0]));
                }
            }

            return transferSet;
        }

        /// <summary>
        /// Only Table objects owned by this database are cropped here; entries from other databases
        /// are ignored.
        /// </summary>
        protected override void AddCropByLayersToTransferSet(AsyncMethodWrapperHandle<TransferSet, TransferDef.BuildTransferSetArgs> h, TransferDef.BuildTransferSetArgs args, List<ITable> cropByLayers, TransferSet transferSet)
        {
            foreach (var item in cropByLayers)
            {
                if (item.Database == this && item is Table)
                {
                    Table table = item as Table;
                    table.AddToTransferSet(h, args, transferSet);
                }
            }
        }

        /// <summary>
        /// Checks the connection with a full GetTables request. The result is discarded and any
        /// exception, including authentication or timeout errors, gives false.
        /// </summary>
        public override bool ConnectionIsOk
        {
            get
            {
                try
                {
                    var testTables = CreateCredentialedServiceProxy().GetTables(new ServerSymbolOutputOptions(), false);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public List<RelationshipInfo> GetRelationships()
        {
            throw new System.NotSupportedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// Builds relationships from the service's relates on this attribute's layer plus the
        /// subtype and domain links created while loading. The attribute must belong to this
        /// database.
        /// </summary>
        public List<RelationshipInfo> GetRelationships(IAttribute attribute)
        {
            if (attribute.Table.Database != this)
                throw new InvalidOperationException("Attribute must belong to the database.");

            List<RelationshipInfo> returnValues = new List<RelationshipInfo>();

            Table table = (Table)attribute.Table;
            // Only relates keyed on this field count, and composite relates are left out. An
            // unspecified IsComposite is treated as non-composite.
            var relations = table._doTable.Relations.Where(itr => itr.KeyField == attribute.Name && (!itr.IsCompositeSpecified || !itr.IsComposite));
            foreach (RelateInfo relation in relations)
            {
                DataObjectTable relatedTable = Enumerable.FirstOrDefault(TableInfos.Where(itr => itr.ID == relation.RelatedTableID));
                // The related layer must be loaded and must contain the related key field;
                // otherwise the relate is silently dropped.
                if (relatedTable != null && Tables.Contains(relatedTable.Name))
                {
                    Table refedTable = (Table)Tables[relatedTable.Name];
                    if (refedTable.Attributes.Contains(relation.KeyFieldInRelationshipTable))
                    {
                        IAttribute relatedAttribute = refedTable.Attributes[relation.KeyFieldInRelationshipTable];
                        returnValues.Add(new RelationshipInfo(attribute, relatedAttribute));
                    }
                }
            }

            // Subtype and domain links are matched on either side, so a lookup table's StoreValue
            // attribute also returns the fields that point to it.
            returnValues.AddRange(SubTypeAndDomainRelationships.Where(itr => itr.Attribute == attribute || itr.RelatedAttribute == attribute));

            return returnValues;
        }


        /// <summary>
        /// Adds warnings only: one for a solution-level transform, one for a database-level
        /// transform, and one per table that has its own transform.
        /// </summary>
        public override ValidationResult Validate()
        {
            var result = base.Validate();

            if (TransferDef.SpatialTransformation != null)
            {
                result.AddWarning("A Solution level spatial transform is currently applied to the database " + Name + ". Spatial transforms are not supported in ArcGIS Server"
                + " Feature Service connections and this transform will be ignored.", "Spatial Transform", this);
            }

            if (SpatialTransformation != null)
            {
                result.AddWarning("A spatial transform is currently applied to the database " + Name + ". Spatial transforms are not supported in ArcGIS Server"
                + " Feature Service connections and this transform will be ignored.", "Spatial Transform", this);
            }

            foreach (ITable t in Tables)
            {
                if (t.SpatialTransformation != null)
                {
                    result.AddWarning("A spatial transform is currently applied to the table " + t.Name + ". Spatial transforms are not supported in ArcGIS Server"
                    + " Feature Service connections and this transform will be ignored.", "Spatial Transform", this);
                }
            }

            return result;

        }


        /// <summary>
        /// Read-only lookup table built from one coded-value domain, with StoreValue as primary key
        /// and DisplayValue. Its name is "$d_" plus the domain name, which Table uses to keep one
        /// instance per domain name in ReferencedDomains.
        /// </summary>
        public class DomainTable : Base.Database.Table, IDisposable
        {
            /// <summary>
            /// Column names shared with the per-subtype lookup tables Table builds; "$$REC_ID" is
            /// their primary key column.
            /// </summary>
            public const string SUBTYPE_KEY_ATTRIBUTE_NAME = "$$REC_ID";
            public const string STORE_VALUE_ATTRIBUTE_NAME = "StoreValue";
            public const string DISPLAY_VALUE_ATTRIBUTE_NAME = "DisplayValue";
            public const string SUBTYPE_VALUE_ATTRIBUTE_NAME = "SubTypeValue";

            public const string DOMAIN_PREFIX = "$d_";
            public const string SUBTYPE_DOMAIN_PREFIX = "$sd_";

            private CodedValueDomain _domain;
            protected FeatureServiceDatabase _database;

            public static string DomainNameFromDomain(Domain domain)
            {
                return DOMAIN_PREFIX + domain.DomainName;
            }

            /// <summary>
            /// Names are "$sd_" + table name + "_" + field name, with "_" + dependant field name
            /// appended for the second overload, after GetCPAllowedName adjusts each field name.
            /// </summary>
            public static string DomainNameFromAttribute(IAttribute subtypeAttribute)
            {
                return SUBTYPE_DOMAIN_PREFIX + subtypeAttribute.Table.Name + "_" + CustomConversions.GetCPAllowedName(subtypeAttribute.Name);
            }

            public static string DomainNameFromAttribute(IAttribute subtypeAttribute, IAttribute dependantAttribute)
            {
                return DomainNameFromAttribute(subtypeAttribute) + "_" + CustomConversions.GetCPAllowedName(dependantAttribute.Name);
            }

            /// <summary>
            /// Only called for coded-value domains; other domain types fail the cast below and
            /// raise ArgumentException.
            /// </summary>
            protected internal DomainTable(Domain domain, FeatureServiceDatabase database)
                : base(DomainTable.DomainNameFromDomain(domain), DomainTable.DomainNameFromDomain(domain),
                      database, TableEditFlags.IsAlwaysReadOnly)
            {
                _database = database;

                _domain = domain as CodedValueDomain;
                if (_domain == null) { throw (new ArgumentException("Unsupported domain type")); }

                TransferConfiguration = TransferFlags.Export;
                _isLookupTable = true;
                _cpName = CustomConversions.GetCPAllowedName(_name);

                this.ProtectedType = GeoDbTableType.TABLE;

                CDIAttribute attr = new CDIAttribute(this, STORE_VALUE_ATTRIBUTE_NAME, STORE_VALUE_ATTRIBUTE_NAME, 0);
                attr.DataType = Table.EsriFieldTypeToType(_domain.FieldType);
                // Length is the longest code as text: codes 1, 20 and 300 give 3. An empty
                // CodedValues list makes Max throw InvalidOperationException.
                attr.Length = _domain.CodedValues.Max(itr => itr.Code.ToString().Length);
                attr.KeyType = GeoDbKeyType.Primary;
                Attributes.Add(attr);

                attr = new CDIAttribute(this, DISPLAY_VALUE_ATTRIBUTE_NAME, DISPLAY_VALUE_ATTRIBUTE_NAME, 1);
                attr.DataType = typeof(string);
                // Display length is the longest code name. The column is always a string, whatever
                // the code type.
                attr.Length = _domain.CodedValues.Max(itr => itr.Name.Length);
                Attributes.Add(attr);

                _isChangedFromAutoScan = false;
            }

            public override Base.Database Database
            {
                get
                {
                    return _database;
                }
                protected set
                {
                    _database = (FeatureServiceDatabase)value;
                }
            }

            public override TransferFlags TransferConfiguration
            {
                get
                {
                    return base.TransferConfiguration;
                }
                set
                {
                    // Merge is refused because the table is built from the domain definition and
                    // cannot take writes.
                    if ((value & TransferFlags.Merge) == TransferFlags.Merge) { throw (new ArgumentException("Cannot merge static tables")); }
                    base.TransferConfiguration = value;
                }
            }

            /// <summary>
            /// Key lists stay empty: the reader ignores them and walks the whole domain.
            /// </summary>
            public override TableTransferList GetSampleTransferList(int numRecords)
            {
                return new TableTransferList(this, KeyAttribute, new object[0]);
            }

            public override TableTransferList GetFilteredTransferList(string filter)
            {
                return new TableTransferList(this, KeyAttribute, new object[0]);
            }

            /// <summary>
            /// The transfer list argument is not used; every coded value is read.
            /// </summary>
            public override IDataReader GetDataReader(TableTransferList ttl)
            {
                return new DataReader(this);
            }

            public override string Description
            {
                get
                {
                    return "Domain Table - " + _domain.Description;
                }
                set
                {
                }
            }

            /// <summary>
            /// Same rule as the TransferConfiguration setter: domain tables are export-only.
            /// </summary>
            protected override GARRALIA.Project.RecordMergeResult MergeRowImp(TransferDefRow row)
            {
                throw new Exception("Cannot merge into a domain table.");
            }

            /// <summary>
            /// Emits one row per coded value, in the order the domain lists them.
            /// </summary>
            public class DataReader : Base.Database.Table.DataReader
            {
                private DomainTable _table;
                protected int _currentIndex;

                internal DataReader(DomainTable table)
                {
                    _table = table;
                    this.Reset();
                }

                public override ITable Table
                {
                    get { return _table; }
                }

                public override bool Next()
                {
                    // Past the last coded value the current row is cleared so callers see no stale
                    // data.
                    if (_currentIndex >= _table._domain.CodedValues.Count())
                    {
                        this._transferDefRow = null;
                        return false;
                    }
                    TransferDefRow defRow = new TransferDefRow();
                    var codedValue = _table._domain.CodedValues[_currentIndex];
                    // A column whose Export flag is off is left out of the row rather than sent
                    // empty.
                    if (_table._attributes[DISPLAY_VALUE_ATTRIBUTE_NAME].Export)
                    {
                        defRow.AddNativeValue(_table._attributes[DISPLAY_VALUE_ATTRIBUTE_NAME], codedValue.Name);
                    }
                    if (_table._attributes[STORE_VALUE_ATTRIBUTE_NAME].Export)
                    {
                        defRow.AddNativeValue(_table._attributes[STORE_VALUE_ATTRIBUTE_NAME], codedValue.Code);
                    }
                    _currentIndex++;

                    _transferDefRow = defRow;
                    return true;
                }

                public override void Reset()
                {
                    _currentIndex = 0;
                }

                public override int NumRows
                {
                    get { return _table._domain.CodedValues.Count(); }
                }
            }
        }

        /// <summary>
        /// One layer or table of the service, with attributes built from the service's field list
        /// and lookup tables derived from its domains and subtypes.
        /// </summary>
        public class Table : Base.Database.Table
        {
            /// <summary>
            /// Appended to the object ID field name to match every record: "OBJECTID &lt;&gt; 0.1"
            /// is true for any integer ID.
            /// </summary>
            private const string _defaultWhereClauseForAllRecords = " <> 0.1";

            readonly internal Dictionary<IAttribute, StaticTable> _subtypeDomainTables =
                    new Dictionary<IAttribute, StaticTable>();

            FeatureServiceDatabase _database;
            internal readonly int _layerId;
            internal readonly DataObjectTable _doTable;
            internal readonly GraphicFeatureLayer _layer;
            internal readonly IAttribute _oidAttribute, _subtypeAttribute;

            public Table(FeatureServiceDatabase database, TableListItem table) :
                base(table.Name, table.Name, database,
                TableEditFlags.CanModifyMerge)
            {
                // The ID is found by name, then the full entry by ID. LoadTables only builds
                // tables for names present in TableInfos.
                _layerId = database.TableInfos
                    .FirstOrDefault(itr => itr.Name == table.Name).ID;
                _doTable = database.TableInfos
                    .First(itr => itr.ID == this._layerId);
                // Non-null only for feature layers; plain tables keep null, and later geometry
                // steps test _layer or Type.
                _layer = _doTable as GraphicFeatureLayer;
                var subtypeInfo = _database.EsriMapSubTypeAndDomainInfo.Where(it => it.TableID == _layerId).FirstOrDefault();
                if (_layer != null)
                {
                    // Point, multipoint, line and polygon layers default to area-of-interest
                    // selection; any other geometry becomes TABLE and keeps the base selection
                    // type.
                    switch (_layer.GeometryType)
                    {
                        case esriGeometryType.esriGeometryPoint:
                            ProtectedType = GeoDbTableType.POINT;
                            SelectionType = Base.SelectionType.IntersectsAoi;
                            break;
                        case esriGeometryType.esriGeometryMultipoint:
                            ProtectedType = GeoDbTableType.MULTIPOINT;
                            SelectionType = Base.SelectionType.IntersectsAoi;
                            break;
                        case esriGeometryType.esriGeometryPolyline:
                            ProtectedType = GeoDbTableType.LINE;
                            SelectionType = Base.SelectionType.IntersectsAoi;
                            break;
                        case esriGeometryType.esriGeometryPolygon:
                            ProtectedType = GeoDbTableType.POLYGON;
                            SelectionType = Base.SelectionType.IntersectsAoi;
                            break;
                        default:
                            ProtectedType = GeoDbTableType.TABLE;
                            break;
                    }

                    // Z and M are OR-ed onto the base type, e.g. POLYGON | Z_AWARE. Later code
                    // therefore tests bits or compares with TABLE, not with plain POINT or
                    // POLYGON.
                    if (_layer.HasZ)
                    {
                        ProtectedType |= GeoDbTableType.Z_AWARE;
                    }

                    if (_layer.HasM)
                    {
                        ProtectedType |= GeoDbTableType.M_AWARE;
                    }
                }

                // Stays empty when the layer has no subtype field; later steps compare field names
                // with it and test it for blank.
                string subtypeColumnName = "";
                if (subtypeInfo != null && !string.IsNullOrEmpty(subtypeInfo.SubtypeFieldName))
                {
                    subtypeColumnName = subtypeInfo.SubtypeFieldName;
                }

                // Can't use LINQ because of the errors we can get
                foreach (PropertyInfo propertyInfo in _doTable.PropertyInfos)
                {
                    // Ordinals follow the service field order, since each attribute takes the
                    // current count.
                    CDIAttribute attr = new CDIAttribute(this, propertyInfo.Name, propertyInfo.Name, Attributes.Count);
                    attr.DataType = EsriFieldTypeToType(propertyInfo.Type);
                    // Object ID fields become the primary key and are remembered for queries and
                    // merges. GUID fields are marked auto-increment, and global IDs are read-only
                    // and never merged.
                    switch (propertyInfo.Type)
                    {
                        case esriFieldType.esriFieldTypeOID:
                            _oidAttribute = attr;
                            attr.KeyType = GeoDbKeyType.Primary;
                            break;
                        case esriFieldType.esriFieldTypeString:
                            attr.Length = propertyInfo.Length;
                            break;
                        case esriFieldType.esriFieldTypeGUID:
                            attr.IsAutoIncrement = true;
                            break;
                        case esriFieldType.esriFieldTypeGlobalID:
                            attr.IsReadOnly = true;
                            attr.Merge = false;
                            break;
                        case esriFieldType.esriFieldTypeBlob:
                            break;
                        case esriFieldType.esriFieldTypeRaster:
                            break;
                    }

                    // if an attribute has a domain and it's not the subtype, create a table containing the associated coded values
                    // otherwise, the coded values will be placed in the domain columns
                    if (propertyInfo.Name != subtypeColumnName &&
                            propertyInfo.Domain is CodedValueDomain &&
                        !(subtypeInfo != null &&
                          subtypeInfo.SubtypeInfos.Any(it => it.FieldDomainInfos.Any(fdi => fdi.FieldName == propertyInfo.Name && fdi.Domain != null)))
                        )
                    {
                        // Shared by domain name across fields and layers, so a domain used twice
                        // becomes one table. Each field still gets its own relationship to
                        // StoreValue and DisplayValue.
                        var dt = _database.ReferencedDomains.FirstOrDefault(itr => itr.Name == DomainTable.DomainNameFromDomain(propertyInfo.Domain));
                        if (dt == null)
                        {
                            dt = new DomainTable(propertyInfo.Domain, _database);
                            _database.ReferencedDomains.Add(dt);
                        }

                        _database.SubTypeAndDomainRelationships.Add(new ConstraintRelationshipInfo(attr, dt.Attributes["StoreValue"], dt.Attributes["DisplayValue"]));
                    }

                    // Fields the service marks non-editable are excluded from merges, except the
                    // object ID, which stays usable as the key.
                    if (propertyInfo.EditableSpecified && propertyInfo.Editable == false && attr != _oidAttribute)
                    {
                        attr.IsReadOnly = true;
                        attr.Merge = false;
                    }

                    attr.Alias = propertyInfo.AliasName;
                    Attributes.Add(attr);
                }

                //Setup Sub-Type and Domain stuff
                if (!string.IsNullOrWhiteSpace(subtypeColumnName))
                {
                    // The subtype field becomes the key of a lookup table named, for example,
                    // "$sd_Poles_TYPE" for layer "Poles" and field "TYPE", if GetCPAllowedName
                    // leaves "TYPE" unchanged.
                    _subtypeAttribute = Attributes[subtypeColumnName];

                    var subtypeTableName = DomainTable.DomainNameFromAttribute(_subtypeAttribute);
                    var subtypeTable = new StaticTable(subtypeTableName, _database) { Description = "Subtype table for " + _name };
                    _database.SubtypeDomainTables.Add(subtypeTable);
                    // DisplayValue is as long as the longest subtype name; StoreValue holds the
                    // integer subtype code and is the primary key.
                    IAttribute displayAttr = subtypeTable.AddAttribute(DomainTable.DISPLAY_VALUE_ATTRIBUTE_NAME, typeof(string), subtypeInfo.SubtypeInfos.Max(itr=>itr.SubtypeName.Length)),
                        storeAttribute = subtypeTable.AddAttribute(DomainTable.STORE_VALUE_ATTRIBUTE_NAME, typeof(int), 4, 0, GeoDbKeyType.Primary);

                    var dependentDomainTables = new SortedList<IAttribute, StaticTable>();
                    _database.SubTypeAndDomainRelationships.Add(new ConstraintRelationshipInfo(_subtypeAttribute, storeAttribute, displayAttr));
                    // Groups, by field name, every per-subtype domain entry that is either a
                    // coded-value domain or inherited. Entries with other domain types are
                    // dropped.
                    var nonInheritedProperties = subtypeInfo.SubtypeInfos.SelectMany(it => it.FieldDomainInfos).Where(it => it.Domain is CodedValueDomain || it.IsInherited).ToLookup(it => it.FieldName);
                    // A field counts as non-varying when at least one subtype names a domain and
                    // all entries map to one value, with inherited entries counted as "---".
                    // Subtypes 1 and 2 both using "Mat" gives one value; "MatA" and "MatB" gives
                    // two; inherited plus "Mat" gives two. Each group's first entry stands for the
                    // field.
                    var nonVaryingProperties = nonInheritedProperties
                        .Where((fdi) => { var key = fdi.Key; var groupArray = fdi.ToArray(); return groupArray.All(d => d.IsInherited) ? false : groupArray.Select(it => it.IsInherited ? "---" : it.Domain.DomainName).Distinct().ToList().Count() <= 1; })
                        .Select((grp) => { return grp.FirstOrDefault(); })
                        .ToList();

                    // One row per subtype goes into the subtype table, then the subtype's varying
                    // domains are expanded into dependent tables.
                    foreach (SubtypeInfo subtypeItem in subtypeInfo.SubtypeInfos)
                    {
                        TransferDefRow subtypeRow = new TransferDefRow();
                        subtypeRow.AddNativeValue(displayAttr, subtypeItem.SubtypeName);
                        subtypeRow.AddNativeValue(storeAttribute, subtypeItem.SubtypeCode);
                        subtypeTable.AddRow(subtypeRow);
                        // Add subtype dependent domains
                        foreach (FieldDomainInfo subTypeDomain in subtypeItem.FieldDomainInfos.Where(it => nonVaryingProperties.FirstOrDefault(it2 => it.FieldName == it2.FieldName) == null))
                        {
                            // Fields in nonVaryingProperties are filtered out of this loop; they
                            // get a shared DomainTable after it.
                            CodedValueDomain domain = subTypeDomain.Domain as CodedValueDomain;

                            //Go look up the sub-type domain value in the lookup of the table's definition
                            if (subTypeDomain.Domain == null && subTypeDomain.IsInherited)
                            {
                                // The field's own domain, taken from the layer's field list, is
                                // the fallback for subtypes that inherit it.
                                var fieldDomainInfo = _doTable.PropertyInfos.FirstOrDefault(it => it.Name == subTypeDomain.FieldName);

                                // True unless every subtype inherits this field's domain; a
                                // subtype with no entry for the field counts as inheriting. If
                                // subtype 1 inherits and subtype 2 uses "Mat", subtype 1 gets the
                                // field's own domain. If all inherit, domain stays null and no
                                // dependent rows are made.
                                bool varyingDomains = !subtypeInfo.SubtypeInfos.All(it =>
                                {
                                    var matchingInfo = it.FieldDomainInfos.FirstOrDefault(fdi => fdi.FieldName == subTypeDomain.FieldName);
                                    if (matchingInfo != null)
                                    {
                                        if (matchingInfo.IsInherited)
                                        {
                                            return true;
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                    //Can be null for duplicate keys - F Column on index

                                    return true;
                                });

                                if (varyingDomains)
                                {
                                    domain = fieldDomainInfo.Domain as CodedValueDomain;
                                }
                            }
                            else
                            {
                                domain = subTypeDomain.Domain as CodedValueDomain;
                            }

                            // Only coded-value domains produce rows; null or other domain types
                            // are skipped.
                            if (domain != null)
                            {
                                var domainFor = Attributes[subTypeDomain.FieldName];
                                //Check to see if we've seen this domained field before, if not create a dependent domain table
                                if (!dependentDomainTables.ContainsKey(domainFor))
                                {
                                    // One dependent table per field, created on first use and
                                    // shared by all subtypes. StoreValue takes the field's type
                                    // and length, SubTypeValue holds the subtype code, and
                                    // "$$REC_ID" is the Guid primary key.
                                    var dependentDomainTableName = DomainTable.DomainNameFromAttribute(_subtypeAttribute, domainFor);
                                    var dependentDomainTable = new StaticTable(dependentDomainTableName, _database) { Description = "Dependant domain table for " + _name };
                                    dependentDomainTables.Add(domainFor, dependentDomainTable);
                                    //Add subtype specific Domains
                                    _database.SubtypeDomainTables.Add(dependentDomainTable);
                                    dependentDomainTable.AddAttribute(DomainTable.SUBTYPE_KEY_ATTRIBUTE_NAME, typeof(Guid), 0, 0, GeoDbKeyType.Primary);
                                    dependentDomainTable.AddAttribute(DomainTable.DISPLAY_VALUE_ATTRIBUTE_NAME, typeof(string), 255);
                                    dependentDomainTable.AddAttribute(DomainTable.STORE_VALUE_ATTRIBUTE_NAME, domainFor.DataType, domainFor.Length);
                                    dependentDomainTable.AddAttribute(DomainTable.SUBTYPE_VALUE_ATTRIBUTE_NAME, typeof(int), 4);
                                }
                                //Get the appropriate subtype specific domain
                                StaticTable subTypeDomainTable = dependentDomainTables[domainFor];

                                //Populate Table
                                IAttribute subTypeDomainTableKeyAttr = subTypeDomainTable.Attributes[DomainTable.SUBTYPE_KEY_ATTRIBUTE_NAME],
                                            subTypeDomainDisplayAttr = subTypeDomainTable.Attributes[DomainTable.DISPLAY_VALUE_ATTRIBUTE_NAME],
                                            subTypeDomainStoreAttr = subTypeDomainTable.Attributes[DomainTable.STORE_VALUE_ATTRIBUTE_NAME],
                                            subTypeDomainSubTypeValueAttr = subTypeDomainTable.Attributes[DomainTable.SUBTYPE_VALUE_ATTRIBUTE_NAME];

                                // Each subtype adds its own copy of the codes, told apart by
                                // SubTypeValue. Subtype 1 with three codes and subtype 2 with two
                                // give five rows. "$$REC_ID" is not set here.
                                foreach (CodedValue codedValue in domain.CodedValues)
                                {
                                    TransferDefRow defRow = new TransferDefRow();
                                    defRow.AddNativeValue(subTypeDomainSubTypeValueAttr, subtypeItem.SubtypeCode);
                                    defRow.AddNativeValue(subTypeDomainStoreAttr, codedValue.Code);
                                    defRow.AddNativeValue(subTypeDomainDisplayAttr, codedValue.Name);
                                    subTypeDomainTable.AddRow(defRow);
                                }

                                //Update convenience relationships
                                if (_database.SubTypeAndDomainRelationships.FirstOrDefault(it => it.Attribute == domainFor && it.RelatedAttribute == subTypeDomainTable.Attributes["StoreValue"]) == null)
                                {
                                    // Added once per field and dependent table. The query selects
                                    // the dependent rows whose SubTypeValue equals the row's
                                    // subtype value; the tripled braces in the format yield a
                                    // literal "{name}" placeholder holding the subtype attribute's
                                    // CP name.
                                    var relationshipInfo = new ConstraintRelationshipInfo(domainFor, subTypeDomainTable.Attributes["StoreValue"], subTypeDomainTable.Attributes["DisplayValue"]);
                                    relationshipInfo.Query = string.Format("SELECT * FROM [*.{0}] WHERE [*.{0}.{1}] = {{{2}}}", subTypeDomainTable.CPName, subTypeDomainTable.Attributes["SubTypeValue"], _subtypeAttribute.CPName);
                                    _database.SubTypeAndDomainRelationships.Add(relationshipInfo);
                                }
                            }
                        }

                    }

                    // Non-varying fields are linked to a shared DomainTable by domain name, as
                    // fields without subtypes are.
                    var varyingNonSubtypeDependantProperties = nonVaryingProperties.ToList();
                    varyingNonSubtypeDependantProperties.ForEach(nonVaryingProperty =>
                    {
                        var nonVaryingDomain = (CodedValueDomain)nonVaryingProperty.Domain;
                        var nonVaryingDt = _database.ReferencedDomains.FirstOrDefault(itr => itr.Name == DomainTable.DomainNameFromDomain(nonVaryingDomain));
                        if (nonVaryingDt == null)
                        {
                            nonVaryingDt = new DomainTable(nonVaryingDomain, _database);
                            _database.ReferencedDomains.Add(nonVaryingDt);
                        }

                        _database.SubTypeAndDomainRelationships.Add(new ConstraintRelationshipInfo(Attributes[nonVaryingProperty.FieldName], nonVaryingDt.Attributes["StoreValue"], nonVaryingDt.Attributes["DisplayValue"]));
                    });
                }

                if (this._doTable.IsDataVersionedSpecified)
                {
                    var versioned = _doTable.IsDataVersioned;
                }
                // The shape column goes last and holds geometry as bytes, with native storage. Its
                // name is what queries pass as the spatial reference field.
                if (_layer != null)
                {
                    CDIAttribute shapeAttr = new CDIAttribute(this, _layer.GeometryFieldName, _layer.GeometryFieldName, Attributes.Count);
                    shapeAttr.DataType = typeof(byte[]);
                    Attributes.Add(shapeAttr);
                    _shapeAttribute = shapeAttr;
                    _featureStorageType = Base.FeatureStorageType.Native;
                }
            }

            /// <summary>
            /// Maps service field types to .NET types. GUID and global ID both become Guid;
            /// geometry, blob and raster become byte[]. Unlisted types return null.
            /// </summary>
            internal static Type EsriFieldTypeToType(esriFieldType type)
            {
                switch (type)
                {
                    case esriFieldType.esriFieldTypeSmallInteger:
                        return typeof(short);
                    case esriFieldType.esriFieldTypeOID:
                        return typeof(int);
                    case esriFieldType.esriFieldTypeInteger:
                        return typeof(int);
                    case esriFieldType.esriFieldTypeDouble:
                        return typeof(double);
                    case esriFieldType.esriFieldTypeString:
                        return typeof(string);
                    case esriFieldType.esriFieldTypeDate:
                        return typeof(DateTime);
                    case esriFieldType.esriFieldTypeSingle:
                        return typeof(float);
                    case esriFieldType.esriFieldTypeGlobalID:
                        return typeof(Guid);


                    case esriFieldType.esriFieldTypeGeometry:
                    case esriFieldType.esriFieldTypeBlob:
                    case esriFieldType.esriFieldTypeRaster:
                        return typeof(byte[]);

                    case esriFieldType.esriFieldTypeGUID:
                        return typeof(Guid);
                    default:
                        return null;
                }
            }

            public override Base.Database Database
            {
                get
                {
                    return _database;
                }
                protected set
                {
                    _database = (FeatureServiceDatabase)value;
                }
            }

            /// <summary>
            /// Uses the service description when present, otherwise "Feature Layer" for layers and
            /// "Table" for tables. Assignments are ignored.
            /// </summary>
            public override string Description
            {
                get
                {
                    var result = _doTable.Description;
                    return result == null
                        ? _layer == null
                            ? "Table"
                            : "Feature Layer"
                        : result;
                }
                set
                {
                    /* Does Nothing */
                }
            }

            /// <summary>
            /// Queries every object ID with the match-all clause, then keeps the first numRecords
            /// in the order the service returns them.
            /// </summary>
            public override TableTransferList GetSampleTransferList(int numRecords)
            {
                QueryFilter qFilter = new QueryFilter() { WhereClause = _oidAttribute.Name + _defaultWhereClauseForAllRecords };
                var fids = _database.CreateCredentialedServiceProxy().QueryIDs(_layerId, "", qFilter, "");
                return new TableTransferList(this, _oidAttribute, fids.Take(numRecords).Cast<object>());
            }

            /// <summary>
            /// The filter is sent unchanged as the where clause, and every matching ID is returned.
            /// </summary>
            public override TableTransferList GetFilteredTransferList(string filter)
            {
                QueryFilter queryFilter = new QueryFilter()
                {
                    WhereClause = filter
                };

                var fids = _database.CreateCredentialedServiceProxy()
                    .QueryIDs(_layerId, "", queryFilter, "");
                return new TableTransferList(this, _oidAttribute, fids.Cast<object>());
            }

            /// <summary>
            /// Keys are cast to int as they are read, so the list must hold boxed integer object
            /// IDs or enumeration throws InvalidCastException.
            /// </summary>
            public override IDataReader GetDataReader(TableTransferList transferSet)
            {
                return new DataReader(this, transferSet.KeysToTransfer.Cast<int>());
            }

            /// <summary>
            /// Decides whether the row is an insert or an update by looking up its key on the
            /// service, then sends one Add or Update request. Failures come back as an Error result
            /// instead of an exception, except when the row is null.
            /// </summary>
            protected override GARRALIA.Project.RecordMergeResult MergeRowImp(TransferDefRow transferDefRow)
            {
                //Over write with outside wins
                if (transferDefRow == null)
                {
                    var faultyResult = new GARRALIA.Project.RecordMergeResult(
                        this._database.QueryName, this.QueryName, this.KeyAttribute.QueryName,
                        "n/a", null, RecordMergeType.Error, "Null row.");
                    return faultyResult;
                }
                var result = new GARRALIA.Project.RecordMergeResult(
                    _database.QueryName, this.QueryName, this.KeyAttribute.QueryName,
                    null, transferDefRow);


                var serviceProxy = _database.CreateCredentialedServiceProxy();

                ServiceDataOptions options = new ServiceDataOptions()
                {
                    Format = "Native",
                    TransportType = esriTransportType.esriTransportTypeUrl
                };

                Debug.Assert(transferDefRow != null);
                DataObject dataObject = null;
                // A row without a key value is always inserted.
                if (!transferDefRow.Contains(this.KeyAttribute) || transferDefRow.GetNativeValue(this.KeyAttribute) == null)
                {
                    result.MergeType = RecordMergeType.Insert;
                }
                else if (this.KeyAttribute == this._oidAttribute)
                {
                    // Rows created in the field are inserted even if they carry an object ID,
                    // since that ID was not assigned by this service.
                    if (transferDefRow.FieldCreated)
                    {
                        result.Message = "OID primary key and record marked as field created. Forcing Insert.";
                        result.MergeType = RecordMergeType.Insert;
                    }
                    else
                    {
                        var keyValue = transferDefRow.GetNativeValue(this.KeyAttribute);
                        // A negative ID skips the lookup; dataObject stays null and the row is
                        // inserted below.
                        int searchId = keyValue == null ? -1 : (int)keyValue;
                        if (searchId >= 0)
                        {
                            result.PrimaryKeyValue = searchId.ToString();
                            result.SearchString = "ArcGIS Server: QueryByFID=" + searchId;

                            var queryFilter = new QueryFilter()
                            {
                                FIDSet = new FIDSet { FIDArray = new int[] { searchId } }
                            };

                            // Layers ask for geometry in WGS 84, the same reference the edit later
                            // declares.
                            if (Type != GeoDbTableType.TABLE)
                            {
                                queryFilter.OutputSpatialReference = WGS_84;
                                queryFilter.SpatialReferenceFieldName = _shapeAttribute.Name;
                            }

                            var serviceData = serviceProxy.Query(this._layerId, "", queryFilter, options, "", 0);
                            // No match leaves the row as an insert, with "Row not found." in the
                            // message.
                            dataObject = ((DataObjects)serviceData.Object).DataObjectArray
                                       .FirstOrDefault();

                            if (dataObject != null)
                            {
                                result.MergeType = GARRALIA.Project.RecordMergeType.Update;
                            }
                            else
                            {
                                result.Message += "Row not found.";
                                result.MergeType = GARRALIA.Project.RecordMergeType.Insert;
                            }
                        }
                    }
                }
                else
                {
                    // A key other than the object ID is looked up with a where clause built from
                    // its type.
                    var queryFilter = new QueryFilter()
                    {
                        OutputSpatialReference = WGS_84,
                        SpatialReferenceFieldName = (this._shapeAttribute == null ? "" : this._shapeAttribute.Name)
                    };

                    object dependantKeyValue = transferDefRow.GetNativeValue(this.KeyAttribute);
                    if (dependantKeyValue == null)
                    {
                        queryFilter.WhereClause = this.KeyAttribute.QueryName + " IS NULL";
                    }
                    else
                    {
                        // Numbers go unquoted ("KEY = 42"); chars and dates are quoted with single
                        // quotes doubled, so it's becomes 'it''s'.
                        switch (this.KeyAttribute.MidaLiaDataType)
                        {
                            case GeoDbAttributeType.Boolean:
                            case GeoDbAttributeType.Double:
                            case GeoDbAttributeType.Float:
                            case GeoDbAttributeType.Long:
                            case GeoDbAttributeType.Short:
                                queryFilter.WhereClause = this.KeyAttribute.QueryName + " = " + dependantKeyValue.ToString();
                                break;
                            case GeoDbAttributeType.Char:
                                queryFilter.WhereClause = this.KeyAttribute.QueryName + " = '" + dependantKeyValue.ToString().Replace("'", "''") + "'";
                                break;
                            case GeoDbAttributeType.Date:
                                queryFilter.WhereClause = this.KeyAttribute.QueryName + " = '" + dependantKeyValue.ToString().Replace("'", "''") + "'";
                                break;
                            case GeoDbAttributeType.CharBuffer:
                            case GeoDbAttributeType.String:
                                // Handle looking for case sensitive and/or insensitive matches on the desired value
                                string caseFilter = "LOWER";       //Override parrent comparison method, need to look for exact matches
                                // Strings match case-insensitively in two forms: "AbC" gives
                                // LOWER(KEY) = '{abc}' OR LOWER(KEY) = 'abc'.
                                queryFilter.WhereClause = caseFilter + "(" + this.KeyAttribute.QueryName + ") = '{" + transferDefRow.GetMidaLiaValue(this.KeyAttribute).ToString().ToLower().Replace("'", "''") + "}'";
                                queryFilter.WhereClause += " OR " + caseFilter + "(" + this.KeyAttribute.QueryName + ") = '" + transferDefRow.GetMidaLiaValue(this.KeyAttribute).ToString().ToLower().Replace("'", "''") + "'";
                                break;
                            default:
                                queryFilter.WhereClause = this.KeyAttribute.QueryName + " = " + dependantKeyValue.ToString();
                                break;
                        }
                    }
                    result.PrimaryKeyValue = transferDefRow.GetNativeValue(this.KeyAttribute).ToString();
                    result.SearchString = queryFilter.WhereClause;
                    var serviceData = serviceProxy.Query(_layerId, "", queryFilter, options, "", 0);
                    var dataObjects = ((DataObjects)serviceData.Object).DataObjectArray;
                    // An ambiguous key is an error and nothing is written. With no match
                    // dataObject stays null and the row becomes an insert below.
                    if (dataObjects.Length > 1)
                    {
                        result.MergeType = GARRALIA.Project.RecordMergeType.Error;
                        result.Message += "Multiple records found.";
                        return result;
                    }
                    else if (dataObjects.Length == 1)
                    {
                        dataObject = dataObjects.First();
                        result.MergeType = GARRALIA.Project.RecordMergeType.Update;
                    }
                }
                try
                {
                    // Any row still without a record is inserted as a new DataObject for tables or
                    // a GraphicFeature for layers.
                    if (dataObject == null)
                    {
                        result.MergeType = RecordMergeType.Insert;
                        dataObject = Type == GeoDbTableType.TABLE ? new DataObject() : new GraphicFeature();
                    }
                    else
                    {
                        // The existing object ID is taken from the fetched properties; if it is
                        // missing, First throws and the catch below reports an Error.
                        result.Message += " Updating OID = " + dataObject.Properties.PropertyArray
                            .Where(f => f.Key == _oidAttribute.Name)
                            .First().Value + ".";
                    }

                    if (Type != GeoDbTableType.TABLE &&
                        transferDefRow.Feature != null)
                    {
                        // When Fix reports a repair, a note is added and the repaired geometry is
                        // sent.
                        if (transferDefRow.Feature.Fix())
                        {
                            result.Message += " Note: Feature had illegal geometry and has been repaired.";
                        }

                        GraphicFeature gfDataObject = dataObject as GraphicFeature;
                        // Geometry is written only into feature objects, and only when the shape
                        // attribute is set to merge.
                        if (gfDataObject != null && this.ShapeAttribute.Merge)
                        {
                            gfDataObject.Geometry = ImportGeometry(transferDefRow.Feature);
                        }
                    }

                    // Sends only writable, merged, non-spatial attributes. Integer auto-increment
                    // fields are skipped so the service assigns them.
                    var exportValues =
                        from attr in transferDefRow
                        where !attr.IsReadOnly && attr.Merge && attr.SpatialAttributeType == SpatialAttributeType.None &&
                        !(attr.IsAutoIncrement && (attr.DataType == typeof(int) || attr.DataType == typeof(long)))
                        select new PropertySetProperty
                        {
                            // Guids are sent in braced "B" form, e.g.
                            // {0f8fad5b-d9cb-469f-a165-70867728950e}, upper-cased when the
                            // attribute asks for upper-case GUIDs and lower-cased otherwise.
                            Key = attr.Name,
                            Value = transferDefRow.GetNativeValue(attr) is Guid ?
                                (attr.TypeConversion == AttributeTypeConversion.GuidToUpperCaseGuid ?
                                    ((Guid)transferDefRow.GetNativeValue(attr)).ToString("B").ToUpper() :
                                    ((Guid)transferDefRow.GetNativeValue(attr)).ToString("B").ToLower()
                                    ) : transferDefRow.GetNativeValue(attr)
                        };

                    if (result.MergeType == GARRALIA.Project.RecordMergeType.Update)
                    {
                        // An update carries the existing object ID property so the service knows
                        // which record to change.
                        exportValues = exportValues.Union(
                            dataObject.Properties.PropertyArray.Where(i => i.Key == this._oidAttribute.Name)
                            );
                    }

                    // Properties are sorted by key and replace any the fetched record had.
                    dataObject.Properties = new PropertySet
                    {
                        PropertyArray = (
                        from attr in exportValues
                        orderby attr.Key ascending
                        select attr
                        ).ToArray()
                    };

                    // One object per request, declared in WGS 84.
                    DataObjects dataObjects = new DataObjects()
                    {
                        DataObjectArray = new DataObject[] { dataObject },
                        SpatialReference = WGS_84,
                        TimeReference = new TimeReference()
                    };


                    EditResult editResult;

                    if (result.MergeType == GARRALIA.Project.RecordMergeType.Update)
                    {
                        editResult = serviceProxy.Update(_layerId, dataObjects, "", true, true)
                            .First();
                    }
                    else if (result.MergeType == GARRALIA.Project.RecordMergeType.Insert)
                    {
                        editResult = serviceProxy.Add(_layerId, dataObjects, "", true, true)
                            .First();
                        // After an insert keyed on the object ID, the new ID is written back into
                        // the row.
                        if (editResult.Succeeded && _oidAttribute == this.KeyAttribute)
                        {
                            transferDefRow.UpdatePrimaryKey((int)editResult.OID);
                            result.PrimaryKeyValue = editResult.OID.ToString();
                        }
                    }
                    else
                    {
                        throw (new UnexpectedException("Invalid merge type set"));
                    }

                    // A rejected edit becomes an Error carrying the service's description and
                    // code.
                    if (editResult.Succeeded == false)
                    {
                        result.MergeType = RecordMergeType.Error;
                        result.Message = "Merge failed for this record. " + editResult.Description +
                            "(Code: " + editResult.Code + ")";
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from query, conversion or edit becomes an Error, with the
                    // exception text placed before the earlier message.
                    result.MergeType = RecordMergeType.Error;
                    result.Message = "Exception Merging: " + ex.ToString() + "\r\n" + result.Message;
                }

                return result;
            }

            /// <summary>
            /// Adds this table and any other tables neccessesary to the given transferset,
            /// according to the given filter args. By default, all records from this table
            /// only are added to the transfer set.
            /// </summary>
            /// <param name="h">Asynchronous operation handle (when null, operation is blocking)</param>
            /// <param name="args">Arguments containing filter information</param>
            /// <param name="transferSet">Transfer set to add records to</param>
            protected internal void AddToTransferSet(AsyncMethodWrapperHandle<TransferSet, TransferDef.BuildTransferSetArgs> h,
                                                TransferDef.BuildTransferSetArgs args, TransferSet transferSet)
            {
                // Tables not marked for export add no entry and no keys.
                if (!this.Export)
                {
                    return;
                }

                if (!transferSet.Contains(this))
                {
                    // Ensures an entry keyed on the object ID exists before transferSet[this] is
                    // indexed below.
                    transferSet.Add(new TableTransferList(this, _oidAttribute, null));
                }

                switch (this.SelectionType)
                {
                    case SelectionType.All:
                        QueryFilter queryFilter = new QueryFilter();
                        // Without filter values the match-all clause is used.
                        queryFilter.WhereClause = GenerateWhereString(args.FilterValues);
                        if (string.IsNullOrEmpty(queryFilter.WhereClause))
                            queryFilter.WhereClause = _oidAttribute.Name + _defaultWhereClauseForAllRecords;

                        // Cancellation is checked just before the network request; an earlier exit
                        // leaves the entry with no new keys.
                        if (h.IsCancelled) { return; }
                        var fids = _database.CreateCredentialedServiceProxy().QueryIDs(_layerId, "", queryFilter, "");
                        transferSet[this].AddKeyValueRange(fids.Cast<object>().ToArray());
                        break;

                    case SelectionType.IntersectsLayer:
                        // --------------
                        // CROP LAYER
                        {
                            // Plain tables have no geometry to intersect and get no keys here.
                            if (this.Type == GeoDbTableType.TABLE) { return; }//--We can only crop geospatial data

                            SpatialFilter spatialFilter = new SpatialFilter();
                            // A null filter string falls back to the match-all clause; an empty
                            // string is kept as is.
                            spatialFilter.WhereClause = GenerateWhereString(args.FilterValues) ?? this._oidAttribute.Name + _defaultWhereClauseForAllRecords; ;
                            spatialFilter.GeometryFieldName = _layer.GeometryFieldName;
                            spatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;

                            if (base.CropLayer == null) { throw new InvalidOperationException("Crop table not found, or resides in an incompatible database."); }

                            var fdtTable = (FeatureServiceDatabase.Table)base.CropLayer;
                            // The crop layer's keys must already be in the set. BuildTransferSet
                            // defers cropped tables so that they are; with none, nothing is added.
                            if (transferSet[fdtTable].Count == 0) { return; } // --Never HAS BEEN Prepared

                            if (h.IsCancelled) { return; }

                            // Fetches the crop features by their object IDs in WGS 84, with an
                            // empty property list so only geometry is returned.
                            QueryFilter cropFilter = new QueryFilter()
                            {
                                FIDSet = new FIDSet()
                                {
                                    FIDArray = transferSet[fdtTable].KeysToTransfer
                                                    .Cast<int>().ToArray()
                                },
                                OutputSpatialReference = WGS_84,
                                SpatialReferenceFieldName = this._shapeAttribute.Name
                            };

                            ServiceDataOptions options = new ServiceDataOptions()
                            {
                                Format = "Native",
                                Properties = new PropertySet()
                                {
                                    PropertyArray = new PropertySetProperty[] { }
                                }
                            };

                            var serviceData = fdtTable._database.CreateCredentialedServiceProxy()
                                .Query(fdtTable._layerId, "", cropFilter, options, "", 0);
                            var dataObjects = ((DataObjects)serviceData.Object).DataObjectArray;

                            // One ID query per crop feature, each intersecting this layer with
                            // that feature's geometry; the matches are added in turn.
                            foreach (DataObject dataObject in dataObjects)
                            {
                                spatialFilter.FilterGeometry = ((GraphicFeature)dataObject).Geometry;
                                spatialFilter.FilterOwnsGeometry = true;
                                int[] matchedIds = _database.CreateCredentialedServiceProxy().QueryIDs(_layerId, "", spatialFilter, "");

                                transferSet[this].AddKeyValueRange(matchedIds.Cast<object>().ToArray());
                            }


                        }
                        break;

                    case SelectionType.IntersectsAoi:
                        // --------------
                        // CROP REGION
                        {
                            // Needs a spatial table and extents; otherwise the branch below relies
                            // on keys already in the set.
                            if (Type != GeoDbTableType.TABLE && args.LlWgs84Extents != null)
                            {
                                SpatialFilter spatialFilter = new SpatialFilter();
                                Feature extentLineString = new Feature(GeoDbTableType.POLYGON);    // End game is to create a polygon out of a list of 4 points (1 part).

                                // The single ring is built from four corners in this order:
                                // UpperLeft, (MaxX, MaxY), LowerRight, (MinX, MinY).
                                extentLineString.AddVertex(0, args.LlWgs84Extents.UpperLeft);
                                extentLineString.AddVertex(0, new GeoDb.Point(args.LlWgs84Extents.MaxX, args.LlWgs84Extents.MaxY, 0, 0));
                                extentLineString.AddVertex(0, args.LlWgs84Extents.LowerRight);
                                extentLineString.AddVertex(0, new GeoDb.Point(args.LlWgs84Extents.MinX, args.LlWgs84Extents.MinY, 0, 0));
                               

                                // The filter polygon is converted by ImportGeometry and declared
                                // WGS 84.
                                spatialFilter.FilterGeometry = ImportGeometry(extentLineString);
                                ((PolygonN)spatialFilter.FilterGeometry).SpatialReference = WGS_84;
                                spatialFilter.FilterOwnsGeometry = true;
                                spatialFilter.GeometryFieldName = this._shapeAttribute.Name;
                                spatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;

                                spatialFilter.WhereClause = GenerateWhereString(args.FilterValues) ?? "";

                                if (h.IsCancelled) { return; }
                                int[] matchedIds = _database.CreateCredentialedServiceProxy().QueryIDs(_layerId, "", spatialFilter, "");

                                transferSet[this].AddKeyValueRange(matchedIds.Cast<object>().ToArray());
                            }
                            else
                            {
                                // Only a debug assertion; release builds accept an empty key list
                                // here.
                                var count = transferSet[this].Count;
                                Debug.Assert(count > 0);
                            }
                        }
                        break;

                    case SelectionType.WhereClause:
                        {
                            // Keys for this selection type are preloaded from args.SelectedKeys in
                            // BuildTransferSet.
                            var count = transferSet[this].Count;
                            Debug.Assert(count > 0);
                        }
                        break;

                    case SelectionType.Selected:
                        {
                            var count = transferSet[this].Count;
                            Debug.Assert(count > 0);
                        }
                        break;

                    default:
                        break;
                }
            }

            /// <summary>
            /// Z and M are always copied; the Specified flags decide whether the SOAP serializer
            /// sends them.
            /// </summary>
            protected ESRI.ArcGIS.SOAP.PointN GeoDbPointToPointN(GeoDb.Point p, bool isM, bool isZ)
            {
                return new PointN()
                {
                    X = p.X,
                    Y = p.Y,
                    Z = p.Z,
                    M = p.M,
                    MSpecified = isM,
                    ZSpecified = isZ
                };
            }

            /// <summary>
            /// Returns an esri geometry object given a FDO feature
            /// </summary>
            /// <param name="feature">the FDO geometry</param>
            /// <returns>an esri geometry object</returns>
            protected ESRI.ArcGIS.SOAP.Geometry ImportGeometry(GeoDb.Feature feature)
            {
                // Tests the type bits in the order point, multipoint, line, polygon; Z and M flags
                // do not affect the match. Any other type returns null.
                Geometry geometry = null;

                if ((feature.Type & GeoDbTableType.POINT) == GeoDbTableType.POINT)      // Point
                {
                    geometry = this.GeoDbPointToPointN(feature.GetPoint(0), feature.HasM, feature.HasZ);
                }
                else if ((feature.Type & GeoDbTableType.MULTIPOINT) == GeoDbTableType.MULTIPOINT)   // MultiPoint
                {
                    geometry = new MultipointN()
                    {
                        HasM = feature.HasM,
                        HasZ = feature.HasZ,
                        PointArray = new ESRI.ArcGIS.SOAP.Point[feature.NumPoints]
                    };
                    // Multipoints keep every vertex, read by its flat index.
                    for (int i = 0; i < feature.NumPoints; i++)
                    {
                        ((MultipointN)geometry).PointArray[i] = this.GeoDbPointToPointN(feature.GetPoint(i), feature.HasM, feature.HasZ);
                    }
                }
                else if ((feature.Type & GeoDbTableType.LINE) == GeoDbTableType.LINE)   // LineString
                {
                    geometry = new PolylineN()
                    {
                        HasM = feature.HasM,
                        HasZ = feature.HasZ,
                        PathArray = new Path[feature.NumParts]
                    };
                    for (int i = 0; i < feature.NumParts; i++)
                    {
                        Path path = (((PolylineN)geometry).PathArray[i] = new Path()
                        {
                            PointArray = new ESRI.ArcGIS.SOAP.Point[feature.GetNumPointsInPart(i)]
                        });

                        for (int j = 0; j < feature.GetNumPointsInPart(i); j++)
                        {
                            // GetPointIndex turns a part number and position into an index in the
                            // feature's flat point list.
                            path.PointArray[j] = this.GeoDbPointToPointN(feature.GetPoint(feature.GetPointIndex(i, j)), feature.HasM, feature.HasZ);
                        }
                    }
                }
                else if ((feature.Type & GeoDbTableType.POLYGON) == GeoDbTableType.POLYGON)   // Polygon
                {
                    geometry = new PolygonN()
                    {
                        HasM = feature.HasM,
                        HasZ = feature.HasZ,
                        RingArray = new Ring[feature.NumParts]
                    };
                    // Each part becomes one ring, copied point by point; no closing point is added
                    // here.
                    for (int i = 0; i < feature.NumParts; i++)
                    {
                        Ring ring = (((PolygonN)geometry).RingArray[i] = new Ring()
                        {
                            PointArray = new ESRI.ArcGIS.SOAP.Point[feature.GetNumPointsInPart(i)]
                        });

                        for (int j = 0; j < feature.GetNumPointsInPart(i); j++)
                        {
                            ring.PointArray[j] = this.GeoDbPointToPointN(feature.GetPoint(feature.GetPointIndex(i, j)), feature.HasM, feature.HasZ);
                        }
                    }
                }

                return geometry;
            }

            /// <summary>
            /// Reads the requested object IDs in blocks of BlockSize, one Query per block, and
            /// turns each returned record into a TransferDefRow.
            /// </summary>
            public class DataReader : Base.Database.Table.DataReader
            {
                private readonly Table _table;
                private readonly IEnumerable<int> _objectIds;
                private int _indexInCurrentBlock;
                /// <summary>
                /// -1 marks "not started"; Next sets it to -BlockSize so the first block starts at
                /// offset 0.
                /// </summary>
                private int _currentBlockStart = -1;
                private DataObjects _currentBlock;
                private ServiceDataOptions _serviceDataOptions;
                private FeatureServerProxy _serviceProxy;

                public override ITable Table
                {
                    get
                    {
                        return _table;
                    }
                }

                public DataReader(Table table, IEnumerable<int> objectIds)
                {
                    _table = table;
                    _objectIds = objectIds;

                    // Requests only exported attributes, skipping temporary ones that do not exist
                    // on the service.
                    var attributes = table.ExportAttributes.Where(itr => !(itr is TempAttribute))
                        .Select(itr => new PropertySetProperty { Key = itr.Name });

                    _serviceDataOptions = new ServiceDataOptions()
                    {
                        TransportType = esriTransportType.esriTransportTypeUrl,
                        Format = "Native",
                        Properties = new PropertySet()
                        {
                            PropertyArray = attributes.ToArray()
                        }
                    };
                    // One proxy, created here, is reused for every block; its token is the one
                    // cached at this moment.
                    _serviceProxy = _table._database.CreateCredentialedServiceProxy();
                }

                /// <summary>
                /// Read on every access, which parses the connection string each time.
                /// </summary>
                private int BlockSize
                {
                    get { return _table._database.MaxRecordCountPerRequest; }
                }

                /// <summary>
                /// Exported attribute names joined by commas, e.g. "OBJECTID,NAME,Shape", with
                /// temporary attributes left out.
                /// </summary>
                private string CommaSeparatedTableExportAttributes
                {
                    get
                    {
                        string result = "";
                        if (this.Table.ExportAttributes != null)
                        {
                            foreach (IAttribute item in Table.ExportAttributes)
                            {
                                if (!(item is TempAttribute))
                                {
                                    result += item.Name + ",";
                                }
                            }
                        }
                        return result.TrimEnd(',');
                    }
                }

                /// <summary>
                /// With 1200 IDs and block size 500: the start goes -500, then 0, 500, 1000. Each
                /// check start + 500 &gt;= 1200 is false until start is 1000, so the blocks skip 0,
                /// 500 and 1000 and take 500, 500 and 200. With exactly 500 IDs, one block is read,
                /// then 0 + 500 &gt;= 500 ends the read.
                /// </summary>
                public override bool Next()
                {
                    // Initialize the block
                    if (_currentBlock == null || _indexInCurrentBlock >= _currentBlock.DataObjectArray.Count())
                    {
                        // Should never happen, but guard anyway
                        if (_objectIds == null || _objectIds.Count() == 0) { return false; }

                        // Handle oracle style of the query that seems to skip some records for some EFs
                        if (_currentBlockStart < 0) { _currentBlockStart = -BlockSize; }

                        // Check for out of bounds error
                        if (_currentBlockStart + BlockSize >= NumRows) { return false; }

                        // Otherwise, query the next block
                        var queryFilter = new QueryFilter()
                        {
                            FIDSet = new FIDSet()
                            {
                                FIDArray = _objectIds.Skip(_currentBlockStart + BlockSize).Take(BlockSize).ToArray()
                            },
                            SubFields = CommaSeparatedTableExportAttributes
                        };

                        // Layers ask for geometry in WGS 84.
                        if (Table.Type != GeoDbTableType.TABLE)
                        {
                            queryFilter.OutputSpatialReference = WGS_84;
                            queryFilter.SpatialReferenceFieldName = Table.ShapeAttribute.Name;
                        }

                        // The returned block may hold fewer records than requested; the index
                        // check at the top then moves to the next block.
                        _currentBlock = (DataObjects)_serviceProxy.Query(_table._layerId, "", queryFilter, _serviceDataOptions, "", 0).Object;
                        _currentBlockStart += BlockSize;
                        _indexInCurrentBlock = 0;
                    }

                    // We need to return the next row
                    var dataObject = _currentBlock.DataObjectArray[_indexInCurrentBlock++];
                    // Null for plain tables; only used when Type is not TABLE.
                    var feature = dataObject as GraphicFeature;

                    _transferDefRow = new TransferDefRow();
                    foreach (var item in dataObject.Properties.PropertyArray)
                    {
                        // Properties the service returns but that are not exported are ignored.
                        if (_table.ExportAttributes.Contains(item.Key))
                        {
                            var attr = _table.ExportAttributes[item.Key];
                            _transferDefRow.AddNativeValue(attr, item.Value);
                        }
                    }

                    // For attachment tables the blob ends as either the file's bytes, when the
                    // row's blob is empty and the file at the path exists, or as an empty array.
                    if (_table.IsAttachmentTable)
                    {
                        var pathAttr = _table.Attributes[_table.AttachmentConfig.FilePathAttribute];
                        var filePath = _transferDefRow.GetMidaLiaString(pathAttr);
                        var fileExists = System.IO.File.Exists(filePath);

                        var blobAttr = _table.Attributes[_table.AttachmentConfig.BlobAttribute];
                        var data = new byte[0];

                        var existingValue = _transferDefRow.GetMidaLiaValue(blobAttr) as byte[];
                        if (existingValue == null || existingValue.Length == 0)
                        {
                            if (fileExists)
                            {
                                data = System.IO.File.ReadAllBytes(filePath);
                            }
                        }

                        _transferDefRow.Remove(blobAttr);
                        _transferDefRow.AddMidaLiaValue(blobAttr, data);
                    }

                    // Layers convert the service geometry to a Feature; a record without geometry
                    // gets a null Feature.
                    if (_table.Type != GeoDbTableType.TABLE)
                    {
                        _transferDefRow.Feature = this.ConvertGeometryToFeature(feature.Geometry);
                        bool isNullGeometryFeature = _transferDefRow.Feature == null || _transferDefRow.Feature.IsNull;
                    }

                    return true;
                }

                /// <summary>
                /// Returns to the initial state, so the next Next call fetches the first block
                /// again.
                /// </summary>
                public override void Reset()
                {
                    _currentBlock = null;
                    _currentBlockStart = -1;
                    _indexInCurrentBlock = 0;
                }

                /// <summary>
                /// Gets the number of rows in the result set of the query
                /// </summary>
                public override int NumRows
                {
                    // Counts the ID sequence on every call.
                    get { return _objectIds.Count(); }
                }

                private GeoDb.Point ConvertPoint(PointN point)
                {
                    return new GeoDb.Point(point.X, point.Y, point.Z, point.M);
                }

                /// <summary>
                /// Converts service geometry into a Feature of this table's type. Null input gives
                /// null, and types other than point, multipoint, polyline and polygon throw
                /// NotSupportedException.
                /// </summary>
                private GeoDb.Feature ConvertGeometryToFeature(Geometry geometry)
                {
                    if (geometry == null) { return null; }

                    if (geometry is PointN)
                    {
                        var point = geometry as PointN;
                        GeoDb.Feature result = new GeoDb.Feature(Table.Type);
                        result.AddVertex(0, ConvertPoint(point));
                        return result;
                    }
                    if (geometry is MultipointN)
                    {
                        var points = geometry as MultipointN;
                        // All points go into part 0.
                        GeoDb.Feature result = new GeoDb.Feature(Table.Type, points.PointArray.Count());
                        foreach (PointN p in points.PointArray)
                        {
                            result.AddVertex(0, ConvertPoint(p));
                        }
                        return result;
                    }
                    if (geometry is PolylineN)
                    {
                        var pln = geometry as PolylineN;
                        GeoDb.Feature result;

                        try
                        {
                            // Sizes the feature first: a path given as points counts its points,
                            // and one given as segments counts segments + 1. Paths of 3 points and
                            // 2 segments give 3 + 3 = 6.
                            int numP = pln.PathArray.Select(path => path.PointArray == null ? path.SegmentArray.Count() + 1 : path.PointArray.Count())
                                .Aggregate((a, b) => a + b);
                            result = new GeoDb.Feature(Table.Type, numP);
                        }
                        catch (Exception)
                        {
                            throw;
                        }

                        // Each path starts a new part at its first point and adds the rest as
                        // vertices of that part.
                        foreach (var path in pln.PathArray)
                        {
                            if (path.PointArray != null)
                            {
                                result.AddPart(ConvertPoint((PointN)path.PointArray.First()));
                                foreach (PointN point in path.PointArray.Skip(1))
                                {
                                    result.AddVertex(result.NumParts - 1, ConvertPoint(point));
                                }
                            }
                            else
                            {
                                // Segment paths use the first segment's FromPoint, then every
                                // segment's ToPoint.
                                result.AddPart(ConvertPoint((PointN)path.SegmentArray.First().FromPoint));
                                foreach (PointN point in path.SegmentArray.Select(it => it.ToPoint))
                                {
                                    result.AddVertex(result.NumParts - 1, ConvertPoint(point));
                                }
                            }
                        }
                        return result;
                    }
                    if (geometry is PolygonN)
                    {
                        var py = geometry as PolygonN;
                        // Sizes the feature from ring points, or segment counts for segment rings;
                        // the closing point is dropped below.
                        var numP = py.RingArray.Select(path => path.PointArray == null ? path.SegmentArray.Count() : path.PointArray.Count())
                                .Aggregate((a, b) => a + b);

                        GeoDb.Feature result = new GeoDb.Feature(Table.Type, numP);

                        foreach (var ring in py.RingArray)
                        {
                            if (ring.PointArray != null)
                            {
                                // Fix for obscure esri bug that include the last point in the array of points for the ring, which is the same as the first
                                int pointCount = ring.PointArray.Length - 2;
                                
                                // Ring A, B, C, D, A has 5 points: A starts the part, then
                                // Skip(1).Take(3) adds B, C and D, so the closing A is not
                                // repeated.
                                GeoDb.Point point = ConvertPoint((PointN)ring.PointArray.First());
                                result.AddPart(point);
                                foreach (PointN nextPoint in ring.PointArray.Skip(1).Take(pointCount))
                                {
                                    GeoDb.Point newPoint = ConvertPoint(nextPoint);
                                    result.AddVertex(result.NumParts - 1, newPoint);
                                }
                            }
                            else
                            {
                                // Fix for obscure esri bug that include the last point in the array of points for the ring, which is the same as the first
                                int pointCount = ring.SegmentArray.Length - 1;

                                // Segments AB, BC, CD and DA: A starts the part and the first 3
                                // ToPoints add B, C and D.
                                GeoDb.Point point = ConvertPoint((PointN)ring.SegmentArray.First().FromPoint);
                                result.AddPart(point);
                                foreach (PointN nextPoint in ring.SegmentArray.Select(it => it.ToPoint).Take(pointCount))
                                {
                                    GeoDb.Point newPoint = ConvertPoint(nextPoint);
                                    result.AddVertex(result.NumParts - 1, newPoint);
                                }
                            }
                        }
                        return result;
                    }
                    // Reached for any other geometry class.
                    throw new NotSupportedException("Unknown geometry interface");
                }
            }
        }
    }
}
