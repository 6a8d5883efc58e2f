/*
 * Declares an IDispatch interface, with members bound by DispId, that carries either the entered
 * text or a cancellation.
 */
using System;
using System.Runtime.InteropServices;

namespace MidaLia.UniversalDataForms
{
    [Guid("7BE1D5B8-5590-4655-AA43-2E21DA24E995")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface _IWPFTextInputPadEvents
    {
        [DispId(1)]
        void Enter(string strText);

        [DispId(2)]
        void Cancel();
    }
}
