/*
 * Declares the IUnknown-based callback interface for progress and log messages, so its method
 * order is fixed by the native vtable. Each callback passes pCancel in and out, letting the
 * receiver set it and have the new value reach the caller.
 */
using DiffCorr;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PFOCorrectControllerLib
{
    [Guid("8C9E919D-112D-45CB-A838-2707F3459EF2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation)]
    [ComImport]
    public interface ICorrectControllerEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProgress([In] int ProgressValue, [In][MarshalAs(UnmanagedType.BStr)] string Operation, [In][Out] ref bool pCancel);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnLog([In][ComAliasName("DiffCorr.tgaCorrectLogDetailLevel")] tgaCorrectLogDetailLevel DetailLevel, [In][MarshalAs(UnmanagedType.BStr)] string Description, [In][Out] ref bool pCancel);
    }
}
