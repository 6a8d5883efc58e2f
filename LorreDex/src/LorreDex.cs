using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LorreDex
{
    /// <summary>
    /// TypeLibType 2 is TypeLibTypeFlags.FCanCreate, marking the coclass as creatable.
    /// ClassInterfaceType.None adds no class interface, so members are reached through the listed
    /// interfaces.
    /// </summary>
    [Guid("2E4D2674-2A34-4386-A340-4EBDF7C1E25C")]
    [TypeLibType((short)2)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class MeasureClass : IMeasure, Measure
    {
        /// <summary>
        /// The value and both flags go to the COM object by value; how they are stored is decided
        /// there.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void Set([In] double dblMeasure, [In] bool bDecreasing, [In] bool bValid);

        /// <summary>
        /// Both refs are in/out: the caller's current values are sent and may be overwritten, so
        /// initialize them before the call. The bool comes back apart from those outputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern bool Get([In][Out] ref double pdblMeasure, [In][Out] ref bool pbDecreasing);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Clear();

        /// <summary>
        /// DispIds jump from 3 to 7. Dispatch ids must match the server's own, so gaps are kept
        /// rather than renumbered. The destination is marshalled as an interface pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void CopyTo([In][MarshalAs(UnmanagedType.Interface)] Measure pimeasureDestination);
    }

    /// <summary>
    /// Same creatable, interface-only COM pattern as MeasureClass, here for message boxes and their
    /// stored settings.
    /// </summary>
    [Guid("AC0123EB-D4D2-4411-BE65-9A4B61DDDEC6")]
    [TypeLibType((short)2)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class MessageClass : IMessage, Message
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void ReadRegistry([In][MarshalAs(UnmanagedType.BStr)] string bstrValueName);

        /// <summary>
        /// The parent window goes as a 32-bit int aliased to stdole.OLE_HANDLE and both strings as
        /// BSTRs. The parameter named MESSAGE_OPTIONS has the same name as its type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern MESSAGE_RESULT DoModal([In][ComAliasName("stdole.OLE_HANDLE")] int oh_hwndParent, [In][MarshalAs(UnmanagedType.BStr)] string bstrMessage, [In][MarshalAs(UnmanagedType.BStr)] string bstrTitle, [In] MESSAGE_OPTIONS MESSAGE_OPTIONS);

        /// <summary>
        /// Takes the same four arguments as DoModal but returns no MESSAGE_RESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void ShowModelessDialog([In][ComAliasName("stdole.OLE_HANDLE")] int oh_hwndParent, [In][MarshalAs(UnmanagedType.BStr)] string bstrMessage, [In][MarshalAs(UnmanagedType.BStr)] string bstrTitle, [In] MESSAGE_OPTIONS MESSAGE_OPTIONS);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void DestroyWindow();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void WriteRegistry();

        /// <summary>
        /// Unlike WriteRegistry, the two configuration calls each take a value name marshalled as a
        /// BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern void ReadConfiguration([In][MarshalAs(UnmanagedType.BStr)] string bstrValueName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern void WriteConfiguration([In][MarshalAs(UnmanagedType.BStr)] string bstrValueName);
    }

    [Guid("B90DE8FE-BBB8-4CF7-A989-2101C1F34AA0")]
    [TypeLibType((short)2)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public partial class ProgramStateClass : IProgramState, ProgramState
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void ReadRegistry();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void WriteRegistry();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void CopyTo([In][MarshalAs(UnmanagedType.Interface)] ProgramState piprogramstateDestination);

        /// <summary>
        /// The four uints are sent in left, top, right, bottom order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void SetAppLocation([In] uint dwLeft, [In] uint dwTop, [In] uint dwRight, [In] uint dwBottom);

        /// <summary>
        /// Takes four refs in the same left, top, right, bottom order as SetAppLocation.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern void GetAppLocation([In] ref uint pdwLeft, [In] ref uint pdwTop, [In] ref uint pdwRight, [In] ref uint pdwBottom);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern void ReadConfiguration();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void WriteConfiguration();
    }

    /// <summary>
    /// Wraps a COM object tied to a table handle plus record and vertex numbers, with coordinate
    /// lookup and selection.
    /// </summary>
    [Guid("54880D99-164D-4481-AAA4-B4F84FB4FC60")]
    [TypeLibType((short)2)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class ReferencePositionClass : IReferencePosition, ReferencePosition
    {
        /// <summary>
        /// The table handle crosses as a 32-bit OLE_HANDLE int; record and vertex go by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void SetTableRecordVertex([In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecord, [In] int lVertex);

        /// <summary>
        /// All four doubles are in/out refs, so each must hold a value before the call and may be
        /// replaced by the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void GetReferenceCoordinates([In][Out] ref double pdblLat, [In][Out] ref double pdblLong, [In][Out] ref double pdblElevation, [In][Out] ref double pdblM);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Clear();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void CopyTo([In][MarshalAs(UnmanagedType.Interface)] ReferencePosition preferencepositionDestination);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void Select([In] bool bSelect);

        /// <summary>
        /// Here the handle is passed by value while record and vertex are refs, unlike
        /// SetTableRecordVertex.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void GetTableRecordVertex([In][ComAliasName("stdole.OLE_HANDLE")] int oh_ppdbtable, [In] ref int plRecord, [In] ref int plVertex);

        /// <summary>
        /// Takes a map window handle and a table handle, both as 32-bit OLE_HANDLE ints, plus a
        /// record number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void Init([In][ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, [In] int lRecord);
    }

    # region enums
    /// <summary>
    /// Every enum here counts up from 0, so its final NUM_ member equals the number of real
    /// members. For example, PROGRAM_STATE_PAN is 5 and NUM_PROGRAM_STATES is 6.
    /// </summary>
    public enum PROGRAM_STATE
    {
        PROGRAM_STATE_EDIT = 0,
        PROGRAM_STATE_EDIT_INSERT,
        PROGRAM_STATE_DATABASE,
        PROGRAM_STATE_ZOOM,
        PROGRAM_STATE_NAV,
        PROGRAM_STATE_PAN,
        NUM_PROGRAM_STATES
    }

    /// <summary>
    /// NO_SELECTION is 0, VERTEX_SELECTED is 2 and NUM_SELECTION_STATUSES is 3.
    /// </summary>
    public enum SELECTION_STATUS
    {
        NO_SELECTION = 0,
        FEATURE_SELECTED,
        VERTEX_SELECTED,
        NUM_SELECTION_STATUSES
    }

    /// <summary>
    /// SPEED_KNOTS is 3 here, but UO_NAV_SPEED_KNOTS is 2, so casting one enum to the other by
    /// number picks a different unit.
    /// </summary>
    public enum SPEED_UNITS
    {
        SPEED_MPH = 0,
        SPEED_KMH,
        SPEED_MS,
        SPEED_KNOTS,
        NUM_OF_SPEED_UNITS
    }

    /// <summary>
    /// TB_DS_DEFAULT takes 0, so the four sides run 1 to 4 and NUM_TOOLBAR_DOCK_SIDES is 5.
    /// </summary>
    public enum TOOLBAR_DOCK_SIDE
    {
        TB_DS_DEFAULT = 0,
        TB_DS_TOP,
        TB_DS_LEFT,
        TB_DS_BOTTOM,
        TB_DS_RIGHT,
        NUM_TOOLBAR_DOCK_SIDES
    }

    public enum UNIT_TYPE
    {
        ENGLISH_UNITS = 0,
        METRIC_UNITS,
        MIXED_UNITS,
        NUM_UNIT_TYPES
    }

    /// <summary>
    /// Feet is 0 here, but in UO_ELEVATION_UNITS feet is 1, so these numbers are not
    /// interchangeable.
    /// </summary>
    public enum UO_DEPTH_UNITS
    {
        UO_DU_FEET = 0,
        UO_DU_INCHES,
        UO_DU_METERS,
        UO_NUM_DEPTH_UNITS
    }

    /// <summary>
    /// UO_NUM_UO_ELEVATION_UNITS is 2, the count of the two units before it.
    /// </summary>
    public enum UO_ELEVATION_UNITS
    {
        UO_ELEVATION_METERS = 0,
        UO_ELEVATION_FEET,
        UO_NUM_UO_ELEVATION_UNITS
    }

    public enum UO_NAV_SPEED_UNITS
    {
        UO_NAV_SPEED_MPH = 0,
        UO_NAV_SPEED_KMH,
        UO_NAV_SPEED_KNOTS,
        UO_NUM_UO_NAV_SPEED_UNITS
    }

    /// <summary>
    /// Yards is 2 and the count member is 3.
    /// </summary>
    public enum UO_OFFSET_DISTANCE_UNITS
    {
        UO_OFFSET_DISTANCE_METERS = 0,
        UO_OFFSET_DISTANCE_FEET,
        UO_OFFSET_DISTANCE_YARDS,
        UO_NUM_UO_OFFSET_DISTANCE_UNITS
    }

    /// <summary>
    /// UM_ADMIN is 2 and NUM_USER_MODES is 3.
    /// </summary>
    public enum USER_MODE
    {
        UM_STANDARD = 0,
        UM_ADVANCED,
        UM_ADMIN,
        NUM_USER_MODES
    }
    # endregion enums

    /// <summary>
    /// Creatable COM wrapper for unit options, with registry, configuration and copy calls like
    /// those on ProgramStateClass.
    /// </summary>
    [Guid("DD4A52AB-5EC8-4DDC-A131-4CCE643D553F")]
    [TypeLibType((short)2)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class UnitsOptionsClass : IUnitsOptions, UnitsOptions
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void ReadRegistry();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void WriteRegistry();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void CopyTo([In][MarshalAs(UnmanagedType.Interface)] UnitsOptions piunitsoptionsDestination);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void ReadConfiguration();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void WriteConfiguration();
    }

    /// <summary>
    /// Creatable COM wrapper for unit conversions and unit labels; each result is computed by the
    /// COM object.
    /// </summary>
    [Guid("B00024FF-736F-4094-9831-ED776825B4CB")]
    [TypeLibType((short)2)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class UtilityClass : IUtility, Utility
    {
        /// <summary>
        /// The value is converted from the first unit to the last inside the COM object, and the
        /// result is returned as a double.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern double DistanceConvertTo([In] DISTANCE_UNITS distance_unitsIn, [In] double dblDistanceIn, [In] DISTANCE_UNITS distance_unitsOut);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern double AreaConvertTo([In] AREA_UNITS area_unitsIn, [In] double dblAreaIn, [In] AREA_UNITS area_unitsOut);

        /// <summary>
        /// The get_ prefix with SpecialName marks a property getter that takes an argument.
        /// Declared as a method, it is called directly, as get_DistanceAbbreviation(unit), and its
        /// BSTR result arrives as a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_DistanceAbbreviation([In] DISTANCE_UNITS DISTANCE_UNITS);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_AreaUnit([In] AREA_UNITS AREA_UNITS);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_DistanceUnit([In] DISTANCE_UNITS DISTANCE_UNITS);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_SpeedAbbreviation([In] SPEED_UNITS SPEED_UNITS);

        /// <summary>
        /// Uses the SPEED_UNITS enum above, for example converting from SPEED_MPH (0) to SPEED_KMH
        /// (1).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern double SpeedConvertTo([In] SPEED_UNITS speed_unitsIn, [In] double dblSpeedIn, [In] SPEED_UNITS speed_unitsOut);
    }
}
