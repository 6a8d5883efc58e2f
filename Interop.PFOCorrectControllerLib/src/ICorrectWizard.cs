/*
 * Declares a one-method IUnknown-based wizard interface whose Show takes a parent window handle as
 * a 32-bit int and an initial parameter marshaled as a VARIANT, and returns a bool.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PFOCorrectControllerLib
{
    [Guid("72ED698B-60CE-477E-AF52-C5307570DACB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation)]
    [ComImport]
    public interface ICorrectWizard
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Show([In][ComAliasName("stdole.OLE_HANDLE")] int hParentWnd, [In][MarshalAs(UnmanagedType.Struct)] object InitialParam);
    }
}
