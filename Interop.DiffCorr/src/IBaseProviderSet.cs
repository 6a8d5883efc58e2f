/*
 * Declares a dual COM collection of base providers that callers can count, index, enumerate with
 * foreach, reorder by name, distance or an integrity index, and edit by adding or deleting
 * entries. Early-bound calls use vtable slots in declaration order, while late-bound callers use
 * the dispatch ids given on each member.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DiffCorr
{
    [ComImport]
    [Guid("DBB38528-2329-423A-BF46-D0ABF8514875")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface IBaseProviderSet : IEnumerable
    {
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// DispId 0 marks the indexer as the default member, so late-bound callers can index the
        /// set directly.
        /// </summary>
        [DispId(0)]
        BaseProvider this[[In] int Index] { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// DispId -4 is the standard new-enum id; the custom marshaler wraps the returned
        /// IEnumVARIANT as an IEnumerator, which is what lets foreach walk the set.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void SortByName();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void SortByDistance([In] double WGS84Latitude, [In] double WGS84Longitude);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void SortByIntegrityIndex([In] double WGS84Latitude, [In] double WGS84Longitude, [In, ComAliasName("DiffCorr.tgaCorrectProcessingMethod")] tgaCorrectProcessingMethod ProcessingMethod);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] BaseProvider pIBaseProvider);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        void Delete([In] int Index);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        void DeleteAll();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        [return: MarshalAs(UnmanagedType.Interface)]
        BaseProviderSet FindByName([In, MarshalAs(UnmanagedType.BStr)] string Name);
    }
}
