/*
 * Builds tiled imagery sets from a directory of source rasters using GDAL. Create is reached
 * through CreateSet for one named set or through CreateGroupSet for a group split into 1, 2, 4 or
 * 9 overlapping segments. It first prepares a MapsetInfo per segment with its name, clip extent
 * and derived config. Then, for each source file, it may warp and subsample the file into a
 * temporary GeoTIFF, and it hands the result to ChopImage for every segment the file touches.
 * ChopImage reads the raster in strips, saves JPEG tiles that hold more than near-black or
 * near-white pixels, appends them to the segment's .set index through MapSet and grows the segment
 * extent. After all files, Create unions the extents of the segments that received tiles and
 * writes each one's config XML, registration text file and bounds shapefiles, reporting progress
 * through the events.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;

using OSGeo.GDAL;
using OSGeo.OSR;

using GARRALIA.GeoDb;
using GARRALIA.Maplib;
using GARRALIA.Maplib.Raster;

namespace GARRALIA.Imagery
{
  /// <summary>
  /// Provides Imagery creation from source Raster data.  Includes automatic tiling and 
  /// subsampling for source Raster files
  /// </summary>
  public class Mapset
  {
    // The event delegates are the global Mapset_* delegates of Mapset.2.cs (callers name them unqualified).
    public event Mapset_ReprojectImage ReprojectImageEvent;
        /// <summary>
        /// Raised before each source file is opened, with its path, the number of files already
        /// processed and the total counted in a first pass over the directory.
        /// </summary>
        public event Mapset_FileProgress FileProgress;
        /// <summary>
        /// Carries status text, such as the stage being run and, in ChopImage, which strip and
        /// colour band is being read.
        /// </summary>
        public event Mapset_ProgressInfo ProgressInfo;
        /// <summary>
        /// Raised once per segment for every source file, with the segment name, its index and the
        /// segment count.
        /// </summary>
        public event Mapset_ProgressSegment ProgressSegment;
        /// <summary>
        /// Raised for every tile column of every strip with the tile path, its row-major index
        /// (column + row * tiles wide) and the image's total tile count; it fires before the clip
        /// test, so it also fires for tiles that are then skipped.
        /// </summary>
        public event Mapset_ProgressTile ProgressTile;
        /// <summary>
        /// Raised at the end of each ChopImage call with the group, the mapset name and true.
        /// </summary>
        public event Mapset_TilingComplete TilingComplete;
        /// <summary>
        /// Handed to GDAL as the callback data of ReprojectImage; it is static, so every instance
        /// shares it.
        /// </summary>
        private static string m_strCallbackInfo = "";

    /// <summary>
    /// Per-segment working state. ChopImage receives an array element by ref, so the bCreated flag
    /// and the extent it grows in mapsetconfig land in the array that Create reads afterwards.
    /// </summary>
    public struct MapsetInfo
    {
      /// <summary>
      /// Becomes true when the segment's first tile is written; only segments with it set get
      /// config, registration and shapefile output.
      /// </summary>
      public bool bCreated;
      public string strMapsetName;
      public string strConfigFilePath;
      /// <summary>
      /// Area in map units that a tile must touch to be kept for this segment, from
      /// MapsetClipExtent.
      /// </summary>
      public Extent extentClip;
      public MapsetConfig mapsetconfig;
    }

    /// <summary>
    /// Builds a group: the configured segmentation, reduced by MapsetSegmentationCount for the
    /// sampling ratio, gives one mapset per segment, each named
    /// Group_&lt;segment&gt;_&lt;ratio&gt;.
    /// </summary>
    public void CreateGroupSet(
      MapsetConfig mapsetconfig,
      Extent extentBounds,
      uint uiSamplingRatio,
      uint uiNumLayers,
      bool bInBackGroundThread = false)
    {
      this.Create(
        mapsetconfig,
        extentBounds,
        uiSamplingRatio,
        uiNumLayers,
        false,
        bInBackGroundThread);
    }

    /// <summary>
    /// Builds one mapset named by mapsetconfig.MapsetName; source images whose footprint misses the
    /// clip extent are skipped before any warping.
    /// </summary>
    public void CreateSet(
      MapsetConfig mapsetconfig,
      Extent extentBounds,
      uint uiSamplingRatio,
      uint uiNumLayers,
      bool bInBackGroundThread = false)
    {
      this.Create(
        mapsetconfig,
        extentBounds,
        uiSamplingRatio,
        uiNumLayers,
        true,
        bInBackGroundThread);
    }

    /// <summary>
    /// Shared worker for both entry points. bSingleMapset chooses between one set with the
    /// configured name and a segmented group; bInBackGroundThread sends the warp through
    /// ReprojectImageEvent instead of calling ReprojectImage directly.
    /// </summary>
    private unsafe void Create(
      MapsetConfig mapsetconfig,
      Extent extentBounds,
      uint uiSamplingRatio,
      uint uiNumLayers,
      bool bSingleMapset,
      bool bInBackGroundThread = false)
    {
      OSGeo.GDAL.Driver tiledriver = OSGeo.GDAL.Gdal.GetDriverByName("GTiff");
      string ss = "";
      // Picks the file pattern for the source directory from the analysed image type; a type not
      // listed leaves the pattern empty.
      switch (mapsetconfig.MapsetAnalysis.ImageType)
      {
        case GARRALIA.Imagery.ImageType.JPEG: { ss = "*.jpg"; break; }
        case GARRALIA.Imagery.ImageType.JPEG2000: { ss = "*.jp2"; break; }
        case GARRALIA.Imagery.ImageType.TIFF: { ss = "*.tif"; break; }
        case GARRALIA.Imagery.ImageType.MrSid: { ss = "*.sid"; break; }
        default: { break; }
      }

      // Tile size in pixels; multiplied by PixelSizeX further down to give the overlap margin in
      // map units for the clip extents.
      UInt32 t = mapsetconfig.TileSizeWidth;
      UInt32 u = mapsetconfig.TileSizeHeight;
      // Segment count: it stays 1 for a single set, and otherwise comes from
      // MapsetSegmentationCount, so it is 1, 2, 4 or 9.
      Int32 v = 1;

      Mapset.MapsetInfo[] info = null;
      if (bSingleMapset == true)
      {
        info = new Mapset.MapsetInfo[v];
      }
      else
      {
        v = this.MapsetSegmentationCount(mapsetconfig.GroupSegmentation, uiSamplingRatio);
        info = new Mapset.MapsetInfo[v];
      }

      MapsetGroupSegmentation MapsetGroupSegmentationWithBounds = mapsetconfig.GroupSegmentation;

      // The segmentation is brought in line with the count, so names, clip extents and segment
      // letters agree with v. For example, Nine at ratio 2 gives 4 segments and becomes Four, and
      // any count of 1 becomes Single.
      switch (v)
      {
        case 1:
          MapsetGroupSegmentationWithBounds = MapsetGroupSegmentation.Single;
          break;

        case 2:
          // With an all-zero bounds extent, the configured two-way split is kept, and anything
          // else becomes north-south. With real bounds, the longer side is split, so bounds 10
          // wide and 4 high give TwoEastWest even when north-south was configured.
          if ((extentBounds.dblRight == 0.0) &&
            (extentBounds.dblLeft == 0.0) &&
            (extentBounds.dblTop == 0.0) &&
            (extentBounds.dblBottom == 0.0))
          {
            switch (MapsetGroupSegmentationWithBounds)
            {
              case MapsetGroupSegmentation.TwoEastWest:
              case MapsetGroupSegmentation.TwoNorthSouth:
                break;
              default:
                MapsetGroupSegmentationWithBounds = MapsetGroupSegmentation.TwoNorthSouth;
                break;
            }
          }
          else
          {
            if ((extentBounds.dblRight - extentBounds.dblLeft) >
              (extentBounds.dblTop - extentBounds.dblBottom))
            {
              MapsetGroupSegmentationWithBounds = MapsetGroupSegmentation.TwoEastWest;
            }
            else
            {
              MapsetGroupSegmentationWithBounds = MapsetGroupSegmentation.TwoNorthSouth;
            }
          }
          break;

        case 4:
          MapsetGroupSegmentationWithBounds = MapsetGroupSegmentation.Four;
          break;

        case 9:
          MapsetGroupSegmentationWithBounds = MapsetGroupSegmentation.Nine;
          break;
      }

      Int32 counter;
      // First pass over the segments: name, clip extent, config path and derived config are filled
      // in for each one before any image is read.
      for (counter = 0; counter < v; ++counter)
      {
        info[counter].bCreated = false;

        // A single set, or a group reduced to one segment, uses the Single clip extent. Only the
        // true single set keeps the configured name; the reduced group is named Group_C_<ratio>.
        if ((bSingleMapset == true) ||
            (v == 1))
        {
          if (bSingleMapset == true)
          {
            info[counter].strMapsetName = mapsetconfig.MapsetName;
          }
          else
          {
            info[counter].strMapsetName =
              this.MapsetName(
                mapsetconfig.Group,
                MapsetGroupSegmentation.Single,
                counter,
                uiSamplingRatio);
          }
          // In single mode this extent, held at index 0, is also the one used to skip whole images
          // in the file loop.
          info[counter].extentClip =
            this.MapsetClipExtent(
              mapsetconfig.MapsetAnalysis.Extent,
              MapsetGroupSegmentation.Single,
              counter,
              uiSamplingRatio,
              t * mapsetconfig.PixelSizeX,
              u * mapsetconfig.PixelSizeX);
        }
        else
        {
          // Group segments take their name and clip extent from the adjusted segmentation and the
          // index, so index 1 of Four is the SE segment in both.
          info[counter].strMapsetName =
            this.MapsetName(
              mapsetconfig.Group,
              MapsetGroupSegmentationWithBounds,
              counter,
              uiSamplingRatio);
          info[counter].extentClip =
            this.MapsetClipExtent(
              mapsetconfig.MapsetAnalysis.Extent,
              MapsetGroupSegmentationWithBounds,
              counter,
              uiSamplingRatio,
              t * mapsetconfig.PixelSizeX,
              u * mapsetconfig.PixelSizeX);
        }

        // Every segment's XML goes to BaseDirectory\Mapsets\<name>.xml. The folder is the same for
        // all segments, so creating it at index 0 covers them all.
        info[counter].strConfigFilePath = mapsetconfig.BaseDirectory;
        info[counter].strConfigFilePath += Path.DirectorySeparatorChar + "Mapsets" + Path.DirectorySeparatorChar;

        if (counter == 0)
        {
          Directory.CreateDirectory(info[counter].strConfigFilePath);
        }

        info[counter].strConfigFilePath += info[counter].strMapsetName;
        info[counter].strConfigFilePath += ".xml";

        // The derived config carries the new path, name, sampling ratio, layer count and the
        // segment letter from SegmentFromIndex, which uses the same index order as the names and
        // clip extents.
        info[counter].mapsetconfig = new MapsetConfig(
          mapsetconfig,
          info[counter].strConfigFilePath,
          info[counter].strMapsetName,
          uiSamplingRatio,
          uiNumLayers,
          this.SegmentFromIndex(MapsetGroupSegmentationWithBounds, counter));

        // Group segments start all four thresholds from the group upper and lower limits, then
        // SetThresholds narrows them to the band for this sampling ratio.
        if (bSingleMapset == false)
        {
          info[counter].mapsetconfig.UpperThresholdWM = info[counter].mapsetconfig.UpperGroupThreshold;
          info[counter].mapsetconfig.LowerThresholdWM = info[counter].mapsetconfig.LowerGroupThreshold;
          info[counter].mapsetconfig.UpperThresholdPC = info[counter].mapsetconfig.UpperGroupThreshold;
          info[counter].mapsetconfig.LowerThresholdPC = info[counter].mapsetconfig.LowerGroupThreshold;
          this.SetThresholds(ref info[counter].mapsetconfig, uiSamplingRatio);
        }

        // Removes any registration file left by an earlier run; a new one is written only for
        // segments that receive tiles. File.Delete does not throw when the file is absent.
        File.Delete(Mapset.RegistrationFilePath(info[counter].mapsetconfig.MapsetXMLFilePath));
      }

      Dataset datasetSource = null;
      Int32 iFilesToProcess = 0;

      // This listing only counts files so that FileProgress can report a total; the second listing
      // does the work.
      foreach (string strSourceImagePath in Directory.GetFiles(mapsetconfig.SourceDirectory, ss))
      {
        iFilesToProcess += 1;
      }

      Int32 iFilesWritten = 0;

      foreach (string strSourceImagePath in Directory.GetFiles(mapsetconfig.SourceDirectory, ss))
      {
        this.FileProgress?.Invoke(strSourceImagePath, iFilesWritten, iFilesToProcess);

        // The geotransform holds origin x at [0], pixel width at [1], origin y at [3] and pixel
        // height at [5], which are the slots changed further down.
        datasetSource = OSGeo.GDAL.Gdal.Open(strSourceImagePath, Access.GA_ReadOnly);
        Int32 iXSize = datasetSource.RasterXSize;
        Int32 iYSize = datasetSource.RasterYSize;
        Int32 iBands = datasetSource.RasterCount;
        double[] aGeoTransform = new double[6];
        datasetSource.GetGeoTransform(aGeoTransform);

        string strSourceImageProjection = datasetSource.GetProjectionRef();
        string strDatasetProjection = datasetSource.GetProjection();

        Int32 iGCPCount = datasetSource.GetGCPCount();

        Type type = datasetSource.GetType();

        // The source projection is turned into WKT for the warp, and the output reference is built
        // from a PROJ.4 string.
        SpatialReference spatialreferenceSource = new SpatialReference(strSourceImageProjection);
        string strWktSource;
        spatialreferenceSource.ExportToWkt(out strWktSource);

        SpatialReference spatialreferenceOutput = new SpatialReference("");

        string strOutputImageProjection = "";
        // Zone 0 means geographic WGS84 latitude/longitude output; any other zone uses the string
        // GDALUtil.Proj4String builds for WGS84 in that zone.
        if (mapsetconfig.Zone == 0)
        {
          strOutputImageProjection = "+proj=latlong +datum=WGS84 +no_defs";
        }
        else
        {
          strOutputImageProjection =
            GARRALIA.Imagery.GDALUtil.Proj4String(
              SourceDatum.WGS_84,
              mapsetconfig.Zone);
        }
        spatialreferenceOutput.ImportFromProj4(strOutputImageProjection);

        string strWktOutput;
        spatialreferenceOutput.ExportToWkt(out strWktOutput);

        // Working copy of the geotransform; origin and pixel sizes are changed here for the output
        // while aGeoTransform keeps the source values.
        double[] aTransformOutput = new double[6];
        aGeoTransform.CopyTo(aTransformOutput, 0);

        // For a datum other than WGS84, only the upper-left origin is projected from the source
        // datum to WGS84 UTM in the configured zone; the pixel sizes are left as they were.
        if (mapsetconfig.Datum != SourceDatum.WGS_84)
        {
          GARRALIA.GeoDb.Point pntOrigin = new GARRALIA.GeoDb.Point(aGeoTransform[0], aGeoTransform[3], 0F, 0F);
          int utmHelmertType = 0;
          switch (mapsetconfig.Datum)
          {
            case SourceDatum.NAD_27:
              utmHelmertType = (int)GeoDbDatum.North_American_Datum_1927;
              break;
            case SourceDatum.NAD_83:
              utmHelmertType = (int)GeoDbDatum.North_American_Datum_1983_Conus;
              break;
            case SourceDatum.WGS_84:
              utmHelmertType = (int)GeoDbDatum.World_Geodetic_System_1984;
              break;
            default:
              utmHelmertType = (int)GeoDbDatum.World_Geodetic_System_1984;
              break;
          }
          GARRALIA.GeoDb.Point pntOut = pntOrigin.Project(
                            GeoDbProjection.Universal_Transverse_Mercator,
                            utmHelmertType,
                            (int)GeoDbDatum.World_Geodetic_System_1984,
                            mapsetconfig.Zone);

          // The converted origin replaces x and y in the output transform. It is also the origin
          // used for every clip test of this file.
          aTransformOutput[0] = pntOut.X;
          aTransformOutput[3] = pntOut.Y;
        }

        Extent extentImage = new Extent();
        // In single mode, an image outside the clip extent is skipped and the loop moves on to
        // the next file.
        if ((bSingleMapset == true) &&
            (this.ImageIntersectsClipExtent(
              aTransformOutput[0],
              aTransformOutput[3],
              (uint)iXSize,
              (uint)iYSize,
              mapsetconfig.PixelSizeX,
              mapsetconfig.PixelSizeY,
              uiSamplingRatio,
              info[0].extentClip,
              ref extentImage) == false))
        {
          datasetSource.Dispose();
          continue;
        }

        // A single-band palette image keeps its palette on the warped output, so ChopImage can
        // still map pixel indices to colours.
        ColorTable colortable = null;
        if (iBands == 1)
        {
          colortable = datasetSource.GetRasterBand(1).GetColorTable();
        }

        Dataset datasetTiling = datasetSource;
        string strTempImagePath = "";
        // The source is warped into a temporary image when it must be subsampled, changes datum,
        // or goes to latitude/longitude. Otherwise the source dataset itself is tiled and
        // strTempImagePath stays empty.
        if ((uiSamplingRatio != 1) ||
            (mapsetconfig.Datum != SourceDatum.WGS_84) ||
            (mapsetconfig.Zone == 0))
        {
          OSGeo.GDAL.Driver driverTiff = Gdal.GetDriverByName("GTiff");
          bool b = false;
          // The temporary folder is <local application data>\GARRALIA\ImageryStudio\Temp
          // Reprojected Image. The whole folder is removed first, with any error ignored, so only
          // the warp of the current file sits there.
          strTempImagePath = GARRALIA.GeoDb.Util.GetSpecialFolderPath(
            (IntPtr)0,
            FOLDER.LOCAL_APPLICATION_DATA,
            true,
            (ValueType)b);
          strTempImagePath += Path.DirectorySeparatorChar + "GARRALIA";
          Directory.CreateDirectory(strTempImagePath);
          strTempImagePath += Path.DirectorySeparatorChar + "ImageryStudio";
          Directory.CreateDirectory(strTempImagePath);
          strTempImagePath += Path.DirectorySeparatorChar + "Temp Reprojected Image";

          try
          {
            this.ProgressInfo?.Invoke("Deleting Old Reprojected Image");
            Directory.Delete(strTempImagePath, true);
          }
          catch
          {
          }
          this.ProgressInfo?.Invoke("Reprojecting Image -- Please Wait");

          Directory.CreateDirectory(strTempImagePath);

          // The temporary name keeps the source name and extension, with _WGS84_<ratio> inserted
          // before the extension: map.tif at ratio 2 becomes ...\Temp Reprojected
          // Image\map_WGS84_2.tif and is written as GeoTIFF whatever the extension. The substring
          // from the last separator keeps the separator, and the source path must contain a dot.
          strTempImagePath += strSourceImagePath.Substring(strSourceImagePath.LastIndexOf(Path.DirectorySeparatorChar));
          string strTempImageExtension = strTempImagePath.Substring(strTempImagePath.LastIndexOf("."));
          strTempImagePath = strTempImagePath.Substring(0, strTempImagePath.LastIndexOf("."));
          strTempImagePath += "_WGS84_";
          strTempImagePath += uiSamplingRatio.ToString();
          strTempImagePath += strTempImageExtension;

          // Output size is the source size divided by the ratio with integer division, so 1001 x
          // 800 pixels at ratio 2 gives 500 x 400. Every band is written as bytes.
          Dataset datasetOutput = driverTiff.Create(
            strTempImagePath,
            (Int32)(iXSize / uiSamplingRatio),
            (Int32)(iYSize / uiSamplingRatio),
            iBands,
            DataType.GDT_Byte,
            (string[])null);

          if (driverTiff != null)
          {
            if (colortable != null)
            {
              Band bandOutput = datasetOutput.GetRasterBand(1);
              bandOutput.SetColorTable(colortable);
            }
            // Pixel sizes grow by the ratio so the smaller raster covers the same ground: 1 m
            // pixels at ratio 4 become 4 m pixels.
            aTransformOutput[1] *= uiSamplingRatio;
            aTransformOutput[5] *= uiSamplingRatio;

            datasetOutput.SetGeoTransform(aTransformOutput);
            datasetOutput.SetProjection(strWktOutput);

            CPLErr cplerr = CPLErr.CE_None;
            // In the background path the warp is done by the handler of ReprojectImageEvent. The
            // event is invoked without a null check, so a subscriber must be attached before
            // Create runs with this flag.
            if (bInBackGroundThread)
            {
              cplerr =
                this.ReprojectImageEvent.Invoke(
                  datasetSource,
                  datasetOutput,
                  strWktSource,
                  strWktOutput);
              // A failed reprojection ends the run, so no tiles are cut from an unfilled image.
              if (cplerr == CPLErr.CE_Failure)
              {
                throw new Exception("Reprojection failed.");
              }
            }
            else
            {
              cplerr =
                Mapset.ReprojectImage(
                  datasetSource,
                  datasetOutput,
                  strWktSource,
                  strWktOutput);
            }
            // Writes the warped pixels out before the dataset is read back for tiling.
            datasetOutput.FlushCache();

            double[] adfGeoTransform = new double[6];
            datasetOutput.GetGeoTransform(adfGeoTransform);
            string adfProjection = datasetOutput.GetProjection();
          }
          datasetTiling = datasetOutput;
        }

        // Source file name without folder or extension, used as the tile name prefix:
        // D:\src\map.tif gives map.
        string strImageBaseName = strSourceImagePath.Substring(strSourceImagePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
        strImageBaseName = strImageBaseName.Substring(0, strImageBaseName.LastIndexOf("."));

        // All segments share the Imagery\<Group> base; ChopImage adds one folder per mapset name.
        string strOutputTileBasePath = this.OutputFileBasePath(mapsetconfig);

        this.ProgressInfo?.Invoke("Tiling Image");

        // Second pass over the segments for this file. A group segment is tiled only when the full
        // source footprint (source pixel count times pixel size and ratio) meets its clip extent;
        // the single set was already tested before the warp.
        for (counter = 0; counter < v; ++counter)
        {
          this.ProgressSegment?.Invoke(
            this.SegmentName(
              MapsetGroupSegmentationWithBounds,
              counter,
              uiSamplingRatio),
            counter,
            v);

          if ((bSingleMapset == true) ||
            (this.ImageIntersectsClipExtent(
              aTransformOutput[0],
              aTransformOutput[3],
              (uint)iXSize,
              (uint)iYSize,
              mapsetconfig.PixelSizeX,
              mapsetconfig.PixelSizeY,
              uiSamplingRatio,
              info[counter].extentClip,
              ref extentImage) == true))
          {
            this.ChopImage(
              datasetTiling,
              ref info[counter],
              strOutputTileBasePath,
              strImageBaseName);
          }
        }

        // The datasets are released before the temporary file is deleted; strTempImagePath is
        // non-empty only when a warp was made.
        datasetTiling.Dispose();
        datasetSource.Dispose();
        if (strTempImagePath.Length > 0)
        {
          File.Delete(strTempImagePath);
        }

        ++iFilesWritten;
      }

      // The group bounds are the union of the extents of all created segments. The first created
      // segment supplies the starting value.
      Extent extentGroupBounds = new Extent();
      // v is at least 1, so this block always runs. If no segment received tiles, the search stops
      // at the last index and that segment's extent seeds the bounds, but nothing is written,
      // because the loops below handle only created segments.
      if (v > 0)
      {
        Int32 iFirstCreated = 0;
        while ((iFirstCreated < v - 1) && (info[iFirstCreated].bCreated == false))
        {
          ++iFirstCreated;
        }
        extentGroupBounds.dblBottom = info[iFirstCreated].mapsetconfig.Extent.dblBottom;
        extentGroupBounds.dblLeft = info[iFirstCreated].mapsetconfig.Extent.dblLeft;
        extentGroupBounds.dblRight = info[iFirstCreated].mapsetconfig.Extent.dblRight;
        extentGroupBounds.dblTop = info[iFirstCreated].mapsetconfig.Extent.dblTop;

        // One timestamp is shared by every created segment of this run.
        DateTime completiondatetime = System.DateTime.Now;
        // Union of created segments: a segment spanning x 0..100 and another spanning 90..200 give
        // a group from left 0 to right 200.
        for (counter = 0; counter < v; ++counter)
        {
          if (info[counter].bCreated == true)
          {
            info[counter].mapsetconfig.CompletionDateTime = completiondatetime;

            Extent extentMapset = info[counter].mapsetconfig.Extent;
            if (extentGroupBounds.dblBottom > extentMapset.dblBottom)
            {
              extentGroupBounds.dblBottom = extentMapset.dblBottom;
            }
            if (extentGroupBounds.dblLeft > extentMapset.dblLeft)
            {
              extentGroupBounds.dblLeft = extentMapset.dblLeft;
            }
            if (extentGroupBounds.dblRight < extentMapset.dblRight)
            {
              extentGroupBounds.dblRight = extentMapset.dblRight;
            }
            if (extentGroupBounds.dblTop < extentMapset.dblTop)
            {
              extentGroupBounds.dblTop = extentMapset.dblTop;
            }
          }
        }
        // Each created segment gets the shared group extent before its XML is written, so all
        // configs of the group agree.
        for (counter = 0; counter < v; ++counter)
        {
          if (info[counter].bCreated == true)
          {
            info[counter].mapsetconfig.GroupExtent = extentGroupBounds;
            info[counter].mapsetconfig.Write(
              info[counter].mapsetconfig.MapsetName,
              info[counter].mapsetconfig.MapsetXMLFilePath);

            // The .txt registration file holds the .set path without the drive letter;
            // ReformatMapset gets the same path with the drive letter.
            Mapset.CreateRegistrationFile(
              Mapset.RegistrationFilePath(info[counter].mapsetconfig.MapsetXMLFilePath),
              this.OutputFileBasePath(info[counter].mapsetconfig),
              info[counter].mapsetconfig.MapsetName);

            MapSet mapset = new MapSet();
            string strRegistrationPath = info[counter].mapsetconfig.MapsetXMLFilePath;
            mapset.ReformatMapset(
              Mapset.SetFilePath(
                this.OutputFileBasePath(info[counter].mapsetconfig),
                info[counter].mapsetconfig.MapsetName,
                true));

            // Shapefile base directory: C:\GARRALIAData gives C:\GARRALIAData\Imagery. The base
            // must contain a separator, or IndexOf returns -1 and Substring throws.
            string strImageryBaseDirectory = info[counter].mapsetconfig.BaseDirectory;
            // The Imagery subfolder is added only when the text from the first folder separator onward is
            // exactly \GARRALIAData.
            if (strImageryBaseDirectory.Substring(
              strImageryBaseDirectory.IndexOf(Path.DirectorySeparatorChar)) == Path.DirectorySeparatorChar + "GARRALIAData")
            {
              strImageryBaseDirectory += Path.DirectorySeparatorChar + "Imagery";
            }
            // The bounds shapefile is written twice with the same data, differing only in the
            // final flag. The pixel sizes are scaled by Sampling to match the tiles.
            mapset.CreateMapsetBoundsShapefile(
              info[counter].mapsetconfig.Group,
              info[counter].mapsetconfig.Segment.ToString(),
              info[counter].mapsetconfig.MapsetName,
              info[counter].mapsetconfig.CompletionDateTime,
              info[counter].mapsetconfig.Zone,
              info[counter].mapsetconfig.PixelSizeX * info[counter].mapsetconfig.Sampling,
              info[counter].mapsetconfig.PixelSizeY * info[counter].mapsetconfig.Sampling,
              strImageryBaseDirectory,
              false);

            mapset.CreateMapsetBoundsShapefile(
              info[counter].mapsetconfig.Group,
              info[counter].mapsetconfig.Segment.ToString(),
              info[counter].mapsetconfig.MapsetName,
              info[counter].mapsetconfig.CompletionDateTime,
              info[counter].mapsetconfig.Zone,
              info[counter].mapsetconfig.PixelSizeX * info[counter].mapsetconfig.Sampling,
              info[counter].mapsetconfig.PixelSizeY * info[counter].mapsetconfig.Sampling,
              strImageryBaseDirectory,
              true);
          }
        }
      }
    }

    /// <summary>
    /// Warps source into output with nearest-neighbour resampling, GDAL's default warp memory (0)
    /// and a maximum approximation error of 0.1 pixel, then returns GDAL's error code to the
    /// caller.
    /// </summary>
    public static CPLErr ReprojectImage(
      OSGeo.GDAL.Dataset datasetSource,
      OSGeo.GDAL.Dataset datasetOutput,
      string strWktSource,
      string strWktOutput)
    {
      CPLErr cplerr =
        OSGeo.GDAL.Gdal.ReprojectImage(
          datasetSource,
          datasetOutput,
          strWktSource,
          strWktOutput,
          OSGeo.GDAL.ResampleAlg.GRA_NearestNeighbour,
          0,
          0.1,
          new OSGeo.GDAL.Gdal.GDALProgressFuncDelegate(Mapset.GdalProgressCallback),
          Mapset.m_strCallbackInfo);

      return cplerr;
    }

    /// <summary>
    /// Fills extentImage with the footprint of a block of pixels and reports whether it overlaps
    /// extentClip. Width and height are pixel counts at the given sampling, so left 500000 with
    /// 1000 pixels of 1 m at ratio 2 gives right 502000. The tests treat dblTop as the higher y,
    /// which holds when PixelSizeY is negative, and edges that only touch count as overlapping.
    /// </summary>
    private bool ImageIntersectsClipExtent(
      double dblImageLeft,
      double dblImageTop,
      uint uiImageWidth,
      uint uiImageHeight,
      double dblPixelSizeX,
      double dblPixelSizeY,
      uint uiSamplingRatio,
      Extent extentClip,
      ref Extent extentImage)
    {
      extentImage.dblLeft = dblImageLeft;
      extentImage.dblTop = dblImageTop;

      extentImage.dblRight = extentImage.dblLeft + uiImageWidth * dblPixelSizeX * uiSamplingRatio;
      extentImage.dblBottom = extentImage.dblTop + uiImageHeight * dblPixelSizeY * uiSamplingRatio;
      if (
        (extentImage.dblLeft > extentClip.dblRight) ||
        (extentImage.dblRight < extentClip.dblLeft) ||
        (extentImage.dblBottom > extentClip.dblTop) ||
        (extentImage.dblTop < extentClip.dblBottom))
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Cuts one raster into tiles for one segment. The raster is read at full width, one strip of
    /// tile rows at a time, and each strip is split into columns. Tiles that meet the segment clip
    /// extent and hold real content are saved as JPEG, indexed in the .set file and added to the
    /// segment extent. The segment config XML is rewritten at the end.
    /// </summary>
    public void ChopImage(
      Dataset dataset,
      ref Mapset.MapsetInfo mapsetinfo,
      string strOutputTileBasePath,
      string strSourceImageName)
    {
      this.ProgressInfo?.Invoke("Initializing Tiling");

      UInt32 uiImageWidth = (UInt32)dataset.RasterXSize;
      UInt32 uiImageHeight = (UInt32)dataset.RasterYSize;

      double[] adfGeoTransform = new double[6];
      dataset.GetGeoTransform(adfGeoTransform);
      // Map coordinates of the raster's upper-left corner, the reference for every tile position
      // and for the .set entries.
      double dblImageLeftOrigin = adfGeoTransform[0];
      double dblImageTopOrigin = adfGeoTransform[3];

      UInt32 uiRasterBands = (UInt32)dataset.RasterCount;
      ColorTable colortable = null;
      if (uiRasterBands == 1)
      {
        colortable = dataset.GetRasterBand(1).GetColorTable();
      }

      // Tiles go to <base>\<mapset name>, which is created if needed.
      string strOutputPath = strOutputTileBasePath;
      strOutputPath += Path.DirectorySeparatorChar;
      strOutputPath += mapsetinfo.strMapsetName;
      Directory.CreateDirectory(strOutputPath);

      UInt32 uiTileHeight =  //Process TileSizeHeight number of lines at a time
        mapsetinfo.mapsetconfig.TileSizeHeight;
      UInt32 uiTileWidth =   //Process TileSizeWidth number of pixels at a time
        mapsetinfo.mapsetconfig.TileSizeWidth;

      double dblPixelWidth =
        mapsetinfo.mapsetconfig.PixelSizeX *
        mapsetinfo.mapsetconfig.Sampling;
      double dblPixelHeight =
        mapsetinfo.mapsetconfig.PixelSizeY *
        mapsetinfo.mapsetconfig.Sampling;

      // Holds one strip: every column of the image, one tile height of rows and every band,
      // indexed [x, y, band].
      Byte[, ,] tiledata = new Byte[uiImageWidth, uiTileHeight, uiRasterBands];

      // Counts round to the nearest tile: a partial last tile is added only when it is more than
      // half a tile, otherwise the remainder joins the last tile. Height 1000 with 256-pixel tiles
      // gives 3 full tiles, 768 + 128 < 1000, so 4 rows, the last 232 high. Height 880 gives 896,
      // which is not below 880, so 3 rows, the last 368 high. An image shorter than half a tile
      // still gets one row.
      UInt32 uiTilesHigh = uiImageHeight / uiTileHeight;
      if ((uiTileHeight * uiTilesHigh) + (uiTileHeight / 2) < uiImageHeight)
      {
        uiTilesHigh += 1;
      }
      else if ((uiTilesHigh == 0) &&
        (uiImageHeight > 0))
      {
        uiTilesHigh = 1;
      }

      // The same rounding applies across the image: 880 pixels wide with 256-pixel tiles gives 3
      // columns, the last one 368 wide.
      UInt32 uiTilesWide = uiImageWidth / uiTileWidth;
      if ((uiTileWidth * uiTilesWide) + (uiTileWidth / 2) < uiImageWidth)
      {
        uiTilesWide += 1;
      }
      else if ((uiTilesWide == 0) &&
        (uiImageWidth > 0))
      {
        uiTilesWide = 1;
      }

      // Finds the encoder whose MIME type is image/jpeg and sets quality 80 for it; tiles are
      // saved with that encoder under a .jpg name.
      ImageCodecInfo encoderinfoPNG = null;
      ImageCodecInfo[] aEncoders = ImageCodecInfo.GetImageEncoders();
      foreach (ImageCodecInfo encoderinfo in aEncoders)
      {
        if (String.Compare("image/jpeg", encoderinfo.MimeType, true) == 0)
        {
          encoderinfoPNG = encoderinfo;
        }
      }
      EncoderParameters encoderparameters = null;
      if (encoderinfoPNG != null)
      {
        encoderparameters = new EncoderParameters(1);
        encoderparameters.Param[0] = new EncoderParameter(Encoder.Quality, 80L);
      }

      // Projection, datum and zone are registered with the MapSet index before any tile is
      // appended, and a nonzero result stops tiling with an exception. A datum not listed stays
      // NAD 27.
      MapSet mapset = new MapSet();
      GeoDbProjection geodbprojection = GeoDbProjection.Universal_Transverse_Mercator;
      if (mapsetinfo.mapsetconfig.Zone == 0)
      {
        geodbprojection = GeoDbProjection.Latitude_Longitude;
      }

      GeoDbDatum geodbdatum = GeoDbDatum.North_American_Datum_1927;
      switch (mapsetinfo.mapsetconfig.Datum)
      {
        case SourceDatum.NAD_27:
          geodbdatum = GeoDbDatum.North_American_Datum_1927;
          break;
        case SourceDatum.NAD_83:
          geodbdatum = GeoDbDatum.North_American_Datum_1983_Conus;
          break;
        case SourceDatum.WGS_84:
          geodbdatum = GeoDbDatum.World_Geodetic_System_1984;
          break;
      }
      if (mapset.SetAppendToMapSetPDZ(
        (int)geodbprojection,
        (int)geodbdatum,
        mapsetinfo.mapsetconfig.Zone) != 0)
      {
        throw new Exception("Invalid Mapset PDZ");
      }

      // Strip height used for reading. It changes only on the last row, where it becomes the
      // number of rows left. When that is more than a tile (368 in the 880 example), the strip
      // buffer is reallocated; when it is less (232 in the 1000 example), the larger buffer is
      // reused and only partly filled.
      UInt32 uiTileHeightActual = uiTileHeight;
      for (UInt32 uiTileRow = 0; uiTileRow < uiTilesHigh; ++uiTileRow)
      {
        if (uiTileRow == (uiTilesHigh - 1))
        {//Last height segment
          if (uiTileHeightActual < (uiImageHeight - uiTileRow * uiTileHeight))
          {
            uiTileHeightActual = uiImageHeight - uiTileRow * uiTileHeight;
            tiledata = new Byte[uiImageWidth, uiTileHeightActual, uiRasterBands];
          }
          else if (uiTileHeightActual > (uiImageHeight - uiTileRow * uiTileHeight))
          {
            uiTileHeightActual = uiImageHeight - uiTileRow * uiTileHeight;
          }
        }

        //Read Image and fill tiledata array:
        for (int iBand = 0; iBand < uiRasterBands; ++iBand)
        {
          // GDAL bands are numbered from 1. If no colour table was found earlier, one is taken
          // from the first band that has one.
          Band banddataset = dataset.GetRasterBand(iBand + 1);
          if (colortable == null)
          {
            colortable = banddataset.GetColorTable();
          }
          // Row-major buffer for one band of the strip, holding the full image width times the
          // strip height.
          Byte[] byteTile = new Byte[banddataset.XSize * uiTileHeightActual];

          try
          {
            //Progress callback - Reading raster band
            this.ProgressInfo?.Invoke(
              "Reading raster band " +
              (uiTileRow + 1).ToString() +
              " of " +
              uiTilesHigh.ToString() +
              ", Color band " +
              (iBand + 1).ToString() +
              " of " +
              uiRasterBands.ToString());

            // Reads full-width rows starting at uiTileRow * uiTileHeight, so each source row is
            // read once per band.
            banddataset.ReadRaster(
              0,
              (Int32)(uiTileRow * uiTileHeight),
              (Int32)uiImageWidth, (Int32)uiTileHeightActual,
              byteTile,
              (Int32)(uiImageWidth), (Int32)uiTileHeightActual,
              0, 0);
          }
          catch (System.Exception ex)
          {
            throw ex;
          }

          // Moves the row-major band buffer into tiledata: byteTile[x + y * width] becomes
          // tiledata[x, y, band].
          for (Int32 iY = 0; iY < uiTileHeightActual; ++iY)
          {
            for (Int32 iX = 0; iX < uiImageWidth; ++iX)
            {
              tiledata[iX, iY, iBand] =
                byteTile[iX + iY * uiImageWidth];
            }
          }
          //End of code to read image and fill tiledata array.
        }

        this.ProgressInfo?.Invoke("Tiling");

        for (UInt32 uiTileColumn = 0; uiTileColumn < uiTilesWide; ++uiTileColumn)
        {
          // Tile file name is <source>_<column>X_<row>Y.jpg inside the mapset folder, for example
          // map_2X_0Y.jpg.
          string strOutputFilePath = strOutputPath;
          strOutputFilePath += Path.DirectorySeparatorChar;
          strOutputFilePath += strSourceImageName;
          strOutputFilePath += "_";
          strOutputFilePath += uiTileColumn.ToString();
          strOutputFilePath += "X_";
          strOutputFilePath += uiTileRow.ToString();
          strOutputFilePath += "Y";
          strOutputFilePath += ".jpg";

          this.ProgressTile?.Invoke(
            strOutputFilePath,
            (Int32)(uiTileColumn + uiTileRow * uiTilesWide),
            (Int32)(uiTilesWide * uiTilesHigh));

          // The last column takes every remaining pixel, which can be wider or narrower than a
          // tile depending on the rounding above.
          UInt32 uiOutputTileWidthActual = uiTileWidth;
          if (uiTileColumn == (uiTilesWide - 1))
          {//Last width segment
            uiOutputTileWidthActual = uiImageWidth - uiTileColumn * uiTileWidth;
          }

          // Tile origin in pixels of this raster, converted to map units with pixel size times
          // Sampling. Column 2 of 256-pixel tiles at 4 m per pixel starts 2048 m to the right of
          // the image origin.
          UInt32 uiTileXPixelOrigin = uiTileColumn * uiTileWidth;
          UInt32 uiTileYPixelOrigin = uiTileRow * uiTileHeight;

          double dblTileLeft = dblImageLeftOrigin + 
            uiTileXPixelOrigin * mapsetinfo.mapsetconfig.PixelSizeX * mapsetinfo.mapsetconfig.Sampling;
          double dblTileTop = dblImageTopOrigin + 
            uiTileYPixelOrigin * mapsetinfo.mapsetconfig.PixelSizeY * mapsetinfo.mapsetconfig.Sampling;
          
          Extent extentOutputTile = new Extent();
          bool bCreateOutputTile = false;
          // Tiles outside the segment clip extent are neither drawn nor saved.
          if (this.ImageIntersectsClipExtent(
              dblTileLeft,
              dblTileTop,
              uiOutputTileWidthActual,
              uiTileHeightActual,
              mapsetinfo.mapsetconfig.PixelSizeX,
              mapsetinfo.mapsetconfig.PixelSizeY,
              mapsetinfo.mapsetconfig.Sampling,
              mapsetinfo.extentClip,
              ref extentOutputTile) == true)
          {
            Color clrTile = Color.Empty;
            Bitmap bitmapTile = new Bitmap(
              (Int32)uiOutputTileWidthActual,
              (Int32)uiTileHeightActual,
              PixelFormat.Format24bppRgb);

            // Becomes true once any pixel is neither near-black (all channels at most 4) nor
            // near-white (all channels at least 251). R 3, G 3, B 3 does not count, while R 3, G
            // 200, B 3 does; a tile made only of such border pixels is dropped.
            bCreateOutputTile = false;
            for (UInt32 uiY = 0; uiY < uiTileHeightActual; ++uiY)
            {
              for (UInt32 uiX = 0; uiX < uiOutputTileWidthActual; ++uiX)
              {
                // Pixels are read from tiledata at an x offset of column * tile width. One band is
                // shown as grey or through its colour table, and three or four bands use the first
                // three as RGB, so a fourth band is ignored. Any other band count keeps the
                // previous clrTile value and never marks the tile.
                switch (uiRasterBands)
                {
                  case 1:
                    if (colortable == null)
                    {
                      int iValue = tiledata[uiX + uiTileColumn * uiTileWidth, uiY, 0];
                      clrTile = Color.FromArgb(iValue, iValue, iValue);
                    }
                    else
                    {
                      // The pixel byte indexes the palette, and the entry's first three components
                      // become red, green and blue.
                      ColorEntry colorentry =
                        colortable.GetColorEntry(tiledata[uiX + uiTileColumn * uiTileWidth, uiY, 0]);
                      clrTile = Color.FromArgb(colorentry.c1, colorentry.c2, colorentry.c3);
                    }
                    if (((clrTile.R > 4) ||
                        (clrTile.G > 4) ||
                        (clrTile.B > 4)) &&
                      ((clrTile.R < 251) ||
                        (clrTile.G < 251) ||
                        (clrTile.B < 251)))
                    {//If not black or white.
                      bCreateOutputTile = true;
                    }
                    break;
                  case 3:
                  case 4:
                    clrTile = Color.FromArgb(
                      tiledata[uiX + uiTileColumn * uiTileWidth, uiY, 0],
                      tiledata[uiX + uiTileColumn * uiTileWidth, uiY, 1],
                      tiledata[uiX + uiTileColumn * uiTileWidth, uiY, 2]);
                    if (((clrTile.R > 4) ||
                        (clrTile.G > 4) ||
                        (clrTile.B > 4)) &&
                      ((clrTile.R < 251) ||
                        (clrTile.G < 251) ||
                        (clrTile.B < 251)))
                    {//If not black or white.
                      bCreateOutputTile = true;
                    }
                    break;
                }
                bitmapTile.SetPixel((Int32)uiX, (Int32)uiY, clrTile);
              }
            }
            if (bCreateOutputTile == true)
            {
              // The filled bitmap is copied, and the copy is what is written to disk with the JPEG
              // encoder and quality setting.
              Bitmap bitmapTemp = new Bitmap(bitmapTile);
              bitmapTemp.Save(
                strOutputFilePath,
                encoderinfoPNG,
                encoderparameters);
              try
              {
                // Records the tile in <output>\<mapset>.set with the image origin, the scaled
                // pixel sizes, the tile's pixel offset and size, and the file name including its
                // leading separator.
                mapset.AppendToMapSet(
                  dblPixelWidth,
                  dblPixelHeight,
                  dblImageLeftOrigin,
                  dblImageTopOrigin,
                  (Int32)(uiTileColumn * uiTileWidth),
                  (Int32)(uiTileRow * uiTileHeight),
                  (Int32)uiOutputTileWidthActual,
                  (Int32)uiTileHeightActual,
                  strOutputPath + Path.DirectorySeparatorChar + mapsetinfo.strMapsetName + ".set",
                  strOutputPath,
                  strOutputFilePath.Substring(strOutputFilePath.LastIndexOf(Path.DirectorySeparatorChar)),
                  mapsetinfo.strMapsetName);
                // The segment's first tile sets its extent, and later tiles widen it: top and
                // right take the larger value, left and bottom the smaller.
                Extent extentMapset = mapsetinfo.mapsetconfig.Extent;
                if (mapsetinfo.bCreated == false)
                {
                  extentMapset.dblLeft = extentOutputTile.dblLeft;
                  extentMapset.dblTop = extentOutputTile.dblTop;
                  extentMapset.dblRight = extentOutputTile.dblRight;
                  extentMapset.dblBottom = extentOutputTile.dblBottom;
                  mapsetinfo.bCreated = true;
                }
                else
                {
                  if (extentMapset.dblLeft > extentOutputTile.dblLeft)
                  {
                    extentMapset.dblLeft = extentOutputTile.dblLeft;
                  }
                  if (extentMapset.dblTop < extentOutputTile.dblTop)
                  {
                    extentMapset.dblTop = extentOutputTile.dblTop;
                  }
                  if (extentMapset.dblRight < extentOutputTile.dblRight)
                  {
                    extentMapset.dblRight = extentOutputTile.dblRight;
                  }
                  if (mapsetinfo.mapsetconfig.Extent.dblBottom > extentOutputTile.dblBottom)
                  {
                    extentMapset.dblBottom = extentOutputTile.dblBottom;
                  }
                }
                mapsetinfo.mapsetconfig.Extent = extentMapset;
              }
              catch (System.Exception ex)
              {
                throw ex;
              }
              bitmapTemp.Dispose();
            }
            bitmapTile.Dispose();
          }
        }
      }
      // Marks the end of this segment's tiling for the current image. The config is written next,
      // so the XML holds the extent grown so far; Create writes it again after all files, with the
      // group extent added.
      this.TilingComplete?.Invoke(
        mapsetinfo.mapsetconfig.Group,
        mapsetinfo.strMapsetName,
        true);

      mapsetinfo.mapsetconfig.Write(
        mapsetinfo.strMapsetName,
        mapsetinfo.strConfigFilePath);
    }

    /// <summary>
    /// Sets a mapset's threshold band from its sampling ratio r, a power of two up to 256. The
    /// lower WM threshold becomes (r/2) times MaxUpperThreshold and the lower PC threshold a
    /// quarter of that; the upper thresholds are capped at r times MaxUpperThreshold and a quarter
    /// of it. Ratio 1 only caps the upper values, and a ratio not listed skips the switch. All four
    /// values are then capped at UpperGroupThreshold.
    /// </summary>
    public void SetThresholds(ref MapsetConfig mapsetconfig, uint uiSamplingRatio)
    {
      switch (uiSamplingRatio)
      {
        case 1:
          if (mapsetconfig.UpperThresholdWM > mapsetconfig.MapsetAnalysis.MaxUpperThreshold)
          {
            mapsetconfig.UpperThresholdWM = mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          }
          if (mapsetconfig.UpperThresholdPC > (mapsetconfig.MapsetAnalysis.MaxUpperThreshold / 4))
          {
            mapsetconfig.UpperThresholdPC = mapsetconfig.MapsetAnalysis.MaxUpperThreshold / 4;
          }
          break;

        // With MaxUpperThreshold 1000, ratio 2 gives lower WM 1000 and lower PC 250, with upper WM
        // at most 2000 and upper PC at most 500.
        case 2:
          mapsetconfig.LowerThresholdWM = mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          mapsetconfig.LowerThresholdPC = mapsetconfig.MapsetAnalysis.MaxUpperThreshold / 4;
          if (mapsetconfig.UpperThresholdWM > (2 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold))
          {
            mapsetconfig.UpperThresholdWM = 2 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          }
          if (mapsetconfig.UpperThresholdPC > ((2 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4))
          {
            mapsetconfig.UpperThresholdPC = (2 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4;
          }
          break;

        // Same MaxUpperThreshold at ratio 4: lower WM 2000, lower PC 500, upper WM at most 4000,
        // upper PC at most 1000.
        case 4:
          mapsetconfig.LowerThresholdWM = 2 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          mapsetconfig.LowerThresholdPC = (2 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4;
          if (mapsetconfig.UpperThresholdWM > (4 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold))
          {
            mapsetconfig.UpperThresholdWM = 4 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          }
          if (mapsetconfig.UpperThresholdPC > ((4 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4))
          {
            mapsetconfig.UpperThresholdPC = (4 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4;
          }
          break;

        case 8:
          mapsetconfig.LowerThresholdWM = 4 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          mapsetconfig.LowerThresholdPC = (4 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4;
          if (mapsetconfig.UpperThresholdWM > (8 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold))
          {
            mapsetconfig.UpperThresholdWM = 8 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          }
          if (mapsetconfig.UpperThresholdPC > ((8 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4))
          {
            mapsetconfig.UpperThresholdPC = (8 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4;
          }
          break;

        case 16:
          mapsetconfig.LowerThresholdWM = 8 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          mapsetconfig.LowerThresholdPC = (8 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4;
          if (mapsetconfig.UpperThresholdWM > (16 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold))
          {
            mapsetconfig.UpperThresholdWM = 16 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          }
          if (mapsetconfig.UpperThresholdPC > ((16 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4))
          {
            mapsetconfig.UpperThresholdPC = (16 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4;
          }
          break;

        case 32:
          mapsetconfig.LowerThresholdWM = 16 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          mapsetconfig.LowerThresholdPC = (16 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4;
          if (mapsetconfig.UpperThresholdWM > (32 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold))
          {
            mapsetconfig.UpperThresholdWM = 32 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          }
          if (mapsetconfig.UpperThresholdPC > ((32 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4))
          {
            mapsetconfig.UpperThresholdPC = (32 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4;
          }
          break;

        case 64:
          mapsetconfig.LowerThresholdWM = 32 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          mapsetconfig.LowerThresholdPC = (32 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4;
          if (mapsetconfig.UpperThresholdWM > (64 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold))
          {
            mapsetconfig.UpperThresholdWM = 64 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          }
          if (mapsetconfig.UpperThresholdPC > ((64 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4))
          {
            mapsetconfig.UpperThresholdPC = (64 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4;
          }
          break;

        case 128:
          mapsetconfig.LowerThresholdWM = 64 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          mapsetconfig.LowerThresholdPC = (64 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4;
          if (mapsetconfig.UpperThresholdWM >
            (128 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold))
          {
            mapsetconfig.UpperThresholdWM =
              128 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          }
          if (mapsetconfig.UpperThresholdPC >
            ((128 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4))
          {
            mapsetconfig.UpperThresholdPC =
               (128 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4;
          }
          break;

        case 256:
          mapsetconfig.LowerThresholdWM = 128 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          mapsetconfig.LowerThresholdPC = (128 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4;
          if (mapsetconfig.UpperThresholdWM > (256 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold))
          {
            mapsetconfig.UpperThresholdWM = 256 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold;
          }
          if (mapsetconfig.UpperThresholdPC >
            ((256 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4))
          {
            mapsetconfig.UpperThresholdPC =
              (256 * mapsetconfig.MapsetAnalysis.MaxUpperThreshold) / 4;
          }
          break;
      }
      // The group cap comes last and can pull a lower value down as well; with UpperGroupThreshold
      // 3000, the ratio-4 example ends with upper WM 3000.
      if (mapsetconfig.LowerThresholdWM > mapsetconfig.UpperGroupThreshold)
      {
        mapsetconfig.LowerThresholdWM = mapsetconfig.UpperGroupThreshold;
      }
      if (mapsetconfig.LowerThresholdPC > mapsetconfig.UpperGroupThreshold)
      {
        mapsetconfig.LowerThresholdPC = mapsetconfig.UpperGroupThreshold;
      }
      if (mapsetconfig.UpperThresholdWM > mapsetconfig.UpperGroupThreshold)
      {
        mapsetconfig.UpperThresholdWM = mapsetconfig.UpperGroupThreshold;
      }
      if (mapsetconfig.UpperThresholdPC > mapsetconfig.UpperGroupThreshold)
      {
        mapsetconfig.UpperThresholdPC = mapsetconfig.UpperGroupThreshold;
      }
    }
    /// <summary>
    /// Gives BaseDirectory, then \Imagery, then \&lt;Group&gt;: C:\Data with group Roads gives
    /// C:\Data\Imagery\Roads.
    /// </summary>
    public string OutputFileBasePath(MapsetConfig mapsetconfig)
    {
      string strOutputFileBasePath = mapsetconfig.BaseDirectory;
      // The Imagery subfolder is added unless the base path already ends in GARRALIAImagery. An
      // empty Group adds no group folder.
      if (mapsetconfig.BaseDirectory.EndsWith("GARRALIAImagery") == false)
      {
        strOutputFileBasePath += Path.DirectorySeparatorChar + "Imagery";
      }

      if (mapsetconfig.Group.Length > 0)
      {
        strOutputFileBasePath += Path.DirectorySeparatorChar;
        strOutputFileBasePath += mapsetconfig.Group;
      }

      return strOutputFileBasePath;
    }

    /// <summary>
    /// Maps a segmentation and an index to the GroupSegment letter stored in the config, in the
    /// same index order as SegmentName and MapsetClipExtent. An index outside the layout leaves
    /// Unknown.
    /// </summary>
    public MapsetConfig.GroupSegment SegmentFromIndex(
      MapsetGroupSegmentation groupsegmentation,
      Int32 iSegmentationIndex)
    {
      MapsetConfig.GroupSegment mapsetgroupsegment = MapsetConfig.GroupSegment.Unknown;
      switch (groupsegmentation)
      {
        case MapsetGroupSegmentation.Single:
          mapsetgroupsegment = MapsetConfig.GroupSegment.C;
          break;

        case MapsetGroupSegmentation.TwoEastWest:
          switch (iSegmentationIndex)
          {
            case 0:
              mapsetgroupsegment = MapsetConfig.GroupSegment.E;
              break;
            case 1:
              mapsetgroupsegment = MapsetConfig.GroupSegment.W;
              break;
          }
          break;

        case MapsetGroupSegmentation.TwoNorthSouth:
          switch (iSegmentationIndex)
          {
            case 0:
              mapsetgroupsegment = MapsetConfig.GroupSegment.N;
              break;
            case 1:
              mapsetgroupsegment = MapsetConfig.GroupSegment.S;
              break;
          }
          break;

        case MapsetGroupSegmentation.Four:
          switch (iSegmentationIndex)
          {
            case 0:
              mapsetgroupsegment = MapsetConfig.GroupSegment.NE;
              break;
            case 1:
              mapsetgroupsegment = MapsetConfig.GroupSegment.SE;
              break;
            case 2:
              mapsetgroupsegment = MapsetConfig.GroupSegment.SW;
              break;
            case 3:
              mapsetgroupsegment = MapsetConfig.GroupSegment.NW;
              break;
          }
          break;

        // Nine starts at the centre, runs clockwise from northeast and ends at north.
        case MapsetGroupSegmentation.Nine:
          switch (iSegmentationIndex)
          {
            case 0:
              mapsetgroupsegment = MapsetConfig.GroupSegment.C;
              break;
            case 1:
              mapsetgroupsegment = MapsetConfig.GroupSegment.NE;
              break;
            case 2:
              mapsetgroupsegment = MapsetConfig.GroupSegment.E;
              break;
            case 3:
              mapsetgroupsegment = MapsetConfig.GroupSegment.SE;
              break;
            case 4:
              mapsetgroupsegment = MapsetConfig.GroupSegment.S;
              break;
            case 5:
              mapsetgroupsegment = MapsetConfig.GroupSegment.SW;
              break;
            case 6:
              mapsetgroupsegment = MapsetConfig.GroupSegment.W;
              break;
            case 7:
              mapsetgroupsegment = MapsetConfig.GroupSegment.NW;
              break;
            case 8:
              mapsetgroupsegment = MapsetConfig.GroupSegment.N;
              break;
          }
          break;
      }
      return mapsetgroupsegment;
    }

    /// <summary>
    /// Coarser sampling needs fewer segments: two- and four-way splits collapse to one above ratio
    /// 1, and Nine becomes four at ratio 2 and one above that. An unlisted segmentation gives 1.
    /// </summary>
    public Int32 MapsetSegmentationCount(
      MapsetGroupSegmentation groupsegmentation,
      uint uiSamplingRatio)
    {
      Int32 iSegmentations = 1;

      switch (groupsegmentation)
      {
        case MapsetGroupSegmentation.Single:
          iSegmentations = 1;
          break;
        case MapsetGroupSegmentation.TwoEastWest:
          if (uiSamplingRatio > 1)
          {
            iSegmentations = 1;
          }
          else
          {
            iSegmentations = 2;
          }
          break;
        case MapsetGroupSegmentation.TwoNorthSouth:
          if (uiSamplingRatio > 1)
          {
            iSegmentations = 1;
          }
          else
          {
            iSegmentations = 2;
          }
          break;
        case MapsetGroupSegmentation.Four:
          if (uiSamplingRatio > 1)
          {
            iSegmentations = 1;
          }
          else
          {
            iSegmentations = 4;
          }
          break;
        case MapsetGroupSegmentation.Nine:
          if (uiSamplingRatio > 2)
          {
            iSegmentations = 1;
          }
          else if (uiSamplingRatio > 1)
          {
            iSegmentations = 4;
          }
          else
          {
            iSegmentations = 9;
          }
          break;
      }

      return iSegmentations;
    }

    /// <summary>
    /// Returns one segment's clip extent in map units. Outer sides are scaled, with left and bottom
    /// halved and right and top doubled. Inner sides lie on the split line moved one tile into the
    /// neighbour, so neighbours overlap by two tiles: x 0..200 with 10-unit tiles gives East a left
    /// edge of 90 and West a right edge of 110.
    /// </summary>
    public Extent MapsetClipExtent(
      Extent extentGroupExtent,
      MapsetGroupSegmentation groupsegmentation,
      int iSegmentationIndex,
      uint uiSamplingRatio,
      double dblTileWidth,
      double dblTileHeight)
    {
      Extent extentGroupSegment = extentGroupExtent;
      double dblGroupSegmentHorizontal = 0.0;
      double dblGroupSegmentVertical = 0.0;

      switch (groupsegmentation)
      {
        // Single only scales the outer sides: x 100..200 becomes 50..400.
        case MapsetGroupSegmentation.Single:
          extentGroupSegment.dblLeft = extentGroupSegment.dblLeft / 2;
          extentGroupSegment.dblRight = extentGroupSegment.dblRight * 2;
          extentGroupSegment.dblTop = extentGroupSegment.dblTop * 2;
          extentGroupSegment.dblBottom = extentGroupSegment.dblBottom / 2;
          break;

        case MapsetGroupSegmentation.TwoEastWest:
          switch (iSegmentationIndex)
          {
            case 0://East
              extentGroupSegment.dblLeft =
                ((extentGroupSegment.dblLeft + extentGroupSegment.dblRight) / 2) - dblTileWidth;
              extentGroupSegment.dblRight = extentGroupSegment.dblRight * 2;
              extentGroupSegment.dblTop = extentGroupSegment.dblTop * 2;
              extentGroupSegment.dblBottom = extentGroupSegment.dblBottom / 2;
              break;
            case 1://West
              extentGroupSegment.dblRight =
                ((extentGroupSegment.dblLeft + extentGroupSegment.dblRight) / 2) + dblTileWidth;
              extentGroupSegment.dblLeft = extentGroupSegment.dblLeft / 2;
              extentGroupSegment.dblTop = extentGroupSegment.dblTop * 2;
              extentGroupSegment.dblBottom = extentGroupSegment.dblBottom / 2;
              break;
          }
          break;

        case MapsetGroupSegmentation.TwoNorthSouth:
          switch (iSegmentationIndex)
          {
            case 0://North
              extentGroupSegment.dblBottom =
                ((extentGroupSegment.dblTop + extentGroupSegment.dblBottom) / 2) - dblTileHeight;
              extentGroupSegment.dblLeft = extentGroupSegment.dblLeft / 2;
              extentGroupSegment.dblRight = extentGroupSegment.dblRight * 2;
              extentGroupSegment.dblTop = extentGroupSegment.dblTop * 2;
              break;
            case 1://South
              extentGroupSegment.dblTop =
                ((extentGroupSegment.dblTop + extentGroupSegment.dblBottom) / 2) + dblTileHeight;
              extentGroupSegment.dblLeft = extentGroupSegment.dblLeft / 2;
              extentGroupSegment.dblRight = extentGroupSegment.dblRight * 2;
              extentGroupSegment.dblBottom = extentGroupSegment.dblBottom / 2;
              break;
          }
          break;

        case MapsetGroupSegmentation.Four:
          switch (iSegmentationIndex)
          {
            case 0://Northeast
              extentGroupSegment.dblBottom =
                ((extentGroupSegment.dblTop + extentGroupSegment.dblBottom) / 2) - dblTileHeight;
              extentGroupSegment.dblLeft =
                ((extentGroupSegment.dblLeft + extentGroupSegment.dblRight) / 2) - dblTileWidth;
              extentGroupSegment.dblRight = extentGroupSegment.dblRight * 2;
              extentGroupSegment.dblTop = extentGroupSegment.dblTop * 2;
              break;
            case 1://Southeast
              extentGroupSegment.dblTop =
                ((extentGroupSegment.dblTop + extentGroupSegment.dblBottom) / 2) + dblTileHeight;
              extentGroupSegment.dblLeft =
                ((extentGroupSegment.dblLeft + extentGroupSegment.dblRight) / 2) - dblTileWidth;
              extentGroupSegment.dblBottom = extentGroupSegment.dblBottom / 2;
              extentGroupSegment.dblRight = extentGroupSegment.dblRight * 2;
              break;
            case 2://Southwest
              extentGroupSegment.dblTop =
                ((extentGroupSegment.dblTop + extentGroupSegment.dblBottom) / 2) + dblTileHeight;
              extentGroupSegment.dblRight =
                ((extentGroupSegment.dblLeft + extentGroupSegment.dblRight) / 2) + dblTileWidth;
              extentGroupSegment.dblLeft = extentGroupSegment.dblLeft / 2;
              extentGroupSegment.dblBottom = extentGroupSegment.dblBottom / 2;
              break;
            case 3://Northwest
              extentGroupSegment.dblBottom =
                ((extentGroupSegment.dblTop + extentGroupSegment.dblBottom) / 2) - dblTileHeight;
              extentGroupSegment.dblRight =
                ((extentGroupSegment.dblLeft + extentGroupSegment.dblRight) / 2) + dblTileWidth;
              extentGroupSegment.dblLeft = extentGroupSegment.dblLeft / 2;
              extentGroupSegment.dblTop = extentGroupSegment.dblTop * 2;
              break;
          }
          break;

        case MapsetGroupSegmentation.Nine:
          //This section calculates an extra large extent that overlaps all the segment parts slightly
          dblGroupSegmentHorizontal = extentGroupSegment.dblRight - extentGroupSegment.dblLeft;
          dblGroupSegmentVertical = extentGroupSegment.dblTop - extentGroupSegment.dblBottom;

          // Centre third of the group: x 0..300 gives 100..200. With 10-unit tiles the centre clip
          // is 90..210, and in a group spanning y 0..300 northeast starts at x 190 and y 190, one
          // tile inside the centre.
          Extent extentGroupSegmentCenter = new Extent();
          extentGroupSegmentCenter.dblLeft = extentGroupSegment.dblLeft + (dblGroupSegmentHorizontal / 3);
          extentGroupSegmentCenter.dblRight = extentGroupSegment.dblRight - (dblGroupSegmentHorizontal / 3);
          extentGroupSegmentCenter.dblTop = extentGroupSegment.dblTop - (dblGroupSegmentVertical / 3);
          extentGroupSegmentCenter.dblBottom = extentGroupSegment.dblBottom + (dblGroupSegmentVertical / 3);

          switch (iSegmentationIndex)
          {
            case 0://Center
              extentGroupSegment = extentGroupSegmentCenter;
              extentGroupSegment.dblBottom = extentGroupSegment.dblBottom - dblTileHeight;//Add dblTileHeight onto each side
              extentGroupSegment.dblLeft = extentGroupSegment.dblLeft - dblTileWidth;//Add dblTileWidth onto each side
              extentGroupSegment.dblRight = extentGroupSegment.dblRight + dblTileWidth;//Add dblTileWidth onto each side
              extentGroupSegment.dblTop = extentGroupSegment.dblTop + dblTileHeight;//Add dblTileHeight onto each side

              break;

            case 1://Northeast
              extentGroupSegment.dblBottom = extentGroupSegmentCenter.dblTop - dblTileHeight;//Start on center
              extentGroupSegment.dblLeft = extentGroupSegmentCenter.dblRight - dblTileWidth;//Start on center
              extentGroupSegment.dblRight = extentGroupSegment.dblRight * 2;
              extentGroupSegment.dblTop = extentGroupSegment.dblTop * 2;
              break;
            case 2://East
              extentGroupSegment.dblBottom = extentGroupSegmentCenter.dblBottom - dblTileHeight;//Start on center
              extentGroupSegment.dblLeft = extentGroupSegmentCenter.dblRight - dblTileWidth;//Start on center
              extentGroupSegment.dblRight = extentGroupSegment.dblRight * 2;
              extentGroupSegment.dblTop = extentGroupSegmentCenter.dblTop + dblTileHeight;//End on center
              break;
            case 3://Southeast
              extentGroupSegment.dblTop = extentGroupSegmentCenter.dblBottom + dblTileHeight;//Start on center
              extentGroupSegment.dblLeft = extentGroupSegmentCenter.dblRight - dblTileWidth;//Start on center
              extentGroupSegment.dblRight = extentGroupSegment.dblRight * 2;
              extentGroupSegment.dblBottom = extentGroupSegment.dblBottom / 2;
              break;
            case 4://South
              extentGroupSegment.dblTop = extentGroupSegmentCenter.dblBottom + dblTileHeight;//Start on center
              extentGroupSegment.dblLeft = extentGroupSegmentCenter.dblLeft - dblTileWidth;//Start on center
              extentGroupSegment.dblBottom = extentGroupSegment.dblBottom / 2;
              extentGroupSegment.dblRight = extentGroupSegmentCenter.dblRight + dblTileWidth;//End on center
              break;
            case 5://Southwest
              extentGroupSegment.dblTop = extentGroupSegmentCenter.dblBottom + dblTileHeight;//Start on center
              extentGroupSegment.dblRight = extentGroupSegmentCenter.dblLeft + dblTileWidth;//Start on center
              extentGroupSegment.dblBottom = extentGroupSegment.dblBottom / 2;
              extentGroupSegment.dblLeft = extentGroupSegment.dblLeft / 2;
              break;
            case 6://West
              extentGroupSegment.dblTop = extentGroupSegmentCenter.dblTop + dblTileHeight;//Start on center
              extentGroupSegment.dblRight = extentGroupSegmentCenter.dblLeft + dblTileWidth;//Start on center
              extentGroupSegment.dblBottom = extentGroupSegmentCenter.dblBottom - dblTileHeight;//End on center
              extentGroupSegment.dblLeft = extentGroupSegment.dblLeft / 2;
              break;
            case 7://Northwest
              extentGroupSegment.dblTop = extentGroupSegment.dblTop * 2;
              extentGroupSegment.dblRight = extentGroupSegmentCenter.dblLeft + dblTileWidth;//Start on center
              extentGroupSegment.dblBottom = extentGroupSegmentCenter.dblTop - dblTileHeight;//Start on center
              extentGroupSegment.dblLeft = extentGroupSegment.dblLeft / 2;
              break;
            case 8://North
              extentGroupSegment.dblTop = extentGroupSegment.dblTop * 2;
              extentGroupSegment.dblRight = extentGroupSegmentCenter.dblRight + dblTileWidth;//End on center
              extentGroupSegment.dblBottom = extentGroupSegmentCenter.dblTop - dblTileHeight;//Start on center
              extentGroupSegment.dblLeft = extentGroupSegmentCenter.dblLeft - dblTileWidth;//Start on center
              break;
          }
          break;
      }
      return extentGroupSegment;
    }

    /// <summary>
    /// Group name, an underscore, then the segment name: Roads with Four, index 2 and ratio 1 gives
    /// Roads_SW_1. An index outside the layout gives Roads_.
    /// </summary>
    public string MapsetName(
      string strBaseName,
      MapsetGroupSegmentation groupsegmentation,
      Int32 iSegmentationIndex,
      uint uiSamplingRatio)
    {
      string strMapsetName = strBaseName;
      strMapsetName += "_";
      strMapsetName += this.SegmentName(groupsegmentation, iSegmentationIndex, uiSamplingRatio);

      return strMapsetName;
    }

    /// <summary>
    /// Segment letters followed by _ and the sampling ratio, in the same index order as
    /// SegmentFromIndex; an unlisted index returns an empty string.
    /// </summary>
    public string SegmentName(
      MapsetGroupSegmentation groupsegmentation,
      Int32 iSegmentationIndex,
      uint uiSamplingRatio)
    {
      string strSegment = "";
      switch (groupsegmentation)
      {
        case MapsetGroupSegmentation.Single:
          strSegment += "C_";
          strSegment += uiSamplingRatio.ToString();
          break;

        case MapsetGroupSegmentation.TwoEastWest:
          switch (iSegmentationIndex)
          {
            case 0:
              strSegment += "E_";
              strSegment += uiSamplingRatio.ToString();
              break;
            case 1:
              strSegment += "W_";
              strSegment += uiSamplingRatio.ToString();
              break;
          }
          break;

        case MapsetGroupSegmentation.TwoNorthSouth:
          switch (iSegmentationIndex)
          {
            case 0:
              strSegment += "N_";
              strSegment += uiSamplingRatio.ToString();
              break;
            case 1:
              strSegment += "S_";
              strSegment += uiSamplingRatio.ToString();
              break;
          }
          break;

        case MapsetGroupSegmentation.Four:
          switch (iSegmentationIndex)
          {
            case 0:
              strSegment += "NE_";
              strSegment += uiSamplingRatio.ToString();
              break;
            case 1:
              strSegment += "SE_";
              strSegment += uiSamplingRatio.ToString();
              break;
            case 2:
              strSegment += "SW_";
              strSegment += uiSamplingRatio.ToString();
              break;
            case 3:
              strSegment += "NW_";
              strSegment += uiSamplingRatio.ToString();
              break;
          }
          break;

        case MapsetGroupSegmentation.Nine:
          switch (iSegmentationIndex)
          {
            case 0:
              strSegment += "C_";
              strSegment += uiSamplingRatio.ToString();
              break;
            case 1:
              strSegment += "NE_";
              strSegment += uiSamplingRatio.ToString();
              break;
            case 2:
              strSegment += "E_";
              strSegment += uiSamplingRatio.ToString();
              break;
            case 3:
              strSegment += "SE_";
              strSegment += uiSamplingRatio.ToString();
              break;
            case 4:
              strSegment += "S_";
              strSegment += uiSamplingRatio.ToString();
              break;
            case 5:
              strSegment += "SW_";
              strSegment += uiSamplingRatio.ToString();
              break;
            case 6:
              strSegment += "W_";
              strSegment += uiSamplingRatio.ToString();
              break;
            case 7:
              strSegment += "NW_";
              strSegment += uiSamplingRatio.ToString();
              break;
            case 8:
              strSegment += "N_";
              strSegment += uiSamplingRatio.ToString();
              break;
          }
          break;
      }

      return strSegment;
    }

    /// <summary>
    /// Replaces the text after the last dot with .txt, so ...\Mapsets\Roads_C_1.xml becomes
    /// ...\Mapsets\Roads_C_1.txt. The path must contain a dot.
    /// </summary>
    public static string RegistrationFilePath(string strMapsetXMLFilePath)
    {
      string strRegistrationFilePath =
        strMapsetXMLFilePath.Substring(0, strMapsetXMLFilePath.LastIndexOf("."));
      strRegistrationFilePath += ".txt";
      return strRegistrationFilePath;
    }

    /// <summary>
    /// Creates or overwrites the file with a single path, the .set path without the drive letter,
    /// and no line break after it.
    /// </summary>
    public static void CreateRegistrationFile(
      string strRegistrationFilePath,
      string strOutputFileBasePath,
      string strMapsetName)
    {
      using (StreamWriter swRegistration = new StreamWriter(strRegistrationFilePath))
      {
        swRegistration.Write(
          Mapset.SetFilePath(
            strOutputFileBasePath,
            strMapsetName,
            false));
      }
    }

    /// <summary>
    /// Without the drive letter, the path starts at the first folder separator. Example: a base of
    /// C:\Data\Imagery gives \Data\Imagery\name\name.set.
    /// </summary>
    private static string SetFilePath(
      string strOutputFileBasePath,
      string strMapsetName,
      bool bIncludeDriveLetter)
    {
      string strSetFilePath = "";
      if (bIncludeDriveLetter == true)
      {
        strSetFilePath = strOutputFileBasePath;
      }
      else//Exclude drive letter
      {
        // The base path must contain a separator; otherwise IndexOf returns -1 and Substring
        // throws.
        strSetFilePath = strOutputFileBasePath.Substring(strOutputFileBasePath.IndexOf(Path.DirectorySeparatorChar));
      }
      strSetFilePath += Path.DirectorySeparatorChar;
      strSetFilePath += strMapsetName;
      strSetFilePath += Path.DirectorySeparatorChar;
      strSetFilePath += strMapsetName;
      strSetFilePath += ".set";

      return strSetFilePath;
    }

    /// <summary>
    /// Ignores the progress it is given. GDAL keeps working while the callback returns nonzero, so
    /// -1 lets every warp run to the end.
    /// </summary>
    private static Int32 GdalProgressCallback(
      double complete,
      IntPtr message,
      IntPtr data)
    {
      return -1;
    }
  }
}
