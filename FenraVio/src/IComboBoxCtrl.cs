/*
 * A dual COM interface for a combo-box control. Init supplies the current and scratchpad table
 * handles, a record index, a new-record flag and the IInputControl, and InputControl reads that
 * control back.
 */
namespace FenraVio
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [Guid("28D46F1B-3E72-4C04-9C97-F756D2CE80B9")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IComboBoxCtrl
    {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Init([In] [ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In] [ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In] bool bCreatingNewRecord, [In] [MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);

        /// <summary>
        /// The return value is marshalled as a COM interface pointer, so the caller gets whatever
        /// object the COM side holds.
        /// </summary>
        [DispId(2)]
        IInputControl InputControl { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
