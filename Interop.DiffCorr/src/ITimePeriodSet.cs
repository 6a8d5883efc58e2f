/*
 * Dual COM collection of TimePeriod objects. It supports Add, Delete by index, DeleteAll and
 * Simplify, and it can be enumerated through the custom IEnumVARIANT marshaler.
 */
namespace DiffCorr
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual), Guid("058DD407-01C4-4567-B144-1715C748C21E")]
    public interface ITimePeriodSet : IEnumerable
    {
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        new IEnumerator GetEnumerator();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] TimePeriod pVal);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void Delete([In] int Index);
        /// <summary>
        /// Here DispId 4 is Simplify and DeleteAll moves to 5, while in the other sets 4 is
        /// DeleteAll. Late-bound calls by id must follow this table.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void Simplify();
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteAll();
    }
}
