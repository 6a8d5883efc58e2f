// Stand-in for MapControl.TileGenerator of the MidaLia.MapControls library, which is not in the repository; only
// the members this project calls. OpenStreetMap tile arithmetic (Web Mercator, 2^zoom tiles a side) and the tile
// cache folder (zoom/x/y.png) that the map control downloads into.
using System;
using System.IO;

namespace MapControl
{
	public static class TileGenerator
	{
		private static int s_maxZoom = 18;

		/// <summary>Highest zoom level downloaded and built.</summary>
		public static int MaxZoom
		{
			get { return s_maxZoom; }
			set { s_maxZoom = value; }
		}

		/// <summary>Root of the tile cache.</summary>
		public static string CacheFolder
		{
			get
			{
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MidaLia", "OSMCache");
			}
		}

		/// <summary>Fractional tile column of a longitude.</summary>
		public static double GetTileX(double longitude, int zoom)
		{
			return (longitude + 180.0) / 360.0 * (1 << zoom);
		}

		/// <summary>Fractional tile row of a latitude (row 0 at the north edge).</summary>
		public static double GetTileY(double latitude, int zoom)
		{
			double lat = latitude * Math.PI / 180.0;
			return (1.0 - Math.Log(Math.Tan(lat) + 1.0 / Math.Cos(lat)) / Math.PI) / 2.0 * (1 << zoom);
		}

		/// <summary>Latitude of the north edge of a tile row.</summary>
		public static double GetLatitude(int y, int zoom)
		{
			double n = Math.PI - 2.0 * Math.PI * y / (1 << zoom);
			return 180.0 / Math.PI * Math.Atan(Math.Sinh(n));
		}

		/// <summary>Longitude of the west edge of a tile column.</summary>
		public static double GetLongitude(int x, int zoom)
		{
			return x * 360.0 / (1 << zoom) - 180.0;
		}
	}
}
