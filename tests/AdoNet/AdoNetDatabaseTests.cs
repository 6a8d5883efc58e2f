using System.Xml;
using GARRALIA.DataInterchange.AdoNet;
using GARRALIA.DataInterchange.Base;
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
    }
}
