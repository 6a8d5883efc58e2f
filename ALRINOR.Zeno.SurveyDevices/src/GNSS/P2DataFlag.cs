/*
 * Holds a single bit flag, NavCommandOff, at 0x01.
 */
namespace ALRINOR.Zeno.GNSS
{
    internal enum P2DataFlag
    {
        NavCommandOff       = 0x01
    }
}
