/*
 * A borehole control interface with a single Init. Beyond the usual table handles, record index,
 * new-record flag and IInputControl, it receives a GlobalData object that is marshalled as a COM
 * interface.
 */
namespace FenraVio
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using LorreDex;
    
    
    /// <summary>
    /// Dual interface; unlike its siblings, Init also takes GlobalData from the LorreDex
    /// library.
    /// </summary>
    [ComImport()]
    [Guid("DB2D24CE-2FAB-4D18-9D1B-4C13A34075A4")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IBoreholeCtrl
    {
        
        /// <summary>
        /// GlobalData comes last in the parameter list, so callers written for the five-argument
        /// Init of the sibling controls do not compile against this one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Init([In] [ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In] [ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In] bool bCreatingNewRecord, [In] [MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol, [In] [MarshalAs(UnmanagedType.Interface)] GlobalData piglobaldata);
    }
}
