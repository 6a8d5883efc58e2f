// Stand-in for GDAL's C# binding (OSGeo.GDAL), which is not served; only the members this project calls.
// Every call goes to Debian's native GDAL through its C API (libgdal.so.32, package libgdal32).
using System;
using System.Runtime.InteropServices;

namespace OSGeo.GDAL
{
	public enum CPLErr { CE_None = 0, CE_Debug = 1, CE_Warning = 2, CE_Failure = 3, CE_Fatal = 4 }

	public enum Access { GA_ReadOnly = 0, GA_Update = 1 }

	/// <summary>
	/// Only GDT_Unknown and GDT_Byte are defined, with GDAL's numbers; the real enum also lists the
	/// other pixel types, such as GDT_UInt16 and GDT_Float32.
	/// </summary>
	public enum DataType { GDT_Unknown = 0, GDT_Byte = 1 }

	/// <summary>
	/// Three of GDAL's resampling methods, with GDAL's numbers; the real enum goes on with cubic
	/// spline, Lanczos and more.
	/// </summary>
	public enum ResampleAlg { GRA_NearestNeighbour = 0, GRA_Bilinear = 1, GRA_Cubic = 2 }

	internal static class Native
	{
		internal const string Lib = "libgdal.so.32";

		[DllImport(Lib)] internal static extern void GDALAllRegister();
		[DllImport(Lib)] internal static extern IntPtr GDALOpen(string file, Access access);
		[DllImport(Lib)] internal static extern IntPtr GDALGetDriverByName(string name);
		[DllImport(Lib)] internal static extern IntPtr GDALCreate(IntPtr driver, string file, int x, int y, int bands, DataType type, string[] options);
		[DllImport(Lib)] internal static extern void GDALClose(IntPtr ds);
		[DllImport(Lib)] internal static extern int GDALGetRasterXSize(IntPtr ds);
		[DllImport(Lib)] internal static extern int GDALGetRasterYSize(IntPtr ds);
		[DllImport(Lib)] internal static extern int GDALGetRasterCount(IntPtr ds);
		[DllImport(Lib)] internal static extern CPLErr GDALGetGeoTransform(IntPtr ds, [Out] double[] transform);
		[DllImport(Lib)] internal static extern CPLErr GDALSetGeoTransform(IntPtr ds, double[] transform);
		[DllImport(Lib)] internal static extern IntPtr GDALGetProjectionRef(IntPtr ds);
		[DllImport(Lib)] internal static extern CPLErr GDALSetProjection(IntPtr ds, string wkt);
		[DllImport(Lib)] internal static extern int GDALGetGCPCount(IntPtr ds);
		[DllImport(Lib)] internal static extern IntPtr GDALGetRasterBand(IntPtr ds, int band);
		[DllImport(Lib)] internal static extern void GDALFlushCache(IntPtr ds);
		[DllImport(Lib)] internal static extern int GDALGetRasterBandXSize(IntPtr band);
		[DllImport(Lib)] internal static extern IntPtr GDALGetRasterColorTable(IntPtr band);
		[DllImport(Lib)] internal static extern CPLErr GDALSetRasterColorTable(IntPtr band, IntPtr table);
		[DllImport(Lib)] internal static extern CPLErr GDALRasterIO(IntPtr band, int rwFlag, int xOff, int yOff, int xSize, int ySize,
			[Out] byte[] buffer, int bufXSize, int bufYSize, DataType bufType, int pixelSpace, int lineSpace);
		[DllImport(Lib)] internal static extern IntPtr GDALGetColorEntry(IntPtr table, int index);
		[DllImport(Lib)] internal static extern CPLErr GDALReprojectImage(IntPtr src, string srcWkt, IntPtr dst, string dstWkt,
			ResampleAlg alg, double warpMemoryLimit, double maxError, Gdal.GDALProgressFuncDelegate progress, IntPtr progressArg, IntPtr options);
		[DllImport(Lib)] internal static extern IntPtr CPLGetLastErrorMsg();

		internal static string String(IntPtr p)
		{
			return p == IntPtr.Zero ? "" : Marshal.PtrToStringAnsi(p);
		}

		internal static ApplicationException Error()
		{
			return new ApplicationException(String(CPLGetLastErrorMsg()));
		}
	}

	public class Gdal
	{
		public delegate int GDALProgressFuncDelegate(double Complete, IntPtr Message, IntPtr Data);

		public static void AllRegister()
		{
			Native.GDALAllRegister();
		}

		/// <summary>Opens a raster; throws with GDAL's message when it cannot be opened.</summary>
		public static Dataset Open(string utf8_path, Access eAccess)
		{
			IntPtr h = Native.GDALOpen(utf8_path, eAccess);
			if (h == IntPtr.Zero)
				throw Native.Error();
			return new Dataset(h);
		}

		public static Driver GetDriverByName(string name)
		{
			IntPtr h = Native.GDALGetDriverByName(name);
			return h == IntPtr.Zero ? null : new Driver(h);
		}

