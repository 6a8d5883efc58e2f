using GARRALIA.DataInterchange.Base;
using GARRALIA.Util.Async;
using GARRALIA.Util.Validation;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange
{
    // Note - raster layer exists as an interface to allow for potential raster self-transfer
    public interface IRasterLayer : ITransferMergeItem, IValidate
    {
        Database Database { get; }
        /// <summary>
        /// Chop-and-export runs through an asynchronous wrapper, so callers get its result when the
        /// call completes.
        /// </summary>
        AsyncMethodWrapper<ChopAndExportResult, ChopAndExportArgs> ChopAndExport { get; }
        long Quality { get; set; }
        /// <summary>
        /// Ground resolution of the raster; read-only because the source determines it.
        /// </summary>
        double MetersPerPixel { get; }
    }
}
