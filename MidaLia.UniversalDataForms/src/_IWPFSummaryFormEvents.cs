/*
 * Declares an IDispatch interface, with members bound by DispId, for notifications about summary
 * record selection and form closing.
 */
using GARRALIA;
using System;
using System.Runtime.InteropServices;

namespace MidaLia.UniversalDataForms
{
    [ComVisible(true)]
    [Guid("0C988E22-6FCE-4257-AD5C-0370F5194A1A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IWPFSummaryFormEvents
    {
        [DispId(1)]
        void RecordSelectionChanged(IntPtr ipTable, int iRecord);

        /// <summary>
        /// The ref flag carries the handler's value back to the caller.
        /// </summary>
        [DispId(2)]
        void CloseForm(ref bool bCancelClose, IntPtr ipTable, int iRecord, SUMMARY_DIALOG_EXIT summary_dialog_exit);
    }
}
