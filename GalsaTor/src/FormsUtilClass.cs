/*
 * Declares a creatable COM class with two map helpers whose work is done by the COM object; map,
 * window and point handles travel as 32-bit int values.
 */
namespace GalsaTor
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("CD55246A-B603-407F-8D0C-4681BBC102DF"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class FormsUtilClass : IFormsUtil, FormsUtil
    {
        /// <summary>
        /// Takes the zoom by value, unlike the Init methods of IDataForms and DataFormsClass, which
        /// take it by ref; it receives both an original and a target table/record pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void SelectAndCenterFeature([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_hMap, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pllpointTopLeft, [In] float fltZoom, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_ptableOrig, [In] int lRecordOrig, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_ptable, [In] int lRecord);
        /// <summary>
        /// Shares its first four arguments with SelectAndCenterFeature and adds one point handle in
        /// place of the table and record pairs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void CenterLLP([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_hMap, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pllpointTopLeft, [In] float fltZoom, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pllp);
    }
}
