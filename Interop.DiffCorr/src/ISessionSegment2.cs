/*
 * COM interface for one session segment. It holds a data-manager reference, session id, start and
 * end times, carrier, receiver identification, names, a Clone getter and position time periods.
 * Every accessor and method is bound by vtable position, so the declared order must match the COM
 * object and no member may be moved or inserted. Position periods are read with a maximum gap in
 * seconds and written through SetPositionTimePeriodSet.
 */
namespace DiffCorr
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Extends ISessionSegment; since COM interfaces don't inherit vtables in .NET, the base method
    /// is redeclared. In the type library this interface stands on IUnknown alone (its ids are
    /// 0x6001xxxx), so that method keeps its own slot after Clone.
    /// </summary>
    [ComImport, Guid("E08AF011-FD18-4858-9FE2-F79097575FF8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation)]
    public interface ISessionSegment2 : ISessionSegment
    {
        /// <summary>
        /// Typed as object and marshaled as a raw IUnknown, so callers must cast it to the
        /// interface they expect.
        /// </summary>
        [DispId(0x60010000)]
        object TGADataManager { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IUnknown)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.IUnknown)] set; }

        /// <summary>
        /// Each accessor is its own slot and takes its own id. TGADataManager's get and set use
        /// 0x60010000 and 0x60010001, so SessionID starts at 0x60010002.
        /// </summary>
        [DispId(0x60010002)]
        int SessionID { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

        [DispId(0x60010004)]
        double StartTime { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

        [DispId(0x60010006)]
        double EndTime { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

        /// <summary>
        /// Carrier is get-only, so it uses the single id 0x60010008, and ReceiverIdentification
        /// starts at 0x60010009 rather than 0x6001000a.
        /// </summary>
        [DispId(0x60010008), ComAliasName("DiffCorr.tgaBaseCarrierType")]
        tgaBaseCarrierType Carrier { [MethodImpl(MethodImplOptions.InternalCall)] [return: ComAliasName("DiffCorr.tgaBaseCarrierType")] get; }

        [DispId(0x60010009)]
        string ReceiverIdentification { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x6001000b)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x6001000d)]
        string DatabaseName { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Get-only property typed as the SessionSegment interface. A caller casts the result to
        /// ISessionSegment2 to reach these members.
        /// </summary>
        [DispId(0x6001000f)]
        SessionSegment Clone { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Redeclared with new in its own slot, after Clone.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new TimePeriodSet getPositionTimePeriodSet([In] int maximumGapTimeInSeconds);
        /// <summary>
        /// Declared last, so this method sits in the slot right after the redeclared
        /// getPositionTimePeriodSet.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPositionTimePeriodSet([In, MarshalAs(UnmanagedType.Interface)] TimePeriodSet pVal);
    }
}
