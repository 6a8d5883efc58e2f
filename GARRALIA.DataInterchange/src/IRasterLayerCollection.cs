using System.Collections;
using System.Collections.Generic;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange
{
    // Note - raster layer exists as an interface to allow for potential raster self-transfer
    public interface IRasterLayerCollection : IEnumerable<IRasterLayer>
    {
        IRasterLayer this[int index] { get; }
        IRasterLayer this[string name] { get; }
        bool Contains(string rasterLayerName);
        /// <summary>
        /// Counts only the rasters marked for transfer, whereas Count includes them all.
        /// </summary>
        int NumRastersToTransfer { get; }
        /// <summary>
        /// Find matches on the CP name and can return several layers.
        /// </summary>
        IRasterLayerCollection Find(string cpName);
        int Count { get; }
    }
}
