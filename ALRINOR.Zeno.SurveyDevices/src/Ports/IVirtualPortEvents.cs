/*
 * Exposes DataReceived as an event using the SerialDataReceivedEventHandler delegate type.
 */
namespace ALRINOR.Zeno.Ports
{
  public interface IVirtualPortEvents
  {
    event System.IO.Ports.SerialDataReceivedEventHandler DataReceived;
  }
}
