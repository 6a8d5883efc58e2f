/*
 * Declares a COM callback interface, based on IUnknown, through which a processor reports progress
 * and log messages. Calls bind by vtable position, so OnProgress must stay before OnLog.
 */
namespace DiffCorr
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("3ABDCEDA-FEC6-4ABD-9BBC-4690A21EAD44"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeLibType(TypeLibTypeFlags.FOleAutomation)]
    public interface ICorrectProcessorEvents
    {
        /// <summary>
        /// Cancel is [In, Out], so a handler that sets it to true has that value marshaled back to
        /// the COM caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProgress([In] int ProgressValue, [In, MarshalAs(UnmanagedType.BStr)] string Operation, [In, Out] ref bool Cancel);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnLog([In, ComAliasName("DiffCorr.tgaCorrectLogDetailLevel")] tgaCorrectLogDetailLevel DetailLevel, [In, MarshalAs(UnmanagedType.BStr)] string Description, [In, Out] ref bool Cancel);
    }
}
