/*
 * Declares a COM-imported class whose native object is created from the Guid; every extern member
 * is bound by the runtime to that object. Events are raised on GalsaTor's data-forms events
 * interface. Besides Init, ReadFile and SelectAndShowInputForm, it offers counts plus getters for
 * input, summary and multilayer summary forms, reached either by index or by name. Returned forms
 * are GalsaTor interface types, so callers receive further COM objects, wrapped by the runtime,
 * rather than managed data.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LorreDex;
using GalsaTor;


namespace FenraVio
{
	/// <summary>
	/// Top-level entry point for customizable data forms. Its events come through
	/// GalsaTor._IDataFormsEvents.
	/// </summary>
	[Guid("9A1E41FE-888D-427E-B27C-9695E5CEFA9E")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("GalsaTor._IDataFormsEvents, GalsaTor, Version=3.0.0.0, Culture=neutral, PublicKeyToken=null\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public partial class CustomizableDataFormsClass : GalsaTor.IDataForms, CustomizableDataForms, _IDataFormsEvents_Event, ICustomDataForms
	{
		/// <summary>
		/// FORM_CAPABILITIES has no [In] attribute, but as a by-value enum it still travels only
		/// into the call. The map handle and the two l_ values are plain ints, pfltZoom goes by
		/// reference, and the two LorreDex objects go as interface pointers.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void Init([In][ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap,
			[In] bool bRepeatAttributes,
			GalsaTor.FORM_CAPABILITIES FORM_CAPABILITIES, 
			[In] int l_phandleMap, 
			[In] int l_pllpointTopLeft, 
			[In] ref float pfltZoom, 
			[In][MarshalAs(UnmanagedType.Interface)]  LorreDex.LayersImageList pilayersimagelist,
			[In][MarshalAs(UnmanagedType.Interface)]  LorreDex.GlobalData piglobaldata);
		/// <summary>
		/// The index getters (DispIds 2, 3 and 10) take an int. Their name-based counterparts
		/// (DispIds 7, 8 and 12) take a BSTR. Each returns whatever interface the native side
		/// supplies.
		/// </summary>
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern GalsaTor.InputForm get_InputForm([In] int lIndex);
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern GalsaTor.SummaryForm get_SummaryForm([In] int lIndex);
		/// <summary>
		/// The library name comes back as a BSTR, which the marshaller converts to a managed string
		/// and frees.
		/// </summary>
		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_LibraryName();
		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int get_InputCount();
		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int get_SummaryCount();
		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern GalsaTor.SummaryForm get_SummaryFormFromName([In][MarshalAs(UnmanagedType.BStr)] string bstrName);
		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern GalsaTor.InputForm get_InputFormFromName([In][MarshalAs(UnmanagedType.BStr)] string bstrName);
		/// <summary>
		/// This method takes ten arguments, all by value: three OLE_HANDLE ints, a record index,
		/// four mode flags and two int coordinates. It returns the native call's bool.
		/// </summary>
		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern bool SelectAndShowInputForm([In][ComAliasName("stdole.OLE_HANDLE")] int oh_hwndParent,
			[In] bool bModal, 
			[In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, 
			[In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtableParent,
			[In] int lSelectedRecord, 
			[In] bool bCreatingNewRecord,
			[In] bool bBackgroundAveragingMode, 
			[In] bool bAllowNew,
			[In] int lXLoc,
			[In] int lYLoc);
		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern GalsaTor.MultilayerSummaryForm get_MultilayerSummaryForm([In] int lIndex);
		[DispId(11)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern int get_MultilayerSummaryCount();
		[DispId(12)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern GalsaTor.MultilayerSummaryForm get_MultilayerSummaryFormFromName([In][MarshalAs(UnmanagedType.BStr)] string bstrName);
		/// <summary>
		/// ReadFile carries no DispId and passes the definition file path as a BSTR, in contrast to
		/// the CSVFile interface taken by the input controls' ReadFile.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		public virtual extern void ReadFile([In][MarshalAs(UnmanagedType.BStr)] string bstrDefinitionFile);
	}
}
