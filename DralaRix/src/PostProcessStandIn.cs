// Stand-in for the native DralaRix post-processing server (PostProcess 7D82B809-…, PostProcessVertexes
// A10B669A-…, GPSMetadataOptions FDB0CA9F-…), which is not installed on these machines: `new PostProcess()`,
// `new PostProcessVertexes()` and `new GPSMetadataOptions()` create these managed objects instead of
// activating the COM classes. The vertex table is kept in memory; members no caller uses throw
// NotSupportedException.
using System;

namespace DralaRix
{
    /// <summary>
    /// The post-processing vertex table: one entry per GPS vertex with its id, status and
    /// horizontal precision (metres, as the summary buckets read).
    /// </summary>
    public class PostProcessVertexesStandIn : PostProcessVertexes
    {
        private class Vertex
        {
            public Guid Guid;
            public POST_PROCESS_VERTEX_STATUS Status;
            public double HorizPrec;
        }

        private readonly System.Collections.Generic.List<Vertex> m_vertexes = new System.Collections.Generic.List<Vertex>();

        /// <summary>
        /// True while the merge table may not be written.
        /// </summary>
        public bool MergeTableReadOnly { get; private set; }

        // The native server reads the project's vertex table through the GeoDb handle or path; the
        // stand-in has no such table, so each of these starts an empty one.
        public void Init(int oh_pdbtable) { m_vertexes.Clear(); }
        public void InitFromProject(int oh_pproject) { m_vertexes.Clear(); }
        public void InitFromProjectPathAndName(string bstrProjectPath, string bstrProjectName) { m_vertexes.Clear(); }
        public void CloseTempTable() { }
        public void SetMergeTableReadOnlyFlag(bool bReadOnly) { MergeTableReadOnly = bReadOnly; }

        public int AddVertex()
        {
            m_vertexes.Add(new Vertex());
            return m_vertexes.Count - 1;
        }

        public void GetVertex(int lIndex, ref Guid pguid, ref POST_PROCESS_VERTEX_STATUS pvertex_status, ref double pdblHorizPrec)
        {
            Vertex v = m_vertexes[lIndex];
            pguid = v.Guid;
            pvertex_status = v.Status;
            pdblHorizPrec = v.HorizPrec;
        }

        public void SetVertex(int lIndex, Guid guid, POST_PROCESS_VERTEX_STATUS vertex_status, double dblHorizPrec)
        {
            Vertex v = m_vertexes[lIndex];
            v.Guid = guid;
            v.Status = vertex_status;
            v.HorizPrec = dblHorizPrec;
        }

        public POST_PROCESS_VERTEX_STATUS get_VertexStatus(int lIndex) { return m_vertexes[lIndex].Status; }
        public void set_VertexStatus(int lIndex, POST_PROCESS_VERTEX_STATUS pVal) { m_vertexes[lIndex].Status = pVal; }
        public double get_VertexHorizPrec(int lIndex) { return m_vertexes[lIndex].HorizPrec; }
        public void set_VertexHorizPrec(int lIndex, double pVal) { m_vertexes[lIndex].HorizPrec = pVal; }
        public Guid get_VertexGUID(int lIndex) { return m_vertexes[lIndex].Guid; }
        public void set_VertexGUID(int lIndex, Guid pVal) { m_vertexes[lIndex].Guid = pVal; }

        /// <summary>
        /// Counts the vertexes by status; processed vertexes are also counted into the precision
        /// bucket of their horizontal precision.
        /// </summary>
        public void VertexStatusSummary(ref uint pdwNumOfVertices, ref uint pdwNotNeeded, ref uint pdwUnprocessed, ref uint pdwProcessedOutOfTolerance, ref uint pdwProcessed, ref uint pdw0To15CM, ref uint pdw15To50CM, ref uint pdw50To100CM, ref uint pdw1To2M, ref uint pdw2To5M, ref uint pdwGreaterThan5M, ref uint pdwDeleted)
        {
            pdwNumOfVertices = pdwNotNeeded = pdwUnprocessed = pdwProcessedOutOfTolerance = pdwProcessed = 0;
            pdw0To15CM = pdw15To50CM = pdw50To100CM = pdw1To2M = pdw2To5M = pdwGreaterThan5M = pdwDeleted = 0;
            foreach (Vertex v in m_vertexes)
            {
                pdwNumOfVertices++;
                switch (v.Status)
                {
                    case POST_PROCESS_VERTEX_STATUS.NOT_NEEDED: pdwNotNeeded++; break;
                    case POST_PROCESS_VERTEX_STATUS.UNPROCESSED: pdwUnprocessed++; break;
                    case POST_PROCESS_VERTEX_STATUS.ESTIMATED_ACCURACY_OUT_OF_TOLERANCE: pdwProcessedOutOfTolerance++; break;
                    case POST_PROCESS_VERTEX_STATUS.DELETED: pdwDeleted++; break;
                    case POST_PROCESS_VERTEX_STATUS.PROCESSED:
                        pdwProcessed++;
                        if (v.HorizPrec < 0.15) pdw0To15CM++;
                        else if (v.HorizPrec < 0.5) pdw15To50CM++;
                        else if (v.HorizPrec < 1.0) pdw50To100CM++;
                        else if (v.HorizPrec < 2.0) pdw1To2M++;
                        else if (v.HorizPrec < 5.0) pdw2To5M++;
                        else pdwGreaterThan5M++;
                        break;
                }
            }
        }

