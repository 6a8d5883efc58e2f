/*
 * Holds bit flags that describe an interval; for example, STATIC with INTERVAL_ENDS gives 0x03.
 */
namespace ALRINOR.Zeno.GNSS
{
    internal struct IntervalFlag
    {
        public const byte STATIC            = 0x01;
        public const byte INTERVAL_ENDS     = 0x02;
        public const byte OBS_TIME_AVAILABLE= 0x04;
        public const byte GNSSINFO_AVAILABLE= 0x08;
    }
}
