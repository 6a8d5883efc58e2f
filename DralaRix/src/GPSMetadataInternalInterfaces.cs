/*
 * Declares two dual COM interfaces that the runtime forwards to COM by DispId. In
 * IGPSMetadataOptions, the configuration and registry members each take a driver name as a BSTR.
 * In IGPSMetadata, the members work on records keyed by record and vertex GUIDs. Project and table
 * handles cross the boundary as 32-bit ints aliased to stdole.OLE_HANDLE rather than as interface
 * pointers. IGPSMetadata.Init and UpdateTable both take a GPSMetadataOptions object, which links
 * the two interfaces.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace DralaRix
{
	/// <summary>
	/// Summary description for IGPSMetadataOptions.
	/// </summary>
	[System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("315CDFAC-5F3B-4E3F-83D3-927CD5E94BA5"), System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
	public interface IGPSMetadataOptions 
	{
		/// <summary>
		/// The driver name is converted from a managed string to a BSTR on each call.
		/// ReadConfiguration, ReadRegistry and WriteRegistry take it the same way.
		/// </summary>
		[DispId(2), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void	WriteConfiguration([In, MarshalAs(UnmanagedType.BStr)] string bstrDriverName);
		[DispId(3), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void	ReadConfiguration([In, MarshalAs(UnmanagedType.BStr)] string bstrDriverName);
		[DispId(15), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void	ReadRegistry([In, MarshalAs(UnmanagedType.BStr)] string bstrDriverName);
		[DispId(16), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void	WriteRegistry([In, MarshalAs(UnmanagedType.BStr)] string bstrDriverName);
		[DispId(17), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void	SetDefaults();
		/// <summary>
		/// This parameter has no [In] attribute, but a reference-type argument passed by value
		/// marshals in by default. It therefore behaves like the other CopyTo declarations.
		/// </summary>
		[DispId(19), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void	CopyTo([MarshalAs(UnmanagedType.Interface)]DralaRix.GPSMetadataOptions pigpsmetadataoptionsDestination);
	}
	/// <summary>
	/// Summary description for IGPSMetadata.
	/// </summary>
	[System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("5FC02FE8-D591-40DB-8B26-2178422508F1"), System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
	public interface IGPSMetadata 
	{
		
		[DispId(1), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void InitMetadataTable();
		/// <summary>
		/// Takes nineteen arguments in this fixed order: a project handle; latitude, longitude and
		/// elevation; two accuracy values, each preceded by a bool marking it valid; database and
		/// table names as BSTRs; record and vertex GUIDs as 16-byte structures; two post-processing
		/// flags; slope distance, inclination and true-north bearing, followed by a bool marking
		/// the offset valid; and a GPSData interface.
		/// </summary>
		[DispId(2), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void AddRecord([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In] double dblLatitude, [In] double dblLongitude, [In] double dblElevation, [In] bool bValidEstimatedAccuracy, [In] double dblEstimatedAccuracy, [In] bool bValidPredictedPostprocessedAccuracy, [In] double dblPredictedPostprocessedAccuracy, [In, MarshalAs(UnmanagedType.BStr)] string bstrDatabase, [In, MarshalAs(UnmanagedType.BStr)] string bstrTable, [In, MarshalAs(UnmanagedType.Struct)] System.Guid guidRecordID, [In, MarshalAs(UnmanagedType.Struct)] System.Guid guidVertexID, [In] bool bPostProcessingDataAvailable, [In] bool bPPVertex, [In] double dblSlopeDistance, [In] double dblInclination, [In] double dblTrueNorthBearing, [In] bool bValidOffset, [In, MarshalAs(UnmanagedType.Interface)] DralaRix.GPSData pigpsdata);
		/// <summary>
		/// ModifyRecord's parameter list matches AddRecord's type for type and in the same order;
		/// only the DispId differs.
		/// </summary>
		[DispId(3), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void ModifyRecord([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In] double dblLatitude, [In] double dblLongitude, [In] double dblElevation, [In] bool bValidEstimatedAccuracy, [In] double dblEstimatedAccuracy, [In] bool bValidPredictedPostprocessedAccuracy, [In] double dblPredictedPostprocessedAccuracy, [In, MarshalAs(UnmanagedType.BStr)] string bstrDatabase, [In, MarshalAs(UnmanagedType.BStr)] string bstrTable, [In, MarshalAs(UnmanagedType.Struct)] System.Guid guidRecordID, [In, MarshalAs(UnmanagedType.Struct)] System.Guid guidVertexID, [In] bool bPostProcessingDataAvailable, [In] bool bPPVertex, [In] double dblSlopeDistance, [In] double dblInclination, [In] double dblTrueNorthBearing, [In] bool bValidOffset, [In, MarshalAs(UnmanagedType.Interface)] DralaRix.GPSData pigpsdata);
		/// <summary>
		/// DeleteRecord needs only the project handle and the record and vertex GUIDs, with none of
		/// the position or accuracy values.
		/// </summary>
		[DispId(4), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void DeleteRecord([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In, MarshalAs(UnmanagedType.Struct)] System.Guid guidRecordID, [In, MarshalAs(UnmanagedType.Struct)] System.Guid guidVertexID);
		/// <summary>
		/// Interop converts the bool result from a VARIANT_BOOL. A failing HRESULT is thrown as an
		/// exception rather than reported through that result.
		/// </summary>
		[DispId(5), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		bool UpdateTable([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In, MarshalAs(UnmanagedType.Interface)] DralaRix.GPSMetadataOptions pigpsmetadataoptions);
		[DispId(6), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Init([In, MarshalAs(UnmanagedType.Interface)] DralaRix.GPSMetadataOptions pigpsmetadataoptions);
		/// <summary>
		/// After the project handle come a metadata table handle and a record number. Then follow a
		/// post-processing ID, the database and table names, the two GUIDs, the position, the
		/// receiver type, vertical then horizontal precision, PDOP, HDOP, a
		/// GPS_POST_PROCESS_VERTEX_STATUS value (0 GPPVS_UNPROCESSED through 4 GPPVS_DELETED) and a
		/// vertex flag.
		/// </summary>
		[DispId(8), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void SetPostprocessedPosition([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtableMetadata, [In] int lRecordMetadata, [In, MarshalAs(UnmanagedType.BStr)] string bstrPostprocessingID, [In, MarshalAs(UnmanagedType.BStr)] string bstrDatabase, [In, MarshalAs(UnmanagedType.BStr)] string bstrTable, [In, MarshalAs(UnmanagedType.Struct)] System.Guid guidRecordID, [In, MarshalAs(UnmanagedType.Struct)] System.Guid guidVertexID, [In] double dblLatitude, [In] double dblLongitude, [In] double dblElevation, [In, MarshalAs(UnmanagedType.BStr)] string bstrReceiverType, [In] double dblVerticalPrecision, [In] double dblHorizontalPrecision, [In] double dblPDOP, [In] double dblHDOP, [In] DralaRix.GPS_POST_PROCESS_VERTEX_STATUS GPS_POST_PROCESS_VERTEX_STATUS, [In] bool bPPVertex);
		/// <summary>
		/// The status and the two precisions are passed [In, Out] by ref, so the callee receives
		/// the caller's current values and can write new ones back. Here horizontal precision comes
		/// before vertical, the reverse of SetPostprocessedPosition.
		/// </summary>
		[DispId(9), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		bool GetPostprocessedStatus([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In, MarshalAs(UnmanagedType.Struct)] System.Guid guidVertexID, [In, Out] ref	DralaRix.GPS_POST_PROCESS_VERTEX_STATUS pgps_post_process_vertex_status,[In, Out] ref double pdblHorizontalPrecision, [In, Out] ref double pdblVerticalPrecision);
		/// <summary>
		/// UpdateDelayedTableAttributes, UpdateIDTableAttributes and UpdateUNCAttributes each take
		/// a single table handle. UpdateUNCAttributeValues also takes the project handle, placed
		/// first.
		/// </summary>
		[DispId(10), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void	UpdateDelayedTableAttributes([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable);
		[DispId(11), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void UpdateIDTableAttributes([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable);
		[DispId(12), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void UpdateUNCAttributes([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable);
		[DispId(13), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void UpdateUNCAttributeValues([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtable);
		/// <param name="bCreateIfMissing">True to have the Metadata Table be made it it doesn't already exist</param>
		[DispId(14), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void FindMetadataTable([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In, MarshalAs(UnmanagedType.BStr)] string bstrDatabaseName, [In] bool bCreateIfMissing, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_ppdbtable);
		/// <summary>
		/// Handles are passed by value, while the metadata record, record index and vertex index
		/// are ints passed by ref. bFindProjectVertex sits between the metadata arguments and the
		/// table arguments, so the argument order must be kept exactly.
		/// </summary>
		[DispId(15), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void FindFirstVertexByID([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In, MarshalAs(UnmanagedType.Struct)] System.Guid guidVertexID, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_ppdbtableMetadata, [In] ref int plRecordMetadata, [In] bool bFindProjectVertex,	[In, ComAliasName("stdole.OLE_HANDLE")] int oh_ppdbtable, [In] ref int plRecordIndex, [In] ref int plVertexIndex);
		/// <summary>
		/// Repeats FindFirstVertexByID's last six parameters in the same order, without the project
		/// handle and vertex GUID.
		/// </summary>
		[DispId(16), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void FindNextVertexByID([In, ComAliasName("stdole.OLE_HANDLE")] int oh_ppdbtableMetadata, [In] ref int plRecordMetadata, [In] bool bFindProjectVertex, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_ppdbtable, [In] ref int plRecordIndex, [In] ref int plVertexIndex);
		/// <summary>
		/// Takes a project handle, a vertex GUID and a table handle, plus a single record number
		/// passed by ref.
		/// </summary>
		[DispId(17), MethodImplAttribute(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void FindPPMetadataVertex([In, ComAliasName("stdole.OLE_HANDLE")] int oh_pproject, [In, MarshalAs(UnmanagedType.Struct)] System.Guid guidVertexID, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_ppdbtable, [In] ref int plRecord);
	}

}
