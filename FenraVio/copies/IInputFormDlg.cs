/*
 * Declares a COM interface whose members are called by dispatch ID. Init hands the implementation
 * its whole setup in one call, including a form object, a zoom value passed by reference,
 * capability flags and three callback or helper objects. The other methods show, refresh or close
 * the window, or push GPS, DGPS and averaging notifications into it, and four properties read
 * state back.
 */
namespace FenraVio
{
    using LorreDex;
    using GalsaTor;
    using DralaRix;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with this Guid means calls go to a COM object exposing the interface.
    /// TypeIdentifier lets the runtime treat this declaration as equivalent to any other
    /// declaration carrying the same GUID.
    /// </summary>
    [ComImport, Guid("4AB29F95-766B-4EF6-B57D-44FED50DBE6F"), TypeIdentifier]
    public interface IInputFormDlg
    {
        /// <summary>
        /// Every parameter is marked In, the four interface-typed ones are marshalled as COM
        /// interface pointers, and pfltZoom is passed by reference rather than by value.
        /// </summary>
        [DispId(1)]
        void Init([In, MarshalAs(UnmanagedType.Interface)] DynamicInputForm pidynamicinputform, [In] int oh_hwndMap, [In] bool bCreatingNewRecord, [In] int oh_hwndlMap, [In] int oh_pllpointTopLeft, [In] ref float pfltZoom, [In] int lRecord, [In] int oh_pdbtable, [In] bool bRepeatAttributes, [In] bool bAveragingInProgress, [In] CDF_FORM_CAPABILITIES form_capabilities, [In] int oh_pvCustomInputFormParent, [In, MarshalAs(UnmanagedType.Interface)] LayersImageList pilayersimagelist, [In, MarshalAs(UnmanagedType.Interface)] GlobalData piglobaldata, [In, MarshalAs(UnmanagedType.Interface)] InputFormDlgEventsWrapper piinputformdlgeventswrapper, [In] int oh_pdbtableParent, [In] bool bAllowNew, [In] int oh_hiconGPS, [In] bool bBackgroundAveragingMode);

        [DispId(2)]
        void Show([In] bool bShow);

        [DispId(3)]
        void OnGPSSignalStatus([In] CDF_GPS_SIGNAL_STATUS gps_signal_status);

        /// <summary>
        /// These properties declare getters only, so DBTable, Record, RepeatAttributes and IsWindow
        /// cannot be set through this interface.
        /// </summary>
        [DispId(4)]
        int DBTable { get; }

        [DispId(5)]
        int Record { get; }

        [DispId(6)]
        bool RepeatAttributes { get; }

        [DispId(7)]
        bool IsWindow { get; }

        [DispId(8)]
        void DestroyWindow();

        [DispId(9)]
        void OnGPSEnabled([In] bool bEnabled);

        [DispId(10)]
        void OnUpdatePosition([In, MarshalAs(UnmanagedType.Interface)] GPSData pigpsdata);

        [DispId(11)]
        void OnAveragingProgress([In] bool bInProgress, [In] int lSample, [In] int lNumSamples);

        [DispId(12)]
        void OnGPSIconChanged([In] int oh_icon);

        [DispId(13)]
        void OnDGPSStatus([In] CDF_DGPS_STATUS dgps_status);

        [DispId(14)]
        void OnDGPSSource([In] CDF_DGPS_SOURCE dgps_source);

        [DispId(15)]
        void CloseForm([In] bool bRevertCheckpoint);

        /// <summary>
        /// DispIds switch to hex here, but 0x10 is 16 and 0x11 is 17, so they continue the unbroken
        /// run from 1 after CloseForm's 15.
        /// </summary>
        [DispId(0x10)]
        void UpdateWindow([In] ref bool pbExitImmediately);

        [DispId(0x11)]
        void EnableSetFocusHandler([In] bool bEnable);
    }
}
