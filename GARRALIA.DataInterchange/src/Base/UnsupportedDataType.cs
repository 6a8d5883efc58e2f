/*
 * An empty class whose only member is a parameterless constructor.
 */
using GARRALIA.GeoDb;

namespace GARRALIA.DataInterchange.Base
{
    public class UnsupportedDataType
    {
        public UnsupportedDataType()
        {
        }
    }
}
