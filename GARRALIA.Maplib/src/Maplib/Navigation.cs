using GARRALIA.Maplib;
using GARRALIA.Maplib.Raster;
using GARRALIA.Maplib.Symbology;
using MapLibrary;

namespace GARRALIA.Maplib
{
	/// <summary>
	/// This type has no state or behavior yet; it only brings the map library namespaces into
	/// scope.
	/// </summary>
	public class Navigation
    {
        public Navigation()
        {
        }

        /// <summary>
        /// The current receiver position; false when there is none.
        /// </summary>
        public static bool NavigationGetCurrentPositionInLatLong(out double dblLat, out double dblLong)
        {
            return Module1.ml_NavigationGetCurrentPositionInLatLong(out dblLat, out dblLong);
        }

        /// <summary>
        /// The position at the centre of the map screen; false (values unchanged) when there is none.
        /// </summary>
        public static bool NavigationGetCenterOfScreenPositionInLatLong(ref double dblLat, ref double dblLong)
        {
            return Module1.ml_NavigationGetCenterOfScreenPositionInLatLong(ref dblLat, ref dblLong);
        }
	}
}
