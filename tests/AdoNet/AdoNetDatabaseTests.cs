using System.Xml;
using GARRALIA.DataInterchange.AdoNet;
using GARRALIA.DataInterchange.AdoNet.OracleGeometryTypes;
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;
using Xunit;

namespace GARRALIA.Tests.AdoNet
{
    public class AdoNetDatabaseTests
    {
        /// <summary>
        /// An ADO.NET database added by connection string, for a provider whose server these machines
        /// lack (Oracle, through the ODP.NET stand-in): ODP.NET takes no OLE DB Provider keyword, so it
        /// is dropped; the database saves as an AdoDotNet database of its provider, the form a .csn
        /// loads it from; loading it scans its tables, which fails as a connection failure.
        /// </summary>
        [Fact]
        public void OracleDatabase_AddedByConnectionString_SavesAndFailsClearlyWithoutServer()
        {
            var td = new StaticTransferDef("Field");
            AdoNetDatabase db = AdoNetDatabase.Create(td, AdoNetDbType.Oracle, "Assets", "Provider=OraOLEDB.Oracle;Data Source=orcl;User Id=gis", false);
            Assert.Equal("Data Source=orcl;User Id=gis;", db.ConnectionString);
            Assert.False(db.ConnectionIsOk);

            XmlElement saved = db.Save(new XmlDocument());
            Assert.Equal("AdoDotNet", saved.GetAttribute("Architecture"));
            Assert.Equal("Oracle", saved.GetAttribute("Provider"));
            Assert.Throws<CouldNotOpenConnectionException>(() => AdoNetDatabase.Create(td, saved));
        }

        /// <summary>
        /// A two-part line stored as SDO_GEOMETRY: one (1-based ordinate offset, etype, interpretation)
        /// triplet per part, and the same two parts when it is read back into a feature.
        /// </summary>
        [Fact]
        public void SdoGeometry_OfATwoPartLine_HoldsOneTripletPerPartAndReadsBackBothParts()
        {
            using (Feature line = new Feature(GeoDbTableType.Polyline))
            {
                line.AddVertex(0, new Point(0, 0, 0, 0));
                line.AddVertex(0, new Point(1, 0, 0, 0));
                line.AddPart(new Point(5, 5, 0, 0));
                line.AddVertex(1, new Point(6, 5, 0, 0));

                var sdo = new SdoGeometry(line, null);
                Assert.Equal(new decimal[] { 1, 2, 1, 5, 2, 1 }, sdo.ElemArray);
                using (Feature back = sdo.ExportFeature(null))
                {
                    Assert.Equal(2, back.NumParts);
                    Assert.Equal(4, back.NumPoints);
                    Assert.Equal(5, back.GetX(1, 0));
                }
            }
        }
    }
}
