/*
 * Builds a tiled UTM mapset from cached OpenStreetMap PNG tiles on a background thread.
 * CreateOSMMapset packs the request into OSMMapsetInfo and starts OSMMapsetCreationThread. That
 * thread derives a pixel size from one sample tile, then walks the projected extent in fixed-size
 * blocks for each zoom from finest to coarsest. For each block it mosaics the covering cache tiles
 * into a TIFF (CreateRGBImage), reprojects that to UTM with GDAL (ReprojectOSMImageToUTM) and
 * appends the result to a MapSet index, then writes per-level metadata. Events report progress,
 * errors and completion from the worker thread, and Cancel sets a flag that the worker polls
 * between steps.
 */
using System;
using System.Threading;

using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using MapControl;
using OSGeo.GDAL;
using OSGeo.OSR;

using System.IO;

namespace GARRALIA.Imagery
{
    public class OSMMapset
    {
        #region Mapset Conversion
        /// <summary>
        /// Passed as the user-data argument of Gdal.ReprojectImage; being static, it is shared by
        /// every instance.
        /// </summary>
        static string m_strCallbackInfo = "";
        /// <summary>
        /// Holds the worker started by the latest CreateOSMMapset call; each call replaces the
        /// reference with a new thread.
        /// </summary>
        private Thread m_thread;
        /// <summary>
        /// Set by the worker at start-up and read by ReprojectOSMImageToUTM; when both this and
        /// m_encoderParameters are set, every reprojected GeoTIFF is re-saved as JPEG and the TIFF
        /// is deleted.
        /// </summary>
        private ImageCodecInfo m_jpegEncoderInfo;
        private EncoderParameters m_encoderParameters;
        /// <summary>
        /// Events after CreatingMapsetGroup are raised on the worker thread, so handlers run off
        /// the caller's thread and must marshal to a UI thread themselves.
        /// </summary>
        public event OSMMapset_ProgressInfo ProgressInfo;
        public event OSMMapset_CreatingMapsetGroup CreatingMapsetGroup;
        public event OSMMapset_MapsetComplete MapsetComplete;
        public event OSMMapset_MapsetError MapsetError;
        public event OSMMapset_ReprojectTotalCount ReprojectTotalCount;
        public event OSMMapset_ReprojectCount ReprojectCount;
        public event OSMMapset_ZoomLevelComplete ZoomLevelComplete;
        /// <summary>
        /// Reset by CreateOSMMapset, set by Cancel and polled by the worker; a cancelled run
        /// returns early and the finally block still raises MapsetComplete with false.
        /// </summary>
        private bool m_bCancel;

        /// <summary>
        /// Only requests a stop; the worker notices at its next check of m_bCancel, so a block
        /// being reprojected still finishes.
        /// </summary>
        public void Cancel()
        {
            m_bCancel = true;
        }

        /// <summary>
        /// Returns at once; the work runs on a new thread. rectfExtent is in WGS84 degrees, and an
        /// iZone of 0 means the UTM zone is computed from that extent before anything else.
        /// </summary>
        public void CreateOSMMapset(RectangleF rectfExtent, int iMinZoom, int iMaxZoom, int iZone, string strRootMapsetFolder, string strName)
        {
            m_bCancel = false;
            m_thread = new Thread(OSMMapsetCreationThread);
            m_thread.Name = "OSMMapsetCreation";
            if (m_thread == null) return;
            if (iZone == 0)
                iZone = GeoDb.Util.CalculateZone(new GeoDb.Rectangle(rectfExtent.Left, rectfExtent.Top, rectfExtent.Right, rectfExtent.Bottom));
            OSMMapsetInfo oi = new OSMMapsetInfo();
            oi.strRootMapsetFolder = strRootMapsetFolder;
            oi.rectfExtent = rectfExtent;
            oi.iMinZoom = iMinZoom;
            oi.iMaxZoom = iMaxZoom;
            oi.iZone = iZone;
            oi.strRootMapsetFolder = strRootMapsetFolder;
            oi.strName = strName;
            // Raised synchronously on the caller's thread, before the worker starts, so handlers
            // see the final zone even when it was computed here.
            if (CreatingMapsetGroup != null)
                CreatingMapsetGroup(strName, iZone, iMaxZoom);
            m_thread.Start(oi);
        }

        /// <summary>
        /// Number of cached tiles combined along each side of one output block: a block is 4 tile
        /// widths by 4 tile heights in pixels, and 4 times iMaxTileSize metres on the ground.
        /// </summary>
        public static int CacheImagesToCombine
        {
            get { return 4; }
        }

        /// <summary>
        /// Boxed into the object argument of Thread.Start, so the worker gets its own copy of the
        /// parameters.
        /// </summary>
        struct OSMMapsetInfo
        {
            public RectangleF rectfExtent;
            public int iMinZoom, iMaxZoom, iZone;
            public string strRootMapsetFolder;
            public string strName;
        }

