/*
 * Delegate with the OnLog signature, used for .NET event handlers. ComVisible(false) keeps it out
 * of COM exports.
 */
namespace DiffCorr
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void ICorrectProcessorEvents_OnLogEventHandler([In, ComAliasName("DiffCorr.tgaCorrectLogDetailLevel")] tgaCorrectLogDetailLevel DetailLevel, [In, MarshalAs(UnmanagedType.BStr)] string Description, [In, Out] ref bool Cancel);
}
