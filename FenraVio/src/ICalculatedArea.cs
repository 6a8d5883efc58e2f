/*
 * A dual COM interface for a calculated-area display. Show and AutoCalculate both take a spatial
 * table handle, a record in that table, area units, an update window value and a double passed by
 * reference; AutoCalculate also takes a label string. ValidateData checks an area value, and Hide
 * removes the display.
 */
namespace FenraVio
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [Guid("7CECC717-3CED-4098-AB3F-4657ED89590C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICalculatedArea
    {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void Hide();
        
        /// <summary>
        /// pdblValue is a double passed by reference, while l_hwndUpdate is a plain 32-bit int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void Show([In] [ComAliasName("stdole.OLE_HANDLE")] int ohTableSpatial, [In] int lRecordSpatial, [In] FORMS_AREA_UNITS area_units, [In] int l_hwndUpdate, [In] ref double pdblValue);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        bool ValidateData([In] double dblArea);
        
        /// <summary>
        /// AutoCalculate takes the same arguments as Show, with bstrUpdateLabel inserted after the
        /// record index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        void AutoCalculate([In] [ComAliasName("stdole.OLE_HANDLE")] int ohTableSpatial, [In] int lRecordSpatial, [In] [MarshalAs(UnmanagedType.BStr)] string bstrUpdateLabel, [In] FORMS_AREA_UNITS area_units, [In] int l_hwndUpdate, [In] ref double pdblValue);
    }
}
