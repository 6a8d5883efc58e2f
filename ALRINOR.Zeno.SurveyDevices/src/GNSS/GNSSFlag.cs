/*
 * Holds bit flags that mark which systems' satellites were used.
 */
namespace ALRINOR.Zeno.GNSS
{
    internal struct GNSSFlag
    {
        public const byte GPS_SATS_USED     = 0x01;
        public const byte GLONASS_SATS_USED = 0x02;
    }
}
