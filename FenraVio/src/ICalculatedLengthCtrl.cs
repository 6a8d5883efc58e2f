/*
 * A dual COM interface for a calculated-length control. Init binds it to the current and
 * scratchpad tables, a record, a new-record flag and an IInputControl, and InputControl returns
 * that control.
 */
namespace FenraVio
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [Guid("3BCE50E0-B3BB-4E0C-9F67-007EFF9BFBCA")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICalculatedLengthCtrl
    {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Init([In] [ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In] [ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In] bool bCreatingNewRecord, [In] [MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);

        /// <summary>
        /// The getter is DispId 2 and sits after Init in the vtable order.
        /// </summary>
        [DispId(2)]
        IInputControl InputControl { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
