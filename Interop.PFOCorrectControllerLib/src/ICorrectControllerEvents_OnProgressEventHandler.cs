/*
 * Delegate type for OnProgress handlers; setting pCancel returns that value to the caller.
 */
using System.Runtime.InteropServices;

namespace PFOCorrectControllerLib
{
    [ComVisible(false)]
    public delegate void ICorrectControllerEvents_OnProgressEventHandler([In] int ProgressValue, [In][MarshalAs(UnmanagedType.BStr)] string Operation, [In][Out] ref bool pCancel);
}
