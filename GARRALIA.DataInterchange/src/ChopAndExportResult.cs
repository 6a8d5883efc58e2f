/*
 * Carries the outcome of a tile export, with its map set.
 */
using GARRALIA.Maplib.Raster;

namespace GARRALIA.DataInterchange
{
    public struct ChopAndExportResult
    {
        public bool TilesExported;
        public MapSet MapSet;
    }
}
