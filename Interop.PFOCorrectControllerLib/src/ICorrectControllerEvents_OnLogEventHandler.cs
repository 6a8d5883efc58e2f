/*
 * Delegate type for OnLog handlers; a handler may set pCancel to pass a value back to the caller.
 */
using DiffCorr;
using System.Runtime.InteropServices;

namespace PFOCorrectControllerLib
{
    [ComVisible(false)]
    public delegate void ICorrectControllerEvents_OnLogEventHandler([In][ComAliasName("DiffCorr.tgaCorrectLogDetailLevel")] tgaCorrectLogDetailLevel DetailLevel, [In][MarshalAs(UnmanagedType.BStr)] string Description, [In][Out] ref bool pCancel);
}