        /// <summary>
        /// Worker body. bCompleted becomes true only when every level is written, or when a level
        /// below the finest writes nothing. Exceptions go to MapsetError, and the finally block
        /// raises MapsetComplete on every exit, including early returns.
        /// </summary>
        private void OSMMapsetCreationThread(object obData)
        {
            bool bCompleted = false;
            try
            {
                OSMMapsetInfo info = (OSMMapsetInfo)obData;

                // Picks the JPEG encoder by MIME type, ignoring case; if none matches, output
                // stays as GeoTIFF.
                ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
                foreach (ImageCodecInfo ici in encoders)
                {
                    if (string.Compare("image/jpeg", ici.MimeType, true) == 0)
                        m_jpegEncoderInfo = ici;
                }
                if (m_jpegEncoderInfo != null)
                {
                    m_encoderParameters = new EncoderParameters(1);
                    m_encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, 80L);
                }

                if (ProgressInfo != null)
                    ProgressInfo("Starting Mapset Creation");

                // The mapset folder is the root folder plus the group name, and every level folder
                // is created beneath it.
                string strRootMapsetDirectory = info.strRootMapsetFolder;
                strRootMapsetDirectory += "\\";
                strRootMapsetDirectory += info.strName;
                Directory.CreateDirectory(strRootMapsetDirectory);

                //BoundingBox extent in EPSG4326 format
                //OSMMapset has to be in UTM coordinates
                RectangleF rectfExtentUTM = info.rectfExtent;
                // Tile index range of the whole extent at the finest zoom, used only to choose the
                // sample tile below.
                int iUTMBaseLeftTileIndex = 0, iUTMBaseTopTileIndex = 0, iUTMBaseXTileCount = 0, iUTMBaseYTileCount = 0;
                RequiredOSMTiles(rectfExtentUTM, false, info.iZone, info.iMaxZoom,
                    ref iUTMBaseLeftTileIndex, ref iUTMBaseXTileCount, ref iUTMBaseTopTileIndex, ref iUTMBaseYTileCount);

                //Count files to reproject
                int iLeftTileIndex = 0, iTopTileIndex = 0, iXTileCount = 0, iYTileCount = 0;
                // Counts the tiles that cover the extent at every zoom, from finest to coarsest,
                // for ReprojectTotalCount.
                int iFileCount = 0;
                for (int iZoom = info.iMaxZoom; iZoom >= info.iMinZoom; iZoom--)
                {
                    RequiredOSMTiles(rectfExtentUTM, false, info.iZone, iZoom, ref iLeftTileIndex, ref iXTileCount, ref iTopTileIndex, ref iYTileCount);
                    for (int iTileX = iLeftTileIndex; iTileX < iLeftTileIndex + iXTileCount; iTileX++)
                        for (int iTileY = iTopTileIndex; iTileY < iTopTileIndex + iYTileCount; iTileY++)
                        {
                            iFileCount++;
                            if (m_bCancel) return;
                        }
                }

                if (ReprojectTotalCount != null)
                    ReprojectTotalCount(iFileCount);

                int iImageWidth = 0, iImageHeight = 0;

                //Figure out the values of these for maximum zoom level
                string strTmp = CreateRGBImage(TileGenerator.CacheFolder, iUTMBaseLeftTileIndex + (iUTMBaseXTileCount / 2), iUTMBaseTopTileIndex + (iUTMBaseYTileCount / 2), info.iMaxZoom, 1, 1, ref iImageWidth, ref iImageHeight);
                if (strTmp.Length == 0) return;

                // Lat/long bounds of a one-tile area at the finest zoom, one tile step wide and
                // high; projecting it gives the tile's ground size in metres.
                double dblLatitudeTopImg = TileGenerator.GetLatitude(iUTMBaseTopTileIndex - (iUTMBaseYTileCount / 2), info.iMaxZoom);
                double dblLongitudeLeftImg = TileGenerator.GetLongitude(iUTMBaseLeftTileIndex + (iUTMBaseXTileCount / 2), info.iMaxZoom);
                double dblLatitudeBottomImg = TileGenerator.GetLatitude(iUTMBaseTopTileIndex - (iUTMBaseYTileCount / 2) - 1, info.iMaxZoom);
                double dblLongitudeRightImg = TileGenerator.GetLongitude(iUTMBaseLeftTileIndex + (iUTMBaseXTileCount / 2 + 1), info.iMaxZoom);
                RectangleF rectfUTMOne = new RectangleF((float)dblLongitudeLeftImg, (float)dblLatitudeTopImg, (float)(dblLongitudeRightImg - dblLongitudeLeftImg), (float)(dblLatitudeBottomImg - dblLatitudeTopImg));

                PointF ptfUTMTopLeftImgOffset = new PointF();
                // Returns the smaller side of the UTM rectangle inscribed in that tile, in whole
                // metres. Dividing by the tile's pixel width gives the pixel size, e.g. 150 m /
                // 256 px = 0.586 m per pixel. A zero size would leave the pixel size at zero, and
                // later pixel counts divide by it.
                int iMaxTileSize = MaximumProjectedUTMTileSize(rectfUTMOne, info.iZone, ref ptfUTMTopLeftImgOffset);
                if (iMaxTileSize == 0) return;
                double dblMetersPerPixel = (double)iMaxTileSize / iImageWidth;

                RectangleF rectfProjExtentMax = new RectangleF();
                // Projects the whole extent to an inscribed UTM rectangle with a top-left origin
                // and a non-positive height; all blocks and the mapset extent are measured from
                // it.
                MaximumProjectedUTMTileSize(rectfExtentUTM, info.iZone, ref rectfProjExtentMax);
                if ((rectfProjExtentMax.Width <= 0.0) || (rectfProjExtentMax.Height == 0.0)) return;

                //Delete any files that might be there already
                try
                {
                    // With no name this folder is the imagery root itself, which is kept.
                    if (info.strName.Trim().Length > 0)
                        Directory.Delete(strRootMapsetDirectory, true);
                }
                catch
                { }
                // Clears the temporary mosaics left by earlier runs, including the sample just
                // made. Failures, such as a missing folder, are ignored. The mapset folder deleted
                // just above is recreated by the per-level CreateDirectory calls.
                try
                {
                    Directory.Delete(TileGenerator.CacheFolder + "\\Temp", true);
                }
                catch
                { }

                // Settings shared by every level; each level's MapsetConfig is later built from
                // this one. Tile size is the sample tile size times CacheImagesToCombine, and the
                // upper threshold is twice the coarsest level's lower threshold.
                MapsetConfig msc = new MapsetConfig();
                msc.OSMMapset = true;
                msc.CopyrightNotice = "© OpenStreetMap contributors";
                msc.BaseDirectory = strRootMapsetDirectory;
                msc.Datum = SourceDatum.WGS_84;
                msc.Group = info.strName;
                Extent extent = new Extent();
                extent.dblLeft = rectfProjExtentMax.Left;
                extent.dblTop = rectfProjExtentMax.Top;
                extent.dblRight = rectfProjExtentMax.Right;
                extent.dblBottom = rectfProjExtentMax.Bottom;
                msc.GroupExtent = extent;
                msc.Extent = extent;
                msc.Zone = info.iZone;
                msc.GroupSegmentation = MapsetGroupSegmentation.Single;
                msc.LowerGroupThreshold = (uint)LowerThreshold(info.iMaxZoom);
                msc.LowerThresholdPC = (uint)LowerThreshold(info.iMaxZoom);
                msc.LowerThresholdWM = (uint)LowerThreshold(info.iMaxZoom);
                msc.MinCacheSize = 9;
                msc.Priority = 0;
                msc.Segment = MapsetConfig.GroupSegment.C;
                msc.SourceDirectory = "Open Street Map Download";
                msc.SourceImageType = ImageType.PNG;
                msc.TileSizeHeight = (uint)(iImageHeight * CacheImagesToCombine);
                msc.TileSizeWidth = (uint)(iImageWidth * CacheImagesToCombine);
                msc.UpperGroupThreshold = (uint)(LowerThreshold(info.iMinZoom) * 2);
                msc.GroupExtent = extent;

                //Set these for now and then correct at end - they depend on completion time
                msc.SystemID = Environment.UserDomainName;
                // No completion time is kept at group level; each level's config gets the time it
                // finished.
                msc.ClearCompletionDateTime();

                if (m_bCancel) return;
                // rectfUTM is the current block in UTM metres and ptf is its top-left corner.
                // Heights are negative because blocks extend downward (south) from their top edge.
                RectangleF rectfUTM = new RectangleF();
                PointF ptf = new PointF(rectfProjExtentMax.X, rectfProjExtentMax.Y);
                int iImageCount = 0;
                // Goes from the finest to the coarsest zoom; pixel size and block ground size
                // double at the end of each pass.
                for (int iZoom = info.iMaxZoom; iZoom >= info.iMinZoom; iZoom--)
                {
                    bool bWrote = false;

                    // Full block size in pixels. The height is declared per level because a
                    // clipped bottom row shrinks it for the rest of that level.
                    int iMIPHeightPixels = iImageHeight * CacheImagesToCombine;
                    int iMaxMIPWidthPixels = iImageWidth * CacheImagesToCombine;

                    // Column and row numbers of the current block; they appear in file names and
                    // set the pixel offsets in the index.
                    int iMIPX = 0, iMIPY = 0;
                    string strReprojectedImageFolderRoot = strRootMapsetDirectory;
                    strReprojectedImageFolderRoot += "\\";
                    // Each level gets its own subfolder, group name plus zoom, e.g. "Town_15".
                    string strGroupLevelSubDirectory = info.strName + "_" + iZoom.ToString();
                    strReprojectedImageFolderRoot += strGroupLevelSubDirectory;
                    Directory.CreateDirectory(strReprojectedImageFolderRoot);

                    GARRALIA.Maplib.Raster.MapSet msif = new GARRALIA.Maplib.Raster.MapSet();
                    // Declares the index as UTM on WGS84 in the chosen zone; a nonzero result
                    // throws, which the outer catch reports through MapsetError.
                    if (msif.SetAppendToMapSetPDZ((int)GARRALIA.GeoDb.GeoDbProjection.Universal_Transverse_Mercator, (int)GARRALIA.GeoDb.GeoDbDatum.World_Geodetic_System_1984, info.iZone) != 0)
                    {
                        throw new Exception("Invalid Mapset PDZ");
                    }

                    //Calculate the section of input mosaic required to be processed 
                    //We have to do this repetitively until we reach the right edge of the extent
                    //Each iteration through this loop define a single directory of tiles that have been mosaiced together
                    //If only one image is within the extent the only one image will be processed.
                    bool bXDone = false, bYDone = false;
                    rectfUTM.Y = rectfProjExtentMax.Y;
                    ptf.Y = rectfUTM.Y;
                    Mapset mapset = new Mapset();
                    // One pass per row of blocks, top to bottom. bXDone is set once a block
                    // reaches the bottom edge, so that row is the last.
                    while (!bXDone && !bYDone)
                    {
                        // Each row starts with a full-width block; only the last block of a row
                        // may be narrowed.
                        int iColumnCount = iMaxMIPWidthPixels;
                        rectfUTM.X = rectfProjExtentMax.X;
                        ptf.X = rectfUTM.X;
                        if (m_bCancel) return;
                        // One pass per block, left to right. bYDone is set when a block reaches
                        // the right edge, ending the row.
                        while (!bYDone)
                        {
                            if (ReprojectCount != null)
                                ReprojectCount(iImageCount);
                            // A block that would cross the right edge is clipped to it. Example:
                            // 700 m left at 0.586 m per pixel gives a final block of 1194 columns.
                            rectfUTM.Width = iMaxTileSize * CacheImagesToCombine;
                            if ((rectfUTM.X + rectfUTM.Width) > rectfProjExtentMax.Right) //Right hand edge overlaps extent boundary
                            {
                                rectfUTM.Width = rectfProjExtentMax.Right - rectfUTM.X;
                                iColumnCount = (int)(rectfUTM.Width / dblMetersPerPixel);
                                bYDone = true;
                            }
                            // A negative height makes the block extend downward. A block past the
                            // bottom edge is clipped; if the clipped height rounds to zero pixels
                            // the row is dropped and no further rows run.
                            rectfUTM.Height = iMaxTileSize * -CacheImagesToCombine;
                            if ((rectfUTM.Y + rectfUTM.Height) < rectfProjExtentMax.Bottom) //Bottom edge overlaps extent boundary
                            {
                                rectfUTM.Height = rectfProjExtentMax.Bottom - rectfUTM.Y;
                                iMIPHeightPixels = (int)(-1 * rectfUTM.Height / dblMetersPerPixel);
                                if (iMIPHeightPixels == 0)
                                {
                                    // The row is abandoned and the outer loop ends.
                                    bXDone = true;
                                    break;
                                }
                                bXDone = true;
                            }

                            // A zero column count means the right-hand remainder is narrower than
                            // one pixel, so the row ends without output.
                            if (iColumnCount != 0)
                            {
                                // Check:
                                // rectfUTM.Width / dblMetersPerPixel = iColumnCount
                                // rectfUTM.Height / dblMetersPerPixel = -1 * iMIPHeightPixels
                                int iLeftUTMTileIndex = 0, iUTMTilesInMosaicX = 0, iTopUTMTileIndex = 0, iUTMTilesInMosaicY = 0;
                                // Converts the block back to lat/long and finds the cache tiles
                                // that cover it at this zoom. The mosaic of those tiles is then
                                // reprojected into a grid with exactly iColumnCount by
                                // iMIPHeightPixels pixels.
                                RequiredOSMTiles(rectfUTM, true, info.iZone, iZoom, ref iLeftUTMTileIndex, ref iUTMTilesInMosaicX, ref iTopUTMTileIndex, ref iUTMTilesInMosaicY);
                                int iImageWidthMosaic = 0, iImageHeightMosaic = 0;
                                string strMosaicImagePath = CreateRGBImage(TileGenerator.CacheFolder, iLeftUTMTileIndex, iTopUTMTileIndex, iZoom, iUTMTilesInMosaicX, iUTMTilesInMosaicY, ref iImageWidthMosaic, ref iImageHeightMosaic);
                                string strReprojectedOutputPath = strReprojectedImageFolderRoot;
                                strReprojectedOutputPath += "\\" + info.strName + "_" + iZoom.ToString() + "_" + iMIPX + "X_" + iMIPY + "Y.tif";
                                ReprojectOSMImageToUTM(ptf, dblMetersPerPixel, iColumnCount, iMIPHeightPixels, strReprojectedOutputPath, 
                                    strMosaicImagePath, iLeftUTMTileIndex, iTopUTMTileIndex, iZoom, iUTMTilesInMosaicX, iUTMTilesInMosaicY, info.iZone);
                                // The index records the .jpg name derived from the .tif path.
                                string strReprojectedJPEGOutputPath = strReprojectedOutputPath.Substring(0, strReprojectedOutputPath.LastIndexOf("."));
                                strReprojectedJPEGOutputPath += ".jpg";

                                if (m_bCancel) return;
                                bWrote = true;
                                // Offsets are the block's column and row numbers times the full
                                // block width in pixels, measured from the extent's top-left. Only
                                // the last block in a row or column is clipped, so earlier offsets
                                // stay exact. The file name starts at the final backslash, so it
                                // is passed with a leading separator.
                                msif.AppendToMapSet(dblMetersPerPixel,
                                    dblMetersPerPixel * -1.0,
                                    rectfProjExtentMax.X,
                                    rectfProjExtentMax.Y,
                                    iMIPX * iMaxMIPWidthPixels,
                                    iMIPY * iMaxMIPWidthPixels,
                                    iColumnCount,
                                    iMIPHeightPixels,
                                    strReprojectedImageFolderRoot + "\\" + strGroupLevelSubDirectory + ".set",
                                    strReprojectedImageFolderRoot,
                                    strReprojectedJPEGOutputPath.Substring(strReprojectedOutputPath.LastIndexOf("\\")),
                                    strGroupLevelSubDirectory);
                                iMIPX++;

                                // Moves by exactly the pixels written times the pixel size, so the
                                // next block starts where this block's pixels end.
                                rectfUTM.X += (float)(iColumnCount * dblMetersPerPixel);
                                ptf.X = rectfUTM.X;
                                iImageCount++;
                            }
                            else
                                break;
                        }
                        // Next row: restart at the left, clear the row-end flag and move Y down by
                        // the block height, which is negative.
                        iMIPY++;
                        iMIPX = 0;
                        bYDone = false;
                        rectfUTM.Y += rectfUTM.Height;
                        ptf.Y = rectfUTM.Y;
                    }
                    // A level that produced no block ends the whole run, not just this level, and
                    // its empty folder is removed. The run counts as complete only if a finer
                    // level was already written.
                    if (bWrote == false)
                    {
                        if (iZoom < info.iMaxZoom)
                            bCompleted = true;
                        try
                        {
                            Directory.Delete(strReprojectedImageFolderRoot);
                        }
                        catch (Exception)
                        { }
                        return;
                    }

                    //Getting group metadata to match directory structure.
                    string strMapsetPath = info.strRootMapsetFolder + "\\Mapsets\\";
                    if(!Directory.Exists(strMapsetPath))
                        Directory.CreateDirectory(strMapsetPath);
                    string strGroupMetadataXMLPath = strMapsetPath + strGroupLevelSubDirectory + ".xml";
                    // A registration file is placed next to the level's metadata XML and links it
                    // to the level folder.
                    string strRegistrationXMLPath = Mapset.RegistrationFilePath(strGroupMetadataXMLPath);
                    Mapset.CreateRegistrationFile(strRegistrationXMLPath, strRootMapsetDirectory, strGroupLevelSubDirectory);
                    DateTime dtNow = DateTime.Now;
                    // Per-level config copied from the group settings, with the level's 1-based
                    // position counted from the finest zoom and the total level count. Example:
                    // zooms 17 to 14 at zoom 15 gives level 3 of 4.
                    MapsetConfig mscGroup = new MapsetConfig(msc, strGroupMetadataXMLPath,
                        strGroupLevelSubDirectory,
                        (uint)(info.iMaxZoom - iZoom + 1),
                        (uint)(info.iMaxZoom - info.iMinZoom + 1),
                        MapsetConfig.GroupSegment.C);
                    mscGroup.Extent = extent;

                    mscGroup.CompletionDateTime = dtNow;
                    // The upper threshold is twice the lower one. LowerThreshold doubles for each
                    // zoom step coarser, so one level's upper threshold equals the next coarser
                    // level's lower threshold and the ranges meet.
                    mscGroup.LowerThresholdPC = (uint)LowerThreshold(iZoom);
                    mscGroup.LowerThresholdWM = (uint)LowerThreshold(iZoom);
                    mscGroup.UpperThresholdWM = mscGroup.LowerThresholdWM * 2;
                    mscGroup.UpperThresholdPC = mscGroup.LowerThresholdPC * 2;
                    mscGroup.PixelSizeX = dblMetersPerPixel;
                    mscGroup.PixelSizeY = dblMetersPerPixel;
                    mscGroup.CompletionDateTime = dtNow;
                    mscGroup.Sampling = (uint)(info.iMaxZoom - iZoom + 1);

                    //Create Group metadata
                    mscGroup.Write(strGroupLevelSubDirectory, strGroupMetadataXMLPath);

                    // Run after the level's blocks are all appended and its metadata is written.
                    msif.ReformatMapset(strReprojectedImageFolderRoot + "\\" + strGroupLevelSubDirectory + ".set");

                    //Create Mapset Metadata
                    msif.CreateMapsetBoundsShapefile(info.strName, "C", strGroupLevelSubDirectory, dtNow, info.iZone, dblMetersPerPixel, dblMetersPerPixel, info.strRootMapsetFolder, false);
                    msif.CreateMapsetBoundsShapefile(info.strName, "C", strGroupLevelSubDirectory, dtNow, info.iZone, dblMetersPerPixel, dblMetersPerPixel, info.strRootMapsetFolder, true);

                    //Move to next level of magnification
                    dblMetersPerPixel *= 2.0;
                    iMaxTileSize *= 2;

                    if (ZoomLevelComplete != null)
                        ZoomLevelComplete(iZoom);
                }
                // Reached only after every zoom level has written at least one block.
                bCompleted = true;
            }
            catch (Exception x)
            {
                if (MapsetError != null)
                    MapsetError(x.Message);
            }
            finally
            {
                if (MapsetComplete != null)
                    MapsetComplete(bCompleted);
            }
        }

