/*
 * Declares a COM-imported class created from its Guid and implemented entirely by the native
 * server. Unlike the other control classes shown, it lists no ComSourceInterfaces, so it exposes
 * no event source. It implements both IInputFormCtrl and IInputFormCtrlEx and carries two Init
 * overloads. The DispId 1 version takes a parent table handle and a dynamic input form and returns
 * a bool. The undecorated version takes table, map, zoom, mode and shared-data arguments and
 * returns nothing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LorreDex;
using GalsaTor;


namespace FenraVio
{
	[Guid("64224B8D-874E-4CA2-AA23-5838C2E74168")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public partial class CustomInputFormCtrlClass : ICustomInputFormCtrl, CustomInputFormCtrl, GalsaTor.IInputFormCtrl, GalsaTor.IInputFormCtrlEx
	{
		/// <summary>
		/// C# overload resolution on the argument list decides whether a call reaches this Init or
		/// the longer one below. The bool returned here is whatever the native call produces.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern bool Init([In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtableParent, [In][MarshalAs(UnmanagedType.Interface)]  DynamicInputForm piinputdynamicinputform);
		/// <summary>
		/// The selection methods number tabs and controls with 16-bit shorts, so no index above
		/// 32767 can be expressed. Their DispIds run from 2 to 7 in declaration order.
		/// </summary>
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void SelectCtrl([In] short sIndex);
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void SelectTab([In] short sTabIndex);
		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void SelectTabAndCtrl([In] short sTabIndex, [In] short sCtrlIndex);
		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void SelectTabCtrl([In] short sIndex);
		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void ReleaseAllSelectedCtrls();
		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void SelectTabAndReleaseAllSelectedCtrls([In] short sTabIndex);
		/// <summary>
		/// Cancel through EnableSetFocusHandler repeat, signature for signature, the
		/// CheckBoxCtrlClass members that follow its Init. None of them carries a DispId in this
		/// class.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void Cancel();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void OK([In]bool bFinalValidation, [Out][In] ref bool pbInvalidArg);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern bool UpdateWindow();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern bool get_DesignMode();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void set_DesignMode([In] bool pVal);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void UpdatedData([In][ComAliasName("stdole.OLE_HANDLE")] int ohTable, 
			[In][MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField,
			[In] int lRecordIndex);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void UpdateRecord([In] int lRecord);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void EnableSetFocusHandler([In]bool bEnable);
		/// <summary>
		/// Handles arrive as OLE_HANDLE ints, and l_phandleMap and l_pllpointTopLeft arrive as
		/// plain ints with no conversion. pfltZoom is passed by reference, and the two GalsaTor
		/// enums are passed by value. The LorreDex image list and global data cross as COM
		/// interface pointers.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void Init([In][ComAliasName("stdole.OLE_HANDLE")] int ohCurrentTable, 
			[In] int lRecordIndex, 
			[In][ComAliasName("stdole.OLE_HANDLE")] int ohScratchpadTable, 
			[In][ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, 
			[In] int l_phandleMap, 
			[In] int l_pllpointTopLeft, 
			[In] ref float pfltZoom, 
			[In] bool bCreatingNewRecord, 
			[In] bool bRepeatAttributes, 
			[In] bool bAveragingInProgress, 
			[In] GalsaTor.DF_FORMAT_TYPE format_type, 
			[In] GalsaTor.FORM_CAPABILITIES FORM_CAPABILITIES, 
			[In][MarshalAs(UnmanagedType.Interface)]  LorreDex.LayersImageList pilayersimagelist, 
			[In][MarshalAs(UnmanagedType.Interface)]  LorreDex.GlobalData piglobaldata);
		/// <summary>
		/// get_AveragingInProgress and set_AveragingInProgress are declared as ordinary methods but
		/// follow COM property accessor naming, pairing a bool read with a bool write.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern bool get_AveragingInProgress();
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void set_AveragingInProgress([In] bool pVal);
		/// <summary>
		/// The four listening methods share one shape: they take a single bool from the caller and
		/// return the native call's bool result.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern bool UpdateRFIDListening([In] bool bOKToListen);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern bool UpdateCableLocListening([In] bool bOKToListen);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern bool UpdateOffsetListening([In] bool bOKToListen);
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern bool UpdateBCRListening([In] bool bOKToListen);
	}
}
