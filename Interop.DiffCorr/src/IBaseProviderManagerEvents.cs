/*
 * Declares the callback interface an event source calls on its sink to report progress and log
 * messages; each callback carries a Cancel flag by reference that the sink may change.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DiffCorr
{
    [ComImport]
    [Guid("32C17713-3076-4258-91A7-3B46710F59AF")]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBaseProviderManagerEvents
    {
        /// <summary>
        /// Cancel is marshaled both ways, so the value the handler leaves in it is what the caller
        /// reads back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProgress([In] int ProgressValue, [In, MarshalAs(UnmanagedType.BStr)] string Operation, [In, Out] ref bool Cancel);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnLog([In, ComAliasName("DiffCorr.tgaCorrectLogDetailLevel")] tgaCorrectLogDetailLevel DetailLevel, [In, MarshalAs(UnmanagedType.BStr)] string Description, [In, Out] ref bool Cancel);
    }
}
