/*
 * Creatable COM class for the provider-group search. ComSourceInterfaces names
 * IBaseDataManagerEvents as its event source, so the OnProgress and OnLog events here use that
 * interface's handler types, not ICorrectProcessorEvents.
 */
namespace DiffCorr
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, ComSourceInterfaces("DiffCorr.IBaseDataManagerEvents\0\0"), Guid("717D052C-F242-4756-8DB2-B7A1E3B99017"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class MultiBaseProviderDownloadClass : IMultiBaseProviderDownload, MultiBaseProviderDownload, IBaseDataManagerEvents_Event
    {
        /// <summary>
        /// Handlers added here receive the source interface's progress callbacks.
        /// </summary>
        public virtual extern event IBaseDataManagerEvents_OnProgressEventHandler OnProgress;
        public virtual extern event IBaseDataManagerEvents_OnLogEventHandler OnLog;
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CancelSearch();
        /// <summary>
        /// Same signature as IMultiBaseProviderDownload. Only the boolean result reports the
        /// outcome.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool BaseProviderGroupSearch([In, MarshalAs(UnmanagedType.Interface)] BaseProviderGroup ipBaseProviderGroup, [In, MarshalAs(UnmanagedType.Interface)] TimePeriodSet ipTimePeriodSet, [In, MarshalAs(UnmanagedType.BStr)] string OutputFolderSpec, [In] bool UseLocalFiles);
    }
}
