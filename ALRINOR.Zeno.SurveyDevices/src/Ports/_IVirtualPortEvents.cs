/*
 * Declares a COM-visible, IUnknown-based DataReceived callback that takes no arguments, unlike the
 * handler-typed event.
 */
using System;
using System.IO.Ports;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.Ports
{
  [Guid("B52ED849-F1E8-4551-AF14-FD5A9ED50DB7"),
   ComVisible(true),
   InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface _IVirtualPortEvents
  {
    void DataReceived();
  };
}