        /// <summary>
        /// Base threshold for the finest zoom TileGenerator supports: 2048 × 2048 × 32 divided by 2
        /// to that zoom. If that zoom were 18, this is 134,217,728 / 262,144 = 512.
        /// </summary>
        int MinimumThreshold
        {
            get
            {
                int iMinThreshold;
                int iMaxZoom = TileGenerator.MaxZoom;
                double dblWidthOMaxZoom = Math.Pow(2, iMaxZoom);
                iMinThreshold = (int)(2048.0 * 2048.0 * 32.0 / dblWidthOMaxZoom);
                return iMinThreshold;
            }
        }

        /// <summary>
        /// Doubles the base threshold for each zoom below TileGenerator.MaxZoom; with a base of 512
        /// and a maximum of 18, zoom 16 gives 512 × 4 = 2048.
        /// </summary>
        int LowerThreshold(int iZoom)
        {
            int iThreshold = (int)(MinimumThreshold * Math.Pow(2, TileGenerator.MaxZoom - iZoom));
            return iThreshold;
        }

        /// <summary>
        /// Reads the cached palette PNGs with GDAL, expands each palette index to RGB and draws
        /// every tile into one bitmap, then saves it as a TIFF under the cache's Temp folder, named
        /// after the top-left tile. The width and height returned are those of the last tile read;
        /// the bitmap is sized from the first, so all tiles must share one size. On any read error
        /// it raises MapsetError, zeroes the sizes and returns an empty path.
        /// </summary>
        private string CreateRGBImage(string strOSMCache, int iXIndexTopLeftImage, int iYIndexTopLeftImage, int iZoom, int iXTilesToCombine, int iYTilesToCombine, ref int iImageWidth, ref int iImageHeight)
        {
            Bitmap bmp = null;
            string strTifPath = OSMImagePath(strOSMCache + "\\Temp", iXIndexTopLeftImage, iYIndexTopLeftImage, iZoom);
            strTifPath = strTifPath.Substring(0, strTifPath.LastIndexOf("."));
            strTifPath += ".tif";
            Directory.CreateDirectory(strTifPath.Substring(0, strTifPath.LastIndexOf("\\")));
            for (int iMipX = 0; iMipX < iXTilesToCombine; iMipX++)
                for (int iMipY = 0; iMipY < iYTilesToCombine; iMipY++)
                {
                    try
                    {
                        string strIndexedPngPath = OSMImagePath(strOSMCache, iXIndexTopLeftImage + iMipX, iYIndexTopLeftImage + iMipY, iZoom);

                        Dataset dataset = Gdal.Open(strIndexedPngPath, Access.GA_ReadOnly);
                        int iWidth = dataset.RasterXSize;
                        int iHeight = dataset.RasterYSize;
                        iImageWidth = iWidth; iImageHeight = iHeight;
                        if (bmp == null)
                            bmp = new Bitmap(iWidth * iXTilesToCombine, iHeight * iYTilesToCombine, PixelFormat.Format32bppRgb);
                        Band b1 = dataset.GetRasterBand(1);
                        byte[] data = new byte[iWidth * iHeight];
                        b1.ReadRaster(0, 0, iWidth, iHeight, data, iWidth, iHeight, 0, 0);
                        ColorTable ctPalette = b1.GetRasterColorTable();

                        for (int i = 0; i < iWidth; i++)
                            for (int j = 0; j < iHeight; j++)
                            {
                                // Raster bytes are row-major: pixel (i, j) is at i + j × width.
                                byte btValue = data[i + j * iWidth];
                                ColorEntry ce = ctPalette.GetColorEntry((int)btValue);
                                // Palette entries c1 to c3 are used as red, green and blue; c4 is
                                // not used, and the bitmap has no alpha.
                                Color clr = Color.FromArgb(ce.c1, ce.c2, ce.c3);
                                // Places tile (iMipX, iMipY) at its column and row inside the
                                // mosaic.
                                bmp.SetPixel(i + (iWidth * iMipX), j + iMipY * iHeight, clr);
                            }
                    }
                    catch(Exception x)
                    {
                        if (MapsetError != null)
                            MapsetError(x.Message);
                        iImageWidth = 0;
                        iImageHeight = 0;
                        return "";
                    }
                }
            // Example output path: Cache\Temp\15\17000\11000.tif for a mosaic whose top-left tile
            // is x 17000, y 11000 at zoom 15.
            bmp.Save(strTifPath, ImageFormat.Tiff);
            bmp.Dispose();

            return strTifPath;
        }

