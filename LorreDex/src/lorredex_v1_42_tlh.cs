/*
 * Declares managed views of native COM objects so .NET code can drive them: image lists for layer
 * and toolbar icons, measure values, program state, reference positions, unit options, unit
 * conversion and an on-screen input panel. Each interface is imported by its GUID, and each member
 * carries a DispId. The InternalCall externs have no managed body, so every call is forwarded to
 * the COM object behind the reference. The enums supply the integer codes these calls take and
 * return, and several end in a NUM_ entry that marks the end of their range. Table and window
 * values cross the boundary as 32-bit ints aliased to OLE_HANDLE.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LorreDex
{
	/// <summary>
	/// TypeLibType 4160 is FDispatchable (4096) plus FDual (64), so these members can be reached
	/// through the vtable or late-bound through IDispatch by the DispIds below.
	/// </summary>
	[TypeLibType(4160)]
	[Guid("72B29828-AEC8-49F8-8DF8-83E8233C0645")]
	[ComImport]
	
	public interface ILayersImageList
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(1)]
		void Init([In] int l_hwndParent, [In] bool bShowDetailedIcons);

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(2)]
		void DeleteList();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(3)]
		void UpdateImages();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(4)]
		void UpdateLayerIcon([In][ComAliasName("stdole.OLE_HANDLE")] int ohTable);

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(5)]
		void AddNewImage([In][ComAliasName("stdole.OLE_HANDLE")] int ohTable);

		/// <summary>
		/// Only a getter is declared, so managed code cannot assign ImageList. The DispId is
		/// repeated on the accessor so late-bound calls resolve to the same member.
		/// </summary>
		[DispId(6)]
		int ImageList { [DispId(6)] get; }

		/// <summary>
		/// SpecialName with a get_ prefix and parameters makes this an indexed property getter
		/// exposed as an ordinary method, so C# callers write get_LayerIconIndex(index, type)
		/// directly.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(8)]
		int get_LayerIconIndex([In] int lLayerIconIndex, [In] LAYER_IMAGE_ICON_TYPE LAYER_IMAGE_ICON_TYPE);

		/// <summary>
		/// The argument's real entries run from BLANK_ICON (0) to FIRST_LAYER_ICON (46).
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(9)]
		int get_Icon([In] IMAGE_LIST_INDEX IMAGE_LIST_INDEX);

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(10)]
		void ReadRegistry();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(11)]
		void WriteRegistry();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(12)]
		void ReadConfiguration();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(13)]
		void WriteConfiguration();

		/// <summary>
		/// Takes only the first three BUTTON_SIZE values; NUM_ICON_SIZES is a count, not a size.
		/// </summary>
		[DispId(14)]
		BUTTON_SIZE ButtonSize { [DispId(14)] get; [DispId(14)][param: In] set; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(18)]
		void UpdateCustomIcon([In][ComAliasName("stdole.OLE_HANDLE")] int ohTable, [In] uint dwLineStyle, [In] uint dwWidth, [In] uint colorrefBorder);

		[DispId(19)]
		bool StandardMode { [DispId(19)] get; [DispId(19)][param: In] set; }
	}
	/// <summary>
	/// Entries are numbered from 0 in declaration order, so each name stands for its position.
	/// Inserting a name in the middle shifts every later value away from the numbers the COM side
	/// receives.
	/// </summary>
	public enum IMAGE_LIST_INDEX
	{
		BLANK_ICON,
		EMPTY_BOX_ICON,
		VISIBLE_ICON,
		ACTIVE_ICON,
		INSERT_VERTEX_ICON,
		DELETE_VERTEX_ICON,
		PREVIOUS_ICON,
		SELECT_VERTEX_ICON,
		SELECT_VERTEX_DISABLED_ICON,
		NEXT_ICON,
		MOVE_VERTEX_ICON,
		UNDO_ICON,
		REDO_ICON,
		SELECT_FEATURE_ICON,
		DELETE_FEATURE_ICON,
		INSERT_FEATURE_ICON,
		NEXT_LAYER_ICON,
		EDIT_VIEW_ICON,
		INFO_ICON,
		ZOOM_MODE_ICON,
		PAN_MODE_ICON,
		ZOOM_OUT_ICON,
		MINIMIZE_ICON,
		DEFAULT_ICON,
		ENABLED_ICON,
		NAVIGATION_MODE_ICON,
		SELECT_AOI_ICON,
		SELECT_REFERENCE_ICON,
		DEFAULT_INSERT_FEATURE_ICON,
		DEFAULT_LAYER_ICON,
		DATAFORM_ICON,
		TABLE_ICON,
		ADD_RECORD_ICON,
		ADD_RECORD_DISABLED_ICON,
		REFRESH_ICON,
		DELETE_ICON,
		DELETE_DISABLED_ICON,
		UP_ICON,
		DOWN_ICON,
		ROTATE_ICON,
		RFID_TAG_ICON,
		BCR_TAG_ICON,
		FILE_ICON,
		EDIT_ICON,
		VIEW_ICON,
		MODE_ICON,
		/// <summary>
		/// FIRST_LAYER_ICON is 46. The NUM_IMAGE_LIST_INDEXS entry after it equals 47, the count of
		/// real entries, and is not itself an icon.
		/// </summary>
		FIRST_LAYER_ICON,
		NUM_IMAGE_LIST_INDEXS
	}

	/// <summary>
	/// TypeLibType 4288 is the 4160 dual, dispatchable pair plus FNonExtensible (128).
	/// </summary>
	[Guid("D5DA1EDE-27DE-4E5E-98A2-5CCEC70D4425")]
	[ComImport]
	[TypeLibType(4288)]
	
	public interface IMeasure
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(1)]
		void Set([In] double dblMeasure, [In] bool bDecreasing, [In] bool bValid);

		/// <summary>
		/// Both refs are [In][Out], so the caller's current values go in and the COM object's
		/// values come back; the bool result is returned separately from them.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(2)]
		bool Get([In][Out] ref double pdblMeasure, [In][Out] ref bool pbDecreasing);

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(3)]
		void Clear();

		/// <summary>
		/// The caller supplies the destination object, which is marshaled as a COM interface
		/// pointer of the Measure type.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(7)]
		void CopyTo([In][MarshalAs(UnmanagedType.Interface)] Measure pimeasureDestination);
	}

	[TypeLibType(4160)]
	[Guid("620FDDAE-01DB-42DD-A210-74DF6FB03597")]
	[ComImport]
	
	public interface IProgramState
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(1)]
		void ReadRegistry();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(2)]
		void WriteRegistry();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(3)]
		void CopyTo([In][MarshalAs(UnmanagedType.Interface)] ProgramState piprogramstateDestination);

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(10)]
		void SetAppLocation([In] uint dwLeft, [In] uint dwTop, [In] uint dwRight, [In] uint dwBottom);

		/// <summary>
		/// The four values come back through ref parameters, in the same left, top, right, bottom
		/// order that SetAppLocation takes.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(11)]
		void GetAppLocation([In] ref uint pdwLeft, [In] ref uint pdwTop, [In] ref uint pdwRight, [In] ref uint pdwBottom);

		[DispId(12)]
		USER_MODE UserMode { [DispId(12)] get; [DispId(12)][param: In] set; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(14)]
		void ReadConfiguration();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(15)]
		void WriteConfiguration();

		/// <summary>
		/// TB_DS_DEFAULT (0) is a value of its own, apart from the four explicit sides.
		/// </summary>
		[DispId(19)]
		TOOLBAR_DOCK_SIDE MainToolbarDockSide { [DispId(19)] get; [DispId(19)][param: In] set; }
	}

	[Guid("021BFED6-CEA2-4EB9-896B-7706D1D5235D")]
	[TypeLibType(4288)]
	[ComImport]
	
	public interface IReferencePosition
	{
		/// <summary>
		/// A position is addressed by a table handle, a record number and a vertex number.
		/// GetTableRecordVertex takes the handle by value and hands back only the record and vertex
		/// through its refs.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(1)]
		void SetTableRecordVertex([In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecord, [In] int lVertex);

		/// <summary>
		/// All four coordinates are [In][Out] refs that the COM object fills, so the caller passes
		/// initialized doubles and reads them back after the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(2)]
		void GetReferenceCoordinates([In][Out] ref double pdblLat, [In][Out] ref double pdblLong, [In][Out] ref double pdblElevation, [In][Out] ref double pdblM);

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(3)]
		void Clear();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(4)]
		void CopyTo([In][MarshalAs(UnmanagedType.Interface)] ReferencePosition preferencepositionDestination);

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(6)]
		void Select([In] bool bSelect);

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(7)]
		void GetTableRecordVertex([In][ComAliasName("stdole.OLE_HANDLE")] int oh_ppdbtable, [In] ref int plRecord, [In] ref int plVertex);

		/// <summary>
		/// Init takes two handles and a record but no vertex, unlike SetTableRecordVertex.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(8)]
		void Init([In][ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecord);
	}

	[TypeLibType(4160)]
	[Guid("1CBA839A-58F8-4A34-9DE9-D7BF95F45633")]
	[ComImport]
	
	public interface IReferenceSelectionCallback
	{
		/// <summary>
		/// Reference carries the same table handle, record and vertex triple that
		/// IReferencePosition uses, while CancelReference carries no data.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(1)]
		void Reference([In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecord, [In] int lVertex);

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(2)]
		void CancelReference();
	}

	/// <summary>
	/// The interface has five members: the registry pair, CopyTo and the configuration pair.
	/// </summary>
	[Guid("E3CB11FE-E334-4577-97FF-B9FC80FEAFFF")]
	[TypeLibType(4160)]
	[ComImport]
	
	public interface IUnitsOptions
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(4)]
		void ReadRegistry();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(5)]
		void WriteRegistry();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(6)]
		void CopyTo([In][MarshalAs(UnmanagedType.Interface)] UnitsOptions piunitsoptionsDestination);

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(7)]
		void ReadConfiguration();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(8)]
		void WriteConfiguration();
	}

	[Guid("325E8D4F-1E72-4B4B-B51B-B3BBD1F247B9")]
	[TypeLibType(4288)]
	[ComImport]
	
	public interface IUtility
	{
		/// <summary>
		/// Converts dblDistanceIn from the first unit to the last. AreaConvertTo and SpeedConvertTo
		/// keep the same order: unit in, value, unit out.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(1)]
		double DistanceConvertTo([In] DISTANCE_UNITS distance_unitsIn, [In] double dblDistanceIn, [In] DISTANCE_UNITS distance_unitsOut);

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(2)]
		double AreaConvertTo([In] AREA_UNITS area_unitsIn, [In] double dblAreaIn, [In] AREA_UNITS area_unitsOut);

		/// <summary>
		/// The returned BSTR is marshaled to a managed string, so the caller receives a .NET string
		/// rather than native memory.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[SpecialName]
		[DispId(4)]
		string get_DistanceAbbreviation([In] DISTANCE_UNITS DISTANCE_UNITS);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[SpecialName]
		[DispId(5)]
		string get_AreaUnit([In] AREA_UNITS AREA_UNITS);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[SpecialName]
		[DispId(6)]
		string get_DistanceUnit([In] DISTANCE_UNITS DISTANCE_UNITS);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[SpecialName]
		[DispId(7)]
		string get_SpeedAbbreviation([In] SPEED_UNITS SPEED_UNITS);

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(8)]
		double SpeedConvertTo([In] SPEED_UNITS speed_unitsIn, [In] double dblSpeedIn, [In] SPEED_UNITS speed_unitsOut);
	}

	[Guid("CB7FBDA4-441C-45A2-BAEB-1787158B6B0A")]
	[TypeLibType(2)]
	[ComSourceInterfaces("LorreDex._IInputPanelEvents\0\0")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	
	public partial class InputPanelClass : IInputPanel, InputPanel, _IInputPanelEvents_Event
	{
		/// <summary>
		/// IsUp returns a bool and passes plInputPanelHeight in and out. The class also implements
		/// _IInputPanelEvents_Event, the event interface named in ComSourceInterfaces, whose string
		/// ends in a double null.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(1)]
		public virtual extern bool IsUp([In][Out] ref int plInputPanelHeight);

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(2)]
		public virtual extern void Show([In] bool bUp);
	}
	/// <summary>
	/// Values run 0 to 6 in declaration order and are passed as the second argument of
	/// get_LayerIconIndex.
	/// </summary>
	public enum LAYER_IMAGE_ICON_TYPE
	{
		BUTTON_ICON,
		BUTTON_ADD_ICON,
		BUTTON_SELECT_ICON,
		BUTTON_DELETE_ICON,
		BUTTON_MOVE_ICON,
		BUTTON_ROTATE_ICON,
		BUTTON_CUSTOM_ICON,
		/// <summary>
		/// Equals 7, the count of icon types, not a type of its own.
		/// </summary>
		NUM_LAYER_IMAGE_ICONS
	}

	[Guid("DDBF6DAA-357D-4209-B4E5-5CC9F8DD81FC")]
	[TypeLibType(2)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	
	public partial class LayersImageListClass : ILayersImageList, LayersImageList
	{
		/// <summary>
		/// Each extern forwards to the COM object under the matching DispId of ILayersImageList.
		/// ClassInterfaceType.None gives the class no interface of its own, so it is reached
		/// through the interfaces it lists.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(1)]
		public virtual extern void Init([In] int l_hwndParent, [In] bool bShowDetailedIcons);

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(2)]
		public virtual extern void DeleteList();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(3)]
		public virtual extern void UpdateImages();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(4)]
		public virtual extern void UpdateLayerIcon([In][ComAliasName("stdole.OLE_HANDLE")] int ohTable);

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(5)]
		public virtual extern void AddNewImage([In][ComAliasName("stdole.OLE_HANDLE")] int ohTable);

		/// <summary>
		/// The get_ name and SpecialName keep the indexed-property shape of the interface member
		/// this implements.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(8)]
		public virtual extern int get_LayerIconIndex([In] int lLayerIconIndex, [In] LAYER_IMAGE_ICON_TYPE LAYER_IMAGE_ICON_TYPE);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(9)]
		public virtual extern int get_Icon([In] IMAGE_LIST_INDEX IMAGE_LIST_INDEX);

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(10)]
		public virtual extern void ReadRegistry();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(11)]
		public virtual extern void WriteRegistry();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(12)]
		public virtual extern void ReadConfiguration();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(13)]
		public virtual extern void WriteConfiguration();

		[MethodImpl(MethodImplOptions.InternalCall)]
		
		[DispId(18)]
		public virtual extern void UpdateCustomIcon([In][ComAliasName("stdole.OLE_HANDLE")] int ohTable, [In] uint dwLineStyle, [In] uint dwWidth, [In] uint colorrefBorder);
	}
	/// <summary>
	/// Six units numbered 0 to 5, with NUM_MEASURE_AREA_UNITS equal to 6.
	/// </summary>
	public enum MEASURE_AREA_UNITS
	{
		MEASURE_AREA_ACRES,
		MEASURE_AREA_HECTARES,
		MEASURE_AREA_SQ_MILES,
		MEASURE_AREA_KLICKS,
		MEASURE_AREA_SQ_FEET,
		MEASURE_AREA_SQ_METERS,
		NUM_MEASURE_AREA_UNITS
	}
	/// <summary>
	/// Five units numbered 0 to 4, with NUM_MEASURE_LINEAR_UNITS equal to 5.
	/// </summary>
	public enum MEASURE_LINEAR_UNITS
	{
		MEASURE_LINEAR_FEET,
		MEASURE_LINEAR_YARDS,
		MEASURE_LINEAR_MILES,
		MEASURE_LINEAR_METERS,
		MEASURE_LINEAR_KLICKS,
		NUM_MEASURE_LINEAR_UNITS
	}
	/// <summary>
	/// MO_OK, MO_OKCANCEL and MO_OKRETRYCANCEL (0, 1 and 2) choose the button set, while
	/// MO_ICONINFORMATION and MO_TOPMOST are separate bits combined with it.
	/// </summary>
	public enum MESSAGE_OPTIONS
	{
		MO_OK,
		MO_OKCANCEL,
		MO_OKRETRYCANCEL,
		MO_ICONINFORMATION = 64,
		MO_TOPMOST = 262144,
		/// <summary>
		/// Each combined value is a sum of bits, for example 262144 + 64 + 0 = 262208. The next two
		/// entries add 1 and 2 for the other button sets.
		/// </summary>
		MO_OK_ICONINFORMATOIN_TOPMOST = 262208,
		MO_OKCANCEL_ICONINFORMATOIN_TOPMOST = 262209,
		MO_OKRETRYCANCEL_ICONINFORMATOIN_TOPMOST = 262210
	}
	/// <summary>
	/// Numbering starts at 1, so 0 is not a result code here: MR_OK is 1, MR_CANCEL 2, MR_ABORT 3
	/// and MR_RETRY 4.
	/// </summary>
	public enum MESSAGE_RESULT
	{
		MR_OK = 1,
		MR_CANCEL,
		MR_ABORT,
		MR_RETRY,
		/// <summary>
		/// NUM_MESSAGE_RESULTS is 5, one past MR_RETRY, while only four results precede it.
		/// </summary>
		NUM_MESSAGE_RESULTS
	}
}
