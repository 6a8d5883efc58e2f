using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DiffCorr
{
    /// <summary>
    /// Vtable-based (IUnknown) interface; the order of the four methods fixes their slots, so
    /// reordering breaks calls into the native object.
    /// </summary>
    [Guid("1E503632-7482-4846-95A6-DA7A8C22F819")]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FNonExtensible)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IBaseProviderManager
    {
        /// <summary>
        /// The providers the manager holds. Not in the dumps; it takes the first slots, as
        /// BaseProviderGroups does on IBaseProviderGroupManager.
        /// </summary>
        [DispId(0x60010000)]
        BaseProviderSet BaseProviderSet { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Load();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Save();
        /// <summary>
        /// Returns the native boolean result; CancelDownload is the only member here that stops it
        /// early.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Download();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CancelDownload();
    }
}