        /// <summary>
        /// Ignores progress; GDAL continues while the callback returns nonzero, so this never stops
        /// a reprojection.
        /// </summary>
        private static int GdalProgressCallback(double complete, IntPtr message, IntPtr data)
        {
            return -1;
        }

        /// <summary>
        /// Builds the cache layout folder\zoom\x\y.png, e.g. ("Cache", 5, 9, 4) gives
        /// Cache\4\5\9.png.
        /// </summary>
        static public string OSMImagePath(string strOSMCache, int iXIndexTopLeftImage, int iYIndexTopLeftImage, int iZoom)
        {
            string strOSMImageFolder = strOSMCache + "\\" + iZoom.ToString();
            string strOSMImagePath = strOSMImageFolder + "\\" + iXIndexTopLeftImage.ToString();
            strOSMImagePath += "\\" + iYIndexTopLeftImage.ToString();

            strOSMImagePath += ".png";
            return strOSMImagePath;
        }

        /// <summary>
        /// This method will reproject an image source - which is a mosaic made up of OSM map tiles - 
        /// into a UTM image with a specified UTM zone and extent
        /// </summary>
        private void ReprojectOSMImageToUTM(PointF pointfTopLeftUTM, double dblMPerPixel, int iOutputWidth, int iOutputHeight, string strReprojectedOutputPath, string strMosaicImagePath, int iXIndexTopLeftImage, int iYIndexTopLeftImage, int iZoom, int iXTilesInMosaic, int iYTilesInMosaic, int iZone)
        {
            try
            {
                Driver driverGTiff = Gdal.GetDriverByName("GTiff");
                Dataset datasetOut = null;
                // Opened for update so the plain TIFF mosaic can be given a WGS84 projection and a
                // geotransform before it is used as the reprojection source.
                Dataset datasetMosaic = Gdal.Open(strMosaicImagePath, Access.GA_Update);
                double[] adfTileGeoTransform = { 0, 1, 0, 0, 0, 1 };
                datasetMosaic.SetProjection(WktWGS84LL);
                double dblLatitudeTop = TileGenerator.GetLatitude(iYIndexTopLeftImage, iZoom);
                double dblLongitudeLeft = TileGenerator.GetLongitude(iXIndexTopLeftImage, iZoom);
                double dblLatitudeBottom = TileGenerator.GetLatitude(iYIndexTopLeftImage + iYTilesInMosaic, iZoom);
                double dblLongitudeRight = TileGenerator.GetLongitude(iXIndexTopLeftImage + iXTilesInMosaic, iZoom);
                int iMosaicWidth = datasetMosaic.RasterXSize;
                int iMosaicHeight = datasetMosaic.RasterYSize;
                // Degrees per pixel come from the tile-edge coordinates of the mosaic's corners;
                // the longitude step is computed left minus right and negated below so it ends up
                // positive.
                double dblLatPerPixel = (dblLatitudeTop - dblLatitudeBottom) / iMosaicHeight;
                double dblLongPerPixel = (dblLongitudeLeft - dblLongitudeRight) / iMosaicWidth;
                adfTileGeoTransform[0] = dblLongitudeLeft;
                adfTileGeoTransform[1] = dblLongPerPixel * -1.0;
                adfTileGeoTransform[2] = 0.0;
                adfTileGeoTransform[3] = dblLatitudeTop;
                adfTileGeoTransform[4] = 0.0;
                // The negated latitude step makes rows run southward from the top edge, as GDAL
                // expects for north-up images.
                adfTileGeoTransform[5] = dblLatPerPixel * -1.0;
                datasetMosaic.SetGeoTransform(adfTileGeoTransform);

                int iBandCount = datasetMosaic.RasterCount;
                // The output has exactly the requested pixel size and the mosaic's band count, and
                // its geotransform places its top-left at the block corner with square pixels of
                // dblMPerPixel metres.
                datasetOut = driverGTiff.Create(strReprojectedOutputPath, iOutputWidth, iOutputHeight, iBandCount, DataType.GDT_Byte, null);
                datasetOut.SetProjection(WktWGS84UTM(iZone));
                adfTileGeoTransform[0] = pointfTopLeftUTM.X;
                adfTileGeoTransform[1] = dblMPerPixel;
                adfTileGeoTransform[2] = 0.0;
                adfTileGeoTransform[3] = pointfTopLeftUTM.Y;
                adfTileGeoTransform[4] = 0.0;
                adfTileGeoTransform[5] = dblMPerPixel * -1.0;
                datasetOut.SetGeoTransform(adfTileGeoTransform);

                // Nearest-neighbour resampling keeps the original palette colours; 0 is the warp
                // memory limit argument and 0.1 is the maximum approximation error.
                Gdal.ReprojectImage(datasetMosaic, datasetOut, WktWGS84LL, WktWGS84UTM(iZone),
                    ResampleAlg.GRA_NearestNeighbour, 0, 0.1, new Gdal.GDALProgressFuncDelegate(GdalProgressCallback), m_strCallbackInfo);

                // Flushing and disposing the output closes the GeoTIFF before it is reopened as a
                // Bitmap below.
                datasetOut.FlushCache();
                datasetOut.Dispose();
                datasetMosaic.Dispose();

                // The image is disposed before the TIFF is deleted so the file is no longer held
                // open.
                if ((m_jpegEncoderInfo != null) && (m_encoderParameters != null))
                {
                    Image img = new Bitmap(strReprojectedOutputPath);

                    string strJpgPath = strReprojectedOutputPath.Substring(0, strReprojectedOutputPath.LastIndexOf("."));
                    strJpgPath += ".jpg";
                    img.Save(strJpgPath, m_jpegEncoderInfo, m_encoderParameters);
                    img.Dispose();
                    File.Delete(strReprojectedOutputPath);
                }

                // The .jpw world file, carrying the block's top-left corner and pixel size, is
                // written whether or not the JPEG was made.
                string strJPW = strReprojectedOutputPath.Substring(0, strReprojectedOutputPath.LastIndexOf(".")); strJPW += ".jpw";
                WorldFile wf = new WorldFile();
                wf.Write(strJPW, pointfTopLeftUTM.Y, pointfTopLeftUTM.X, dblMPerPixel, dblMPerPixel * -1.0);
            }
            catch (Exception)
            {
                // Rethrows, so any failure reaches the worker's catch, which raises MapsetError
                // and ends the run.
                throw;
            }
        }

