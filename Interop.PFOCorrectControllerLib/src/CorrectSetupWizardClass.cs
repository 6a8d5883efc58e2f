/*
 * Creatable COM class for the setup wizard whose extern members forward to the registered COM
 * object. Callers set the wizard's position with put_WizardTopLeft, read it back with
 * get_WizardTopLeft, and open the wizard with Show. Show takes a parent window handle as a 32-bit
 * int, a BSTR title, a start page and the ShowFinish flag, and returns a
 * pfoCorrectSetupWizardResult.
 */
using stdole;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PFOCorrectControllerLib
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("905A5950-429E-4B01-8631-8DE851FE1EBF")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public class CorrectSetupWizardClass : ICorrectSetupWizard, CorrectSetupWizard
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void put_WizardTopLeft([In] int WizardLeft, [In] int WizardTop);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void get_WizardTopLeft(out int pWizardLeft, out int pWizardTop);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: ComAliasName("PFOCorrectControllerLib.pfoCorrectSetupWizardResult")]
        public virtual extern pfoCorrectSetupWizardResult Show([In][ComAliasName("stdole.OLE_HANDLE")] int hParentWnd, [In][MarshalAs(UnmanagedType.BStr)] string Title, [In][ComAliasName("PFOCorrectControllerLib.pfoCorrectSetupWizardPage")] pfoCorrectSetupWizardPage StartPage, [In] bool ShowFinish);
    }
}
