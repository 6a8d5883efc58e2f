/*
 * Lists two code types, P code as 1 and C/A code as 2; zero has no name.
 */
namespace ALRINOR.Zeno.GNSS
{
    internal enum P2CodeType
    {
        PCode       = 1,
        CACode      = 2
    }
}
