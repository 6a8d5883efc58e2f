/*
 * Holds a string key, a boolean value and a second boolean flag.
 */
namespace GARRALIA.FieldServer.Web.Models.Shared
{
    public class KeyValuePairStringBool
    {
        public string Key { get; set; }
        public bool Value { get; set; }
        public bool pairIsWindows { get; set; }
    }
}
