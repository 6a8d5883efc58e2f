using System;
using System.Runtime.InteropServices;
using GARRALIA.GeoDb;

namespace MidaLia.UniversalDataForms
{
    /// <summary>
    /// Interop interface for the summary form dialog.
    /// </summary>
    [Guid("9C9096F7-A8D6-447B-BAED-AD540C3CE729")]
    [ComVisible(true)]
    public interface IWPFSummaryForm
    {
       
        /// <summary>
        /// zoom is passed by reference, but the class only copies it and never writes it back.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        void Init(bool bUseOnScreenKeyboard, IntPtr ipTable, int iRecord, LorreDex.GlobalData iglobaldata, IntPtr hwndMapPtr, IntPtr hMapPtr, IntPtr llTopLeftPtr, ref float zoom);
		
		[System.Runtime.InteropServices.DispId(2)]
		void Show(bool bShow);

    }

    /// <summary>
    /// Enumeration to determine which way user exit dialog
    /// </summary>
    [ComVisible(true)]
    public enum SUMMARY_DIALOG_EXIT
    {
        /// <summary>
        /// These numeric values go across COM in CloseForm, so existing values must stay the same.
        /// </summary>
        CANCEL       = 0, // user canceled dialog
        OK           = 1, // user selected OK button
        GOTO         = 2, // goto selected
        SPATIAL_EDIT = 3, // user wants to do the spatial editor
    }
}
