/*
 * Lists time status grades with spaced codes from 0 to 180; the values rise from undefined through
 * coarse to fine.
 */
namespace ALRINOR.Zeno.GNSS
{
    internal enum ObsTimeStatus 
    {
        Undefined       = 0,
        Unknown         = 20,
        Approximate     = 60,
        CoarseAdjusting = 80,
        Coarse          = 100,
        CoarseSteering  = 120,
        FreeWheeling    = 130,
        FineAdjusting   = 140,
        Fine            = 160,
        FineSteering    = 180
    }
}