        /// <summary>
        /// Zone from the rectangle's centre longitude.
        /// </summary>
        int UTMZone(RectangleF rectfLL)
        {
            return GARRALIA.GeoDb.Util.CalculateZone((rectfLL.Right + rectfLL.Left) / 2.0);
        }

        /// <summary>
        /// Determines the optimal output size for the reprojection. This can be used to ensure that when multiple
        /// images are reprojected and tiled, they will all cover the same area. The extent defined by <code>rectfLL</code>
        /// describes the required extent in WGS84 Decimal Degrees. This method will determine what the largest width or height
        /// of the reprojected output might be so that it will still fit in "rectfLL", and return that value.
        /// </summary>
        int MaximumProjectedUTMTileSize(RectangleF rectfLL, int iZone, ref PointF ptfUTMOffset)
        {
            // Projects all four corners of the lat/long rectangle into the zone.
            CoordinateTransformation ct = new CoordinateTransformation(SpatialReferenceWGS84LL, SpatialReferenceWGS84UTM(iZone));
            double[] dblTL = new double[3], dblBL = new double[3], dblTR = new double[3], dblBR = new double[3];
            ct.TransformPoint(dblTL, rectfLL.Left, rectfLL.Top, 0.0);
            ct.TransformPoint(dblBL, rectfLL.Left, rectfLL.Bottom, 0.0);
            ct.TransformPoint(dblTR, rectfLL.Right, rectfLL.Top, 0.0);
            ct.TransformPoint(dblBR, rectfLL.Right, rectfLL.Bottom, 0.0);
            // The swap is needed when the rectangle's Top holds the smaller latitude; afterwards
            // the top corners always have the larger northings.
            if (dblTL[1] < dblBR[1])
            {
                //Make Y Values negative for top-left corner style of imagery
                double dblX = dblTL[1];
                dblTL[1] = dblBL[1];
                dblBL[1] = dblX;
                dblX = dblTR[1];
                dblTR[1] = dblBR[1];
                dblBR[1] = dblX;
            }
            // Each edge takes the inner one of its two corners and is snapped inward to a whole
            // metre, so the result lies inside the projected shape. Example: left corners at
            // 500100.4 and 500090.2 give a left edge of 500101.
            double dblLeft = dblTL[0];
            if (dblBL[0] > dblLeft)
                dblLeft = dblBL[0];
            dblLeft = Math.Ceiling(dblLeft);
            double dblRight = dblTR[0];
            if (dblBR[0] < dblRight)
                dblRight = dblBR[0];
            dblRight = (int)(dblRight);
            double dblTop = dblTL[1];
            if (dblTR[1] < dblTop)
                dblTop = dblTR[1];
            dblTop = (int)(dblTop);
            double dblBottom = dblBL[1];
            if (dblBR[1] > dblBottom)
                dblBottom = dblBR[1];
            dblBottom = Math.Ceiling(dblBottom);

            // Reports the inscribed rectangle's top-left corner in metres.
            ptfUTMOffset.X = (float)dblLeft;
            ptfUTMOffset.Y = (float)dblTop;

            // Returns the shorter side in whole metres, so a square of this size fits inside the
            // projected area.
            int iMinLength = (int)(dblRight - dblLeft);
            if (dblTop - dblBottom < iMinLength)
                iMinLength = (int)(Math.Abs(dblTop - dblBottom));
            return iMinLength;
        }

