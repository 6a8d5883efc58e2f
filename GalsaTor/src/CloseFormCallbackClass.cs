/*
 * Declares the creatable COM class behind the close-form callback; its three extern methods have
 * no managed body and each call goes to the COM object.
 */
namespace GalsaTor
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("132FA71A-C4EB-42FB-BEA7-149B97C6080C")]
    public class CloseFormCallbackClass : ICloseFormCallback, CloseFormCallback
    {
        /// <summary>
        /// Passes four values straight to the COM object, and the LONG_PTR-aliased lparam travels
        /// in a 32-bit int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern void Init([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pfnCloseFormCallback, [In] int lAppState, [In, MarshalAs(UnmanagedType.Interface)] CloseFormCallback picloseformcallback, [In, ComAliasName("GalsaTor.LONG_PTR")] int lparam);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern void Invoke();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        public virtual extern void ReleaseCallback();
    }
}
