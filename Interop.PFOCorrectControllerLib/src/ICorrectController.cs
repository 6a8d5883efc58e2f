/*
 * Declares the correction controller's COM interface. Because it derives from IUnknown rather than
 * IDispatch, calls bind by vtable slot: the declared method order must match the native interface,
 * and reordering or inserting members would call the wrong function. Initialize takes four
 * interface pointers, PerformCorrection returns a bool and passes the output segment set through
 * its out parameter, and AbortProcessing takes no arguments.
 */
using PFOCorrectCommonLib;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PFOCorrectControllerLib
{
    [Guid("D1B2F668-A959-43D5-8B13-904620CB9B85")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation)]
    [ComImport]
    public interface ICorrectController
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Initialize([In][MarshalAs(UnmanagedType.Interface)] PFOConfiguration pConfig, [In][MarshalAs(UnmanagedType.Interface)] PFOProperties pWorkingSettings, [In][MarshalAs(UnmanagedType.Interface)] DiffCorr.BaseProviderManager pBPMgr, [In][MarshalAs(UnmanagedType.Interface)] DiffCorr.SessionSegmentSet pSegmentSet);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Finalize();

        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetBaseData();

        [MethodImpl(MethodImplOptions.InternalCall)]
        bool PerformCorrection([MarshalAs(UnmanagedType.Interface)] out DiffCorr.SessionSegmentSet ppOutputSessionSegmentSet);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void AbortProcessing();
    }
}
