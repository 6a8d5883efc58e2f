/*
 * Names kinds of data store as enum values numbered from zero, Access through Unknown (5).
 */
namespace GARRALIA.DataInterchange.ArcGIS
{
	public enum EsriDbType
	{
		Access,
		FileGdb,
		SDE,
		Shape,
		RasterFolder,
		Unknown
	}
}
