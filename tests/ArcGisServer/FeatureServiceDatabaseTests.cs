using GARRALIA.DataInterchange.ArcGisServer;
using GARRALIA.DataInterchange.Base;
using Xunit;

namespace GARRALIA.Tests.ArcGisServer
{
    public class FeatureServiceDatabaseTests
    {
        /// <summary>
        /// A feature service database whose ArcGIS Server does not answer (no HTTP response at all)
        /// fails to open with the "could not connect" message, not as "not found" or a bad login.
        /// </summary>
        [Fact]
        public void FeatureService_ServerNotThere_FailsAsCouldNotConnect()
        {
            var td = new StaticTransferDef("Field");

            var e = Assert.Throws<CouldNotOpenConnectionException>(() =>
                new FeatureServiceDatabase("Water", td, "ArcGisServerInstance=http://127.0.0.1:9/arcgis;ServiceName=Water"));
            Assert.Equal("Could not connect to ArcGIS Server. Request failed with message: ConnectFailure", e.Message);
        }
    }
}
