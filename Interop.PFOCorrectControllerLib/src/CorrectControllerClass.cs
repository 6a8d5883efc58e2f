/*
 * Creatable COM class that drives a correction run. Each extern method is forwarded by the runtime
 * to the registered COM object identified by the Guid. The two events carry the progress and log
 * callbacks of the ICorrectControllerEvents source interface named in ComSourceInterfaces.
 * Initialize receives a configuration, working settings, a base provider manager and a segment
 * set, and PerformCorrection returns a bool plus a separate output segment set.
 */
using PFOCorrectCommonLib;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PFOCorrectControllerLib
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("819B878C-E4C8-4940-B891-F636099998FC")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfaces("PFOCorrectControllerLib.ICorrectControllerEvents\0\0")]
    [ComImport]
    public class CorrectControllerClass : ICorrectController, CorrectController, ICorrectControllerEvents_Event
    {
        /// <summary>
        /// Adding or removing a handler subscribes or unsubscribes it with the controller's
        /// ICorrectControllerEvents source.
        /// </summary>
        public virtual extern event ICorrectControllerEvents_OnProgressEventHandler OnProgress;

        public virtual extern event ICorrectControllerEvents_OnLogEventHandler OnLog;

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In][MarshalAs(UnmanagedType.Interface)] PFOConfiguration pConfig, [In][MarshalAs(UnmanagedType.Interface)] PFOProperties pWorkingSettings, [In][MarshalAs(UnmanagedType.Interface)] DiffCorr.BaseProviderManager pBPMgr, [In][MarshalAs(UnmanagedType.Interface)] DiffCorr.SessionSegmentSet pSegmentSet);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Finalize();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetBaseData();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool PerformCorrection([MarshalAs(UnmanagedType.Interface)] out DiffCorr.SessionSegmentSet ppOutputSessionSegmentSet);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AbortProcessing();
    }
}
