/*
 * Declares the COM types that let managed code drive native objects for range-range offset tables,
 * satellite and receiver status, and GPS post-processing. The runtime's COM interop carries every
 * call across. The imported interfaces are dual, so a call can go through the vtable or through
 * IDispatch using the DispId on each member. The two Class types are creatable coclasses whose
 * extern InternalCall members have no managed body, so the runtime routes each call to the native
 * object. Project, database, table and window handles cross as 32-bit ints aliased to
 * stdole.OLE_HANDLE, and the enums carry status codes both ways.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DralaRix
{
    /// <summary>
    /// The Guid must equal the native interface ID and each DispId must equal the native dispatch
    /// ID, or late-bound calls reach the wrong member or fail.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("240162B7-B029-43DA-A185-E8218180A2B4")]
    public interface IRROffset
    {
        /// <summary>
        /// bstrDatabaseName is marshaled as a BSTR for the duration of the call, and
        /// bCreateIfMissing crosses as VARIANT_BOOL, the default for bool in COM interface methods.
        /// </summary>
        [DispId(1)]
        void FindRROffsetTable(
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, 
            [In, MarshalAs(UnmanagedType.BStr)] string bstrDatabaseName, 
            [In] bool bCreateIfMissing, 
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_ppdbtable
        );

        [DispId(2)]
        void InitRROffsetTable();

        [DispId(3)]
        void Init();

        /// <summary>
        /// Same parameter shape as FindRROffsetTable, so arguments marshal identically; only DispId
        /// 4 rather than 1 selects which native method runs.
        /// </summary>
        [DispId(4)]
        void FindOffsetCollectionPointTable(
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, 
            [In, MarshalAs(UnmanagedType.BStr)] string bstrDatabaseName, 
            [In] bool bCreateIfMissing, 
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_ppdbtable
        );

        /// <summary>
        /// The Guid is passed by value, as a 16-byte structure copied into the call.
        /// </summary>
        [DispId(5)]
        void DeleteVertex(
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbase, 
            [In] Guid guid
        );

        /// <summary>
        /// Returns a VERTEX_OFFSET_TYPE for one vertex, addressed by a table handle plus record and
        /// vertex indexes.
        /// </summary>
        [DispId(6)]
        VERTEX_OFFSET_TYPE VertexOffsetType(
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, 
            [In] int lRecord, 
            [In] int lVertex
        );

        /// <summary>
        /// oh_hwnd is a window handle sent as the same int alias used for the table handle.
        /// </summary>
        [DispId(7)]
        void ValidateRROffsetConfiguration(
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwnd, 
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable
        );
    }

    /// <summary>
    /// Its DispIds start again at 1 because dispatch IDs are scoped to each interface.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("481F1C8A-57FD-4AAD-9A3B-76A757AE6A00")]
    public interface IRROffsetCalc
    {
        [DispId(1)]
        void CalculateRangeRangeOffsets(
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbase
        );

        /// <summary>
        /// Takes two locations: the vertex named by oh_pdbtable, lRecord and lVertex, and a record
        /// lRecordRangeRange in the second table oh_pdbtableRangeRange.
        /// </summary>
        [DispId(2)]
        void CalculateRangeRangeOffset(
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable,
            [In] int lRecord,
            [In] int lVertex,
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtableRangeRange,
            [In] int lRecordRangeRange
        );

        /// <summary>
        /// Uses the same table, record and vertex triple as CalculateRangeRangeOffset, without the
        /// second table and record.
        /// </summary>
        [DispId(3)]
        void UndoRangeRangeOffset(
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable,
            [In] int lRecord,
            [In] int lVertex
        );
    }

    [ComImport]
    [Guid("3AD64093-ABA1-4397-BE83-10ECFF2244E2")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IReceiverIdentification
    {
        /// <summary>
        /// The argument is marshaled as an interface pointer, so any COM object implementing
        /// IReceiverIdentification can be passed.
        /// </summary>
        [DispId(6)]
        void CopyTo(
            [In, MarshalAs(UnmanagedType.Interface)] IReceiverIdentification pireceiveridentification
        );

        [DispId(7)]
        void InitReceiverIdentification();
    }

    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("EA78690B-19C8-491E-902E-2997945BC76D")]
    public interface ISatellite
    {
        /// <summary>
        /// Unlike IReceiverIdentification.CopyTo, the destination is typed as Satellite and has no
        /// [In]; reference-type parameters default to in-only marshaling, so the effect is the
        /// same.
        /// </summary>
        [DispId(2)]
        void CopyTo(
            [MarshalAs(UnmanagedType.Interface)] Satellite pisatelliteDestination
        );

        [DispId(7)]
        void Init();
    }

    [ComImport]
    [Guid("37D56524-291B-49F4-BB81-EEB14C3F1336")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ISatelliteStatus
    {
        /// <summary>
        /// l_hwndParent is a plain int with no OLE_HANDLE alias; the five bools after pigpsdata
        /// each cross as VARIANT_BOOL.
        /// </summary>
        [DispId(1)]
        void ShowDialog(
            int l_hwndParent,
            [In, MarshalAs(UnmanagedType.Interface)] GPSData pigpsdata,
            [In] bool bShowCarrierDataTab,
            [In] bool bShowDGPSTab,
            [In] bool bShowErrorLogTab,
            [In] bool bShowL2SNR,
            [In] bool bShowDialog
        );

        [DispId(2)]
        void Update(
            [In, MarshalAs(UnmanagedType.Interface)] GPSData pigpsdata
        );

        [DispId(3)]
        void Clear();

        /// <summary>
        /// Each of the first three readings is followed by its own bool flag, while dblPDOP has
        /// none; the first parameter reuses its type's name, which C# resolves from context.
        /// </summary>
        [DispId(4)]
        void UpdateCarrierData(
            [In] CARRIER_LOCK_STATUS CARRIER_LOCK_STATUS,
            [In] uint dwCarrierLockSeconds,
            [In] bool bValidCarrierLockData,
            [In] double dblEstimatedAccuracy,
            [In] bool bValidEstimatedAccuracy,
            [In] double dblPredictedPostprocessedAccuracy,
            [In] bool bValidPredictedPostprocessedAccuracy,
            [In] double dblPDOP
        );

        /// <summary>
        /// dwError is an unsigned 32-bit value, the width of a native DWORD.
        /// </summary>
        [DispId(5)]
        void AddError(
            [In] uint dwError
        );

        /// <summary>
        /// As in UpdateCarrierData, the parameter has the same name as its enum type.
        /// </summary>
        [DispId(6)]
        void UpdateAntennaStatus(
            [In] GPS_ANTENNA_STATUS GPS_ANTENNA_STATUS
        );

        [DispId(7)]
        void UpdateDGPSStatus(
            [In, MarshalAs(UnmanagedType.Interface)] DGPSOperationDetails pidgpsoperationdetails
        );
    }

    [ComImport]
    [Guid("7D5908DD-5E0F-4FC2-9279-F4BF8B7E6ADB")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ISatellites
    {
        [DispId(1)]
        void CopyTo(
            [MarshalAs(UnmanagedType.Interface)] Satellites pisatellitesDestination
        );

        [DispId(4)]
        void Init();

        /// <summary>
        /// The get_ prefix marks an indexed property getter exposed as a method; the result comes
        /// back as an interface pointer typed Satellite.
        /// </summary>
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Satellite get_SatelliteByIndex(
            [In] int lIndex
        );
    }

    /// <summary>
    /// In each enum here the NUM_ member equals the count of members before it; here that is 2, for
    /// values 0 and 1.
    /// </summary>
    public enum MAGNETIC_DECLINATION_SOURCE
    {
        MDS_FROM_GPS = 0,
        MDS_FROM_CALCULATION = 1,
        NUM_MAGNETIC_DECLINATION_SOURCES = 2,
    }

    /// <summary>
    /// These are the values stored per vertex through PostProcessVertexesClass.SetVertex and
    /// set_VertexStatus; NUM_POST_PROCESS_VERTEX_STATUSES is 5, counting 0 through 4.
    /// </summary>
    public enum POST_PROCESS_VERTEX_STATUS
    {
        UNPROCESSED = 0,
        ESTIMATED_ACCURACY_OUT_OF_TOLERANCE = 1,
        PROCESSED = 2,
        NOT_NEEDED = 3,
        DELETED = 4,
        NUM_POST_PROCESS_VERTEX_STATUSES = 5,
    }

    /// <summary>
    /// Return type of PostProcessClass.CorrectVertexes, where PP_SUCCESS is 0 and values 1 through
    /// 6 are the other outcomes, giving NUM_PP_STATUSES = 7.
    /// </summary>
    public enum PP_STATUS
    {
        PP_SUCCESS = 0,
        PP_UNEXPECTED_ERROR = 1,
        PP_INVALID_PROJECTION = 2,
        PP_INVALID_DATUM = 3,
        PP_INVALID_ZONE = 4,
        PP_3D_CORRECTION_LAYER_REQUIRED = 5,
        PP_CORRECTION_LAYER_MISSING = 6,
        NUM_PP_STATUSES = 7,
    }

    [Guid("7D82B809-CB60-437F-A990-8ADE63DBA94B")]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfaces("DralaRix._IPostProcessEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class PostProcessClass : IPostProcess, PostProcess, _IPostProcessEvents_Event
    {
        /// <summary>
        /// The class raises events through _IPostProcessEvents, named in ComSourceInterfaces as a
        /// null-separated list ending in two nulls; ClassInterface None means no class interface is
        /// generated, so callers go through IPostProcess or PostProcess. Init takes a project
        /// handle, metadata options, a PostProcessVertexes collection, a directory and a project
        /// name.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Init(
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, 
            [In, MarshalAs(UnmanagedType.Interface)] GPSMetadataOptions pigpsmetadataoptions, 
            [In, MarshalAs(UnmanagedType.Interface)] PostProcessVertexes pipostprocessvertexes,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrDirectory,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrProjectName
        );

        /// <summary>
        /// plVertexesDeleted and plVertexesProcessed are [In, Out] refs, so C# requires them
        /// assigned before the call and the native values are copied back afterward, to be read
        /// alongside the returned PP_STATUS.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern PP_STATUS CorrectVertexes(
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, 
            [In, MarshalAs(UnmanagedType.BStr)] string bstrCorrectionShape, 
            [In] GPS_PROJECTION projection, 
            [In] GPS_DATUM GPS_DATUM, 
            [In] int lZone,
            [In, Out] ref int plVertexesDeleted, 
            [In, Out] ref int plVertexesProcessed
        );

        /// <summary>
        /// Twelve [In, Out] counters; here pdwDeleted follows pdwProcessed, ahead of the 0To15CM
        /// through GreaterThan5M buckets, while PostProcessVertexesClass.VertexStatusSummary puts
        /// pdwDeleted last, so the two signatures do not line up by position.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void VertexStatusSummary(
            [In, Out] ref uint pdwNumOfVertices, 
            [In, Out] ref uint pdwNotNeeded, 
            [In, Out] ref uint pdwUnprocessed, 
            [In, Out] ref uint pdwProcessedOutOfTolerance, 
            [In, Out] ref uint pdwProcessed, 
            [In, Out] ref uint pdwDeleted,
            [In, Out] ref uint pdw0To15CM,
            [In, Out] ref uint pdw15To50CM,
            [In, Out] ref uint pdw50To100CM,
            [In, Out] ref uint pdw1To2M,
            [In, Out] ref uint pdw2To5M,
            [In, Out] ref uint pdwGreaterThan5M
        );

        /// <summary>
        /// One BSTR point ID comes back as two 16-bit hashes and a vertex Guid, all through
        /// by-reference outputs that must be initialized before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void DecodePointID(
            [In, MarshalAs(UnmanagedType.BStr)] string bstrPointID,
            [In, Out] ref ushort pwDBHash,
            [In, Out] ref ushort pwRecordHash,
            [In, Out] ref Guid pguidVertexID
        );

        /// <summary>
        /// Returns a ushort, the same width as the pwDBHash output of DecodePointID.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern ushort DBHash(
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable
        );

        /// <summary>
        /// Takes a table handle and record index and returns a ushort, the width of pwRecordHash in
        /// DecodePointID.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern ushort RecordHash(
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable, 
            [In] int lRecordIndex
        );
    }

    /// <summary>
    /// Vertices in this creatable coclass are addressed by an int index in every indexed member,
    /// and ClassInterface None again leaves IPostProcessVertexes and PostProcessVertexes as the
    /// callable surfaces.
    /// </summary>
    [Guid("A10B669A-D97D-401B-B03E-0F186CCE6B80")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class PostProcessVertexesClass : IPostProcessVertexes, PostProcessVertexes
    {
        /// <summary>
        /// Reads a vertex's Guid, status and horizontal precision into three refs; SetVertex takes
        /// the same three values by value in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void GetVertex(
            [In] int lIndex, 
            [In, Out] ref Guid pguid, 
            [In, Out] ref POST_PROCESS_VERTEX_STATUS pvertex_status, 
            [In, Out] ref double pdblHorizPrec
        );

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void SetVertex(
            [In] int lIndex, 
            [In] Guid guid, 
            [In] POST_PROCESS_VERTEX_STATUS vertex_status, 
            [In] double dblHorizPrec
        );

        /// <summary>
        /// Unlike PostProcessClass.VertexStatusSummary, pdwDeleted is the twelfth argument here,
        /// after the size buckets.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void VertexStatusSummary(
            [In, Out] ref uint pdwNumOfVertices, 
            [In, Out] ref uint pdwNotNeeded, 
            [In, Out] ref uint pdwUnprocessed, 
            [In, Out] ref uint pdwProcessedOutOfTolerance, 
            [In, Out] ref uint pdwProcessed,
            [In, Out] ref uint pdw0To15CM,
            [In, Out] ref uint pdw15To50CM,
            [In, Out] ref uint pdw50To100CM,
            [In, Out] ref uint pdw1To2M,
            [In, Out] ref uint pdw2To5M,
            [In, Out] ref uint pdwGreaterThan5M,
            [In, Out] ref uint pdwDeleted
        );

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void Init(
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable
        );

        /// <summary>
        /// get_VertexStatus and set_VertexStatus share DispId 7 because IDispatch tells a property
        /// get from a put by its invoke flags, not by ID; DispIds 8, 9, 11, 12 and 22 below pair
        /// the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern POST_PROCESS_VERTEX_STATUS get_VertexStatus(
            [In] int lIndex
        );
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void set_VertexStatus(
            [In] int lIndex, 
            [In] POST_PROCESS_VERTEX_STATUS pVal
        );

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern double get_VertexHorizPrec(
            [In] int lIndex
        );
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void set_VertexHorizPrec(
            [In] int lIndex, 
            [In] double pVal
        );

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern Guid get_VertexGUID(
            [In] int lIndex
        );
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void set_VertexGUID(
            [In] int lIndex, 
            [In] Guid pVal
        );

        /// <summary>
        /// Takes no arguments and returns an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern int AddVertex();

        /// <summary>
        /// DateTime crosses as an OLE Automation DATE, the default COM marshaling for DateTime,
        /// which counts days as a double rather than ticks.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern DateTime get_PPFDate(
            [In] int lIndex
        );
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern void set_PPFDate(
            [In] int lIndex, 
            [In] DateTime pVal
        );

        /// <summary>
        /// DispId 12 exposes a string form of the per-vertex date, marshaled as a BSTR in both
        /// directions.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_PPFDateString(
            [In] int lIndex
        );
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern void set_PPFDateString(
            [In] int lIndex, 
            [In, MarshalAs(UnmanagedType.BStr)] string pVal
        );

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern void InitFromProject(
            [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pproject
        );
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void SetMergeTableReadOnlyFlag(
            [In] bool bReadOnly
        );

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern void SetModificationTime(
            [In] int lIndex
        );

        /// <summary>
        /// Takes a vertex index and a file name as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern void SetPPFileDateFromPPFileName(
            [In] int lIndex,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrPPDFileName
        );

        /// <summary>
        /// lIndex has no [In], but by-value parameters are input-only by default, so marshaling
        /// matches the other index parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(18)]
        public virtual extern void ClearPPFileDate(
            int lIndex
        );

        /// <summary>
        /// Takes a path and a name as two BSTRs, where InitFromProject takes a project handle.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        public virtual extern void InitFromProjectPathAndName(
            [In, MarshalAs(UnmanagedType.BStr)] string bstrProjectPath,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrProjectName
        );

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(20)]
        public virtual extern void CloseTempTable();

        /// <summary>
        /// pguid is passed by reference but marked [In], so the callee receives a pointer to the
        /// caller's Guid and nothing is marshaled back; lBytesToMatch is an int count.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(21)]
        public virtual extern int get_VertexIndexByPartialGUID(
            [In] ref Guid pguid,
            [In] int lBytesToMatch
        );

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(22)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_GPSDriver(
            [In] int lIndex
        );
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(22)]
        public virtual extern void set_GPSDriver(
            [In] int lIndex, 
            [In, MarshalAs(UnmanagedType.BStr)] string pVal
        );

        /// <summary>
        /// Takes an index and a BSTR driver name, the same shape as set_GPSDriver but under DispId
        /// 23.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(23)]
        public virtual extern void SetGPSDriverFromGPSDriverName(
            [In] int lIndex,
            [In, MarshalAs(UnmanagedType.BStr)] string bstrDriverName
        );
    }
}
