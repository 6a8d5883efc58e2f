/*
 * Declares the managed side of a COM form component that opens data-entry and summary dialogs over
 * a map window and centers the map on a selected feature or point. Calls go through the
 * runtime-callable wrapper: the caller passes window and map handles as ints plus shared library
 * objects to Init, creates the dialog, then shows it and later hides or destroys it. Forms report
 * closing through a callback object passed to Show, and events through the source interfaces named
 * on each class. The order of members in each interface sets its vtable layout, and the DispId
 * values serve late-bound callers, so neither may be changed.
 */
namespace GalsaTor
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	/// <summary>
	/// Map-positioning helpers. Each handle-valued parameter is an int tagged as OLE_HANDLE, so the
	/// native side receives a 32-bit value, not a managed reference.
	/// </summary>
	[ComImport, Guid("9A651688-A044-44DC-901C-45AC04EF3429"), TypeLibType(4160)]
	public interface IFormsUtil
	{
		/// <summary>
		/// Takes both an original table and record and a target table and record, with the map
		/// window, map handle, top-left point and zoom it needs to select and center the feature.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		void SelectAndCenterFeature([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_hMap, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pllpointTopLeft, [In] float fltZoom, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_ptableOrig, [In] int lRecordOrig, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_ptable, [In] int lRecord);
		/// <summary>
		/// Centers the map on the point whose handle is oh_pllp, using the same window, map,
		/// top-left and zoom arguments as SelectAndCenterFeature.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
		void CenterLLP([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_hMap, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pllpointTopLeft, [In] float fltZoom, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pllp);
	}

	/// <summary>
	/// Dialog lifecycle for one data-entry form, implemented by InputFormClass. The DispIds skip
	/// values (1, 3, 6, 7, 8, 10), so the gaps must be kept and not renumbered.
	/// </summary>
	[ComImport, Guid("C8E73910-8A11-42CF-BAE9-97553D8780F9"), TypeLibType(4160)]
	public interface IInputForm
	{
		/// <summary>
		/// Zoom is passed by reference, so the native side receives a pointer to the caller's float
		/// rather than a copy of the value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		void Init([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_phandleMap, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pllpointTopLeft, [In] ref float pfltZoom, [In] bool bRepeatAttributes, [In] FORM_CAPABILITIES FORM_CAPABILITIES, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.LayersImageList pilayersimagelist, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);
		/// <summary>
		/// lDlgType is passed straight through as an int; its allowed values are set by the native
		/// component.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
		void CreateDlg([In] int lDlgType);
		/// <summary>
		/// The table name is marshaled as a BSTR for the call. The closing of the form is reported
		/// through picloseformcallback rather than by a return value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
		void Show([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndParent, [In, MarshalAs(UnmanagedType.BStr)] string bstrQualifiedTableName, [In] int lSelectedRecord, [In] bool bCreatingNewRecord, [In] bool bBackgroundAveragingMode, [In, MarshalAs(UnmanagedType.Interface)] CloseFormCallback picloseformcallback);
		/// <summary>
		/// Ends a dialog opened with Show. ShowWindow only toggles its visibility and does not
		/// destroy it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
		void DestroyModelessDialog();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
		void ShowWindow([In] bool bShow);
		/// <summary>
		/// The flag chooses whether closing should revert to a checkpoint; bool parameters on COM
		/// interfaces marshal as VARIANT_BOOL by default.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
		void CloseForm([In] bool bRevertCheckpoint);
	}

	/// <summary>
	/// Control-level operations on an input form, implemented by InputFormCtrlClass together with
	/// IInputFormCtrlEx.
	/// </summary>
	[ComImport, Guid("6D778D78-CF47-4D06-B9BB-A40656EF5D99"), TypeLibType(4160)]
	public interface IInputFormCtrl
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		void Cancel();
		/// <summary>
		/// pbInvalidArg is in/out, so the caller must initialize it before the call and read it
		/// afterwards to learn whether validation rejected an argument.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
		void OK([In] bool bFinalValidation, [In, Out] ref bool pbInvalidArg);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
		bool UpdateWindow();
		/// <summary>
		/// Identifies a changed value by table handle, field name and record index.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
		void UpdatedData([In, ComAliasName("stdole.OLE_HANDLE")] int ohTable, [In, MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField, [In] int lRecordIndex);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
		void UpdateRecord([In] int lRecord);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
		void EnableSetFocusHandler([In] bool bEnable);
	}

	/// <summary>
	/// Outgoing completion notifications. The bCanceled flag on each method tells whether the
	/// spatial edit or offset measurement was abandoned.
	/// </summary>
	[ComImport, Guid("8EAE52A5-DA0A-4682-B041-CD732F419B8E"), TypeLibType(4160)]
	public interface IInputFormCtrlCallback
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		void SpatialEditComplete([In] bool bCanceled);
		/// <summary>
		/// dblResult carries the measured offset and is passed along with bCanceled.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
		void OffsetMeasurementComplete([In] double dblResult, [In] bool bCanceled);
	}

	/// <summary>
	/// Extended control interface. Its Init receives the table and record state directly instead of
	/// through Show.
	/// </summary>
	[ComImport, Guid("A5DE7707-51E0-4ECC-BB85-D3A75C7A5AE5"), TypeLibType(4160)]
	public interface IInputFormCtrlEx
	{
		/// <summary>
		/// l_phandleMap and l_pllpointTopLeft are plain ints here, while IInputForm.Init tags the
		/// same roles as OLE_HANDLE. Both reach the native side as 32-bit values.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		void Init([In, ComAliasName("stdole.OLE_HANDLE")] int ohCurrentTable, [In] int lRecordIndex, [In, ComAliasName("stdole.OLE_HANDLE")] int ohScratchpadTable, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In] int l_phandleMap, [In] int l_pllpointTopLeft, [In] ref float pfltZoom, [In] bool bCreatingNewRecord, [In] bool bRepeatAttributes, [In] bool bAveragingInProgress, [In] DF_FORMAT_TYPE format_type, [In] FORM_CAPABILITIES FORM_CAPABILITIES, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.LayersImageList pilayersimagelist, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);
		/// <summary>
		/// Getter and setter share DispId 2; COM tells them apart as propget and propput.
		/// </summary>
		[DispId(2)]
		bool AveragingInProgress { [DispId(2)] get; [DispId(2)][param: In] set; }
		/// <summary>
		/// This and the three methods below each take a permission flag for one listening source
		/// and return a bool.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
		bool UpdateRFIDListening([In] bool bOKToListen);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
		bool UpdateCableLocListening([In] bool bOKToListen);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
		bool UpdateOffsetListening([In] bool bOKToListen);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
		bool UpdateBCRListening([In] bool bOKToListen);
	}

	/// <summary>
	/// Summary dialog over several layers that can run modally through DoModal or modelessly
	/// through Show. It also exposes ReadConfiguration and WriteConfiguration.
	/// </summary>
	[ComImport, Guid("26082D9A-8420-4EDF-8A73-9378FE92BBE1"), TypeLibType(4160)]
	public interface IMultilayerSummaryForm
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		void Init([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In] int l_phandleMap, [In] int l_pllpointTopLeft, [In] ref float pfltZoom, [In] bool bRepeatAttributes, [In] FORM_CAPABILITIES FORM_CAPABILITIES, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.LayersImageList pilayersimagelist, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);
		/// <summary>
		/// Returns an SD_EXIT value describing how the dialog ended. plSelectedRecord is passed as
		/// a pointer to the caller's int.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
		SD_EXIT DoModal([In, MarshalAs(UnmanagedType.BStr)] string bstrQualifiedTableName, [In] ref int plSelectedRecord, [In, MarshalAs(UnmanagedType.Interface)] DataForms pidataforms);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
		void CreateDlg([In] int lDlgType);
		/// <summary>
		/// The modeless counterpart of DoModal takes the initial record by value, so the selection
		/// is not passed back; the closing is reported through picloseformcallback.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
		void Show([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndParent, [In, MarshalAs(UnmanagedType.BStr)] string bstrQualifiedTableName, [In] int lInitiallySelectedRecord, [In, MarshalAs(UnmanagedType.Interface)] DataForms pidataforms, [In, MarshalAs(UnmanagedType.Interface)] CloseFormCallback picloseformcallback);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
		void DestroyModelessDialog();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
		void ShowWindow([In] bool bShow);
		/// <summary>
		/// Read and write of the form's configuration are separate calls with no arguments, so the
		/// caller decides when each happens.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
		void ReadConfiguration();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
		void WriteConfiguration();
	}

	/// <summary>
	/// Single-table summary form. Unlike IMultilayerSummaryForm, its Show and ShowWindow take a
	/// form index.
	/// </summary>
	[ComImport, Guid("3E451FF6-96EA-4587-B572-587CA26443D0"), TypeLibType(4160)]
	public interface ISummaryForm
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		void Init([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In] int l_phandleMap, [In] int l_pllpointTopLeft, [In] ref float pfltZoom, [In] bool bRepeatAttributes, [In] FORM_CAPABILITIES FORM_CAPABILITIES, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.LayersImageList pilayersimagelist, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
		SD_EXIT DoModal([In, MarshalAs(UnmanagedType.BStr)] string bstrQualifiedTableName, [In] ref int plSelectedRecord, [In, MarshalAs(UnmanagedType.Interface)] DataForms pidataforms);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
		void CreateDlg([In] int lDlgType);
		/// <summary>
		/// lFormIndex picks one form among several, and ShowWindow must be given the same index to
		/// toggle that form.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
		void Show([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndParent, [In, MarshalAs(UnmanagedType.BStr)] string bstrQualifiedTableName, [In] int lInitiallySelectedRecord, [In, MarshalAs(UnmanagedType.Interface)] DataForms pidataforms, [In] int lFormIndex, [In, MarshalAs(UnmanagedType.Interface)] CloseFormCallback picloseformcallback);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
		void DestroyModelessDialog();
		/// <summary>
		/// Visibility is set for the form at lFormIndex only.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
		void ShowWindow([In] bool bShow, [In] int lFormIndex);
	}

	[ComImport, ClassInterface((short) 0), Guid("93E776CA-66FE-49CC-A3A3-7537AA6FFF6C"), ComSourceInterfaces("GalsaTor._IDataFormsEvents\0\0"), TypeLibType(2)]
	public partial class InputFormClass : IInputForm, InputForm, _IDataFormsEvents_Event
	{
		/// <summary>
		/// The class imports the coclass that implements IInputForm; the string in
		/// ComSourceInterfaces is a null-separated list that ends in a double null. Every extern
		/// member is routed by the runtime to the COM object, and each member repeats the DispId of
		/// the matching IInputForm method.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		public virtual extern void Init([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_phandleMap, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pllpointTopLeft, [In] ref float pfltZoom, [In] bool bRepeatAttributes, [In] FORM_CAPABILITIES FORM_CAPABILITIES, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.LayersImageList pilayersimagelist, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
		public virtual extern void CreateDlg([In] int lDlgType);
		/// <summary>
		/// The marshaling attributes must stay identical to IInputForm.Show so that the class
		/// member and the interface member describe the same native call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
		public virtual extern void Show([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndParent, [In, MarshalAs(UnmanagedType.BStr)] string bstrQualifiedTableName, [In] int lSelectedRecord, [In] bool bCreatingNewRecord, [In] bool bBackgroundAveragingMode, [In, MarshalAs(UnmanagedType.Interface)] CloseFormCallback picloseformcallback);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
		public virtual extern void DestroyModelessDialog();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
		public virtual extern void ShowWindow([In] bool bShow);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
		public virtual extern void CloseForm([In] bool bRevertCheckpoint);
	}

	[ComImport, ComSourceInterfaces("GalsaTor._IInputFormCtrlEvents\0\0"), TypeLibType(2), ClassInterface((short) 0), Guid("E5D00184-22DE-4D20-A5F1-08D8F85851C5")]
	public partial class InputFormCtrlClass : IInputFormCtrl, InputFormCtrl, _IInputFormCtrlEvents_Event, IInputFormCtrlEx
	{
		/// <summary>
		/// Members up to EnableSetFocusHandler repeat the IInputFormCtrl DispIds. The class also
		/// sources _IInputFormCtrlEvents events.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		public virtual extern void Cancel();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
		public virtual extern void OK([In] bool bFinalValidation, [In, Out] ref bool pbInvalidArg);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
		public virtual extern bool UpdateWindow();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
		public virtual extern void UpdatedData([In, ComAliasName("stdole.OLE_HANDLE")] int ohTable, [In, MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField, [In] int lRecordIndex);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
		public virtual extern void UpdateRecord([In] int lRecord);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
		public virtual extern void EnableSetFocusHandler([In] bool bEnable);
		/// <summary>
		/// Unlike the members above, this member and the four listening methods carry no DispId
		/// here. IInputFormCtrlEx declares ids 1 and 3 to 6 for them.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Init([In, ComAliasName("stdole.OLE_HANDLE")] int ohCurrentTable, [In] int lRecordIndex, [In, ComAliasName("stdole.OLE_HANDLE")] int ohScratchpadTable, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In] int l_phandleMap, [In] int l_pllpointTopLeft, [In] ref float pfltZoom, [In] bool bCreatingNewRecord, [In] bool bRepeatAttributes, [In] bool bAveragingInProgress, [In] DF_FORMAT_TYPE format_type, [In] FORM_CAPABILITIES FORM_CAPABILITIES, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.LayersImageList pilayersimagelist, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);
		/// <summary>
		/// The method returns a bool, like the matching IInputFormCtrlEx member. Its signature must
		/// match that member exactly.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool UpdateRFIDListening([In] bool bOKToListen);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool UpdateCableLocListening([In] bool bOKToListen);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool UpdateOffsetListening([In] bool bOKToListen);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool UpdateBCRListening([In] bool bOKToListen);
	}
}
