/*
 * Creatable COM class exposing ICorrectWizard. Its extern Show forwards the parent handle and the
 * VARIANT InitialParam to the registered COM object and returns that object's bool result.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PFOCorrectControllerLib
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("9423BA36-47D2-4CF6-9A67-BF445095BAF5")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public class PFOCorrectWizardClass : ICorrectWizard, PFOCorrectWizard
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Show([In][ComAliasName("stdole.OLE_HANDLE")] int hParentWnd, [In][MarshalAs(UnmanagedType.Struct)] object InitialParam);
    }
}
