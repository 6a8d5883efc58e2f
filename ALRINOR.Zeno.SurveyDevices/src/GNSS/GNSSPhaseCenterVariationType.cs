/*
 * Lists phase center variation models: unknown, azimuth and elevation dependent, or spherical
 * harmonics.
 */
namespace ALRINOR.Zeno.GNSS
{
    internal enum GNSSPhaseCenterVariationType
    {
        Unknown                     = 0,
        AzimuthElevationDependent   = 1,
        SphericalHarmonics          = 2
    }
}
