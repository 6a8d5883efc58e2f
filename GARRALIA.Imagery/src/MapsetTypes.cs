/*
 * Declares the shared types of the imagery code: callback signatures for reporting tiling,
 * reprojection and per-file progress, enums for image format, source datum and mapset group
 * segmentation, and a four-sided Extent. Nothing here holds state or runs; callers raise the
 * delegates and fill the struct themselves.
 */
using System;
using System.Drawing.Imaging;
using OSGeo.OSR;
using OSGeo.GDAL;

#region delegates
public delegate void Mapset_TilingComplete( string strGroup, string strMapset, bool bSuccess );
/// <summary>
/// Returns GDAL's CPLErr, so a handler reports whether reprojecting the source dataset into the
/// output dataset, given both WKT strings, succeeded.
/// </summary>
public delegate OSGeo.GDAL.CPLErr Mapset_ReprojectImage( Dataset datasetSource, Dataset datasetOutput, string strWktSource, string strWktOutput );
public delegate void Mapset_ProgressTile( string strTile, int iTile, int iTileCount );
public delegate void Mapset_ProgressSegment( string strSegmentName, int iSegment, int iSegmentCount );
public delegate void Mapset_FileProgress( string strImageFile, int iFile, int iFileCount );
public delegate void Mapset_ProgressInfo( string strInfo );
#endregion

namespace GARRALIA.Imagery
{
	#region enums

	public enum ImageType
	{
		Unknown = 0,
		JPEG = 1,
		JPEG2000 = 2,
		TIFF = 3,
		MrSid	= 4,
		PNG = 5
	};

	/// <summary>
	/// Unknown is 0, the default of an unset field; ProjectionFile.Read leaves the datum at Unknown
	/// unless it recognises WGS 84, NAD 83 or NAD 27.
	/// </summary>
	public enum SourceDatum
	{
		Unknown = 0,
		WGS_84 = 1,
		NAD_83 = 2,
		NAD_27 = 3
	};

	public enum MapsetGroupSegmentation
	{
		Unknown = 0,
		Single = 1,
		TwoNorthSouth = 2,
		TwoEastWest = 3,
		Four = 4,
		Nine = 5
	};

	#endregion

	#region structures
	public struct Extent
	{
		public double	dblLeft;
		public double	dblTop;
		public double	dblRight;
		public double	dblBottom;
	};
	#endregion


	#region delegates OSMMapset
	//	OSMMapset tms export delegates
	public delegate void OSMMapset_CreatingMapsetGroup( string strGroup, int iZone, int iMaxZoom );
	public delegate void OSMMapset_ProgressInfo( string strProgressInfo );
	public delegate void OSMMapset_ReprojectCount( int iCount );
	public delegate void OSMMapset_ReprojectTotalCount( int iTotalCount );
	public delegate void OSMMapset_ZoomLevelComplete( int iZoom );
	public delegate void OSMMapset_MapsetComplete( bool bSuccess );
	public delegate void OSMMapset_MapsetError( string strMessage );
	#endregion
}
