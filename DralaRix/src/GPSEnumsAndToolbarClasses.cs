/*
 * Declares managed wrappers for COM classes that store GPS metadata records and their options,
 * hold GPS option settings, and drive a GPS status bar and toolbar, along with the integer
 * enumerations their callers use. Every method is an extern InternalCall tagged with a DispId, so
 * no C# body runs: the runtime forwards each call to the COM object created from the class's Guid.
 * Data crosses as doubles, VARIANT_BOOL flags, BSTR strings, Guids, OLE handles carried as int,
 * and interface pointers. Those pointers link the classes: the metadata class's Init and
 * UpdateTable take an options object, and the Init methods of the option, status bar and toolbar
 * classes take a GPS interface. Three of the classes also raise events through the source
 * interfaces named in ComSourceInterfaces.
 */
namespace DralaRix {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System;
    
    
    /// <summary>
    /// The GPSMetadataClass coclass.
    /// </summary>
    [ComImport()]
    [Guid("E20DD685-A551-4822-BC1A-C83B78296E98")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class GPSMetadataClass : IGPSMetadata, GPSMetadata {
        
        #region IGPSMetadata Methods
        /// <summary>
        /// Because the class is ComImport with a Guid, creating it with new activates that COM
        /// class. ClassInterfaceType.None means no class interface is generated, so callers reach
        /// these members through IGPSMetadata or GPSMetadata.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InitMetadataTable();
        
        /// <summary>
        /// The COM signature fixes the order of all nineteen arguments. Each accuracy double
        /// follows a bool that marks whether it is valid. Bools marshal as VARIANT_BOOL, Guids pass
        /// by value as 16-byte structs, and GPSData passes as an interface pointer.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddRecord([In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In()] double dblLatitude, [In()] double dblLongitude, [In()] double dblElevation, [In()] bool bValidEstimatedAccuracy, [In()] double dblEstimatedAccuracy, [In()] bool bValidPredictedPostprocessedAccuracy, [In()] double dblPredictedPostprocessedAccuracy, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrDatabase, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrTable, [In()] System.Guid guidRecordID, [In()] System.Guid guidVertexID, [In()] bool bPostProcessingDataAvailable, [In()] bool bPPVertex, [In()] double dblSlopeDistance, [In()] double dblInclination, [In()] double dblTrueNorthBearing, [In()] bool bValidOffset, [In()] [MarshalAs(UnmanagedType.Interface)] GPSData pigpsdata);

        /// <summary>
        /// Takes exactly the same argument list as AddRecord, in the same order; only the DispId
        /// differs. Any change to one signature has to be matched in the COM interface for both.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ModifyRecord([In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In()] double dblLatitude, [In()] double dblLongitude, [In()] double dblElevation, [In()] bool bValidEstimatedAccuracy, [In()] double dblEstimatedAccuracy, [In()] bool bValidPredictedPostprocessedAccuracy, [In()] double dblPredictedPostprocessedAccuracy, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrDatabase, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrTable, [In()] System.Guid guidRecordID, [In()] System.Guid guidVertexID, [In()] bool bPostProcessingDataAvailable, [In()] bool bPPVertex, [In()] double dblSlopeDistance, [In()] double dblInclination, [In()] double dblTrueNorthBearing, [In()] bool bValidOffset, [In()] [MarshalAs(UnmanagedType.Interface)] GPSData pigpsdata);

        /// <summary>
        /// Identifies a record only by the project handle and the record and vertex Guids.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeleteRecord([In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In()] System.Guid guidRecordID, [In()] System.Guid guidVertexID);

        /// <summary>
        /// The VARIANT_BOOL result comes back as a C# bool. Its options argument is the same
        /// interface type that Init takes.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool UpdateTable([In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In()] [MarshalAs(UnmanagedType.Interface)] GPSMetadataOptions pigpsmetadataoptions);

        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Init([In()] [MarshalAs(UnmanagedType.Interface)] GPSMetadataOptions pigpsmetadataoptions);

        /// <summary>
        /// Vertical precision comes before horizontal precision here, while GetPostprocessedStatus
        /// has them the other way round. Both are doubles, so the compiler will not catch a swap.
        /// The status parameter shares its name with its enum type, which C# allows.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetPostprocessedPosition([In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtableMetadata, [In()] int lRecordMetadata, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrPostprocessingID, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrDatabase, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrTable, [In()] System.Guid guidRecordID, [In()] System.Guid guidVertexID, [In()] double dblLatitude, [In()] double dblLongitude, [In()] double dblElevation, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrReceiverType, [In()] double dblVerticalPrecision, [In()] double dblHorizontalPrecision, [In()] double dblPDOP, [In()] double dblHDOP, [In()] GPS_POST_PROCESS_VERTEX_STATUS GPS_POST_PROCESS_VERTEX_STATUS, [In()] bool bPPVertex);
 
        /// <summary>
        /// The three [In, Out] ref arguments are marshalled in and copied back. C# requires the
        /// caller's variables to be definitely assigned before the call.
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetPostprocessedStatus([In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In()] System.Guid guidVertexID, [In()] [Out()] ref GPS_POST_PROCESS_VERTEX_STATUS pgps_post_process_vertex_status, [In()] [Out()] ref double pdblHorizontalPrecision, [In()] [Out()] ref double pdblVerticalPrecision);

        /// <summary>
        /// This method and the next two take only a table handle, passed as an int OLE_HANDLE.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UpdateDelayedTableAttributes([In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable);

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UpdateIDTableAttributes([In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable);

        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UpdateUNCAttributes([In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable);

        /// <summary>
        /// Unlike UpdateUNCAttributes, this method also takes the project handle, and it takes it
        /// before the table handle.
        /// </summary>
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UpdateUNCAttributeValues([In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable);

        /// <summary>
        /// The table handle and the create flag both pass by value as an int and a VARIANT_BOOL.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FindMetadataTable([In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrDatabaseName, [In()] bool bCreateIfMissing, [In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_ppdbtable);

        /// <summary>
        /// The metadata record, record index and vertex index are passed by reference.
        /// FindNextVertexByID takes the same trailing arguments without the project handle and
        /// vertex Guid, so the same variables can be handed on to it.
        /// </summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FindFirstVertexByID([In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In()] System.Guid guidVertexID, [In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_ppdbtableMetadata, [In()] ref int plRecordMetadata, [In()] bool bFindProjectVertex, [In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_ppdbtable, [In()] ref int plRecordIndex, [In()] ref int plVertexIndex);

        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FindNextVertexByID([In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_ppdbtableMetadata, [In()] ref int plRecordMetadata, [In()] bool bFindProjectVertex, [In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_ppdbtable, [In()] ref int plRecordIndex, [In()] ref int plVertexIndex);

        /// <summary>
        /// Only the record number is passed by reference; the table handle passes by value.
        /// </summary>
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FindPPMetadataVertex([In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In()] System.Guid guidVertexID, [In()] [ComAliasName("stdole.OLE_HANDLE")] int oh_ppdbtable, [In()] ref int plRecord);
        #endregion
    }
    #region Enum definitions
    /// <summary>
    /// The _GPS_ANTENNA_STATUS enumeration.
    /// </summary>
    public enum GPS_ANTENNA_STATUS {
        /// <summary>
        /// NUM_GPS_ANTENNA_STATUS_VALUES equals the count of the values 0 to 3. UNKNOWN is -1 and
        /// falls outside that span, so code that uses a status as an index must handle it
        /// separately.
        /// </summary>
        GPS_ANTENNA_STATUS_UNKNOWN = -1,
        GPS_ANTENNA_STATUS_CONNECTED = 0,
        GPS_ANTENNA_STATUS_DISCONNECTED = 1,
        GPS_ANTENNA_STATUS_EXTERNAL = 2,
        GPS_ANTENNA_STATUS_INTERNAL = 3,
        NUM_GPS_ANTENNA_STATUS_VALUES = 4,
    }

    /// <summary>
    /// The _GPS_AVERAGING_MODE enumeration.
    /// </summary>
    public enum GPS_AVERAGING_MODE {
        /// <summary>
        /// Has no count member, unlike most enumerations here. OFF is 0, so
        /// default(GPS_AVERAGING_MODE) is OFF.
        /// </summary>
        GPS_AM_OFF = 0,
        GPS_AM_SINGLE = 1,
        GPS_AM_AUTO = 2,
    }

    /// <summary>
    /// The _GPS_BEARING_TYPE enumeration.
    /// </summary>
    public enum GPS_BEARING_TYPE {
        /// <summary>
        /// This type is the bearing-type argument of the toolbar's offset methods, where it crosses
        /// to COM as its int value.
        /// </summary>
        GPS_BEARING_MAGNETIC_NORTH = 0,
        GPS_BEARING_TRUE_NORTH = 1,
        NUM_GPS_BEARING_TYPES = 2,
    }

    /// <summary>
    /// The _GPS_CANCEL enumeration.
    /// </summary>
    public enum GPS_CANCEL {
        /// <summary>
        /// The count member 2 equals the number of real values, which are 0 and 1.
        /// </summary>
        GPS_CANCEL_EDIT = 0,
        GPS_CANCEL_AVERAGE = 1,
        NUM_GPS_CANCEL_VALUES = 2,
    }

    /// <summary>
    /// The _GPS_DATUM enumeration.
    /// </summary>
    public enum GPS_DATUM {
        /// <summary>
        /// The values are neither contiguous nor in declaration order: GRS_1967 is 10 but is listed
        /// last. There is no count member, so the values cannot be iterated or used as a dense
        /// index. DATUM_UNKNOWN is 0, which makes it the default.
        /// </summary>
        DATUM_UNKNOWN = 0,
        DATUM_NAD_27 = 5,
        DATUM_NAD_83 = 11,
        DATUM_WGS_60 = 20,
        DATUM_WGS_66 = 21,
        DATUM_WGS_72 = 22,
        DATUM_WGS_84 = 23,
        DATUM_GRS_1967 = 10,
    }

    /// <summary>
    /// The _GPS_DISPLAY_UNITS enumeration.
    /// </summary>
    public enum GPS_DISPLAY_UNITS {
        /// <summary>
        /// The three display formats use 0 to 2, and NUM_GPS_DISPLAY_UNITS is 3.
        /// </summary>
        GPS_DISPLAY_UTM = 0,
        GPS_DISPLAY_LL_DD_DDD = 1,
        GPS_DISPLAY_LL_DD_MM_MMMM = 2,
        NUM_GPS_DISPLAY_UNITS = 3,
    }

    /// <summary>
    /// The _GPS_DOP_MASK enumeration.
    /// </summary>
    public enum GPS_DOP_MASK {
        /// <summary>
        /// PDOP is 0 and HDOP is 1; the count member is 2.
        /// </summary>
        GPS_PDOP_MASK = 0,
        GPS_HDOP_MASK = 1,
        NUMBER_OF_GPS_DOP_MASKS = 2,
    }

    /// <summary>
    /// The _GPS_INSERT_MODE enumeration.
    /// </summary>
    public enum GPS_INSERT_MODE {
        /// <summary>
        /// The four insert modes use 0 to 3, so NUM_GPS_INSERT_MODES is 4. NO_INSERT is the
        /// default.
        /// </summary>
        GPS_NO_INSERT = 0,
        GPS_SINGLE_POINT = 1,
        GPS_AUTO_INSERT = 2,
        GPS_AUTO_INSERT_PAUSED = 3,
        NUM_GPS_INSERT_MODES = 4,
    }

    /// <summary>
    /// The _GPS_LATITUDE_DIRECTION enumeration.
    /// </summary>
    public enum GPS_LATITUDE_DIRECTION {
        /// <summary>
        /// This enumeration and the two that follow share one layout: two directions at 0 and 1,
        /// plus a count member of 2.
        /// </summary>
        GPS_LATITUDE_NORTH = 0,
        GPS_LATITUDE_SOUTH = 1,
        NUMBER_OF_GPS_LATITUDE_DIRECTIONS = 2,
    }

    /// <summary>
    /// The _GPS_LONGITUDE_DIRECTION enumeration.
    /// </summary>
    public enum GPS_LONGITUDE_DIRECTION {
        GPS_LONGITUDE_EAST = 0,
        GPS_LONGITUDE_WEST = 1,
        NUMBER_OF_GPS_LONGITUDE_DIRECTIONS = 2,
    }

    /// <summary>
    /// The _GPS_MAGNETIC_DECLINATION_DIRECTION enumeration.
    /// </summary>
    public enum GPS_MAGNETIC_DECLINATION_DIRECTION {
        GPS_DECLINATION_EAST = 0,
        GPS_DECLINATION_WEST = 1,
        NUMBER_OF_GPS_MAGNETIC_DECLINATION_DIRECTIONS = 2,
    }

    /// <summary>
    /// The _GPS_MODE enumeration.
    /// </summary>
    public enum GPS_MODE {
        /// <summary>
        /// Names are kept as declared. The count member 2 covers the values 0 and 1.
        /// </summary>
        GPS_AUTO_2D_3D = 0,
        GPS_FORECED_2D_3D = 1,
        NUMBER_OF_GPS_MODES = 2,
    }

    /// <summary>
    /// The _GPS_MODE_FIX enumeration.
    /// </summary>
    public enum GPS_MODE_FIX {
        /// <summary>
        /// The values start at 1, so default(GPS_MODE_FIX), which is 0, matches no named member.
        /// NUMBER_OF_GPS_MODE_FIXES is also 3, the same value as GPS_MODE_3D.
        /// </summary>
        GPS_MODE_NO_FIX = 1,
        GPS_MODE_2D = 2,
        GPS_MODE_3D = 3,
        /// <summary>
        /// Because this member and GPS_MODE_3D share the value 3, ToString on 3 may return either
        /// name, and a switch cannot list both as case labels.
        /// </summary>
        NUMBER_OF_GPS_MODE_FIXES = 3,
    }

    /// <summary>
    /// The _GPS_POSITION_FIX enumeration.
    /// </summary>
    public enum GPS_POSITION_FIX {
        /// <summary>
        /// The nine fix kinds use 0 to 8, so NUMBER_OF_POSITION_FIXES is 9. GPS_INVALID is 0, so an
        /// unset field reads as invalid.
        /// </summary>
        GPS_INVALID = 0,
        GPS_VALID_SPS = 1,
        GPS_VALID_DGPS = 2,
        GPS_VALID_PPS = 3,
        GPS_VALID_RTK_FIXED = 4,
        GPS_VALID_RTK_FLOAT = 5,
        GPS_VALID_ESTIMATED = 6,
        GPS_VALID_MANUAL = 7,
        GPS_VALID_SIMULATION = 8,
        NUMBER_OF_POSITION_FIXES = 9,
    }

    /// <summary>
    /// The _GPS_POSITION_MODE enumeration.
    /// </summary>
    public enum GPS_POSITION_MODE {
        /// <summary>
        /// The values are neither contiguous nor ascending (INVALID is 73 and is listed after MIXED
        /// at 77), and there is no count member. Zero is not a named value, so
        /// default(GPS_POSITION_MODE) matches none of these members.
        /// </summary>
        GPS_POSITION_MODE_AUTONOMOUS = 65,
        GPS_POSITION_MODE_DIFFERENTIAL = 68,
        GPS_POSITION_MODE_ESTIMATED = 69,
        GPS_POSITION_MODE_HUD = 72,
        GPS_POSITION_MODE_MIXED = 77,
        GPS_POSITION_MODE_INVALID = 73,
    }
    #endregion
    
    /// <summary>
    /// The GPSMetadataOptionsClass coclass.
    /// </summary>
    [ComImport()]
    [Guid("FDB0CA9F-FBB1-43F4-BDEB-9B2E5692C1CC")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class GPSMetadataOptionsClass : IGPSMetadataOptions, GPSMetadataOptions {
        
        #region IGPSMetadataOptions Methods
        /// <summary>
        /// This method and ReadConfiguration each take only a driver name, marshalled as a BSTR.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void WriteConfiguration([In()] [MarshalAs(UnmanagedType.BStr)] string bstrDriverName);

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ReadConfiguration([In()] [MarshalAs(UnmanagedType.BStr)] string bstrDriverName);

        /// <summary>
        /// Uses the same single driver-name argument as the configuration pair, under different
        /// DispIds.
        /// </summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ReadRegistry([In()] [MarshalAs(UnmanagedType.BStr)] string bstrDriverName);

        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void WriteRegistry([In()] [MarshalAs(UnmanagedType.BStr)] string bstrDriverName);

        /// <summary>
        /// Takes no arguments and returns nothing; any effect stays inside the COM object.
        /// </summary>
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetDefaults();
 
        /// <summary>
        /// This is the only member here without an [In] attribute on its parameter. Interface
        /// parameters marshal as in by default, so the call behaves the same.
        /// </summary>
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CopyTo([MarshalAs(UnmanagedType.Interface)] GPSMetadataOptions pigpsmetadataoptionsDestination);
        #endregion
    } 

    /// <summary>
    /// The GPSOptionsClass coclass.
    /// </summary>
    [ComImport()]
    [Guid("DC13A1CB-E27D-44CD-AEB9-9DA240552703")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("DralaRix._IGPSOptionsEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class GPSOptionsClass : IGPSOptions, GPSOptions, _IGPSOptionsEvents_Event {
        
        #region IGPSOptions Methods
        /// <summary>
        /// The ComSourceInterfaces string lists the event source interface and ends with a double
        /// null, which is the format that attribute expects. Handlers attach through
        /// _IGPSOptionsEvents_Event.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Init([In()] [MarshalAs(UnmanagedType.Interface)] GPS pigps);
        
        /// <summary>
        /// Takes no arguments; CancelUpdateValues below has the same empty signature.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UpdateValues();
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CancelUpdateValues();
        #endregion
    }
    
    /// <summary>
    /// The GPSStatusBarClass coclass.
    /// </summary>
    [ComImport()]
    [Guid("940F0134-3E70-47F0-B57D-8A000F22DC9D")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("DralaRix._IGPSStatusBarEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class GPSStatusBarClass : IGPSStatusBar, GPSStatusBar, _IGPSStatusBarEvents_Event {
        
        #region IGPSStatusBar Methods
        /// <summary>
        /// The map window handle travels as a plain int. GlobalData comes from the LorreDex
        /// namespace, and bShowButton marshals as VARIANT_BOOL.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Init([In()] int l_hwndMap, [In()] [MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata, [In()] [MarshalAs(UnmanagedType.Interface)] GPS pigps, [In()] bool bShowButton);
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DestroyToolbar();
        
        /// <summary>
        /// Both sizes are [In, Out] refs, so the caller's values go in and the COM object's values
        /// are copied back.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetPreferredWidthHeight([In()] [Out()] ref int plWidth, [In()] [Out()] ref int plHeight);
        
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GPSEnabled([In()] bool bEnabled);
        
        /// <summary>
        /// Takes the same GPSData interface type that the metadata record methods accept.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UpdatePosition([In()] [MarshalAs(UnmanagedType.Interface)] GPSData pigpsdata);
        
        /// <summary>
        /// The parameter shares its name with its enum type; the value crosses as an int.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DGPSSource([In()] DGPS_SOURCE DGPS_SOURCE);
        
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DGPSStatus([In()] DGPS_STATUS DGPS_STATUS);

        /// <summary>
        /// This setter and the two DGPS setters above each take a single enum value.
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GPSSignalStatus([In()] GPS_SIGNAL_STATUS GPS_SIGNAL_STATUS);
        #endregion
    }
    
    /// <summary>
    /// The GPSToolbarClass coclass.
    /// </summary>
    [ComImport()]
    [Guid("3920DB1D-D629-4B9A-8F9B-275494BF7EA0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("DralaRix._IGPSToolbarEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class GPSToolbarClass : IGPSToolbar, GPSToolbar, _IGPSToolbarEvents_Event {
        
        #region IGPSToolbar Methods
        /// <summary>
        /// Matches the status bar's Init except that it has no show-button flag.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Init([In()] int l_hwndMap, [In()] [MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata, [In()] [MarshalAs(UnmanagedType.Interface)] GPS pigps);
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ShowToolbar([In()] bool bShow);
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DestroyToolbar();
        
        /// <summary>
        /// Same signature as the status bar's GetPreferredWidthHeight, but DispId 8 rather than 3;
        /// DispIds only need to be unique within one interface.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetPreferredWidthHeight([In()] [Out()] ref int plWidth, [In()] [Out()] ref int plHeight);

        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AutoInsertComplete();

        /// <summary>
        /// The bearing-type argument selects magnetic or true north for dblBearing. The trailing
        /// VARIANT_BOOL comes after the four offset values.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void put_EnableOffsetGPSMove([In()] double dblSlopeDistance, [In()] double dblBearing, [In()] GPS_BEARING_TYPE GPS_BEARING_TYPE, [In()] double dblInclination, [In()] bool newVal);
 
        /// <summary>
        /// Same argument list as put_EnableOffsetGPSMove, under DispId 14.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void put_EnableOffsetGPSInsert([In()] double dblSlopeDistance, [In()] double dblBearing, [In()] GPS_BEARING_TYPE GPS_BEARING_TYPE, [In()] double dblInclination, [In()] bool newVal);

        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CancelInsertOrMove();

        /// <summary>
        /// This method, StartAutoInsert and CancelAveraging all take no arguments.
        /// </summary>
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PauseAutoInsert();
        
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void StartAutoInsert();
        
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CancelAveraging();

        [DispId(26)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ShowSatelliteStatus();

        [DispId(27)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PausedGPSInsert([In()] bool bInsert);
        
        /// <summary>
        /// The two flags pass as separate VARIANT_BOOL values in the order check, then done.
        /// </summary>
        [DispId(28)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CheckInsertVertex([In()] bool bCheck, [In()] bool bDone);
        #endregion
    }
}
