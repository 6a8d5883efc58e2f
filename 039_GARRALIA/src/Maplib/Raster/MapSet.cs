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
