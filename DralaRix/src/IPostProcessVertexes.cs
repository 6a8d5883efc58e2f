/*
 * Imports a dual COM interface over a list of post-processing vertexes held by index, each with a
 * GUID, status, horizontal precision, post-processing file date and GPS driver name. It can be set
 * up from a table handle, a project handle, or a project path and name. Fields are read and
 * written either together through GetVertex and SetVertex or one at a time through get_/set_
 * pairs.
 */
using System;
using System.Runtime.InteropServices;

namespace DralaRix
{
	/// <summary>
	/// Summary description for IPostProcessVertexes.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("71E4BC48-89EE-401D-BEAF-C969111F654B")]
	public interface IPostProcessVertexes
	{
        [DispId(2)]
        void GetVertex ([In]  int lIndex, [In, Out]  ref System.Guid pguid, [In, Out]  ref POST_PROCESS_VERTEX_STATUS pvertex_status, [In, Out]  ref double pdblHorizPrec);
        [DispId(3)]
        void SetVertex ([In]  int lIndex, [In]  Guid guid, [In]  POST_PROCESS_VERTEX_STATUS vertex_status, [In]  double dblHorizPrec);
        [DispId(5)]
        void VertexStatusSummary ([In, Out]  ref uint pdwNumOfVertices, [In, Out]  ref uint pdwNotNeeded, [In, Out]  ref uint pdwUnprocessed, [In, Out]  ref uint pdwProcessedOutOfTolerance, [In, Out]  ref uint pdwProcessed, [In, Out]  ref uint pdw0To15CM, [In, Out]  ref uint pdw15To50CM, [In, Out]  ref uint pdw50To100CM, [In, Out]  ref uint pdw1To2M, [In, Out]  ref uint pdw2To5M, [In, Out]  ref uint pdwGreaterThan5M, [In, Out]  ref uint pdwDeleted);

        
        [DispId(6)]
        void Init ([In, ComAliasName ("stdole.OLE_HANDLE")]  int oh_pdbtable);

        /// <summary>
        /// An indexed property appears here as a get_/set_ method pair that shares one DispId, and
        /// each method takes the vertex index; early-bound calls depend on this getter-then-setter
        /// declaration order.
        /// </summary>
        [DispId(7)]
        POST_PROCESS_VERTEX_STATUS get_VertexStatus ([In]  int lIndex);
        [DispId(7)]
        void set_VertexStatus ([In]  int lIndex, [In]  POST_PROCESS_VERTEX_STATUS pVal);

        [DispId(8)]
        double get_VertexHorizPrec ([In]  int lIndex);
        [DispId(8)]
        void set_VertexHorizPrec ([In]  int lIndex, [In]  double pVal);

        [DispId(9)]
        System.Guid get_VertexGUID ([In]  int lIndex);
        [DispId(9)]
        void set_VertexGUID ([In]  int lIndex, [In]  System.Guid pVal);
        [DispId(10)]
        int AddVertex ();

        /// <summary>
        /// The date marshals as an OLE Automation DATE; its string form travels separately as a
        /// BSTR through DispId 12.
        /// </summary>
        [DispId(11)]
        System.DateTime get_PPFDate ([In]  int lIndex);
        [DispId(11)]
        void set_PPFDate ([In]  int lIndex, [In]  DateTime pVal);

        [DispId(12)]
        [return: MarshalAs (UnmanagedType.BStr)]
        string get_PPFDateString ([In]  int lIndex);
        [DispId(12)]
        void set_PPFDateString ([In]  int lIndex, [In, MarshalAs (UnmanagedType.BStr)]  string pVal);
        [DispId(13)]
        void InitFromProject ([In, ComAliasName ("stdole.OLE_HANDLE")]  int oh_pproject);
        [DispId(15)]
        void SetMergeTableReadOnlyFlag ([In]  bool bReadOnly);
        [DispId(16)]
        void SetModificationTime ([In]  int lIndex);
        [DispId(17)]
        void SetPPFileDateFromPPFileName ([In]  int lIndex, [In, MarshalAs (UnmanagedType.BStr)]  string bstrPPDFileName);
        /// <summary>
        /// Unlike the other members, this parameter has no [In] attribute, which by-value
        /// parameters get by default anyway.
        /// </summary>
        [DispId(18)]
        void ClearPPFileDate (int lIndex);
        [DispId(19)]
        void InitFromProjectPathAndName ([In, MarshalAs (UnmanagedType.BStr)]  string bstrProjectPath, [In, MarshalAs (UnmanagedType.BStr)]  string bstrProjectName);
        [DispId(20)]
        void CloseTempTable ();

        /// <summary>
        /// The GUID goes by reference but is in-only, so changes the callee makes to it are not
        /// copied back.
        /// </summary>
        [DispId(21)]
        int get_VertexIndexByPartialGUID ([In]  ref Guid pguid, [In]  int lBytesToMatch);
        [DispId(22)]
        [return: MarshalAs (UnmanagedType.BStr)]
        string get_GPSDriver ([In]  int lIndex);
        [DispId(22)]
        void set_GPSDriver ([In]  int lIndex, [In, MarshalAs (UnmanagedType.BStr)]  string pVal);
        [DispId(23)]
        void SetGPSDriverFromGPSDriverName ([In]  int lIndex, [In, MarshalAs (UnmanagedType.BStr)]  string bstrDriverName);

	}
}