        public DateTime get_PPFDate(int lIndex) { throw new NotSupportedException(); }
        public void set_PPFDate(int lIndex, DateTime pVal) { throw new NotSupportedException(); }
        public string get_PPFDateString(int lIndex) { throw new NotSupportedException(); }
        public void set_PPFDateString(int lIndex, string pVal) { throw new NotSupportedException(); }
        public void SetModificationTime(int lIndex) { throw new NotSupportedException(); }
        public void SetPPFileDateFromPPFileName(int lIndex, string bstrPPDFileName) { throw new NotSupportedException(); }
        public void ClearPPFileDate(int lIndex) { throw new NotSupportedException(); }
        public int get_VertexIndexByPartialGUID(ref Guid pguid, int lBytesToMatch) { throw new NotSupportedException(); }
        public string get_GPSDriver(int lIndex) { throw new NotSupportedException(); }
        public void set_GPSDriver(int lIndex, string pVal) { throw new NotSupportedException(); }
        public void SetGPSDriverFromGPSDriverName(int lIndex, string bstrDriverName) { throw new NotSupportedException(); }
    }

    /// <summary>
    /// IGPSMetadataOptions exposes no option values, only their storage per GPS driver, so the
    /// stand-in has nothing to keep: reading, writing and copying leave everything as it is.
    /// </summary>
    public class GPSMetadataOptionsStandIn : GPSMetadataOptions
    {
        public void WriteConfiguration(string bstrDriverName) { }
        public void ReadConfiguration(string bstrDriverName) { }
        public void ReadRegistry(string bstrDriverName) { }
        public void WriteRegistry(string bstrDriverName) { }
        public void SetDefaults() { }
        public void CopyTo(GPSMetadataOptions pigpsmetadataoptionsDestination) { }
    }

    /// <summary>
    /// Applies a corrected point layer (shapefile staged in the post-processing directory) to the
    /// project's vertexes. The stand-in has no correction engine: it reports a missing layer as
    /// such and any other request as an unexpected error, processing nothing.
    /// </summary>
    public class PostProcessStandIn : PostProcess
    {
        private PostProcessVertexes m_vertexes;
        private string m_directory;

        public double RequiredHorizontalEstimatedAccuracy { get; set; }
        public double RequiredVerticalEstimatedAccuracy { get; set; }

        public event _IPostProcessEvents_ProgressEventHandler Progress { add { } remove { } }

        public void Init(int oh_pproject, GPSMetadataOptions pigpsmetadataoptions, PostProcessVertexes pipostprocessvertexes, string bstrDirectory, string bstrProjectName)
        {
            m_vertexes = pipostprocessvertexes;
            m_directory = bstrDirectory;
        }

        public PP_STATUS CorrectVertexes(int oh_pproject, string bstrCorrectionShape, GPS_PROJECTION projection, GPS_DATUM GPS_DATUM, int lZone, ref int plVertexesDeleted, ref int plVertexesProcessed)
        {
            plVertexesDeleted = 0;
            plVertexesProcessed = 0;
            // The layer is looked up the way the caller staged it: directory + name + extension.
            if (!System.IO.File.Exists(m_directory + bstrCorrectionShape + ".shp"))
                return PP_STATUS.PP_CORRECTION_LAYER_MISSING;
            return PP_STATUS.PP_UNEXPECTED_ERROR;
        }

        /// <summary>
        /// The same counts as PostProcessVertexes.VertexStatusSummary, with the deleted count sixth.
        /// </summary>
        public void VertexStatusSummary(ref uint pdwNumOfVertices, ref uint pdwNotNeeded, ref uint pdwUnprocessed, ref uint pdwProcessedOutOfTolerance, ref uint pdwProcessed, ref uint pdwDeleted, ref uint pdw0To15CM, ref uint pdw15To50CM, ref uint pdw50To100CM, ref uint pdw1To2M, ref uint pdw2To5M, ref uint pdwGreaterThan5M)
        {
            m_vertexes.VertexStatusSummary(ref pdwNumOfVertices, ref pdwNotNeeded, ref pdwUnprocessed, ref pdwProcessedOutOfTolerance, ref pdwProcessed, ref pdw0To15CM, ref pdw15To50CM, ref pdw50To100CM, ref pdw1To2M, ref pdw2To5M, ref pdwGreaterThan5M, ref pdwDeleted);
        }

        public void DecodePointID(string bstrPointID, ref ushort pwDBHash, ref ushort pwRecordHash, ref Guid pguidVertexID) { throw new NotSupportedException(); }
        public ushort DBHash(int oh_pdbtable) { throw new NotSupportedException(); }
        public ushort RecordHash(int oh_pdbtable, int lRecordIndex) { throw new NotSupportedException(); }
    }
}