        /// <summary>
        /// Same inscribed rectangle as the overload above, returned whole. The height is never
        /// positive, so rectfUTM.Bottom is below rectfUTM.Top, which the block loop relies on.
        /// </summary>
        void MaximumProjectedUTMTileSize(RectangleF rectfLL, int iZone, ref RectangleF rectfUTM)
        {
            CoordinateTransformation ct = new CoordinateTransformation(SpatialReferenceWGS84LL, SpatialReferenceWGS84UTM(iZone));
            double[] dblTL = new double[3], dblBL = new double[3], dblTR = new double[3], dblBR = new double[3];
            ct.TransformPoint(dblTL, rectfLL.Left, rectfLL.Top, 0.0);
            ct.TransformPoint(dblBL, rectfLL.Left, rectfLL.Bottom, 0.0);
            ct.TransformPoint(dblTR, rectfLL.Right, rectfLL.Top, 0.0);
            ct.TransformPoint(dblBR, rectfLL.Right, rectfLL.Bottom, 0.0);
            if (dblTL[1] < dblBR[1])
            {
                //Make Y Values negative for top-left corner style of imagery
                double dblX = dblTL[1];
                dblTL[1] = dblBL[1];
                dblBL[1] = dblX;
                dblX = dblTR[1];
                dblTR[1] = dblBR[1];
                dblBR[1] = dblX;
            }
            double dblLeft = dblTL[0];
            if (dblBL[0] > dblLeft)
                dblLeft = dblBL[0];
            dblLeft = Math.Ceiling(dblLeft);
            double dblRight = dblTR[0];
            if (dblBR[0] < dblRight)
                dblRight = dblBR[0];
            dblRight = (int)(dblRight);
            double dblTop = dblTL[1];
            if (dblTR[1] < dblTop)
                dblTop = dblTR[1];
            dblTop = (int)(dblTop);
            double dblBottom = dblBL[1];
            if (dblBR[1] > dblBottom)
                dblBottom = dblBR[1];
            dblBottom = Math.Ceiling(dblBottom);

            rectfUTM.X = (float)dblLeft;
            rectfUTM.Y = (float)dblTop;
            rectfUTM.Width = (float)(dblRight - dblLeft);
            if (dblBottom < dblTop)
                rectfUTM.Height = (float)(dblBottom - dblTop);
            else
                rectfUTM.Height = (float)(dblTop - dblBottom);
        }

