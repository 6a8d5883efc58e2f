/*
 * Exposes a Bluetooth port's settable 64-bit address and IntPtr handle.
 */
namespace ALRINOR.Zeno.Ports
{
  internal interface IBluetoothPort
  {
    long Address
    {
      get;
      set;
    }

    System.IntPtr Handle
    {
      get;
      set;
    }
  }
}
