// Stand-in for the native map library's bounds shapefile writer, which is not served; only what the
// project's calls need. Reads baseDirectory/group/mapset/mapset.set and writes one polygon of its bounds
// with the mapset's attributes next to it: mapset_Bounds.shp/.shx/.dbf in the set's coordinates, or
// mapset_BoundsLL.* in latitude/longitude (WGS 84 UTM zone given; zone 0 means already lat/long).
using System;
using System.IO;
using System.Text;

namespace MapLibrary
{
	internal static class BoundsShapefile
	{
		public static int Create(string group, string segment, string mapset, DateTime completion, int zone,
			double pixelSizeX, double pixelSizeY, string baseDirectory, bool bLatLong)
		{
			string dir = Path.Combine(baseDirectory, group, mapset);
			SetFile set = SetFile.Read(Path.Combine(dir, mapset + ".set"));
			if (set == null || set.Tiles.Count == 0)
				return Module1.ML_E_FILE;
			_mapset b = set.Summary();
			double xmin = b.Left, ymin = b.Bottom, xmax = b.Right, ymax = b.Top;
			if (bLatLong && zone != 0)
			{
				UtmToLatLong(zone, b.Left, b.Bottom, out ymin, out xmin);
				UtmToLatLong(zone, b.Right, b.Top, out ymax, out xmax);
			}
			string basePath = Path.Combine(dir, mapset + (bLatLong ? "_BoundsLL" : "_Bounds"));
			WriteShp(basePath + ".shp", xmin, ymin, xmax, ymax, false);
			WriteShp(basePath + ".shx", xmin, ymin, xmax, ymax, true);
			WriteDbf(basePath + ".dbf", new[] { "GROUP", "SEGMENT", "MAPSET", "COMPLETED", "ZONE", "PIXELX", "PIXELY" },
				new[] { group, segment, mapset, completion.ToString("yyyy-MM-dd HH:mm:ss"), zone.ToString(),
					pixelSizeX.ToString("R", System.Globalization.CultureInfo.InvariantCulture),
					pixelSizeY.ToString("R", System.Globalization.CultureInfo.InvariantCulture) });
			return Module1.ML_OK;
		}

		private static void BigEndian(BinaryWriter w, int v)
		{
			w.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
		}

		/// <summary>A polygon shapefile (or its index) holding one rectangle.</summary>
		private static void WriteShp(string path, double xmin, double ymin, double xmax, double ymax, bool index)
		{
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				BigEndian(w, 9994);
				for (int i = 0; i < 5; i++) BigEndian(w, 0);
				BigEndian(w, index ? 54 : 118);   // file length in 16-bit words
				w.Write(1000);
				w.Write(5);                        // polygon
				foreach (double d in new[] { xmin, ymin, xmax, ymax, 0, 0, 0, 0 }) w.Write(d);
				if (index)
				{
					BigEndian(w, 50);
					BigEndian(w, 64);
					return;
				}
				BigEndian(w, 1);
				BigEndian(w, 64);
				w.Write(5);
				foreach (double d in new[] { xmin, ymin, xmax, ymax }) w.Write(d);
				w.Write(1);
				w.Write(5);
				w.Write(0);
				foreach (double d in new[] { xmin, ymax, xmax, ymax, xmax, ymin, xmin, ymin, xmin, ymax }) w.Write(d);
			}
		}

		/// <summary>A dBase III table of one record with character fields of 64.</summary>
		private static void WriteDbf(string path, string[] names, string[] values)
		{
			const int width = 64;
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				DateTime now = DateTime.Now;
				w.Write(new byte[] { 3, (byte)(now.Year - 1900), (byte)now.Month, (byte)now.Day });
				w.Write(1);
				w.Write((short)(32 + 32 * names.Length + 1));
				w.Write((short)(1 + width * names.Length));
				w.Write(new byte[20]);
				foreach (string name in names)
				{
					byte[] field = new byte[32];
					Encoding.ASCII.GetBytes(name).CopyTo(field, 0);
					field[11] = (byte)'C';
					field[16] = width;
					w.Write(field);
				}
				w.Write((byte)0x0D);
				w.Write((byte)' ');
				foreach (string value in values)
					w.Write(Encoding.ASCII.GetBytes((value ?? "").PadRight(width).Substring(0, width)));
				w.Write((byte)0x1A);
			}
		}

		/// <summary>Inverse transverse Mercator on WGS 84, northern hemisphere (Snyder).</summary>
		private static void UtmToLatLong(int zone, double easting, double northing, out double lat, out double lon)
		{
			const double a = 6378137.0, f = 1 / 298.257223563, k0 = 0.9996;
			double e2 = f * (2 - f), ep2 = e2 / (1 - e2);
			double x = easting - 500000.0;
			double mu = northing / k0 / (a * (1 - e2 / 4 - 3 * e2 * e2 / 64 - 5 * e2 * e2 * e2 / 256));
			double e1 = (1 - Math.Sqrt(1 - e2)) / (1 + Math.Sqrt(1 - e2));
			double phi = mu + (3 * e1 / 2 - 27 * Math.Pow(e1, 3) / 32) * Math.Sin(2 * mu)
				+ (21 * e1 * e1 / 16 - 55 * Math.Pow(e1, 4) / 32) * Math.Sin(4 * mu)
				+ (151 * Math.Pow(e1, 3) / 96) * Math.Sin(6 * mu);
			double s = Math.Sin(phi), t = Math.Tan(phi) * Math.Tan(phi), c = ep2 * Math.Cos(phi) * Math.Cos(phi);
			double n = a / Math.Sqrt(1 - e2 * s * s);
			double r = a * (1 - e2) / Math.Pow(1 - e2 * s * s, 1.5);
			double d = x / (n * k0);
			lat = phi - (n * Math.Tan(phi) / r) * (d * d / 2 - (5 + 3 * t + 10 * c - 4 * c * c - 9 * ep2) * Math.Pow(d, 4) / 24
				+ (61 + 90 * t + 298 * c + 45 * t * t - 252 * ep2 - 3 * c * c) * Math.Pow(d, 6) / 720);
			lon = (d - (1 + 2 * t + c) * Math.Pow(d, 3) / 6
				+ (5 - 2 * c + 28 * t - 3 * c * c + 8 * ep2 + 24 * t * t) * Math.Pow(d, 5) / 120) / Math.Cos(phi);
			lat *= 180 / Math.PI;
			lon = lon * 180 / Math.PI + zone * 6 - 183;
		}
	}
}
