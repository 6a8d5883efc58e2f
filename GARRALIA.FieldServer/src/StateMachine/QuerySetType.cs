/*
 * Four query set kinds; the default value zero is BatchFeatureSet.
 */
namespace GARRALIA.FieldServer.StateMachine
{
    public enum QuerySetType
    {
        BatchFeatureSet,
        SpatialFilterSet,
        Browse,
        user,
    }
}
