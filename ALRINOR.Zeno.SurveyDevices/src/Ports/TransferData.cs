/*
 * Bundles a version, timeout, byte count and raw buffer pointer.
 */
namespace ALRINOR.Zeno.Ports
{
  internal struct TransferData
  {
    public int Version;
    public int Timeout;
    public int NoOfBytes;
    public System.IntPtr lpBuffer;
  };
}
