// Stand-in for MidaLia.MapControls.ucOSM, the WPF OpenStreetMap control of a library that is not in the repository;
// only the members this project calls. It shows no map and downloads nothing (no network here): a download
// request takes the extent as given and reports at once that no tiles were fetched, so building goes on from
// whatever the tile cache (MapControl.TileGenerator.CacheFolder) already holds.
using System.Windows;
using System.Windows.Controls;

namespace MidaLia.MapControls
{
	public delegate void ucOSM_DownloadTilesComplete();
	public delegate void ucOSM_DownloadTileCount(int iZoomCount, int iZoomTotalCount, int iZoom, int iOfTotalCount);
	public delegate void ucOSM_DownloadTotalTileCount(int iTotalCount);

	public class ucOSM : UserControl
	{
		public static int MinZoom = 8;
		public static int MaxZoom = 18;

		public event ucOSM_DownloadTilesComplete DownloadTilesComplete;
		public event ucOSM_DownloadTileCount DownloadTileCount;
		public event ucOSM_DownloadTotalTileCount DownloadTotalTileCount;

		public bool SkipOSMDownload { get; set; }

		public int Zoom { get; set; }

		/// <summary>The extent shown (latitude/longitude): what CenterMap last set.</summary>
		public Rect MapExtent { get; private set; }

		/// <summary>The extent of the last download request.</summary>
		public Rect FullDownloadExtentLL { get; private set; }

		public void CenterMap(double dblLat, double dblLong, int iZoom)
		{
			Zoom = iZoom;
			double half = 180.0 / (1 << iZoom);
			MapExtent = new Rect(dblLong - half, dblLat - half / 2, 2 * half, half);
		}

		public void DownloadMapExtent(Rect rectExtentLL, int iMaxZoom)
		{
			FullDownloadExtentLL = rectExtentLL;
			if (DownloadTotalTileCount != null)
				DownloadTotalTileCount(0);
			if (DownloadTilesComplete != null)
				DownloadTilesComplete();
		}

		public void Cancel()
		{
		}
	}
}
