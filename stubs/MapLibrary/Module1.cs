// Stand-in for the native map library (MapLibrary.Module1) that GARRALIA.Maplib wraps, which is not
// served; only the members this project calls. Map sets are kept in plain text .set files (SetFile.cs);
// there is no map window or receiver, so navigation reports no position.
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace MapLibrary
{
	public struct tagRECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}

	/// <summary>Map set basic data as the native side holds it (paths of up to 260 characters).</summary>
	public unsafe struct _MapData
	{
		public fixed char Name[260];
		public fixed char Directory[260];
		public fixed char SetFileName[260];
		public double NativeScale;
		public int BitDepth;
		public int nCompression;
	}

	/// <summary>An opened map set: projection, datum, zone, tile count and the bounds of all tiles.</summary>
	public struct _mapset
	{
		public int Projection;
		public int Datum;
		public int Zone;
		public int NumTiles;
		public double Top;
		public double Left;
		public double Bottom;
		public double Right;
	}

	public static unsafe class Module1
	{
		public const int ML_OK = 0;
		public const int ML_E_FILE = 1;
		public const int ML_E_FORMAT = 2;

		private static int s_projection, s_datum, s_zone;
		private static double s_scale = 1.0;

		public static int ml_InitMapLib(int flags)
		{
			return ML_OK;
		}

		/// <summary>Projection, datum and zone written into set files that appends create.</summary>
		public static int ml_SetAppendToMapSetPDZ(int iProjection, int iDatum, int iZone)
		{
			s_projection = iProjection;
			s_datum = iDatum;
			s_zone = iZone;
			return ML_OK;
		}

		/// <summary>
		/// Appends the tile (x, y, width, height in pixels of an image whose top-left pixel is at
		/// left/top, pixel sizes pixelWidth/pixelHeight) to the set file.
		/// </summary>
		public static int ml_AppendToMapSet(double pixelWidth, double pixelHeight, double left, double top,
			int x, int y, int width, int height, string setPath, string directory, string fileName, string name)
		{
			double l = left + x * pixelWidth, t = top + y * pixelHeight;
			string tile = Path.Combine(directory, fileName.TrimStart('\\', '/'));
			return SetFile.Append(setPath, name, s_projection, s_datum, s_zone,
				new SetFile.Tile(tile, l, t, l + width * pixelWidth, t + height * pixelHeight, width, height));
		}

		public static int ml_ReformatMapset(string setPath)
		{
			return SetFile.Reformat(setPath);
		}

		/// <summary>Opens a set file; null when it cannot be read.</summary>
		public static _mapset* ml_OpenMapSet(string setPath)
		{
			SetFile set = SetFile.Read(setPath);
			if (set == null)
				return null;
			_mapset* pms = (_mapset*)Marshal.AllocHGlobal(sizeof(_mapset));
			*pms = set.Summary();
			return pms;
		}

		public static void ml_ReleaseMapSet(_mapset* pms)
		{
			if (pms != null)
				Marshal.FreeHGlobal((IntPtr)pms);
		}

		public static _MapData* ml_CreateMapData(string name, string directory, string setFileName,
			double nativeScale, int bitDepth, int nCompression)
		{
			_MapData* pmd = (_MapData*)Marshal.AllocHGlobal(sizeof(_MapData));
			Copy(name, pmd->Name);
			Copy(directory, pmd->Directory);
			Copy(setFileName, pmd->SetFileName);
			pmd->NativeScale = nativeScale;
			pmd->BitDepth = bitDepth;
			pmd->nCompression = nCompression;
			return pmd;
		}

		public static void ml_ReleaseMapData(_MapData* pmd)
		{
			if (pmd != null)
				Marshal.FreeHGlobal((IntPtr)pmd);
		}

		/// <summary>
		/// Adds a tile that has its own world file to the set file of the map data. The tile covers
		/// metersX by metersY from its top-left corner.
		/// </summary>
		public static int ml_AddTileToSetFile(_MapData* pmd, string fileName, double metersX, double metersY,
			int pixelsX, int pixelsY, int zone)
		{
			double pixelWidth, pixelHeight, left, top;
			int bands;
			string tile = Path.Combine(new string(pmd->Directory), fileName);
			int ret = ml_ReadGeoReferenceFile(tile, out pixelWidth, out pixelHeight, out left, out top, out bands);
			if (ret != ML_OK)
				return ret;
			return SetFile.Append(new string(pmd->SetFileName), new string(pmd->Name), s_projection, s_datum, zone,
				new SetFile.Tile(tile, left, top, left + metersX, top - metersY, pixelsX, pixelsY));
		}

		/// <summary>
		/// Reads the world file of an image: "name.jgw" style (first and last letter of the
		/// extension and "w"), else "name.wld". A world file carries no band count, so bands is 0.
		/// </summary>
		public static int ml_ReadGeoReferenceFile(string imagePath, out double pixelWidth, out double pixelHeight,
			out double left, out double top, out int bands)
		{
			pixelWidth = pixelHeight = left = top = 0;
			bands = 0;
			string ext = Path.GetExtension(imagePath);
			string path = ext.Length > 2 ? Path.ChangeExtension(imagePath, ext.Substring(0, 2) + ext[ext.Length - 1] + "w") : null;
			if (path == null || !File.Exists(path))
				path = Path.ChangeExtension(imagePath, ".wld");
			if (!File.Exists(path))
				return ML_E_FILE;
			string[] lines = File.ReadAllLines(path);
			double[] v = new double[6];
			for (int i = 0; i < 6; i++)
			{
				if (i >= lines.Length || !double.TryParse(lines[i], System.Globalization.NumberStyles.Float,
					System.Globalization.CultureInfo.InvariantCulture, out v[i]))
					return ML_E_FORMAT;
			}
			pixelWidth = v[0];
			pixelHeight = v[3];
			left = v[4];
			top = v[5];
			return ML_OK;
		}

		public static int ml_CreateMapsetBoundsShapefile(string group, string segment, string mapset, DateTime completion,
			int zone, double pixelSizeX, double pixelSizeY, string baseDirectory, bool bLatLong)
		{
			return BoundsShapefile.Create(group, segment, mapset, completion, zone, pixelSizeX, pixelSizeY, baseDirectory, bLatLong);
		}

		/// <summary>No receiver is connected to the stand-in.</summary>
		public static bool ml_NavigationGetCurrentPositionInLatLong(out double lat, out double lon)
		{
			lat = lon = 0;
			return false;
		}

		/// <summary>No map is shown by the stand-in, so there is no screen centre.</summary>
		public static bool ml_NavigationGetCenterOfScreenPositionInLatLong(ref double lat, ref double lon)
		{
			return false;
		}

		/// <summary>The installed font file of a face name, from the Windows font list; "" if unknown.</summary>
		public static string ml_GetFontFileName(string faceName)
		{
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts"))
			{
				object file = key == null ? null : key.GetValue(faceName + " (TrueType)");
				return file == null ? "" : file.ToString();
			}
		}

		public static void InitializeScaling(int hwnd, double dblScale)
		{
			s_scale = dblScale;
		}

		public static double WindowScaleX()
		{
			return s_scale;
		}

		public static double WindowScaleY()
		{
			return s_scale;
		}

		public static void RescaleRect(tagRECT* prect)
		{
			prect->left = (int)(prect->left * s_scale);
			prect->top = (int)(prect->top * s_scale);
			prect->right = (int)(prect->right * s_scale);
			prect->bottom = (int)(prect->bottom * s_scale);
		}

		private static void Copy(string s, char* dest)
		{
			s = s ?? "";
			int n = Math.Min(s.Length, 259);
			for (int i = 0; i < n; i++)
				dest[i] = s[i];
			dest[n] = '\0';
		}
	}
}
