using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.SOAP;
using GARRALIA.Util;
using GARRALIA.FieldServer.MapViewer;

namespace GARRALIA.FieldServer
{
    /// <summary>
    /// Read helpers for feature and map services; every method takes an optional proxy and creates
    /// one from the service when it is null.
    /// </summary>
    public static class EsriExtensions
    {
        /// <summary>
        /// Spatial reference with WKID 4326 (WGS 84), used for all geometry returned by the queries
        /// below.
        /// </summary>
        internal static readonly SpatialReference WGS_84 = new GeographicCoordinateSystem { WKID = 4326, WKIDSpecified = true };
        /// <summary>
        /// Table metadata cached per feature service id for the life of the process; every read and
        /// write goes through the lock in GetTableInfo.
        /// </summary>
        private static Dictionary<Guid, DataObjectTable> _tableInfos = new Dictionary<Guid, DataObjectTable>();

        /// <summary>
        /// Returns the first record whose OID equals the given one, or null when nothing matches.
        /// </summary>
        public static DataObject GetRecordByOID(this FeatureService featureService, FeatureServerProxy proxy = null, int oid = -1)
        {
            var serviceDataOptions = new ServiceDataOptions()
            {
                TransportType = esriTransportType.esriTransportTypeEmbedded,
                Format = "Native"
            };

            if (proxy == null)
                proxy = EsriServiceHelper.GetProxy(featureService);

            var layerIdInt = featureService.GetLayerId(proxy);
            var tableInfo = featureService.GetTableInfo(proxy);

            var qFilter = new QueryFilter();
            qFilter.OutputSpatialReference = WGS_84;
            // The OID is put into the clause as a bare number, so the where clause reads like
            // "OBJECTID = 5".
            qFilter.WhereClause = string.Format("{1} = {0}", oid, tableInfo.OIDPropName);

            var results = (DataObjects)proxy.Query(layerIdInt, "", qFilter, serviceDataOptions, "", 0).Object;

            if (results.DataObjectArray.Length == 0)
            {
                return null;
            }

            var matchingRecord = results.DataObjectArray[0];
            return matchingRecord;
        }

        /// <summary>
        /// Returns null rather than an empty array when the layer has no records.
        /// </summary>
        public static DataObject[] GetAllRecords(this FeatureService featureService, FeatureServerProxy proxy = null)
        {
            if (proxy == null)
                proxy = EsriServiceHelper.GetProxy(featureService);

            var tableInfo = featureService.GetTableInfo(proxy);

            var qFilter = new QueryFilter();
            // A field compared with itself holds for every row that has a value in it, so this
            // asks for all records, fetched in batches by Query.
            qFilter.WhereClause = string.Format("{0} = {0}", tableInfo.OIDPropName);

            var allRecords = featureService.Query(proxy, qFilter.WhereClause, null, null, true);

            if (allRecords.Length == 0)
            {
                return null;
            }

            return allRecords;
        }

