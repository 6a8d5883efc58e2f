namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// Holds bit flags for parts of a position report; All is 1 | 2 | 4, which is 7.
    /// </summary>
    internal enum GNSSPositionInfoFlag
    {
        Unknown    = 0,
        Position   = 1,
        DOPValues  = 2,
        Quality    = 4,
        All        = (Position | DOPValues | Quality)
    }
}
