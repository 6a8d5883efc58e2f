/*
 * Declares the dual COM interface for the data-forms object: one setup call, one call that picks
 * and shows an input form, and getters that fetch summary, multilayer summary and input forms by
 * index or by name.
 */
namespace GalsaTor
{
    using LorreDex;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Slots follow declaration order, not DispId order, so new members belong at the end and
    /// existing ones must not move.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("5E1AEA18-16B2-47BC-9A42-491233EC91BC")]
    public interface IDataForms
    {
        [DispId(1)]
        void Init([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In] bool bRepeatAttributes, FORM_CAPABILITIES FORM_CAPABILITIES, [In] int l_phandleMap, [In] int l_pllpointTopLeft, [In] ref float pfltZoom, [In, MarshalAs(UnmanagedType.Interface)] LayersImageList pilayersimagelist, [In, MarshalAs(UnmanagedType.Interface)] GlobalData piglobaldata);

        /// <summary>
        /// SpecialName marks this as the getter of an indexed COM property; C# cannot declare such
        /// properties, so callers call get_ methods directly.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(3), SpecialName]
        SummaryForm get_SummaryForm([In] int lIndex);

        /// <summary>
        /// Name lookups pass the name as a BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(7), SpecialName]
        SummaryForm get_SummaryFormFromName([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(8), SpecialName]
        InputForm get_InputFormFromName([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        /// <summary>
        /// bool parameters and the result marshal as VARIANT_BOOL by default in COM interop.
        /// </summary>
        [DispId(9)]
        bool SelectAndShowInputForm([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndParent, [In] bool bModal, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtableParent, [In] int lSelectedRecord, [In] bool bCreatingNewRecord, [In] bool bBackgroundAveragingMode, [In] bool bAllowNew, [In] int lXLoc, [In] int lYLoc);
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(10), SpecialName]
        MultilayerSummaryForm get_MultilayerSummaryForm([In] int lIndex);
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(12), SpecialName]
        MultilayerSummaryForm get_MultilayerSummaryFormFromName([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
    }
}
