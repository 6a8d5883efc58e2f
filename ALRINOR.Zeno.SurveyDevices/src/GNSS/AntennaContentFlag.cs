/*
 * Holds separate antenna content bits, so 0x01 | 0x02 gives the mask 0x03.
 */
namespace ALRINOR.Zeno.GNSS
{
    internal struct AntennaContentFlag
    {
        public const byte L1_ANTENNA            = 0x01;
        public const byte PHASE_CENTER_CORRECTIONS  = 0x02;
    }
}
