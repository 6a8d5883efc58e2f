using System;
using System.Runtime.InteropServices;
using GalsaTor;
using LorreDex;
using DralaRix;

namespace FenraVio
{
	// Summary:
	//     Signature of the IInputFormDlg interface.
	[ComImport]
	[Guid("4AB29F95-766B-4EF6-B57D-44FED50DBE6F")]
	[TypeLibType(4160)]
	public interface IInputFormDlg
	{
		// Summary:
		//     Initialize the input form dialog.
		//
		// Parameters:
		//   pidynamicinputform:
		//     Dyanmic input form.
		//
		//   oh_hwndMap:
		//     Map window handle.
		//
		//   bCreatingNewRecord:
		//     Creating a new record?
		//
		//   oh_hwndlMap:
		//     Map window handle.
		//
		//   oh_pllpointTopLeft:
		//     Top left corner point.
		//
		//   pfltZoom:
		//     Zoom.
		//
		//   lRecord:
		//     Record number.
		//
		//   oh_pdbtable:
		//     Requested table.
		//
		//   bRepeatAttributes:
		//     Repeating attributes.
		//
		//   bAveragingInProgress:
		//     Averaging in progress.
		//
		//   form_capabilities:
		//     The form capability.
		//
		//   oh_pvCustomInputFormParent:
		//     Custom input form.
		//
		//   pilayersimagelist:
		//     Layer image list.
		//
		//   piglobaldata:
		//     Global data.
		//
		//   piinputformdlgeventswrapper:
		//     Input form event wrapper.
		//
		//   oh_pdbtableParent:
		//     Parent table.
		//
		//   bAllowNew:
		//     Allows a new.
		//
		//   oh_hiconGPS:
		//     GPS antenna icon.
		//
		//   bBackgroundAveragingMode:
		//     Background averaging mode.
		[DispId(1)]
		void Init([In][MarshalAs(UnmanagedType.Interface)] DynamicInputForm pidynamicinputform, [In][ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In] bool bCreatingNewRecord, [In][ComAliasName("stdole.OLE_HANDLE")] int oh_hwndlMap, [In][ComAliasName("stdole.OLE_HANDLE")] int oh_pllpointTopLeft, [In] ref float pfltZoom, [In] int lRecord, [In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] bool bRepeatAttributes, [In] bool bAveragingInProgress, [In] CDF_FORM_CAPABILITIES form_capabilities, [In][ComAliasName("stdole.OLE_HANDLE")] int oh_pvCustomInputFormParent, [In][MarshalAs(UnmanagedType.Interface)] LorreDex.LayersImageList pilayersimagelist, [In][MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata, [In][MarshalAs(UnmanagedType.Interface)] InputFormDlgEventsWrapper piinputformdlgeventswrapper, [In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtableParent, [In] bool bAllowNew, [In][ComAliasName("stdole.OLE_HANDLE")] int oh_hiconGPS, [In] bool bBackgroundAveragingMode);
		//
		// Summary:
		//     Shows the setting form variable or method.
		//
		// Parameters:
		//   bShow:
		//     Show the form?
		[DispId(2)]
		void Show([In] bool bShow);
		//
		// Summary:
		//     Sets the GPS signal status.
		//
		// Parameters:
		//   gps_signal_status:
		//     Signal status.
		[DispId(3)]
		void OnGPSSignalStatus([In] CDF_GPS_SIGNAL_STATUS gps_signal_status);
		//
		// Summary:
		//     Destroy the window.
		[DispId(8)]
		void DestroyWindow();
		//
		// Summary:
		//     OnGPSEnabled
		//
		// Parameters:
		//   bEnabled:
		//     bEnabled
		[DispId(9)]
		void OnGPSEnabled([In] bool bEnabled);
		//
		// Summary:
		//     Update the GPS position.
		//
		// Parameters:
		//   pigpsdata:
		//     GPS data.
		[DispId(10)]
		void OnUpdatePosition([In][MarshalAs(UnmanagedType.Interface)] GPSData pigpsdata);
		//
		// Summary:
		//     Track the averaging progress.
		//
		// Parameters:
		//   bInProgress:
		//     In progress?
		//
		//   lSample:
		//     Sample number.
		//
		//   lNumSamples:
		//     Total number of samples.
		[DispId(11)]
		void OnAveragingProgress([In] bool bInProgress, [In] int lSample, [In] int lNumSamples);
		//
		// Summary:
		//     GPS Icon Changed.
		//
		// Parameters:
		//   oh_icon:
		//     Icon.
		[DispId(12)]
		void OnGPSIconChanged([In][ComAliasName("stdole.OLE_HANDLE")] int oh_icon);
		//
		// Summary:
		//     Overridable function for DGPS Status Change.
		//
		// Parameters:
		//   dgps_status:
		//     DGPS status.
		[DispId(13)]
		void OnDGPSStatus([In] CDF_DGPS_STATUS dgps_status);
		//
		// Summary:
		//     DGPS Source Change.
		//
		// Parameters:
		//   dgps_source:
		//     DGPS source.
		[DispId(14)]
		void OnDGPSSource([In] CDF_DGPS_SOURCE dgps_source);
		//
		// Summary:
		//     Close the form.
		//
		// Parameters:
		//   bRevertCheckpoint:
		//     Revert the checkpoint.
		[DispId(15)]
		void CloseForm([In] bool bRevertCheckpoint);
		//
		// Summary:
		//     Update Input Data.
		//
		// Parameters:
		//   pbExitImmediately:
		//     Immidietly exit?.
		[DispId(16)]
		void UpdateWindow([In] ref bool pbExitImmediately);
		//
		// Summary:
		//     Enable/Disable the SetFocus event handler.
		//
		// Parameters:
		//   bEnable:
		//     Enable the handler.
		[DispId(17)]
		void EnableSetFocusHandler([In] bool bEnable);


		[DispId(4)]
		int DBTable { get; }

		[DispId(5)]
		int Record { get; }

		[DispId(6)]
		bool RepeatAttributes { get; }

		[DispId(7)]
		bool IsWindow { get; }

	}
}
