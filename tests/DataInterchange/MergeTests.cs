using System;
using System.Data;
using System.IO;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Project;
using GARRALIA.Util;
using Xunit;

namespace GARRALIA.Tests.DataInterchange
{
    public class MergeTests
    {
        /// <summary>
        /// Merged rows are counted; a failed row is kept, with its message, in the error data
        /// that goes back to the field as XML.
        /// </summary>
        [Fact]
        public void MergeResult_CountsMergedRows_AndKeepsFailedOnesAsErrorData()
        {
            Database.StaticTable valves = (Database.StaticTable)Field.NewSolution("Field").Databases["Water"].Tables["Valves"];
            var result = new TransferDefMergeResult("Field", Guid.NewGuid());

            result.AddRecordMergeResult(new RecordMergeResult("Water", "Valves", "ID", "V1", valves.Rows[0], RecordMergeType.Update));
            result.AddRecordMergeResult(new RecordMergeResult("Water", "Valves", "ID", "V2", valves.Rows[1], RecordMergeType.Error, "Duplicate key"));

            Assert.Equal(2, result.NumRecords);
            Assert.Equal(1, result.NumRecordsMerged);
            string errors = result.ErrorDataXml;
            Assert.Contains("<Attribute Name=\"ID\">V2</Attribute>", errors);
            Assert.Contains("<Attribute Name=\"$_MERGE_ERROR\">Duplicate key</Attribute>", errors);
            Assert.DoesNotContain("V1", errors);
        }

        /// <summary>
        /// A result made without a project has no error data: a failed row is still counted, and
        /// adding it does not throw.
        /// </summary>
        [Fact]
        public void MergeResult_WithoutAProject_CountsAFailedRow()
        {
            Database.StaticTable valves = (Database.StaticTable)Field.NewSolution("Field").Databases["Water"].Tables["Valves"];
            var result = new TransferDefMergeResult();

            result.AddRecordMergeResult(new RecordMergeResult("Water", "Valves", "ID", "V2", valves.Rows[1], RecordMergeType.Error, "Duplicate key"));

            Assert.Equal(1, result.NumRecords);
            Assert.Null(result.ErrorDataXml);
        }

        /// <summary>
        /// Field data as XML is imported into a new project's Return folder and merged from there. Every
        /// database type that merges rows needs a server these machines lack (a static table never merges),
        /// so this goes up to the merge step: the imported project is found, opened and saved, no row merged.
        /// </summary>
        [Fact]
        public void ImportXml_ImportsIntoTheReturnFolder_AndMergesFromThere()
        {
            StaticTransferDef td = Field.NewSolution("Field");
            string xml = Path.GetTempFileName();
            using (var writer = new StreamWriter(xml))
                new XMLWriter(td).Write(null, writer, null, null, TransferDefExportType.Standard, true);

            TransferDefMergeResult result = td.ImportXml(xml, new FullyQualifiedAttributeValue[0]);

            string root = Path.Combine(Configuration.Instance.ProjectCacheDirectory, result.ProjectId.ToString());
            try
            {
                Assert.Equal("Project merged successfully.  0 records merged.", result.Message);
                Assert.True(Directory.Exists(Path.Combine(root, "Return", "Water")));
            }
            finally
            {
                Directory.Delete(root, true);
                File.Delete(xml);
            }
        }

        /// <summary>
        /// A database that fails as a whole (here its server refuses the transaction) fails the merge:
        /// the error reaches the caller, which shows it, and the project is not marked merged.
        /// </summary>
        [Fact]
        public void MergeProject_ADatabaseThatFails_FailsTheMerge()
        {
            StaticTransferDef td = Field.NewSolution("Field");
            var pipes = new RefusingDatabase(td, "Pipes");
            td.AddDatabase(pipes);
            var mains = new MergedTable("Mains", pipes);
            mains.AddAttribute("ID", typeof(string), 8, 0, GARRALIA.GeoDb.GeoDbKeyType.PrimaryKey);
            pipes.Add(mains);
            td.GetRole(GARRALIA.DataInterchange.Role.DEFAULT_NAME).Add(mains);
            string xml = Path.GetTempFileName();
            using (var writer = new StreamWriter(xml))
                new XMLWriter(td).Write(null, writer, null, null, TransferDefExportType.Standard, true);
            var project = new ProjectModel("Unknown");
            new GARRALIA.GeoDb.Project().Import(xml, new ProjectController(project).GetDirectory(GeoDbProjectDirectory.Retrieve));

            string root = Path.Combine(Configuration.Instance.ProjectCacheDirectory, project.ID.ToString());
            try
            {
                var e = Assert.Throws<InvalidOperationException>(() => td.MergeProject.Invoke(new TransferDefMergeArguments { Project = project }));
                Assert.Equal("The server refused the transaction.", e.Message);
                Assert.False(project.IsMerged);
            }
            finally
            {
                Directory.Delete(root, true);
                File.Delete(xml);
            }
        }

        /// <summary>A database on a server that refuses the merge's transaction.</summary>
        class RefusingDatabase : StaticDatabase, IDatabaseTransactions
        {
            public RefusingDatabase(StaticTransferDef transferDef, string name) : base(transferDef, name) { }

            public void Add(ITable table) { AddTable(table); }

            public void StartTransaction(IsolationLevel isolationLevel)
            {
                throw new InvalidOperationException("The server refused the transaction.");
            }

            public void RevertTransaction() { }

            public void CommitTransaction() { }
        }

        /// <summary>A table of it that is exported and merged, as a server's table is.</summary>
        class MergedTable : Database.StaticTable
        {
            public MergedTable(string name, Database database) : base(name, database) { TransferConfiguration = TransferFlags.ExportAndMerge; }

            public override TransferFlags TransferConfiguration { get; set; }
        }
    }
}
