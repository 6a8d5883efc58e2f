/*
 * Creatable COM class behind IMultiBaseProviderData. Using new on it activates the COM object by
 * the class Guid, and each extern member calls into that object. ClassInterface None means no
 * class interface is generated, so the members are reached through the implemented interfaces.
 */
namespace DiffCorr
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("ED8B59F7-6261-4501-9989-E35D6BB52895"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class MultiBaseProviderDataClass : IMultiBaseProviderData, MultiBaseProviderData, IEnumerable
    {
        /// <summary>
        /// The dispatch ids repeat those of IMultiBaseProviderData, so the class and the interface
        /// name the same members.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Add([In, MarshalAs(UnmanagedType.Interface)] BaseDataSet pVal, [In, MarshalAs(UnmanagedType.BStr)] string BaseProviderName);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Delete([In] int Index);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeleteAll();
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
        /// <summary>
        /// Indexed-property getter written as a method. The index picks the entry whose provider
        /// name is returned as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_BaseProviderName([In] int Index);
    }
}
