/*
 * Holds two reserved table names, each beginning with $$, as static strings.
 */
namespace GARRALIA.GeoDb
{
public class TableNames
{
	public static string METADATA = "$$Metadata";

	public static string RROFFSET = "$$RROffset";
}
}