        /// <summary>
        /// A new spatial reference is built and exported on every read.
        /// </summary>
        string WktWGS84LL
        {
            get
            {
                string strWkt;
                SpatialReferenceWGS84LL.ExportToWkt(out strWkt);
                return strWkt;
            }
        }

        /// <summary>
        /// Geographic WGS84; callers throughout pass longitude as x and latitude as y.
        /// </summary>
        SpatialReference SpatialReferenceWGS84LL
        {
            get
            {
                SpatialReference sr = new SpatialReference("");
                sr.SetWellKnownGeogCS("WGS84");
                return sr;
            }
        }

        /// <summary>
        /// The PROJ.4 string has no +south term, so the zone is always taken as a
        /// northern-hemisphere UTM zone.
        /// </summary>
        SpatialReference SpatialReferenceWGS84UTM(int iZone)
        {
            SpatialReference sr = new SpatialReference("");
            string strPROJ4 = "+proj=UTM +datum=WGS84 +zone=" + iZone.ToString() + " +no_def";
            sr.ImportFromProj4(strPROJ4);
            return sr;
        }


        string WktWGS84UTM(int iZone)
        {
            string strWkt;
            SpatialReferenceWGS84UTM(iZone).ExportToWkt(out strWkt);
            return strWkt;
        }

