/*
 * Extends the provider set with a Clone property and a second integrity-index sort keyed on
 * carrier type instead of processing method. The members of IBaseProviderSet are declared again
 * here because the runtime binds an imported interface's slots only from the members it declares
 * itself, in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DiffCorr
{
    [Guid("249CBA35-0651-44F6-BC37-BB7D69596200")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FNonExtensible)]
    [ComImport]
    public interface IBaseProviderSet2 : IBaseProviderSet
    {
        /// <summary>
        /// The repeated base members must keep exactly this order ahead of Clone and
        /// SortByIntegrityIndex2; inserting or moving one would send calls to the wrong native
        /// slot.
        /// </summary>
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0)]
        BaseProvider this[[In] int Index] { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SortByName();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SortByDistance([In] double WGS84Latitude, [In] double WGS84Longitude);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SortByIntegrityIndex([In] double WGS84Latitude, [In] double WGS84Longitude, [In, ComAliasName("DiffCorr.tgaCorrectProcessingMethod")] tgaCorrectProcessingMethod ProcessingMethod);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] BaseProvider pIBaseProvider);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Delete([In] int Index);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteAll();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        BaseProviderSet FindByName([In, MarshalAs(UnmanagedType.BStr)] string Name);
        /// <summary>
        /// Clone is read-only and hands back a BaseProviderSet, the same type FindByName returns.
        /// </summary>
        [DispId(10)]
        BaseProviderSet Clone { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Takes the same position pair as SortByIntegrityIndex, but a tgaBaseCarrierType in place
        /// of tgaCorrectProcessingMethod.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SortByIntegrityIndex2([In] double WGS84Latitude, [In] double WGS84Longitude, [In, ComAliasName("DiffCorr.tgaBaseCarrierType")] tgaBaseCarrierType CarrierType);
    }
}
