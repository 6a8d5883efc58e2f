/*
 * Declares the one-method dispatch event interface reporting input panel height and up state,
 * together with a managed delegate carrying the same two parameters.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LorreDex
{
    [Guid("FDC254DD-078A-4338-A82E-6C4C5009D2AD")]
    [TypeLibType((short)4096)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _IInputPanelEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void IsUpChanged([In] int lInputPanelHeight, [In] bool bUp);
    }

    [ComVisible(false)]
    public delegate void _IInputPanelEvents_IsUpChangedEventHandler([In] int lInputPanelHeight, [In] bool bUp);
}
