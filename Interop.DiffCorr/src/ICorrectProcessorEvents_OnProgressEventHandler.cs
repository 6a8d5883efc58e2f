/*
 * Delegate with the OnProgress signature. Its ref Cancel lets a handler send a stop flag back.
 */
namespace DiffCorr
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void ICorrectProcessorEvents_OnProgressEventHandler([In] int ProgressValue, [In, MarshalAs(UnmanagedType.BStr)] string Operation, [In, Out] ref bool Cancel);
}
