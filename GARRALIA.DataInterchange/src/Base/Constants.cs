/*
 * Shared string constants: a "#DbName#" placeholder token and an internal creation label.
 */
namespace GARRALIA.DataInterchange.Base
{
    public static class Constants
    {
        public const string DB_PLACE_HOLDER = "#DbName#";
        internal const string ARCMAP_FILE_CREATION_STRING = "ArcMapFile";
    }
}
