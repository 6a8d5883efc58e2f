/*
 * How a table's feature geometry is stored; None means no storage type.
 */
namespace GARRALIA.DataInterchange.Base
{
    public enum FeatureStorageType
    {
        None = 0,
        Discrete = 1,
        Binary = 2,
        Native = 3
    }
}
