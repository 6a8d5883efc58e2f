/*
 * A dual COM interface for a decoder control. Init gives it the current and scratchpad table
 * handles, a record index, a new-record flag and its IInputControl, and InputControl returns that
 * control.
 */
namespace FenraVio
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// A dual interface is called through a vtable built in declaration order, so Init must stay
    /// ahead of InputControl.
    /// </summary>
    [ComImport()]
    [Guid("A50FFE38-789D-48DA-8DBC-D924C5E2805A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IASTMF2897DecoderCtrl
    {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Init([In] [ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In] [ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In] bool bCreatingNewRecord, [In] [MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);

        /// <summary>
        /// The getter's return value is marshalled as a COM interface pointer.
        /// </summary>
        [DispId(2)]
        IInputControl InputControl { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
