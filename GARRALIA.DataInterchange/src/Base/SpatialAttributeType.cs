/*
 * Marks which spatial role an attribute plays; None (0) means it has none.
 */
namespace GARRALIA.DataInterchange.Base
{
    public enum SpatialAttributeType
    {
        None = 0,
        X = 1,
        Y = 2,
        Z = 3,
        M = 4,
        Shape = 5,
        Projection = 6,
        Datum = 7,
        Zone = 8
    }
}
