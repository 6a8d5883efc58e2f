/*
 * Full table contract, combining the table properties, transfer and merge settings, and spatial
 * transformation. Export runs through an async wrapper that yields an int, while merging writes
 * its outcome into a caller-supplied result.
 */
using GARRALIA.DataInterchange.Base;
using GARRALIA.Util.Async;
using GARRALIA.GeoDb;

namespace GARRALIA.DataInterchange
{
    public interface ITable : ITableProperties, ITransferMergeItem, ISpatialXformable
    {
        // Declared by both ITableProperties and ISpatialXformable; one property serves both.
        new XformSpec SpatialTransformation { get; set; }
        /// <summary>
        /// Async export wrapper; the int result comes back through the wrapper when the call
        /// completes.
        /// </summary>
        AsyncMethodWrapper<int, ExportTableArgs> ExportToDbTable { get; }
        /// <summary>
        /// Outcomes go into result; consantMergeValues supplies fixed values applied during the
        /// merge into table.
        /// </summary>
        void MergeDbTable(TransferDefMergeResult result, GeoDb.Project project, bool ppMerge, FullyQualifiedAttributeValue[] consantMergeValues, DbTable table);
    }
}
