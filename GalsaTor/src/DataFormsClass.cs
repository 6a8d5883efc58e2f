/*
 * Declares the creatable COM class for data forms; it implements IDataForms and names
 * _IDataFormsEvents as its event source through ComSourceInterfaces. Each method is an
 * InternalCall extern with no managed body, so the runtime forwards every call to the COM object.
 */
namespace GalsaTor
{
    using LorreDex;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("377B1038-1058-4272-B779-17184EA122B8"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("GalsaTor._IDataFormsEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class DataFormsClass : IDataForms, DataForms, _IDataFormsEvents_Event
    {
        /// <summary>
        /// zoom is the only by-reference argument; FORM_CAPABILITIES values can be ORed together,
        /// and the two l_ parameters are plain ints rather than OLE_HANDLE aliases.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Init([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In] bool bRepeatAttributes, FORM_CAPABILITIES FORM_CAPABILITIES, [In] int l_phandleMap, [In] int l_pllpointTopLeft, [In] ref float pfltZoom, [In, MarshalAs(UnmanagedType.Interface)] LayersImageList pilayersimagelist, [In, MarshalAs(UnmanagedType.Interface)] GlobalData piglobaldata);
        /// <summary>
        /// Returns a bool from the COM object; the two table handles and the record index arrive as
        /// ints, and the four bool flags marshal as VARIANT_BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        public virtual extern bool SelectAndShowInputForm([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndParent, [In] bool bModal, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtableParent, [In] int lSelectedRecord, [In] bool bCreatingNewRecord, [In] bool bBackgroundAveragingMode, [In] bool bAllowNew, [In] int lXLoc, [In] int lYLoc);
        /// <summary>
        /// lIndex goes to the COM object unchecked, so any range rule is enforced there.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern SummaryForm get_SummaryForm([In] int lIndex);
        /// <summary>
        /// Looks a summary form up by a BSTR name instead of an index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern SummaryForm get_SummaryFormFromName([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        /// <summary>
        /// Returns an InputForm, unlike the other lookups, which return summary forms.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern InputForm get_InputFormFromName([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        /// <summary>
        /// Indexed getter for multilayer summary forms, with lIndex passed unchecked.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(10)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern MultilayerSummaryForm get_MultilayerSummaryForm([In] int lIndex);
        /// <summary>
        /// Name-based counterpart of get_MultilayerSummaryForm.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(12)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern MultilayerSummaryForm get_MultilayerSummaryFormFromName([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
    }
}
