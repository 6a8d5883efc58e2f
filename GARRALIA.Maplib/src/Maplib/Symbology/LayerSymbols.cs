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

        /// <summary>
        /// The file of the installed font with this face name ("" when it is not installed).
        /// </summary>
        public static string GetFontFileName(string strFaceName)
        {
            return Module1.ml_GetFontFileName(strFaceName);
        }
    }
}
