/*
 * Builds the shared Field solution, adds a database and a role, checks that a second database name
 * differing only in letter case is refused, and removes both again. It then saves to XML and reads
 * names back by XPath to show that only the original database, role and attributes remain.
 */
using System;
using System.Xml;
using GARRALIA.DataInterchange.Base;
using Xunit;

namespace GARRALIA.Tests.DataInterchange
{
    /// <summary>
    /// Static databases live in the StaticTransferDef that holds merge error data; .csn solutions
    /// (folder databases) are in StandaloneSolutionTests.
    /// </summary>
    public class SolutionTests
    {
        [Fact]
        public void StaticDatabaseAndRole_AddRemoveAndSave()
        {
            StaticTransferDef td = Field.NewSolution("Field");
            StaticDatabase sewer = td.AddDatabase("Sewer");
            td.AddRole("Crew");
            // "SEWER" clashes with the existing "Sewer", so database names are compared without
            // regard to case.
            Assert.Throws<ArgumentException>(() => td.AddDatabase("SEWER"));
            Assert.False(td.Validate().ValidationFailed);

            td.RemoveDatabase(sewer);
            td.RemoveRole("Crew");
            var doc = new XmlDocument();
            doc.AppendChild(td.Save(doc));

            Assert.Equal(new[] { "Water" }, Names(doc, "/TransferDefinition/Database/@Name"));
            Assert.Equal(new[] { "DEFAULT" }, Names(doc, "/TransferDefinition/Role/@Name"));
            Assert.Equal(new[] { "ID", "Name", "Notes" }, Names(doc, "//Table[@Name='Valves']/Attribute/@Name"));
        }

        /// <summary>
        /// Returns the matched node values in document order, or an empty array when the XPath
        /// matches nothing.
        /// </summary>
        static string[] Names(XmlDocument doc, string xpath)
        {
            var nodes = doc.SelectNodes(xpath);
            var names = new string[nodes.Count];
            for (int i = 0; i < names.Length; i++)
                names[i] = nodes[i].Value;
            return names;
        }
    }
}
