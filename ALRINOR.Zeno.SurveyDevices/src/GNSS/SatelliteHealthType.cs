/*
 * Gives satellite health, where zero means healthy and one means unhealthy.
 */
namespace ALRINOR.Zeno.GNSS
{
    internal enum SatelliteHealthType
    {
        Healthy     = 0,
        UnHealthy   = 1
    }
}
