/*
 * Dual COM collection of SessionSegment objects. Beyond adding, deleting by index and clearing, it
 * returns TimePeriodSet results: getTimePeriodSet takes no argument, while
 * getPositionTimePeriodSet takes a maximum gap in seconds.
 */
namespace DiffCorr
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("3E2237DA-FD24-4191-BE19-328EE3427462"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface ISessionSegmentSet : IEnumerable
    {
        /// <summary>
        /// DispId -4 plus the custom marshaler expose the COM IEnumVARIANT as an IEnumerator for
        /// foreach.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] SessionSegment pVal);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void Delete([In] int Index);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void DeleteAll();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        TimePeriodSet getTimePeriodSet();
        /// <summary>
        /// The id jumps from 5 to 7. Late-bound callers invoke by these exact ids, so the ids must
        /// match the COM object's type information.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        TimePeriodSet getPositionTimePeriodSet([In] int maximumGapTimeInSeconds);
    }
}