        public static DataObject[] Query(this FeatureService featureService, FeatureServerProxy proxy = null, string whereClause = "", int[] oids = null, IEnumerable<string> subFields = null, bool returnGeometry = false)
        {
            try
            {
                var serviceDataOptions = new ServiceDataOptions()
                {
                    TransportType = esriTransportType.esriTransportTypeEmbedded,
                    Format = "Native"
                };

                string outFields = null;
                if (subFields != null && subFields.Count() > 0)
                {
                    //dedupe & clean input, then build comma separated field list for esri
                    var fields = subFields.ToList();
                    fields.Add(featureService.GetTableInfo().OIDPropName);
                    // Adding the OID field makes sure every returned record can be matched back to
                    // its id, and Distinct drops it again if the caller already listed it.
                    outFields = fields.Where(it => !string.IsNullOrEmpty(it)).Distinct().Aggregate((a, b) => a + "," + b);
                }

                if (string.IsNullOrEmpty(whereClause))
                    whereClause = featureService.GetTableInfo().OIDPropName + "<> 0.1"; //only way to get all records

                var qFilter = new QueryFilter();
                qFilter.WhereClause = whereClause;

                if (proxy == null)
                    proxy = EsriServiceHelper.GetProxy(featureService);

                var layerIdInt = featureService.GetLayerId(proxy);
                var tableInfo = featureService.GetTableInfo(proxy);

                // Each request sends at most this many ids, so large result sets are split into
                // several round trips below.
                int maxChunkSize = featureService.MaxRecordChunkSize;

                int chunkNumber = 0;

                //get all oids if none were provided
                if (oids == null || oids.Length == 0)
                    oids = proxy.QueryIDs(layerIdInt, "", qFilter, "");

                //chunk by esri limit
                List<int[]> chunks = new List<int[]>();
                // Each pass takes the next block of up to MaxRecordChunkSize ids; with 2,500 ids
                // and a size of 1,000 the chunks hold 1,000, 1,000 and 500. If MaxRecordChunkSize
                // is zero or less this condition never turns false while ids remain.
                while (chunkNumber * maxChunkSize < oids.Length)//just to make the math simpler
                {
                    //get smaller of 1) max possible chunsize or 2) whatever is left over
                    int chunkSize = new[] { maxChunkSize, oids.Length - chunkNumber * maxChunkSize }.Min();

                    var oidChunk = oids
                        .Skip(chunkNumber * maxChunkSize)//if this is the first chunk, skipping zero.
                        .Take(chunkSize)
                        .ToArray();
                    chunks.Add(oidChunk);
                    chunkNumber++;
                }

                var dataObjects = chunks
                    .Select(chunk =>
                    {
                        var qFilter2 = new QueryFilter()
                        {
                            FIDSet = new FIDSet()
                            {
                                FIDArray = chunk
                            },
                            OutputSpatialReference = returnGeometry ? WGS_84 : null
                        };

                        if (string.IsNullOrEmpty(outFields) == false)
                        {
                            qFilter2.SubFields = outFields;
                        }

                        var results = (DataObjects)proxy.Query(layerIdInt, "", qFilter2, serviceDataOptions, "", 0).Object;
                        return results.DataObjectArray;
                    })
                    .SelectMany(it => it)//Turn our array of arrays back into an array
                    .ToArray();

                return dataObjects;
            }
            catch (Exception ex)
            {
                Logger.LogError("Underlying Esri Query Error", ex);
                // Rethrowing the caught variable resets the stack trace to this line, so the
                // logged exception is the one that still holds the original trace.
                throw ex;
            }
        }

        /// <summary>
        /// Returns only the matching ids; with no where clause, every id in the layer.
        /// </summary>
        public static int[] QueryIds(this FeatureService featureService, FeatureServerProxy proxy = null, string whereClause = "")
        {
            var tableInfo = featureService.GetTableInfo(proxy);
            var serviceDataOptions = new ServiceDataOptions();

            if (string.IsNullOrEmpty(whereClause))
                whereClause = featureService.GetTableInfo().OIDPropName + "<> 0.1"; //only way to get all records

            var qFilter = new QueryFilter();
            qFilter.WhereClause = whereClause;

            if (proxy == null)
                proxy = EsriServiceHelper.GetProxy(featureService);

            var layerIdInt = featureService.GetLayerId(proxy);
            var oids = proxy.QueryIDs(layerIdInt, "", qFilter, "");
            return oids;
        }

        /// <summary>
        /// Only the first call per service id talks to the server; later calls return the cached
        /// entry whatever proxy they pass. A layer with no matching table is cached as null.
        /// </summary>
        public static DataObjectTable GetTableInfo(this FeatureService featureService, FeatureServerProxy proxy = null)
        {
            lock (_tableInfos)
            {
                // The service Id alone is the cache key, so changing a service's layer later does
                // not refresh its entry.
                if (_tableInfos.ContainsKey(featureService.Id))
                    return _tableInfos[featureService.Id];

                if (proxy == null)
                    proxy = EsriServiceHelper.GetProxy(featureService);

                var layerIdInt = featureService.GetLayerId(proxy);

                var tableInfos = proxy.GetTables(new ServerSymbolOutputOptions(), false);
                var tableInfo = tableInfos.FirstOrDefault(t => t.ID == layerIdInt);
                _tableInfos[featureService.Id] = tableInfo;

                return tableInfo;
            }
        }

