/*
 * Dual COM collection of tgaSolutionType values. Add takes one value, Delete removes an entry by
 * index, DeleteAll clears the collection, and GetEnumerator lets foreach walk the entries.
 */
namespace DiffCorr
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FOleAutomation), Guid("2CF1A716-0545-4848-B1B4-2BD9F72DF2B4")]
    public interface IRequestedSolutionTypes : IEnumerable
    {
        /// <summary>
        /// Unlike the other collections here, no DispId is declared. The custom marshaler still
        /// turns the COM enumerator into an IEnumerator.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Add([In, ComAliasName("DiffCorr.tgaSolutionType")] tgaSolutionType pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Delete([In] int Index);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteAll();
    }
}
