/*
 * Declares the IUnknown-based wizard interface, so its three methods must stay in native vtable
 * order. The position is set and read as a left and top pair in a single call, and Show returns a
 * pfoCorrectSetupWizardResult.
 */
using stdole;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PFOCorrectControllerLib
{
    [Guid("1D2EC6DE-8317-4B95-9E87-EF4377ECD230")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface ICorrectSetupWizard
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void put_WizardTopLeft([In] int WizardLeft, [In] int WizardTop);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void get_WizardTopLeft(out int pWizardLeft, out int pWizardTop);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: ComAliasName("PFOCorrectControllerLib.pfoCorrectSetupWizardResult")]
        pfoCorrectSetupWizardResult Show([In][ComAliasName("stdole.OLE_HANDLE")] int hParentWnd, [In][MarshalAs(UnmanagedType.BStr)] string Title, [In][ComAliasName("PFOCorrectControllerLib.pfoCorrectSetupWizardPage")] pfoCorrectSetupWizardPage StartPage, [In] bool ShowFinish);
    }
}
