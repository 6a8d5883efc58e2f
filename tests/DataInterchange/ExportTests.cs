/*
 * Exports the small Field solution (database Water, table Valves, two rows) to XML text and to a
 * GeoDb project on disk, then reads the project back to check its rows. Each project test calls
 * ExportToProject with empty SelectedKeys, opens the project's Export directory through a
 * ProjectController, checks row counts and values by row index, and deletes the project's cache
 * folder in a finally block. The line test adds a Pipes table whose middle row has no geometry.
 */
using System.Collections.Generic;
using System.IO;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Project;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.DataInterchange
{
    public class ExportTests
    {
        [Fact]
        public void SelectedData_ExportsToXml()
        {
            StaticTransferDef td = Field.NewSolution("Field");
            var xml = new StringWriter();

            // The XML goes into a StringWriter so the asserts can search the whole text as one
            // string.
            new XMLWriter(td).Write(null, xml, null, null, TransferDefExportType.Standard, true);

            string text = xml.ToString();
            // The asserts check the database name, the ID column's schema (an 8-character string
            // key, from Field's AddAttribute) and a value of row V2.
            Assert.Contains("<GeoDatabase Name=\"Water\">", text);
            Assert.Contains("<Attribute Name=\"ID\" Type=\"String\" Length=\"8\"", text);
            Assert.Contains("<Attribute Name=\"Name\">South</Attribute>", text);
        }

        [Fact]
        public void SelectedData_ExportsToGeoDbProject()
        {
            StaticTransferDef td = Field.NewSolution("Field");

            ProjectModel model = td.ExportToProject.Invoke(new SelectionCriteria
            {
                ExportedProjectName = "Valves export",
                Username = "crew1",
                // No filter values are given: the export takes the selection without filtering.
                SelectedKeys = new List<SelectedKeyInfo>(),
            });

            var controller = new ProjectController(model);
            try
            {
                var project = new GARRALIA.GeoDb.Project();
                project.Open(controller.GetDirectory(GeoDbProjectDirectory.Export), "Valves export", "");
                GARRALIA.GeoDb.DbTable valves = project.FindDatabase("Water").FindTable("Valves");
                // Both Valves rows are exported; the asserts expect insertion order, so index 1 is
                // V2, the only row with a non-empty memo.
                Assert.Equal(2, valves.NumEntries);
                Assert.Equal("V2", valves.GetString(1, "ID"));
                Assert.Equal("South", valves.GetString(1, "Name"));
                Assert.Equal("Leaks at the flange", valves.GetString(1, "Notes"));
                project.Close();
            }
            finally
            {
                // The project folder, named by the model's ID under ProjectCacheDirectory, is
                // deleted recursively even when an assertion fails, so runs do not pile up
                // exports.
                Directory.Delete(Path.Combine(Configuration.Instance.ProjectCacheDirectory, model.ID.ToString()), true);
            }
        }

        class LineTable : Database.StaticTable
        {
            /// <summary>
            /// Only the table type changes: setting ProtectedType to Line makes the export treat
            /// its rows' features as line geometry.
            /// </summary>
            public LineTable(string name, Database database) : base(name, database) { ProtectedType = GARRALIA.GeoDb.GeoDbTableType.Line; }
        }

        [Fact]
        public void LineRowWithoutFeature_IsLeftOutOfTheCountAndNumbering()
        {
            StaticTransferDef td = Field.NewSolution("Field lines");
            StaticDatabase db = (StaticDatabase)td.Databases["Water"];
            var schema = new LineTable("Pipes", db);
            schema.AddAttribute("ID", typeof(string), 8, 0, GARRALIA.GeoDb.GeoDbKeyType.PrimaryKey);
            // As in Field.NewSolution, the clone is the table that takes rows and that the Default
            // role holds.
            Database.StaticTable pipes = db.CloneTable(schema);
            td.GetRole(GARRALIA.DataInterchange.Role.DEFAULT_NAME).Add(pipes);
            foreach (string id in new[] { "P1", "P2", "P3" })
            {
                var row = new TransferDefRow();
                row.AddNativeValue(pipes.Attributes["ID"], id);
                // P2's feature is left empty, the case under test; P1 and P3 get a two-point line
                // (AddPart starts part 0, AddVertex adds its second point).
                if (id != "P2")
                {
                    row.Feature.AddPart(new GARRALIA.GeoDb.Point(0, 0, 0, 0));
                    row.Feature.AddVertex(0, new GARRALIA.GeoDb.Point(1, 1, 0, 0));
                }
                pipes.AddRow(row);
            }

            ProjectModel model = td.ExportToProject.Invoke(new SelectionCriteria
            {
                ExportedProjectName = "Pipes export",
                Username = "crew1",
                SelectedKeys = new List<SelectedKeyInfo>(),
            });

            try
            {
                var project = new GARRALIA.GeoDb.Project();
                project.Open(new ProjectController(model).GetDirectory(GeoDbProjectDirectory.Export), "Pipes export", "");
                GARRALIA.GeoDb.DbTable table = project.FindDatabase("Water").FindTable("Pipes");
                // Three rows go in and two come out: P2 is left out and P3 moves up to index 1,
                // keeping both of its points.
                Assert.Equal(2, table.NumEntries);
                Assert.Equal("P3", table.GetString(1, "ID"));
                Assert.Equal(2, table.GetFeature(1).NumPoints);
                project.Close();
            }
            finally
            {
                Directory.Delete(Path.Combine(Configuration.Instance.ProjectCacheDirectory, model.ID.ToString()), true);
            }
        }
    }
}
