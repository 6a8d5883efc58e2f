/*
 * Creatable COM class that implements the controller's event interface natively, so calling
 * OnProgress or OnLog forwards to the registered COM object. Both methods pass pCancel in and out
 * by reference, so the callee can change the flag the caller reads back.
 */
using DiffCorr;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PFOCorrectControllerLib
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("985A22FA-2BBB-4E7F-9DEE-F547E417FD4C")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public class CorrectEventHandlerClass : CorrectEventHandler, ICorrectControllerEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnProgress([In] int ProgressValue, [In][MarshalAs(UnmanagedType.BStr)] string Operation, [Out][In] ref bool pCancel);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnLog([In][ComAliasName("DiffCorr.tgaCorrectLogDetailLevel")] tgaCorrectLogDetailLevel DetailLevel, [In][MarshalAs(UnmanagedType.BStr)] string Description, [Out][In] ref bool pCancel);
    }
}
