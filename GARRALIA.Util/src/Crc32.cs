/*
 * Computes a CRC-32 checksum over a byte array, using a byte-wise lookup table that is built once
 * when the class is first used.
 */
namespace GARRALIA.Util
{
    /// <summary>
    /// The standard CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320), as zip uses it.
    /// </summary>
    public static class Crc32
    {
        static readonly uint[] _table = CreateTable();

        static uint[] CreateTable()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                // Entry i is the remainder of byte i after eight reflected shift-and-xor steps.
                uint c = i;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                table[i] = c;
            }
            return table;
        }

        public static uint Get(byte[] data)
        {
            // The register starts as all ones and the result is inverted, as the standard
            // requires. Empty data gives 0.
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
                crc = _table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFF;
        }
    }
}
