/*
 * Carries an output path, an area rectangle, a zone number and an optional map set as public
 * fields.
 */
using GARRALIA.Maplib.Raster;
using GARRALIA.Util.Async;
using GARRALIA.GeoDb;

namespace GARRALIA.DataInterchange
{
    public class ChopAndExportArgs
    {
        public string OutputPath;
        public GARRALIA.GeoDb.Rectangle LlWgs84Aoi;
        public int Zone;
        public MapSet Mapset;
        
        public ChopAndExportArgs(string outputPath, GARRALIA.GeoDb.Rectangle llwgs84Aoi, int zone)
        {
            OutputPath = outputPath;
            LlWgs84Aoi = llwgs84Aoi;
            Zone = zone;
        }
        /// <summary>
        /// Chains to the shorter constructor first; that overload leaves Mapset null.
        /// </summary>
        public ChopAndExportArgs(string outputPath, GARRALIA.GeoDb.Rectangle llwgs84Aoi, int zone, MapSet mapset)
            : this(outputPath, llwgs84Aoi, zone)
        {
            Mapset = mapset;
        }
    }
}
