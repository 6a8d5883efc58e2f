/*
 * Checks that DynamicMap.GetOrganizedMapResults groups find results by their layer's StaticKey and
 * keeps their OIDs. The private static _tableInfos cache is filled through reflection, so no
 * server lookup happens.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ESRI.ArcGIS.SOAP;
using GARRALIA.FieldServer;
using GARRALIA.FieldServer.MapViewer;
using Xunit;

namespace GARRALIA.Tests.FieldServer
{
    public class EsriExtensionsTests
    {
        private static MapServerFindResult Found(int layerId, int oid)
        {
            // A result on the given layer whose OBJECTID property holds the given oid.
            return new MapServerFindResult { LayerID = layerId, Properties = new PropertySet { PropertyArray = new[] { new PropertySetProperty { Key = "OBJECTID", Value = oid } } } };
        }

        [Fact]
        public void MapFindResultsSkipALayerNotInMapLayers()
        {
            var parcels = new FeatureService { Id = Guid.NewGuid(), LayerId = "0", StaticKey = "parcels" };
            // No ArcGIS server here: the table info the lookup would fetch stands in its cache.
            var cache = (Dictionary<Guid, DataObjectTable>)typeof(EsriExtensions).GetField("_tableInfos", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            lock (cache) cache[parcels.Id] = new DataObjectTable { ID = 0, OIDPropName = "OBJECTID" };
            var map = new DynamicMap { MapLayers = new List<FeatureService> { parcels } };

            // Layer 3 matches no map layer and is dropped. Both layer 0 results go under "parcels"
            // in their input order, giving 7 and 8.
            var organized = map.GetOrganizedMapResults(new[] { Found(0, 7), Found(3, 9), Found(0, 8) });
            Assert.Equal(new[] { "parcels" }, organized.Keys);
            Assert.Equal(new[] { 7, 8 }, organized["parcels"]);
        }
    }
}
