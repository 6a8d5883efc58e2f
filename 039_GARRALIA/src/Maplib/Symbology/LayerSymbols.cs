using GARRALIA.Maplib;
using GARRALIA.Maplib.Raster;
using GARRALIA.Maplib.Symbology;
using MapLibrary;

namespace GARRALIA.Maplib.Symbology
{
	/// <summary>
	/// This type has no state or behavior yet; it only brings the map library namespaces into
	/// scope.
	/// </summary>
	public class LayerSymbols
    {
        public LayerSymbols()
        {
        }
    }
}
