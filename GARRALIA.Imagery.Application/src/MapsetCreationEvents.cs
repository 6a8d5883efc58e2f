/*
 * Declares the callback signatures through which mapset creation reports completion, errors and
 * progress per layer, file, tile and segment, and through which the progress form reports
 * cancellation. The reprojection callback returns a GDAL CPLErr, so its handler performs the warp
 * between the two datasets and reports the outcome.
 */
using OSGeo.GDAL;

namespace GARRALIA.Imagery.Application
{
    // Events of MapsetCreation (raised on its worker thread) and of frmProgress.
    public delegate void MapsetCreaton_Complete(MapsetGroupWrapper mgw);
    public delegate void MapsetCreation_Error(string strMessage);
    public delegate void MapsetCreation_LayerProgress(int iLayer, uint uiNumLayers, uint uiSamplingRatio);
    public delegate CPLErr MapsetCreation_ReprojectImage(Dataset datasetSource, Dataset datasetOutput, string strWktSource, string strWktOutput);
    public delegate void MapsetCreation_FileProgress(string strImageFile, int iFile, int iFileCount);
    public delegate void MapsetCreation_ProgressInfo(string strInfo);
    public delegate void MapsetCreation_ProgressTile(string strTile, int iTile, int iTileCount);
    public delegate void MapsetCreation_ProgressSegment(string strSegmentName, int iSegment, int iSegmentCount);
    public delegate void MapsetCreation_TilingComplete(string strGroup, string strMapset, bool bSuccess);
    public delegate void frmprogress_Canceled();
}
