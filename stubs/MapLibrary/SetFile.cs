// Stand-in for the native map library's map set (.set) catalogue, which is not served; only what the
// project's calls need. Format of the stand-in (text, invariant culture, tab separated):
//   MAPSET  name  projection  datum  zone
//   tile path  left  top  right  bottom  pixelsX  pixelsY      (one line per tile)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace MapLibrary
{
	internal class SetFile
	{
		internal class Tile
		{
			public string Path;
			public double Left, Top, Right, Bottom;
			public int PixelsX, PixelsY;

			public Tile(string path, double left, double top, double right, double bottom, int pixelsX, int pixelsY)
			{
				Path = path; Left = left; Top = top; Right = right; Bottom = bottom; PixelsX = pixelsX; PixelsY = pixelsY;
			}

			public override string ToString()
			{
				return string.Join("\t", Path, F(Left), F(Top), F(Right), F(Bottom), PixelsX, PixelsY);
			}
		}

		public string Header;
		public int Projection, Datum, Zone;
		public List<Tile> Tiles = new List<Tile>();

		private static string F(double d)
		{
			return d.ToString("R", CultureInfo.InvariantCulture);
		}

		private static double D(string s)
		{
			return double.Parse(s, CultureInfo.InvariantCulture);
		}

		/// <summary>Appends a tile; a new set file starts with its header line.</summary>
		public static int Append(string setPath, string name, int projection, int datum, int zone, Tile tile)
		{
			try
			{
				bool create = !File.Exists(setPath);
				using (StreamWriter sw = new StreamWriter(setPath, true))
				{
					if (create)
						sw.WriteLine(string.Join("\t", "MAPSET", name ?? "", projection, datum, zone));
					sw.WriteLine(tile);
				}
				return Module1.ML_OK;
			}
			catch (IOException)
			{
				return Module1.ML_E_FILE;
			}
			catch (UnauthorizedAccessException)
			{
				return Module1.ML_E_FILE;
			}
		}

		/// <summary>The set file, or null when it is missing or not a set file.</summary>
		public static SetFile Read(string setPath)
		{
			if (!File.Exists(setPath))
				return null;
			string[] lines = File.ReadAllLines(setPath);
			string[] h = lines.Length > 0 ? lines[0].Split('\t') : new string[0];
			if (h.Length != 5 || h[0] != "MAPSET")
				return null;
			SetFile set = new SetFile { Header = lines[0], Projection = int.Parse(h[2]), Datum = int.Parse(h[3]), Zone = int.Parse(h[4]) };
			foreach (string line in lines.Skip(1).Where(l => l.Length > 0))
			{
				string[] f = line.Split('\t');
				set.Tiles.Add(new Tile(f[0], D(f[1]), D(f[2]), D(f[3]), D(f[4]), int.Parse(f[5]), int.Parse(f[6])));
			}
			return set;
		}

		/// <summary>
		/// Sorts the catalogue north to south, then west to east; a tile appended again (same path)
		/// keeps only its last entry.
		/// </summary>
		public static int Reformat(string setPath)
		{
			SetFile set = Read(setPath);
			if (set == null)
				return Module1.ML_E_FILE;
			List<Tile> tiles = set.Tiles.GroupBy(t => t.Path).Select(g => g.Last())
				.OrderByDescending(t => Math.Max(t.Top, t.Bottom)).ThenBy(t => Math.Min(t.Left, t.Right)).ToList();
			File.WriteAllLines(setPath, new[] { set.Header }.Concat(tiles.Select(t => t.ToString())));
			return Module1.ML_OK;
		}

		/// <summary>Projection, datum, zone and the bounds of all tiles; bounds are 0 for an empty set.</summary>
		public _mapset Summary()
		{
			_mapset ms = new _mapset { Projection = Projection, Datum = Datum, Zone = Zone, NumTiles = Tiles.Count };
			if (Tiles.Count > 0)
			{
				ms.Top = Tiles.Max(t => Math.Max(t.Top, t.Bottom));
				ms.Bottom = Tiles.Min(t => Math.Min(t.Top, t.Bottom));
				ms.Left = Tiles.Min(t => Math.Min(t.Left, t.Right));
				ms.Right = Tiles.Max(t => Math.Max(t.Left, t.Right));
			}
			return ms;
		}
	}
}
