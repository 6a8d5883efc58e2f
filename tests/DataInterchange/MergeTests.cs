using System;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Project;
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
    }
}
