/*
 * Lists satellite block configurations, with block 1 as 0 and block 2 as 1.
 */
namespace ALRINOR.Zeno.GNSS
{
    internal enum SVConfiguration
    {
        SatelliteBlock1     = 0,
        SatelliteBlock2		= 1
    }
}