		/// <summary>Warps src into dst (the C API takes each dataset followed by its WKT).</summary>
		public static CPLErr ReprojectImage(Dataset src_ds, Dataset dst_ds, string src_wkt, string dst_wkt, ResampleAlg eResampleAlg,
			double WarpMemoryLimit, double maxerror, GDALProgressFuncDelegate callback, string callback_data)
		{
			// callback_data is ignored and a null progress argument is passed, whereas the real
			// binding hands that value on to the callback.
			CPLErr err = Native.GDALReprojectImage(src_ds.Handle, src_wkt, dst_ds.Handle, dst_wkt, eResampleAlg, WarpMemoryLimit, maxerror,
				callback, IntPtr.Zero, IntPtr.Zero);
			GC.KeepAlive(callback);
			return err;
		}
	}

	public class Driver
	{
		private readonly IntPtr _h;

		internal Driver(IntPtr h)
		{
			_h = h;
		}

		public Dataset Create(string utf8_path, int xsize, int ysize, int bands, DataType eType, string[] options)
		{
			string[] list = null;
			if (options != null)
			{
				list = new string[options.Length + 1];
				options.CopyTo(list, 0);
			}
			IntPtr h = Native.GDALCreate(_h, utf8_path, xsize, ysize, bands, eType, list);
			if (h == IntPtr.Zero)
				throw Native.Error();
			return new Dataset(h);
		}
	}

	/// <summary>
	/// There is no finalizer here, so a dataset that is never disposed is never closed and what it
	/// holds pending is not written; the real binding's finalizer disposes it.
	/// </summary>
	public class Dataset : IDisposable
	{
		private IntPtr _h;

		internal Dataset(IntPtr h)
		{
			_h = h;
		}

		internal IntPtr Handle
		{
			get { return _h; }
		}

		public int RasterXSize
		{
			get { return Native.GDALGetRasterXSize(_h); }
		}

		public int RasterYSize
		{
			get { return Native.GDALGetRasterYSize(_h); }
		}

		public int RasterCount
		{
			get { return Native.GDALGetRasterCount(_h); }
		}

		public void GetGeoTransform(double[] argout)
		{
			Native.GDALGetGeoTransform(_h, argout);
		}

		public CPLErr SetGeoTransform(double[] argin)
		{
			return Native.GDALSetGeoTransform(_h, argin);
		}

		public string GetProjection()
		{
			return Native.String(Native.GDALGetProjectionRef(_h));
		}

		public string GetProjectionRef()
		{
			return GetProjection();
		}

		public CPLErr SetProjection(string prj)
		{
			return Native.GDALSetProjection(_h, prj);
		}

		public int GetGCPCount()
		{
			return Native.GDALGetGCPCount(_h);
		}

		public Band GetRasterBand(int nBand)
		{
			IntPtr h = Native.GDALGetRasterBand(_h, nBand);
			return h == IntPtr.Zero ? null : new Band(h, this);
		}

		public void FlushCache()
		{
			Native.GDALFlushCache(_h);
		}

		/// <summary>Closes the dataset (writing what is pending); a second call does nothing.</summary>
		public void Dispose()
		{
			if (_h != IntPtr.Zero)
				Native.GDALClose(_h);
			_h = IntPtr.Zero;
		}
	}

	public class Band
	{
		private readonly IntPtr _h;
		private readonly Dataset _owner;

		internal Band(IntPtr h, Dataset owner)
		{
			_h = h;
			_owner = owner;
		}

		public int XSize
		{
			get { return Native.GDALGetRasterBandXSize(_h); }
		}

		/// <summary>The band's colour table (owned by the band), or null.</summary>
		public ColorTable GetColorTable()
		{
			IntPtr h = Native.GDALGetRasterColorTable(_h);
			return h == IntPtr.Zero ? null : new ColorTable(h, _owner);
		}

		public ColorTable GetRasterColorTable()
		{
			return GetColorTable();
		}

		public CPLErr SetColorTable(ColorTable arg)
		{
			return Native.GDALSetRasterColorTable(_h, arg.Handle);
		}

		/// <summary>Reads a window as bytes (GDT_Byte), resampled to buf_xSize by buf_ySize.</summary>
		public CPLErr ReadRaster(int xOff, int yOff, int xSize, int ySize, byte[] buffer, int buf_xSize, int buf_ySize, int pixelSpace, int lineSpace)
		{
			return Native.GDALRasterIO(_h, 0, xOff, yOff, xSize, ySize, buffer, buf_xSize, buf_ySize, DataType.GDT_Byte, pixelSpace, lineSpace);
		}
	}

	public class ColorTable
	{
		private readonly IntPtr _h;
		private readonly Dataset _owner;

		internal ColorTable(IntPtr h, Dataset owner)
		{
			_h = h;
			_owner = owner;
		}

		internal IntPtr Handle
		{
			get { return _h; }
		}

		public ColorEntry GetColorEntry(int entry)
		{
			ColorEntry ce = new ColorEntry();
			IntPtr p = Native.GDALGetColorEntry(_h, entry);
			if (p != IntPtr.Zero)
			{
				ce.c1 = Marshal.ReadInt16(p, 0);
				ce.c2 = Marshal.ReadInt16(p, 2);
				ce.c3 = Marshal.ReadInt16(p, 4);
				ce.c4 = Marshal.ReadInt16(p, 6);
			}
			return ce;
		}
	}

	public class ColorEntry
	{
		public short c1;
		public short c2;
		public short c3;
		public short c4;
	}
}
