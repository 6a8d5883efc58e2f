/*
 * Declares a vtable-only COM interface for a group manager. Managed code can get or replace its
 * group collection, ask it to load or save its groups, and find one group by name.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DiffCorr
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FNonExtensible)]
    [Guid("4037168E-A607-4CF6-9D27-CCEC8F396536")]
    public interface IBaseProviderGroupManager
    {
        /// <summary>
        /// Slots are bound by declaration order, so this property's getter and setter come first,
        /// and reordering members would shift every later call.
        /// </summary>
        [DispId(0x60010000)]
        BaseProviderGroupArray BaseProviderGroups { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        void LoadGroups();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SaveGroups();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        BaseProviderGroup FindGroupByName([In, MarshalAs(UnmanagedType.BStr)] string Name);
    }
}
