/*
 * Imports a dual COM interface for post-processing GPS vertexes. Init receives a project handle,
 * metadata options, a vertex list, a directory and a project name. CorrectVertexes runs the
 * correction and reports counts, and VertexStatusSummary returns counts per status and accuracy
 * band. Handles travel as 32-bit ints tagged with the OLE_HANDLE alias.
 */
using System.Runtime.InteropServices;

namespace DralaRix
{
	/// <summary>
	/// Summary description for IPostProcess.
	/// </summary>
	[
		ComImport,
		InterfaceType(ComInterfaceType.InterfaceIsDual),
		Guid("8918A8E1-DFDF-445D-B976-FF39FF7D8767")
	]
	public interface IPostProcess
	{   
        [DispId(2)]
        void Init ([In, ComAliasName ("stdole.OLE_HANDLE")]  int oh_pproject, [In, MarshalAs (UnmanagedType.Interface)]  GPSMetadataOptions pigpsmetadataoptions, [In, MarshalAs (UnmanagedType.Interface)]  PostProcessVertexes pipostprocessvertexes, [In, MarshalAs (UnmanagedType.BStr)]  string bstrDirectory, [In, MarshalAs (UnmanagedType.BStr)]  string bstrProjectName);       

        /// <summary>
        /// Returns a PP_STATUS and writes the deleted and processed vertex counts into the two
        /// in/out refs, which the caller must initialise before the call.
        /// </summary>
        [DispId(3)]
        PP_STATUS CorrectVertexes ([In, ComAliasName ("stdole.OLE_HANDLE")]  int oh_pproject, [In, MarshalAs (UnmanagedType.BStr)]  string bstrCorrectionShape, [In]  GPS_PROJECTION projection, [In]  GPS_DATUM GPS_DATUM, [In]  int lZone, [In, Out]  ref int plVertexesDeleted, [In, Out] ref int plVertexesProcessed);        
        /// <summary>
        /// Here pdwDeleted comes right after pdwProcessed, while
        /// IPostProcessVertexes.VertexStatusSummary puts it last, so arguments cannot be carried
        /// from one call to the other by position.
        /// </summary>
        [DispId(4)]
        void VertexStatusSummary ([In, Out]  ref uint pdwNumOfVertices, [In, Out]  ref uint pdwNotNeeded, [In, Out]  ref uint pdwUnprocessed, [In, Out]  ref uint pdwProcessedOutOfTolerance, [In, Out]  ref uint pdwProcessed, [In, Out]  ref uint pdwDeleted, [In, Out]  ref uint pdw0To15CM, [In, Out]  ref uint pdw15To50CM, [In, Out]  ref uint pdw50To100CM, [In, Out]  ref uint pdw1To2M, [In, Out]  ref uint pdw2To5M, [In, Out]  ref uint pdwGreaterThan5M);        
        [DispId(7)]
        void DecodePointID ([In, MarshalAs (UnmanagedType.BStr)]  string bstrPointID, [In, Out]  ref ushort pwDBHash, [In, Out]  ref ushort pwRecordHash, [In, Out]  ref System.Guid pguidVertexID);
        /// <summary>
        /// Returns a ushort, the same type DecodePointID writes into pwDBHash; RecordHash likewise
        /// matches pwRecordHash.
        /// </summary>
        [DispId(8)]
        ushort DBHash ([In, ComAliasName ("stdole.OLE_HANDLE")]  int oh_pdbtable);
        [DispId(9)]
        ushort RecordHash ([In, ComAliasName ("stdole.OLE_HANDLE")]  int oh_pdbtable, [In]  int lRecordIndex);

        /// <summary>
        /// Accuracy limits for accepting corrected positions, set before CorrectVertexes.
        /// No copy of the type library holds their DispIds, so they are appended after the known
        /// members.
        /// </summary>
        [DispId(10)]
        double RequiredHorizontalEstimatedAccuracy { [DispId(10)] get; [DispId(10)] [param: In] set; }
        [DispId(11)]
        double RequiredVerticalEstimatedAccuracy { [DispId(11)] get; [DispId(11)] [param: In] set; }
	}
}
