/*
 * Dual COM collection that pairs each BaseDataSet with a provider-name string. Add takes both
 * values. Delete removes an entry by index, DeleteAll clears the collection, and the name for an
 * index is read back through get_BaseProviderName.
 */
namespace DiffCorr
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("1C7651B6-A39D-4E18-8877-3310ED8D5205"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface IMultiBaseProviderData : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard new-enum id. The custom marshaler wraps the returned
        /// IEnumVARIANT as an IEnumerator, so foreach works on this collection.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] BaseDataSet pVal, [In, MarshalAs(UnmanagedType.BStr)] string BaseProviderName);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void Delete([In] int Index);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void DeleteAll();
        /// <summary>
        /// SpecialName with a get_ prefix marks an indexed property. C# cannot declare one, so it
        /// appears here as a method that takes the index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_BaseProviderName([In] int Index);
    }
}
