/*
 * Declares COM interop types for an input form control: an interface whose Init takes table,
 * record and map values with form settings, an AveragingInProgress property, and two event
 * delegates.
 */
namespace GalsaTor
{
	using System.Runtime.InteropServices;
	
	
	
	[TypeIdentifierAttribute()]
	[ComImport()]
	[GuidAttribute("A5DE7707-51E0-4ECC-BB85-D3A75C7A5AE5")]
	public interface IInputFormCtrlEx
	{
		
		/// <summary>
		/// Handle-like arguments travel as plain ints; only pfltZoom is passed by reference, and
		/// the two LorreDex objects are marshaled as COM interface pointers.
		/// </summary>
		[DispId(1)]
		void Init([In()] int ohCurrentTable, [In()] int lRecordIndex, [In()] int ohScratchpadTable, [In()] int oh_hwndMap, [In()] int l_phandleMap, [In()] int l_pllpointTopLeft, [In()] ref float pfltZoom, [In()] bool bCreatingNewRecord, [In()] bool bRepeatAttributes,
                [In()] bool bAveragingInProgress, [In()] DF_FORMAT_TYPE format_type, [In()] FORM_CAPABILITIES FORM_CAPABILITIES, [In()] [MarshalAsAttribute(UnmanagedType.Interface)] LorreDex.LayersImageList pilayersimagelist, [In()] [MarshalAsAttribute(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);

		/// <summary>
		/// Getter and setter share dispatch ID 2, making them one read-write COM property.
		/// </summary>
		bool AveragingInProgress
		{
			[DispId(2)]
			get;
			[DispId(2)]
			[param: In()]
			set;
		}
	}

	/// <summary>
	/// pbInvalidArg is passed by reference rather than by value.
	/// </summary>
	[TypeIdentifierAttribute("e05b4da7-877a-4559-9362-33a98b5e35f2", "GalsaTor._IInputFormCtrlEvents_OKDataEventHandler")]
	public delegate void _IInputFormCtrlEvents_OKDataEventHandler([In()] ref bool pbInvalidArg);

	[TypeIdentifierAttribute("e05b4da7-877a-4559-9362-33a98b5e35f2", "GalsaTor._IInputFormCtrlEvents_TabChangedEventHandler")]
	public delegate void _IInputFormCtrlEvents_TabChangedEventHandler([In()] short sIndex);
}
