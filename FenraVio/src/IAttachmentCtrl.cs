/*
 * A dual COM interface for an attachment control. Its single Init takes the current table handle,
 * a record index, the scratchpad table handle, a new-record flag and the IInputControl to bind.
 */
namespace FenraVio
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [Guid("B3ACDB25-3868-48E0-83B5-ACC2E8D15553")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IAttachmentCtrl
    {
        
        /// <summary>
        /// The two table handles are OLE_HANDLE values carried as 32-bit ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Init([In] [ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In] [ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In] bool bCreatingNewRecord, [In] [MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);
    }
}
