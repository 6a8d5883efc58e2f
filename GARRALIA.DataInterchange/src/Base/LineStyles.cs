/*
 * Line drawing styles, numbered 0 to 9 with Solid as 0, the enum default.
 */
namespace GARRALIA.DataInterchange.Base
{
    public enum LineStyles
    {
        Solid = 0,
        Dash = 1,
        Dot = 2,
        DashDot = 3,
        DashDotDot = 4,
        DoubleLine = 5,
        DoubleDashLine = 6,
        TripleLine = 7,
        TripleDashLine = 8,
        TrackLine = 9
    }
}
