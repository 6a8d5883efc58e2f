/*
 * IUnknown-based COM interface that runs a search over a BaseProviderGroup for the periods in a
 * TimePeriodSet, using an output folder spec. CancelSearch stops the search.
 */
namespace DiffCorr
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("CA9AF1C4-4D7D-4D4B-BA8B-9FD65B060C6F"), TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation)]
    public interface IMultiBaseProviderDownload
    {
        /// <summary>
        /// The boolean result is the only outcome this signature reports. UseLocalFiles is passed
        /// straight through as a plain bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool BaseProviderGroupSearch([In, MarshalAs(UnmanagedType.Interface)] BaseProviderGroup ipBaseProviderGroup, [In, MarshalAs(UnmanagedType.Interface)] TimePeriodSet ipTimePeriodSet, [In, MarshalAs(UnmanagedType.BStr)] string OutputFolderSpec, [In] bool UseLocalFiles);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CancelSearch();
    }
}