        public static DataObjectTable[] GetAllTableInfos(this FeatureService featureService, FeatureServerProxy proxy = null)
        {
            if (proxy == null)
                proxy = EsriServiceHelper.GetProxy(featureService);

            var layerIdInt = featureService.GetLayerId(proxy);
            var tableInfos = proxy.GetTables(new ServerSymbolOutputOptions(), false);
            return tableInfos;
        }

        public static int GetLayerId(this FeatureService featureService, FeatureServerProxy proxy = null)
        {
            var layerIdInt = EsriServiceHelper.GetLayerId(proxy, featureService.LayerId);
            return layerIdInt;
        }

        /// <summary>
        /// Runs a text search over every layer listed in the default map description and returns
        /// the raw matches.
        /// </summary>
        public static MapServerFindResult[] Find(this DynamicMap mapService, MapServerProxy proxy = null, string searchstring = "", IEnumerable<string> searchfields = null)
        {
            if (proxy == null)
                proxy = EsriServiceHelper.GetMapProxy(mapService);

            // The find call needs an image display; these sizes are just values to supply it.
            var displayInfo = new ImageDisplay()
            {
                ImageHeight = 500,
                ImageWidth = 500,
                ImageDPI = 96
            };
            var serverInfo = proxy.GetServerInfo(proxy.GetDefaultMapName());
            var description = serverInfo.DefaultMapDescription;
            var layerDescription = description.LayerDescriptions;
            var layers = new int[layerDescription.Length];
            for (int i = 0; i < layerDescription.Length; i++)
            {
                layers[i] = layerDescription[i].LayerID;
            }

            // Set to true, so a field only has to contain the search string to match, rather than
            // equal it.
            var containsOnly = true;
            string searchFields = string.Empty;
            //If we don't specify, it will actually return a lot of unimportant links that contain the search string
            //so the user needs to say what fields are going to be legalizer searchable in the project
            if (searchfields != null && searchfields.Count() > 0)
            {
                searchFields = searchfields.Aggregate((a, b) => a + "," + b);
            }

            var option = esriFindOption.esriFindVisibleLayers;
            var results = proxy.Find(description, displayInfo, searchstring, containsOnly, searchFields, option, layers);
            return results;
        }

        /// <summary>
        /// Maps each feature service StaticKey to the OIDs the search found in its layer; results
        /// from a layer that has no feature service in MapLayers are skipped.
        /// </summary>
        public static Dictionary<string, int[]> GetOrganizedMapResults(this DynamicMap mapService, MapServerFindResult[] findResults)
        {
            try
            {
                //Cache results of getting information from geoserver, that's expensive
                var featureServiceInfoLookups = mapService.MapLayers.ToDictionary(fs => Int32.Parse(fs.LayerId), fs =>
                {
                    var tableInfo = fs.GetTableInfo();
                    return new { TableInfo = tableInfo, StaticKey = fs.StaticKey };
                });

                //group results by the layer from esri
                var resultsbyLayer = findResults.GroupBy(the => the.LayerID).Where(the => featureServiceInfoLookups.ContainsKey(the.Key));

                //For each layer of results...
                var organizedResults = resultsbyLayer.ToDictionary(the =>
                {
                    //Return a dictionary of (Key -> FeatureServerKey?, Results -> int[] of OIDs relevant to our Static Project)
                    return featureServiceInfoLookups[the.Key].StaticKey;
                }, results =>
                {
                    //Give the ArcGIS API just FeatureServerKeys that belongs to this StaticProject
                    int[] oids = results
                        .Where(result => results.Key == result.LayerID)
                        .Select(result => Int32.Parse
                            ( //Parse out the PropertySets that match up with the OID and Parse int
                                result.Properties.PropertyArray.FirstOrDefault(prop => prop.Key == featureServiceInfoLookups[result.LayerID].TableInfo.OIDPropName).Value.ToString()
                            )
                        )
                        .ToArray();//Make that a list
                    return oids;
                });
                return organizedResults;
            }
            catch (Exception ex)
            {
                Logger.LogError("Error in GetOrganizedMapResults", ex);
                throw new Exception("Error in GetOrganizedMapResults", ex);
            }
        }
    }
}
