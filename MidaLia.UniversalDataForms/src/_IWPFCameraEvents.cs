using System;
using System.Runtime.InteropServices;

namespace MidaLia.UniversalDataForms
{
    /// <summary>
    /// IDispatch source interface of WPFCamera. The camera raises no events: DoModal returns its result.
    /// No copy holds its IID, so the Guid is a placeholder.
    /// </summary>
    [ComVisible(true)]
    [Guid("4B171B3D-E486-4E36-A080-A4820D2D33B2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IWPFCameraEvents
    {
    }
}
