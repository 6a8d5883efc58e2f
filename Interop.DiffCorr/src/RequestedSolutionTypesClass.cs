/*
 * Creatable COM class implementing IRequestedSolutionTypes. Constructing it activates the COM
 * object by the class Guid, and each extern member calls into that object. Like its interface, it
 * declares no DispIds.
 */
namespace DiffCorr
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("189FB506-FDF6-4A28-9C3F-FFBA0D3CF98A"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class RequestedSolutionTypesClass : IRequestedSolutionTypes, RequestedSolutionTypes, IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Add([In, ComAliasName("DiffCorr.tgaSolutionType")] tgaSolutionType pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Delete([In] int Index);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeleteAll();
        /// <summary>
        /// The custom marshaler converts the COM enumerator so foreach can walk the solution types.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }
}
