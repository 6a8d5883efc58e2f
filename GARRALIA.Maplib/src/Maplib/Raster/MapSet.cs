using System;
using MapLibrary;

namespace GARRALIA.Maplib.Raster
{
	/// <summary>
	/// Map set basic data.
	/// </summary>
	public class MapSetData
	{
		public string Name;
		public string Directory;
		public string SetFileName;

		public double NativeScale;

		public int   BitDepth;
		public int   nCompression;

        /// <summary>
        /// Presumably added to southern hemisphere coordinate values so they stay positive; the
        /// shown code never uses it.
        /// </summary>
        public const int SOUTHERN_HEMISPHERE_OFFSET = 10000000;
	}

	/// <summary>
	/// Handle raster map sets.
	/// </summary>
	public partial class MapSet : IDisposable
	{
		#region Members

		unsafe private _MapData* _mapdata;
		unsafe private _mapset*  _pms;

		#endregion
		
		#region Construction
		
		/// <summary>
		/// The static constructor runs once per application domain, before the first instance or
		/// static member of MapSet is used.
		/// </summary>
		static MapSet()
		{
			Initialize();
		}

        private static void Initialize()
		{
			Module1.ml_InitMapLib(0);
		}

        public unsafe MapSet() : base()
		{
			// The library is initialized again for every instance, not only once by the static
			// constructor.
			Module1.ml_InitMapLib(0);

			_mapdata = null;
			_pms     = null;
		}

		/// <summary>
		/// A map set whose tiles AddTileToSetFile catalogues in data.SetFileName.
		/// </summary>
		public unsafe MapSet(MapSetData data) : this()
		{
			_mapdata = Module1.ml_CreateMapData(data.Name, data.Directory, data.SetFileName,
				data.NativeScale, data.BitDepth, data.nCompression);
		}

		/// <summary>
		/// Opens an existing .set file for Zone and Bounds.
		/// </summary>
		public unsafe MapSet(string strSetFilePath) : this()
		{
			_pms = Module1.ml_OpenMapSet(strSetFilePath);
		}

        #endregion

		#region Public Methods

        /// <summary>
        /// Returns the native library's result code unchanged; the three values are passed through
        /// with no range check.
        /// </summary>
        public int SetAppendToMapSetPDZ(int iProjection,
                                           int iDatum,
                                           int iZone)
        {
            return Module1.ml_SetAppendToMapSetPDZ(iProjection, iDatum, iZone);
        }

		/// <summary>
		/// Appends one tile (pixel rectangle iX, iY, iWidth, iHeight of an image whose top-left
		/// pixel lies at dblLeft, dblTop) to the set file strSetPath, using the projection, datum and
		/// zone of SetAppendToMapSetPDZ.
		/// </summary>
		public int AppendToMapSet(double dblPixelWidth, double dblPixelHeight, double dblLeft, double dblTop,
			int iX, int iY, int iWidth, int iHeight, string strSetPath, string strDirectory, string strFileName, string strName)
		{
			return Module1.ml_AppendToMapSet(dblPixelWidth, dblPixelHeight, dblLeft, dblTop,
				iX, iY, iWidth, iHeight, strSetPath, strDirectory, strFileName, strName);
		}

		/// <summary>
		/// Sorts the set file once every tile has been appended.
		/// </summary>
		public int ReformatMapset(string strSetPath)
		{
			return Module1.ml_ReformatMapset(strSetPath);
		}

		public int CreateMapsetBoundsShapefile(string strGroup, string strSegment, string strMapset, DateTime dtCompletion,
			int iZone, double dblPixelSizeX, double dblPixelSizeY, string strBaseDirectory, bool bLatLong)
		{
			return Module1.ml_CreateMapsetBoundsShapefile(strGroup, strSegment, strMapset, dtCompletion,
				iZone, dblPixelSizeX, dblPixelSizeY, strBaseDirectory, bLatLong);
		}

		/// <summary>
		/// Reads the world file of an image: pixel width and height, then the left and top of the
		/// top-left pixel. Throws when it is missing or unreadable.
		/// </summary>
		public void ReadGeoReferenceFile(string strImagePath, ref double dblPixelWidth, ref double dblPixelHeight,
			ref double dblLeft, ref double dblTop, ref int iNumBands)
		{
			if (Module1.ml_ReadGeoReferenceFile(strImagePath, out dblPixelWidth, out dblPixelHeight,
					out dblLeft, out dblTop, out iNumBands) != 0)
				throw new System.IO.IOException("No readable world file for " + strImagePath);
		}

		public unsafe int AddTileToSetFile(string strFileName, double dblMetersX, double dblMetersY,
			int iPixelsX, int iPixelsY, int iZone)
		{
			if (_mapdata == null)
				throw new InvalidOperationException("The map set has no MapSetData.");
			return Module1.ml_AddTileToSetFile(_mapdata, strFileName, dblMetersX, dblMetersY, iPixelsX, iPixelsY, iZone);
		}

		/// <summary>
		/// Zone of the opened set; false (zone unchanged) when no set is open.
		/// </summary>
		public unsafe bool Zone(ref int iZone)
		{
			if (_pms == null)
				return false;
			iZone = _pms->Zone;
			return true;
		}

		/// <summary>
		/// Bounds of all tiles of the opened set; false (values unchanged) when no set is open or
		/// it has no tiles.
		/// </summary>
		public unsafe bool Bounds(ref double dblTop, ref double dblLeft, ref double dblBottom, ref double dblRight)
		{
			if (_pms == null || _pms->NumTiles == 0)
				return false;
			dblTop = _pms->Top;
			dblLeft = _pms->Left;
			dblBottom = _pms->Bottom;
			dblRight = _pms->Right;
			return true;
		}

		public unsafe void ReleaseMapSet()
		{
			Module1.ml_ReleaseMapSet(_pms);
			Module1.ml_ReleaseMapData(_mapdata);
			_pms = null;
			_mapdata = null;
		}

		#endregion


		#region System.IDisposable implementation
	
		protected virtual void Dispose(bool disposing)
		{
			// Only explicit disposal releases the map set; a false argument releases nothing.
			if (disposing)
			{
				ReleaseMapSet();
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	
		#endregion
	}
}
