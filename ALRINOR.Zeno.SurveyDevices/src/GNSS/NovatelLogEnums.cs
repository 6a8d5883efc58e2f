namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// Position type of the best position log.
    /// </summary>
    internal enum PositionType
    {
        NO_SOLUTION = 0,
        FIXEDPOS = 1,
        FIXEDHEIGHT = 2,
        DOPPLER_VELOCITY = 8,
        SINGLE = 16,
        PSRDIFF = 17,
        WAAS = 18,
        PROPAGATED = 19,
        OMNISTAR = 20,
        L1_FLOAT = 32,
        IONOFREE_FLOAT = 33,
        NARROW_FLOAT = 34,
        L1_INT = 48,
        WIDE_INT = 49,
        NARROW_INT = 50,
        RTK_DIRECT_INS = 51,
        OMNISTAR_HP = 64,
        OMNISTAR_XP = 65
    }

    /// <summary>
    /// Solution status of the best position log.
    /// </summary>
    internal enum SolutionStatus
    {
        SOL_COMPUTED = 0,
        INSUFFICIENT_OBS = 1,
        NO_CONVERGENCE = 2,
        SINGULARITY = 3,
        COV_TRACE = 4,
        TEST_DIST = 5,
        COLD_START = 6,
        V_H_LIMIT = 7,
        VARIANCE = 8,
        RESIDUALS = 9,
        INTEGRITY_WARNING = 13,
        PENDING = 18,
        INVALID_FIX = 19,
        UNAUTHORIZED = 20
    }

    /// <summary>
    /// Quality of the GPS time in a log header, rising with accuracy. KNOWN is the fine steered
    /// state in which the receiver time is used to set the clock.
    /// </summary>
    internal enum TimeStatus
    {
        UNKNOWN = 20,
        APPROXIMATE = 60,
        COARSEADJUSTING = 80,
        COARSE = 100,
        COARSESTEERING = 120,
        FREEWHEELING = 130,
        FINEADJUSTING = 140,
        FINE = 160,
        FINESTEERING = 180,
        KNOWN = FINESTEERING,
        SATTIME = 200
    }
}
