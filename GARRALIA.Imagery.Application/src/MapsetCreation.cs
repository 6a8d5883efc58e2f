/*
 * Runs mapset creation on a background thread, one run at a time: Start waits on an auto-reset
 * event that the worker sets again in its finally block, so a second Start blocks its caller until
 * the previous run ends. The worker builds a Mapset, forwards each of its progress events out
 * through this class's own events, deletes any earlier output, then calls CreateGroupSet once per
 * group layer while doubling the scaling. Success stamps the completion time and raises Complete,
 * an exception raises Error with its message, and Cancel aborts the thread, which raises neither.
 */
using System;
using System.IO;
using System.Threading;

using OSGeo.GDAL;

using GARRALIA.GeoDb;
using GARRALIA.Util;

namespace GARRALIA.Imagery.Application
{
  internal class MapsetCreation
  {
    public event MapsetCreaton_Complete Complete;
    public event MapsetCreation_Error Error;
    public event MapsetCreation_LayerProgress LayerProgress;
    public event MapsetCreation_ReprojectImage ReprojectImageEvent;
    public event MapsetCreation_FileProgress FileProgress;
    public event MapsetCreation_ProgressInfo ProgressInfo;
    public event MapsetCreation_ProgressTile ProgressTile;
    public event MapsetCreation_ProgressSegment ProgressSegment;
    public event MapsetCreation_TilingComplete TilingComplete;

    /// <summary>
    /// Starts signalled so the first Start passes at once; each WaitOne resets it until the
    /// worker's finally calls Set.
    /// </summary>
    private readonly AutoResetEvent m_threadLock = new AutoResetEvent(true);
    private Thread m_thread = null;

    public bool Start(MapsetGroupWrapper mgw)
    {
      // Blocks the calling thread, which may be the UI thread, for as long as a previous run is
      // still working.
      m_threadLock.WaitOne();
      m_thread = new Thread(MapsetCreationThread);
      m_thread.Name = "MapsetCreation";
      if (m_thread == null)
      {
        return false;
      }
      // The wrapper reaches the worker as the thread's object argument and is cast back there.
      m_thread.Start(mgw);
      return true;
    }

    private void MapsetCreationThread(object obData)
    {
      try
      {
        // A cast failure lands in the general catch below, so it is reported through Error and the
        // lock is still released.
        MapsetGroupWrapper mgw = (MapsetGroupWrapper)obData;

        Mapset mapset = new Mapset();
        mapset.ReprojectImageEvent += new Mapset_ReprojectImage(mapset_ReprojectImage);
        mapset.FileProgress += new Mapset_FileProgress(mapset_FileProgress);
        mapset.ProgressInfo += new Mapset_ProgressInfo(mapset_ProgressInfo);
        mapset.ProgressTile += new Mapset_ProgressTile(mapset_ProgressTile);
        mapset.ProgressSegment += new Mapset_ProgressSegment(mapset_ProgressSegment);
        mapset.TilingComplete += new Mapset_TilingComplete(mapset_TilingComplete);

        MapsetConfig config = mgw.MapsetConfig();
        // An empty mapset name falls back to the group name, so the name is set before output
        // paths are derived from the config.
        if (config.MapsetName.Length == 0)
        {
          config.MapsetName = config.Group;
        }

        // delete the existing output
        try
        {
          // Recursive delete of the previous output; any failure, such as the folder not existing
          // yet on a first run, is ignored so creation goes on.
          Directory.Delete(mapset.OutputFileBasePath(mgw.MapsetConfig()), true);
        }
        catch { }
        // end of deleting existing output

        uint iScaling = 1;
        // With 3 group layers the scaling goes 1, 2, 4, and LayerProgress fires before each layer;
        // with 0 layers nothing is built but Complete is still raised.
        for (int iLayer = 0; iLayer < mgw.GroupLayers; iLayer++)
        {
          // All of these events are raised on the worker thread, so handlers that touch controls
          // run off the UI thread.
          this.LayerProgress(iLayer, mgw.GroupLayers, iScaling);
          mapset.CreateGroupSet(config, config.Extent, iScaling, mgw.GroupLayers, true);
          iScaling *= 2;
        }
        // Stamped only after every layer has been built, so an error or abort leaves the wrapper's
        // completion time untouched.
        mgw.CompletionDateTime = DateTime.Now;
        this.Complete(mgw);
      }
      catch (ThreadAbortException)
      {

      }
      catch (Exception x)
      {
        string strError = x.Message;
        this.Error(strError);
        return;
      }
      finally
      {
        // Runs after success, error and abort alike, so the next Start can always proceed.
        m_threadLock.Set();
      }
      return;
    }

    /// <summary>
    /// Aborting makes the worker take its ThreadAbortException branch, which raises no event; the
    /// finally block still releases the lock.
    /// </summary>
    public void Cancel()
    {
      if (m_thread != null)
      {
        m_thread.Abort();
      }
    }

    /// <summary>
    /// Passes Mapset's reprojection request to the subscriber of ReprojectImageEvent and hands its
    /// CPLErr result back to Mapset.
    /// </summary>
    public CPLErr mapset_ReprojectImage(Dataset datasetSource, Dataset datasetOutput, string strWktSource, string strWktOutput)
    {
      return this.ReprojectImageEvent(datasetSource, datasetOutput, strWktSource, strWktOutput);
    }

    public void mapset_FileProgress(string strImageFile, int iFile, int iFileCount)
    {
      this.FileProgress(strImageFile, iFile, iFileCount);
    }

    public void mapset_ProgressInfo(string strInfo)
    {
      this.ProgressInfo(strInfo);
    }

    public void mapset_ProgressTile(string strTile, int iTile, int iTileCount)
    {
      this.ProgressTile(strTile, iTile, iTileCount);
    }

    public void mapset_ProgressSegment(string strSegmentName, int iSegment, int iSegmentCount)
    {
      this.ProgressSegment(strSegmentName, iSegment, iSegmentCount);
    }

    /// <summary>
    /// Calls Mapset's static reprojection directly, without raising any event.
    /// </summary>
    public CPLErr ReprojectImage(Dataset datasetSource, Dataset datasetOutput, string strWktSource, string strWktOutput)
    {
      return Mapset.ReprojectImage(datasetSource, datasetOutput, strWktSource, strWktOutput);
    }

    public void mapset_TilingComplete(string strGroup, string strMapset, bool bSuccess)
    {
      this.TilingComplete(strGroup, strMapset, bSuccess);
    }
  }
}
