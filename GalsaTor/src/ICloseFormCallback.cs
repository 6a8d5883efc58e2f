/*
 * Declares the dual COM interface that CloseFormCallbackClass implements.
 */
namespace GalsaTor
{
    using System;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("90730C24-47FB-4BD4-B9FC-F0EDAE2FA234")]
    public interface ICloseFormCallback
    {
        /// <summary>
        /// Vtable slots follow declaration order, so Invoke takes the first slot although its
        /// DispId is 4; moving members would misroute vtable calls.
        /// </summary>
        [DispId(4)]
        void Invoke();
        [DispId(5)]
        void Init([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pfnCloseFormCallback, [In] int lAppState, [In, MarshalAs(UnmanagedType.Interface)] CloseFormCallback picloseformcallback, [In, ComAliasName("GalsaTor.LONG_PTR")] int lparam);
        [DispId(7)]
        void ReleaseCallback();
    }
}
