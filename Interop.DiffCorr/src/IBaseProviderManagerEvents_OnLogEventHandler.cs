/*
 * Delegate with the same parameters as OnLog on IBaseProviderManagerEvents, hidden from COM, with
 * Cancel passed by reference.
 */
using System.Runtime.InteropServices;

namespace DiffCorr
{
    [ComVisible(false)]
    public delegate void IBaseProviderManagerEvents_OnLogEventHandler([In, ComAliasName("DiffCorr.tgaCorrectLogDetailLevel")] tgaCorrectLogDetailLevel DetailLevel, [In, MarshalAs(UnmanagedType.BStr)] string Description, [In, Out] ref bool Cancel);
}
