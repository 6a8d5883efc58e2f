/*
 * These xunit tests check how the program behaves with no ArcGIS licence. They cover the licence
 * manager's level checks and its failed initialization, loading a transfer definition that names a
 * file geodatabase, and a round trip of connection properties through a connection string. Tests
 * share only the global Configuration.
 */
using System;
using System.Xml;
using ESRI.ArcGIS.esriSystem;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.ArcGIS;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.ArcGis
{
    /// <summary>
    /// ArcGIS is not installed: its licence manager grants no level, Studio's start goes on in
    /// standalone mode, and an ArcGIS database stops at the licence check.
    /// </summary>
    public class ArcGisLicenceTests
    {
        public ArcGisLicenceTests()
        {
            // xunit builds a new instance for each test, so this guard makes only the first
            // instance initialize the global Configuration.
            if (!Configuration.Initialized)
                Configuration.Initialize(SoftwareType.UnitTest, OEMType.MidaLia);
        }

        [Fact]
        public void StudioStart_NoLevelIsGranted_SoItRunsStandalone()
        {
            // Studio asks for each level in turn and checks out the first available one.
            foreach (ArcGisLicenseLevel level in new[] { ArcGisLicenseLevel.Editor, ArcGisLicenseLevel.Reader, ArcGisLicenseLevel.Server })
                Assert.False(ArcGisLicenseManager.LicenseLevelAvailable(level));

            // After the failed checkout, the manager must still report itself as uninitialized,
            // with level None.
            var e = Assert.Throws<ArcGISLicenseException>(() => ArcGisLicenseManager.Initialize(ArcGisLicenseLevel.Editor));
            Assert.Contains("level: Editor", e.Message);
            Assert.False(ArcGisLicenseManager.IsInitialized);
            Assert.Equal(ArcGisLicenseLevel.None, ArcGisLicenseManager.CheckedOutLicenseLevel);
        }

        [Fact]
        public void SolutionWithArcGisDatabase_StopsAtTheLicenceCheck()
        {
            var doc = new XmlDocument();
            // The definition holds one ArcGIS database, so building it must throw the licence
            // exception rather than report through errors.
            doc.LoadXml("<TransferDefinition Version=\"3.2.0.1\" ProjectName=\"Parcels\">" +
                "<Database Name=\"Parcels\" Architecture=\"ArcGIS\" Provider=\"FileGdb\" ConnectionString=\"DATABASE=/data/parcels.gdb;\" /></TransferDefinition>");
            string errors;

            var e = Assert.Throws<ArcGISLicenseException>(() => new StandaloneTransferDef(doc, null, out errors));
            Assert.Contains("requires an available ArcGIS license", e.Message);
        }

        [Fact]
        public void ConnectionProperties_BinaryValuesSurviveTheConnectionString()
        {
            IPropertySet properties = new PropertySet();
            properties.SetProperty("DATABASE", @"C:\data\city.gdb");
            // The value 250 is above 127, and VERSION contains ';' and '=', the separators of a
            // connection string. The assertions require all three values to come back unchanged.
            properties.SetProperty("PASSWORD", new byte[] { 1, 2, 3, 4, 250 });
            properties.SetProperty("VERSION", "sde.DEFAULT;x=y");

            string connectionString = ArcDatabase.PropertySetToConnectionString(properties);
            IPropertySet read = ArcDatabase.PropertySetFromConnectionString(connectionString);

            Assert.Equal(@"C:\data\city.gdb", read.GetProperty("DATABASE"));
            Assert.Equal(new byte[] { 1, 2, 3, 4, 250 }, read.GetProperty("PASSWORD"));
            Assert.Equal("sde.DEFAULT;x=y", read.GetProperty("VERSION"));
        }
    }
}
