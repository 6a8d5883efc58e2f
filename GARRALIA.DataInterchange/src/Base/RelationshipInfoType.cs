/*
 * Kinds of relationship information; Constraint is 0, the default value.
 */
namespace GARRALIA.DataInterchange.Base
{
    public enum RelationshipInfoType
    {
        Constraint = 0,
        Generic = 1,
        Unknown = 2
    }
}
