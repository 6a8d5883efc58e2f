/*
 * Enumerates three license types: None, Studio and Lite.
 */
namespace GARRALIA.DataInterchangeUI.ArcGIS
{
    public enum MidaLiaLicenseType
    {
        None,
        Studio,
        Lite
    }
}
