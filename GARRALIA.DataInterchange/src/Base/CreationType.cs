/*
 * Kinds of source that a database or document can be created from.
 */
namespace GARRALIA.DataInterchange.Base
{
    public enum CreationType
    {
        AccessFileName = 0,
        RawConnectionString = 1,
        PersonalGeoDBFileName = 2,
        MxDocument = 3
    }
}
