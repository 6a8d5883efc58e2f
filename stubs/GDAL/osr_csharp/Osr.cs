// Stand-in for GDAL's C# binding (OSGeo.OSR), which is not served; only the members this project calls.
// Every call goes to Debian's native GDAL through its C API (libgdal.so.32, package libgdal32).
// The callers were written for GDAL 1/2: coordinates are passed longitude (x) first and PROJ.4 strings such as
// "+proj=UTM ..." name the projection in capitals. GDAL 3 keeps both only when asked: each spatial reference
// uses the traditional GIS axis order, and the +proj= name is lower-cased as the old parser matched it.
using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace OSGeo.OSR
{
	public class SpatialReference
	{
		private const string Lib = "libgdal.so.32";

		[DllImport(Lib)] private static extern IntPtr OSRNewSpatialReference(string wkt);
		[DllImport(Lib)] private static extern void OSRSetAxisMappingStrategy(IntPtr h, int strategy);
		[DllImport(Lib)] private static extern int OSRImportFromProj4(IntPtr h, string proj4);
		[DllImport(Lib)] private static extern int OSRExportToWkt(IntPtr h, out IntPtr wkt);
		[DllImport(Lib)] private static extern int OSRSetWellKnownGeogCS(IntPtr h, string name);
		[DllImport(Lib)] private static extern void VSIFree(IntPtr p);

		internal readonly IntPtr Handle;

		public SpatialReference(string wkt)
		{
			Handle = OSRNewSpatialReference(wkt);
			OSRSetAxisMappingStrategy(Handle, 0);
		}

		public int ImportFromProj4(string proj4)
		{
			return OSRImportFromProj4(Handle, Regex.Replace(proj4, @"\+proj=\w+", m => m.Value.ToLowerInvariant()));
		}

		public int ExportToWkt(out string argout)
		{
			IntPtr p;
			int err = OSRExportToWkt(Handle, out p);
			argout = p == IntPtr.Zero ? "" : Marshal.PtrToStringAnsi(p);
			VSIFree(p);
			return err;
		}

		public int SetWellKnownGeogCS(string name)
		{
			return OSRSetWellKnownGeogCS(Handle, name);
		}
	}

	public class CoordinateTransformation
	{
		[DllImport("libgdal.so.32")] private static extern IntPtr OCTNewCoordinateTransformation(IntPtr src, IntPtr dst);
		[DllImport("libgdal.so.32")] private static extern int OCTTransform(IntPtr h, int count, double[] x, double[] y, double[] z);

		private readonly IntPtr _h;

		public CoordinateTransformation(SpatialReference src, SpatialReference dst)
		{
			_h = OCTNewCoordinateTransformation(src.Handle, dst.Handle);
			if (_h == IntPtr.Zero)
				throw new ApplicationException("No coordinate transformation between the two spatial references.");
		}

		/// <summary>Transforms (x, y, z) into argout[0..2].</summary>
		public void TransformPoint(double[] argout, double x, double y, double z)
		{
			double[] ax = { x }, ay = { y }, az = { z };
			OCTTransform(_h, 1, ax, ay, az);
			argout[0] = ax[0];
			argout[1] = ay[0];
			argout[2] = az[0];
		}
	}
}
