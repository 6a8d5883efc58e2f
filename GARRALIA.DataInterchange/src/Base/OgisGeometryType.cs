/*
 * Geometry kinds from Unknown (0) up to the multi-part types (7).
 */
namespace GARRALIA.DataInterchange.Base
{
    public enum OgisGeometryType
    {
        Unknown = 0,
        Point = 1,
        Line = 2,
        Polygon = 3,
        Collection = 4,
        Multipoint = 5,
        Multiline = 6,
        Multipolygon = 7
    }
}