        /// <summary>
        /// Transforms only the top-left and bottom-right corners. For a block with negative height
        /// the result has the top latitude as Y and a negative height, which RequiredOSMTiles
        /// accepts.
        /// </summary>
        RectangleF UTMtoLL(RectangleF rectFUTM, int iZone)
        {
            CoordinateTransformation ct = new CoordinateTransformation(SpatialReferenceWGS84UTM(iZone), SpatialReferenceWGS84LL);
            double[] adfTL = new double[3], adfBR = new double[3];
            ct.TransformPoint(adfTL, rectFUTM.Left, rectFUTM.Top, 0.0);
            ct.TransformPoint(adfBR, rectFUTM.Right, rectFUTM.Bottom, 0.0);
            RectangleF rectfLL = new RectangleF((float)adfTL[0], (float)adfTL[1], (float)(adfBR[0] - adfTL[0]), (float)(adfBR[1] - adfTL[1]));
            return rectfLL;
        }

        /// <summary>
        /// Takes latitude first, but passes longitude as x to the transform.
        /// </summary>
        PointF LLtoUTM(float fltLat, float fltLong, int iZone)
        {
            CoordinateTransformation ct = new CoordinateTransformation(SpatialReferenceWGS84LL, SpatialReferenceWGS84UTM(iZone));
            double[] adfPT = new double[3];
            ct.TransformPoint(adfPT, fltLong, fltLat, 0.0);
            PointF pointOut = new PointF((float)adfPT[0], (float)adfPT[1]);
            return pointOut;
        }

        /// <summary>
        /// Public entry point for WPF callers; it converts the Rect to floats and delegates.
        /// </summary>
        public void RequiredOSMTiles(System.Windows.Rect rectExtent, bool bExtentInUTMCoordinates, int iZone, int iZoom, ref int iXLeftIndex, ref int iXCount, ref int iYTopIndex, ref int iYCount)
        {
            RequiredOSMTiles(RectToRectangleF(rectExtent), bExtentInUTMCoordinates, iZone, iZoom, ref iXLeftIndex, ref iXCount, ref iYTopIndex, ref iYCount);
        }

        /// <summary>
        /// Truncates fractional tile coordinates and counts inclusively. Example: x from 100.3 to
        /// 102.9 gives left index 100 and a count of 3. Because tile Y grows southward, the
        /// rectangle's edges may come in either order, so the smaller Y index is taken as the top.
        /// </summary>
        private void RequiredOSMTiles(RectangleF rectExtent, bool bExtentInUTMCoordinates, int iZone, int iZoom, ref int iXLeftIndex, ref int iXCount, ref int iYTopIndex, ref int iYCount)
        {
            RectangleF rectLL;
            if (bExtentInUTMCoordinates)
                rectLL = UTMtoLL(rectExtent, iZone);
            else
                rectLL = rectExtent;

            double dblXLeftIndex = TileGenerator.GetTileX(rectLL.Left, iZoom);
            iXLeftIndex = (int)dblXLeftIndex;
            double dblYTopIndex = TileGenerator.GetTileY(rectLL.Top, iZoom);
            iYTopIndex = (int)dblYTopIndex;
            double dblYBottomIndex = TileGenerator.GetTileY(rectLL.Bottom, iZoom);
            int iYBottomIndex = (int)dblYBottomIndex;
            double dblXRightIndex = TileGenerator.GetTileX(rectLL.Right, iZoom);
            int iXRightIndex = (int)dblXRightIndex;

            if (iYBottomIndex > iYTopIndex)
                iYCount = iYBottomIndex - iYTopIndex + 1;
            else
                iYCount = iYTopIndex - iYBottomIndex + 1;
            iXCount = iXRightIndex - iXLeftIndex + 1;
            if (iYBottomIndex < iYTopIndex)
                iYTopIndex = iYBottomIndex;
        }

        /// <summary>
        /// Copies the WPF Rect into a RectangleF, narrowing every value from double to float.
        /// </summary>
        public static RectangleF RectToRectangleF(Rect rect)
        {
            RectangleF rectf = new RectangleF((float)rect.Left, (float)rect.Top, (float)rect.Width, (float)rect.Height);
            return rectf;
        }

        #endregion
    }
}
