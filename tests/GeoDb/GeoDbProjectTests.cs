/*
 * Exercises the geodatabase project end to end. Most tests import a fixed XML project with a point
 * table and a line table into a temporary folder, then read, edit, save, reopen, query, search or
 * revert it through the project, table and feature types. xUnit makes a new instance of the class
 * for every test, so each test gets its own folder, and Dispose removes that folder with
 * everything the project wrote into it. The feature test checks geometry round trips without any
 * project, and the import test checks that an unknown attribute type is refused.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using GARRALIA.GeoDb;
using GARRALIA.GeoDb.Search;
using Xunit;

namespace GARRALIA.Tests.GeoDb
{
    using Project = GARRALIA.GeoDb.Project;
    /// <summary>
    /// Implements IDisposable so that xUnit calls Dispose after each test and clears that test's
    /// folder.
    /// </summary>
    public class GeoDbProjectTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance gives every test its own folder under the temp path; the N
        /// format leaves only hex digits, so the name is a plain path segment.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "geodb-" + Guid.NewGuid().ToString("N"));

        // The import XML as 020's XMLWriter writes it: a point table and a line table.
        private const string ImportXml = @"<?xml version='1.0'?>
<Project Name='Field'>
  <Role Name='Crew' Password='pw' />
  <GeoDatabase Name='Utility'>
    <Tables>
      <Point Name='Poles'>
        <Schema>
          <Attribute Name='Label' Type='Character' Length='20' Decimal='0' />
          <Attribute Name='Height' Type='Double' Length='8' Decimal='2' />
          <Attribute Name='Installed' Type='Datetime' Length='8' Decimal='0' />
        </Schema>
        <Entry>
          <DiscreteFeature><X>-117.0</X><Y>45.0</Y></DiscreteFeature>
          <Attribute Name='Label'>Pole 7</Attribute>
          <Attribute Name='Height'>12.5</Attribute>
          <Attribute Name='Installed'>2024-05-01 08:30:00</Attribute>
        </Entry>
        <Entry>
          <DiscreteFeature><X>-117.1</X><Y>45.1</Y></DiscreteFeature>
          <Attribute Name='Label'>Pole 8</Attribute>
        </Entry>
      </Point>
      <Line Name='Mains'>
        <Schema><Attribute Name='Material' Type='Character' Length='10' Decimal='0' /></Schema>
        <Entry>
          <DiscreteFeature><Part>
            <Point><X>-117.0</X><Y>45.0005</Y></Point>
            <Point><X>-116.999</X><Y>45.0005</Y></Point>
          </Part></DiscreteFeature>
          <Attribute Name='Material'>PVC</Attribute>
        </Entry>
      </Line>
    </Tables>
  </GeoDatabase>
</Project>";

        /// <summary>
        /// Writes the import XML into the test folder and imports it into a new Project with that
        /// same folder, so later Save and Open calls work on the same directory; callers get a
        /// project that already holds the Utility database with its Poles and Mains tables.
        /// </summary>
        private Project ImportProject()
        {
            // CreateDirectory does nothing if the folder already exists, so a test may make the
            // folder itself before calling this.
            Directory.CreateDirectory(_dir);
            string xml = Path.Combine(_dir, "import.xml");
            File.WriteAllText(xml, ImportXml);
            Project project = new Project();
            project.Import(xml, _dir);
            return project;
        }

        public void Dispose()
        {
            // The feature test never creates the folder, so without the Exists check
            // Directory.Delete would throw; the recursive delete also removes the imported and
            // saved project files.
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        [Fact]
        public void ProjectKeepsTablesValuesAndFeaturesAcrossSaveAndOpen()
        {
            // Entry 1 (Pole 8) had no Height in the XML, so setting it to 9.75 checks that an edit
            // of a null value survives Save; Close releases the project before a second instance
            // opens the same folder.
            Project project = ImportProject();
            DbTable poles = project.FindDatabase("Utility").FindTable("Poles");
            poles.SetValue(1, "Height", "9.75");
            project.Save();
            project.Close();

            Project reopened = new Project();
            // The project is found by folder and by the Name attribute of the XML's Project
            // element.
            reopened.Open(_dir, "Field", "");
            DBase db = reopened.FindDatabase("Utility");
            poles = db.FindTable("Poles");
            Assert.Equal(2, poles.NumEntries);
            Assert.Equal("Pole 7", poles.GetString(0, "Label"));
            Assert.Equal(12.5, (double)poles.GetValue(0, "Height"));
            // Reads Height through the attribute object from Attributes.Find rather than by name,
            // so both lookup paths are covered.
            Assert.Equal(9.75, (double)poles.GetValue(1, poles.Attributes.Find("Height")));
            Assert.Equal(new DateTime(2024, 5, 1, 8, 30, 0), (DateTime)poles.GetValue(0, "Installed"));
            // Pole 8's entry gave no Installed value, so after the round trip it is still null
            // rather than a default date.
            Assert.True(poles.IsNull(1, "Installed"));
            Assert.True(poles.IsPointLayer);
            // Features are disposable and taken per entry; the using block releases each one
            // before the next table is read.
            using (Feature pole = poles.GetFeature(0))
            {
                Assert.Equal(-117.0, pole.GetX(0));
                Assert.Equal(45.0, pole.GetY(0));
            }
            DbTable mains = db.FindTable("Mains");
            Assert.True(mains.IsLineLayer);
            using (Feature main = mains.GetFeature(0))
            {
                Assert.Equal(1, main.NumParts);
                Assert.Equal(2, main.GetNumPointsInPart(0));
                // GetX(part, point): point 1 of part 0 is the second vertex of the only part, the
                // east end of the main.
                Assert.Equal(-116.999, main.GetX(0, 1));
                Assert.Equal(45.0005, main.GetY(0, 1));
            }
            // The two tables, each holding geometry, give two layers.
            Assert.Equal(2, reopened.NumLayers);
        }

        [Fact]
        public void QueryAndSearchFindRecordsWithinTheRadiusOnly()
        {
            Project project = ImportProject();
            DbTable poles = project.FindDatabase("Utility").FindTable("Poles");
            // Changing a label marks entry 0 as modified, so Include_Modified selects exactly that
            // one entry.
            poles.SetValue(0, "Label", "Pole 7A");
            TableQuery modified = new TableQuery(poles);
            modified.Include_Modified();
            Assert.Equal(1, modified.NumResults);
            Assert.Equal(0, modified.EntryNum(0));
            // Disposing a query twice leaves a query made in between working.
            modified.Dispose();
            TableQuery again = new TableQuery(poles);
            modified.Dispose();
            again.Include_Modified();
            Assert.Equal(1, again.NumResults);

            // The search centre is Pole 7's own position, so its distance is 0.00 ft.
            SearchHelper search = new SearchHelper(project) { CurrentLat = 45.0, CurrentLong = -117.0 };
            // 500 ft is 152.4 m; the main lies 0.0005 degrees of latitude north, about 0.0005 ×
            // 111 km ≈ 55 m, so it is inside, while Pole 8 at 45.1, -117.1 is not.
            search.SetSearchDistanceInFeet(500);
            // A lower-case "p" matches both "Pole 7A" and "PVC", so the text match ignores case.
            search.FindString("p", CancellationToken.None);
            // Pole 7A (0 m) and the PVC main (about 55 m); Pole 8, some 14 km away, is outside.
            Assert.Equal(2, search.Results.Count);
            Result pole = search.Results.Find(r => r.FeatureName == "Poles");
            // The match text shows the unsaved new label, so the search reads the edited values,
            // not the saved ones.
            Assert.Equal("Label : Pole 7A", pole.MatchDescription);
            Assert.Equal("Distance: 0.00 ft", pole.DistanceLabel);
            Assert.Equal("Mains", search.Results.Find(r => r.FeatureName != "Poles").FeatureName);

            // A centre at 40, -100 is hundreds of kilometres from every feature, so even the
            // matching text "Pole" yields nothing.
            SearchHelper nothing = new SearchHelper(project) { CurrentLat = 40.0, CurrentLong = -100.0 };
            nothing.SetSearchDistanceInFeet(500);
            nothing.FindString("Pole", CancellationToken.None);
            Assert.Empty(nothing.Results);
        }

        [Fact]
        public void RevertDataRestoresTheValuesOfTheCheckPoint()
        {
            Project project = ImportProject();
            DbTable poles = project.FindDatabase("Utility").FindTable("Poles");
            // CheckPointData takes a snapshot before the edit; RevertData puts the snapshot's
            // values back into the same table object, so the label reads as imported without
            // reopening.
            project.CheckPointData();
            poles.SetValue(0, "Label", "changed");
            project.RevertData();
            Assert.Equal("Pole 7", poles.GetString(0, "Label"));
        }

        [Fact]
        public void ImportRefusesAnAttributeOfUnknownType()
        {
            Directory.CreateDirectory(_dir);
            string xml = Path.Combine(_dir, "bad.xml");
            // Only the Height attribute's type is replaced with an unknown name; everything else
            // in the XML stays valid.
            File.WriteAllText(xml, ImportXml.Replace("Type='Double'", "Type='Banana'"));
            COMException e = Assert.Throws<COMException>(() => new Project().Import(xml, _dir));
            // The COMException's ErrorCode carries the geodatabase error code for the bad
            // attribute type.
            Assert.Equal((int)GeoDBErrorCodes.E_XML_INVALID_ATTRIBUTE_TYPE, e.ErrorCode);
        }

        [Fact]
        public void FeatureSurvivesWkbAndWktAndFixClosesAPolygon()
        {
            using (Feature line = new Feature(GeoDbTableType.PolylineZ))
            {
                // AddVertex(part, point) appends to part 0, and AddPart starts part 1 with its
                // first vertex, so the line ends up with two parts of two points each.
                line.AddVertex(0, new Point(-117, 45, 10, 0));
                line.AddVertex(0, new Point(-116.5, 45.5, 20, 0));
                line.AddPart(new Point(-116, 46, 30, 0));
                line.AddVertex(1, new Point(-115, 47, 40, 4));
                Assert.Equal(4, line.GetM(1, 1));
                // Each format is exported and then imported into a new feature; the checks read
                // part 1's second Z and part 0's second X, so the order of parts and points must
                // survive every format.
                foreach (BinaryFeatureFormat format in new[] { BinaryFeatureFormat.OGC_WKB, BinaryFeatureFormat.OGC_WKT, BinaryFeatureFormat.XYZM })
                {
                    using (Feature copy = new Feature(GeoDbTableType.PolylineZ))
                    {
                        copy.ImportBinary(format, line.ExportBinary(format, null), null);
                        Assert.Equal(2, copy.NumParts);
                        Assert.Equal(40, copy.GetZ(1, 1));
                        Assert.Equal(-116.5, copy.GetX(0, 1));
                    }
                }
            }
            using (Feature area = new Feature(GeoDbTableType.Polygon))
            {
                // Three corners of a unit square whose last point differs from the first: the call
                // adds a closing copy of the first point, giving four points, and returns true; a
                // second call finds the ring already closed and returns false.
                area.AddVertex(0, new Point(0, 0, 0, 0));
                area.AddVertex(0, new Point(1, 0, 0, 0));
                area.AddVertex(0, new Point(1, 1, 0, 0));
                Assert.True(area.Fix());
                Assert.Equal(4, area.NumPoints);
                Assert.False(area.Fix());
            }
        }
    }
}
