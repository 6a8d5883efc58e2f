/*
 * Delegate mirroring OnProgress on IBaseProviderManagerEvents, hidden from COM, with Cancel passed
 * by reference.
 */
using System.Runtime.InteropServices;

namespace DiffCorr
{
    [ComVisible(false)]
    public delegate void IBaseProviderManagerEvents_OnProgressEventHandler([In] int ProgressValue, [In, MarshalAs(UnmanagedType.BStr)] string Operation, [In, Out] ref bool Cancel);
}
