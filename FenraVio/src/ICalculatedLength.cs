/*
 * A dual COM interface for a calculated-length display that mirrors ICalculatedArea, but uses
 * distance units in place of area units. Show and AutoCalculate take a spatial table, a record,
 * units, an update window value and a double by reference, and AutoCalculate also takes a label.
 * ValidateData checks a length, and Hide removes the display.
 */
namespace FenraVio
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [Guid("203CFBAA-E36B-4A5C-96FB-C489C772A630")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICalculatedLength
    {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void Hide();
        
        /// <summary>
        /// Only the units type differs from ICalculatedArea.Show. The DispIds 5 through 8 also
        /// match, so late-bound code can call either interface with the same numbers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void Show([In] [ComAliasName("stdole.OLE_HANDLE")] int ohTableSpatial, [In] int lRecordSpatial, [In] FORMS_DISTANCE_UNITS distance_units, [In] int l_hwndUpdate, [In] ref double pdblValue);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        bool ValidateData([In] double dblLength);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        void AutoCalculate([In] [ComAliasName("stdole.OLE_HANDLE")] int ohTableSpatial, [In] int lRecordSpatial, [In] [MarshalAs(UnmanagedType.BStr)] string bstrUpdateLabel, [In] FORMS_DISTANCE_UNITS distance_units, [In] int l_hwndUpdate, [In] ref double pdblValue);
    }
}
