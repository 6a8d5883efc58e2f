/*
 * Scans one directory for georeferenced images of a single type and derives a shared tile width
 * and height, a bounding extent, a split of the mapset into groups and a layer count from their
 * pixel sizes and world files. Settings come in through properties; changing the zone, datum,
 * nominal tile size or desired threshold calls Init, which clears every result, so Analyse must
 * run again before the result properties mean anything (Analyzed reports this). Analyse validates
 * the settings and collects one IMAGE_INFO per file through AppendImageInfo. It then searches tile
 * widths and heights separately, sums tiles, unions the image extents and reprojects that extent
 * to WGS84 UTM through GDALUtil when needed. Last it picks the segmentation and the layer count
 * from the totals.
 */
using System;
using OSGeo.GDAL;
using System.IO;
using System.Diagnostics;
using System.Threading;

namespace GARRALIA.Imagery
{
    public class MapsetAnalysis
    {
        private bool m_bAnalysed = false;
        private string m_strImagerySourceDirectory = "";
        private ImageType m_imageType = ImageType.Unknown;
        private uint m_uiTileHeight = 0;
        private uint m_uiTileWidth = 0;
        /// <summary>
        /// Remainders are fractions of a tile in 0..1, taken over all images for the chosen tile
        /// size: the lower one is the largest fractional part below 0.5, and the upper one is the
        /// gap to a whole tile for the smallest fractional part of 0.5 or more.
        /// </summary>
        private double m_dblFractionalLowerRemainderX = 0;
        private double m_dblFractionalLowerRemainderY = 0;
        private double m_dblFractionalUpperRemainderX = 0;
        private double m_dblFractionalUpperRemainderY = 0;
        private uint m_uiTileCount = 0;

        /// <summary>
        /// Total tile count per group; Analyse divides the summed tile count by it to choose how
        /// many groups the mapset is split into.
        /// </summary>
        private const uint MAX_TILE_COUNT = 5000;
        /// <summary>
        /// Grows by one slot per image in AppendImageInfo, so its length always equals
        /// m_uiImageCount; Init sets it back to null.
        /// </summary>
        private MapsetAnalysis.IMAGE_INFO[] m_aimageinfo = null;

        private uint m_uiImageCount = 0;
        /// <summary>
        /// Smallest per-image upper limit found by Analyse; DesiredUpperThreshold is compared with
        /// fractions and multiples of it to give m_uiGroupLayers.
        /// </summary>
        private uint m_uiMaxUpperThreshold = 0;
        private uint m_uiDesiredUpperThreshold = 0;
        private uint m_uiGroupLayers = 1;
        
        private MapsetGroupSegmentation m_mapsetgroupsegmentation =
            MapsetGroupSegmentation.Unknown;

        /// <summary>
        /// Only picks the multiplier in Analyse's threshold step: below 9 gives 1.0, 9 to 15 gives
        /// 1.5, 16 to 24 gives 2.0, and anything larger gives 3.0.
        /// </summary>
        private uint m_uiCacheSize = 9;
        /// <summary>
        /// Centre of the tile size search: candidates run from 100 below to 100 above it in steps
        /// of 10, so 500 tries 400, 410, and so on up to 600.
        /// </summary>
        private uint m_uiNominalTileSize = 500;
        /// <summary>
        /// Zone 0 is refused by Analyse; a non-zero zone makes GDALUtil treat the source
        /// coordinates as UTM in that zone rather than lat/long.
        /// </summary>
        private int m_iZone = 0;
        private SourceDatum m_sourcedatum = SourceDatum.Unknown;
        private Extent m_extentExtent;

        public bool Analyzed  {get {return m_bAnalysed;}}
        public string ImagerySourceDirectory  {get {return m_strImagerySourceDirectory;}set {m_strImagerySourceDirectory = value;}}
        public ImageType ImageType  {get {return m_imageType;}set {m_imageType = value;}}
        public uint TileWidth  {get {return m_uiTileWidth;}set {m_uiTileWidth = value;}}
        public uint TileHeight  {get {return m_uiTileHeight;}set {m_uiTileHeight = value;}}
        public double TileFractionalLowerRemainderX  {get {return m_dblFractionalLowerRemainderX;}}
        public double TileFractionalLowerRemainderY  {get {return m_dblFractionalLowerRemainderY;}}
        public double TileFractionalUpperRemainderX  {get {return m_dblFractionalUpperRemainderX;}}
        public double TileFractionalUpperRemainderY  {get {return m_dblFractionalUpperRemainderY;}}
        public uint TileCount  {get {return m_uiTileCount;}}
        public uint ImageCount {get {return m_uiImageCount;}}
        public MapsetGroupSegmentation GroupSegmentation  {get {return m_mapsetgroupsegmentation;}}
        public uint GroupLayers  {get {return m_uiGroupLayers;}}
        public Extent Extent  {get {return m_extentExtent;}}

        public uint MaxUpperThreshold {get {return m_uiMaxUpperThreshold;}}

        /// <summary>
        /// Setting a new value clears all results through Init before storing it; setting the same
        /// value keeps the analysis as it is.
        /// </summary>
        public uint DesiredUpperThreshold
        {
            get {return m_uiDesiredUpperThreshold;}            
            set
            {
                if (m_uiDesiredUpperThreshold != value)
                {
                    Init();
                    m_uiDesiredUpperThreshold = value;
                }
            }
        }
        
        public int Zone
        {
            get {return m_iZone;}            
            set
            {
                if (m_iZone != value)
                {
                    Init();
                    m_iZone = value;
                }
            }
        }

        public SourceDatum Datum
        {
            get {return m_sourcedatum;}            
            set
            {
                if (m_sourcedatum != value)
                {
                    Init();
                    m_sourcedatum = value;
                }
            }
        }

        /// <summary>
        /// Unlike the other settings, only the analysed flag is cleared here; tile sizes, extent
        /// and counts from the last run stay readable until Analyse runs again.
        /// </summary>
        public uint CacheSize
        {
            get {return m_uiCacheSize;}            
            set
            {
                if (m_uiCacheSize != value)
                {
                    m_bAnalysed = false;
                    m_uiCacheSize = value;
                }
            }
        }

        public uint NominalTileSize
        {
            get {return m_uiNominalTileSize;}            
            set
            {
                if (m_uiNominalTileSize != value)
                {
                    Init();
                    m_uiNominalTileSize = value;
                }
            }
        }

        /// <summary>
        /// Clears every analysis result but none of the settings (directory, type, zone, datum,
        /// sizes, thresholds). GroupLayers comes back as 0 here, not the 1 the field starts with.
        /// </summary>
        public void Init()
        {
            m_bAnalysed = false;
            m_uiTileHeight = 0;
            m_uiTileWidth = 0;
            
            m_aimageinfo = null;
            m_uiImageCount = 0;

            m_dblFractionalLowerRemainderX = 0;
            m_dblFractionalLowerRemainderY = 0;
            m_dblFractionalUpperRemainderX = 0;
            m_dblFractionalUpperRemainderY = 0;
            m_uiTileCount = 0;

            m_extentExtent.dblBottom = 0;
            m_extentExtent.dblLeft = 0;
            m_extentExtent.dblRight = 0;
            m_extentExtent.dblTop = 0;

            m_mapsetgroupsegmentation = MapsetGroupSegmentation.Unknown;
            m_uiGroupLayers = 0;
            m_uiMaxUpperThreshold = 0;
        }

        /// <summary>
        /// Image sizes must already be in image_info, because the extent is derived from them and
        /// the world file.
        /// </summary>
        private void AppendImageInfo(IMAGE_INFO image_info)
        {
            WorldFile t = image_info.worldFile;

            if (t.ValidData)
            {
                // Left and top are moved half a pixel out from the world file's reference point.
                // Right and bottom add the full width and height in pixels with no half-pixel
                // shift. Example: Long 1000, pixel size 2 and width 100 give left 999 and right
                // 1200.
                image_info.extentExtent.dblLeft = t.Long - t.PixelSizeX / 2;
                image_info.extentExtent.dblTop = t.Lat + t.AbsPixelSizeY / 2;
                image_info.extentExtent.dblRight = t.Long + image_info.uiWidth * t.PixelSizeX;
                image_info.extentExtent.dblBottom = t.Lat - image_info.uiHeight * t.AbsPixelSizeY;
            }

            // When the world file has no valid data the extent keeps its default values, and
            // Analyse still merges it into the bounding box.
            IMAGE_INFO[] a = m_aimageinfo;

            m_aimageinfo = new IMAGE_INFO[m_uiImageCount + 1];

            for (uint i=0; i<m_uiImageCount; ++i)
            {
                m_aimageinfo[i] = a[i];
            }

            m_aimageinfo[m_uiImageCount] = image_info;

            ++m_uiImageCount;
        }

        /// <summary>
        /// Throws before reading any file when the directory is missing or the type, desired
        /// threshold, zone or datum is unset. A file GDAL cannot open, or a world file that cannot
        /// be read, fails the whole run with the analysed flag still false.
        /// </summary>
        public void Analyse()
        {
            Init();

            Dataset d = null;

            if (!System.IO.Directory.Exists(m_strImagerySourceDirectory))
            {
                throw (new Exception("Source Imagery Directory does not exist."));
            }
            
            if (m_imageType == ImageType.Unknown)
            {
                throw (new Exception("Source Imagery type has not been specified."));
            }
            
            if (m_uiDesiredUpperThreshold == 0)
            {
                throw (new Exception("The desired upper threshold has not been specified."));
            }
            
            if (m_iZone == 0)
            {
                throw (new Exception("The zone has not been specified."));
            }

            if (m_sourcedatum == SourceDatum.Unknown)
            {
                throw (new Exception("The datum has not been specified."));
            }

            string strImageType = "";
            string strWorldFileExtension = "";
            
            // Each type maps to a search pattern for the image files and to the extension of the
            // world file that sits beside each image.
            switch (m_imageType)
            {
                case ImageType.JPEG:
                    strImageType = "*.jpg";
                    strWorldFileExtension = ".jpw";
                    break;
                case ImageType.JPEG2000:
                    strImageType = "*.jp2";
                    strWorldFileExtension = ".j2w";
                    break;
                case ImageType.TIFF:
                    strImageType = "*.tif";
                    strWorldFileExtension = ".tfw";
                    break;
                case ImageType.MrSid:
                    strImageType = "*.sid";
                    strWorldFileExtension = ".sdw";
                    break;
            }
            
            foreach(string strFilename in Directory.GetFiles(m_strImagerySourceDirectory, strImageType))
            {
                // Opening relies on GDAL's drivers being registered, which GDALUtil.Init does
                // through Gdal.AllRegister.
                d = Gdal.Open(strFilename, Access.GA_ReadOnly);

                uint uiWidth = (uint) d.RasterXSize;
                uint uiHeight = (uint) d.RasterYSize;

                IMAGE_INFO image_info = new IMAGE_INFO();
                image_info.extentExtent = new Extent();
                image_info.worldFile = new WorldFile();
 
                // The world file has the image's path with its last extension replaced, so
                // "a\b.tif" looks for "a\b.tfw".
                string strWorldFilename = strFilename.Substring(0, strFilename.LastIndexOf('.'));
                strWorldFilename += strWorldFileExtension;

                // With no world file present, listgeo.exe is started on the image with -tfw, and
                // the read below still uses the same world file path.
                if (!(File.Exists(strWorldFilename)))
                {
                    string strArgs = "-tfw \"" + strFilename + "\"";
                    Process myProcess = System.Diagnostics.Process.Start("listgeo.exe", strArgs);
                    
                    // Wait for 1 or max 60 seconds
                    int iWaitCount = 0;
                    // Polls once a second and stops after about a minute whether or not the
                    // process has finished; the world file is then read anyway.
                    while (!myProcess.HasExited)
                    {
                        System.Threading.Thread.Sleep(1000);
                        
                        if (iWaitCount > 60)
                        {
                            break;
                        }
                        ++iWaitCount;
                    }
                } 
                
                image_info.worldFile.Read(strWorldFilename);

                image_info.strName = strFilename;
                image_info.uiHeight = uiHeight;
                image_info.uiWidth = uiWidth;

                AppendImageInfo(image_info);
            }

            {
                // Waste for a candidate size is the larger of its lower and upper remainders; the
                // candidate with the smallest waste is kept.
                double dblWasteFactor = 1.0;

                uint uiBestWidth = 0;

                // Widths are searched first and heights below in the same way, so the tile width
                // and tile height can end up different.
                for (uint uiTileSize = m_uiNominalTileSize - 100; uiTileSize < m_uiNominalTileSize + 101; uiTileSize += 10)
                {
                    double dblMaxLowerRemainder = 0;
                    double dblMinUpperRemainder = 1.0;

                    for (uint uiIterator = 0; uiIterator < m_uiImageCount; ++uiIterator)
                    {
                        m_aimageinfo[uiIterator].dblTilesX = m_aimageinfo[uiIterator].uiWidth / (double) uiTileSize;
                        // Fractional part of the tile count across the image. Example: width 1250
                        // with size 500 gives 2.5 tiles, fraction 0.5, which falls in the upper
                        // group with a gap of 0.5 to a whole tile.
                        double dblTilesX = m_aimageinfo[uiIterator].dblTilesX - (int) (m_aimageinfo[uiIterator].dblTilesX);
                        
                        if (dblTilesX >= 0.5)
                        {
                            if (dblTilesX < dblMinUpperRemainder)
                            {
                                dblMinUpperRemainder = dblTilesX;
                            }
                        }
                        else
                        {
                            if (dblTilesX > dblMaxLowerRemainder)
                            {
                                dblMaxLowerRemainder = dblTilesX;
                            }
                        }
                    }

                    // A candidate replaces the current best only when both of its remainders are
                    // strictly below the best waste so far, so on a tie the smaller size, tried
                    // first, is kept. The first candidate always passes because the waste starts
                    // at 1.0.
                    if ((dblMaxLowerRemainder < dblWasteFactor) && ((1.0 - dblMinUpperRemainder) < dblWasteFactor))
                    {
                        if (dblMaxLowerRemainder > (1.0 - dblMinUpperRemainder))
                        {
                            dblWasteFactor = dblMaxLowerRemainder;
                        }
                        else
                        {
                            dblWasteFactor = 1.0 - dblMinUpperRemainder;   
                        }

                        //Save Size with least remainder
                        uiBestWidth = uiTileSize;
                        m_dblFractionalLowerRemainderX = dblMaxLowerRemainder;
                        m_dblFractionalUpperRemainderX = 1.0 - dblMinUpperRemainder;
                    }
                }
                
                m_uiTileWidth = uiBestWidth;
                // The per-candidate values stored during the search are replaced here by a fresh
                // pass over the chosen width only.
                m_dblFractionalLowerRemainderX = 0;
                m_dblFractionalUpperRemainderX = 1;

                for (uint uiIterator = 0; uiIterator < m_uiImageCount; ++uiIterator)
                {
                    m_aimageinfo[uiIterator].dblTilesX = m_aimageinfo[uiIterator].uiWidth / (double) m_uiTileWidth;
                    double dblTilesX = m_aimageinfo[uiIterator].dblTilesX - (int) (m_aimageinfo[uiIterator].dblTilesX);

                    if (dblTilesX >= 0.5)
                    {
                        if (dblTilesX < m_dblFractionalUpperRemainderX)
                        {
                            m_dblFractionalUpperRemainderX = dblTilesX;
                        }
                    }
                    else
                    {
                        if (dblTilesX > m_dblFractionalLowerRemainderX)
                        {
                            m_dblFractionalLowerRemainderX = dblTilesX;
                        }
                    }
                }
                
                // Turns the smallest upper fraction into the gap to a whole tile; if no image
                // reached 0.5 it stays 1, so the gap becomes 0.
                m_dblFractionalUpperRemainderX = 1.0 - m_dblFractionalUpperRemainderX;
                
                double dblWasteFactorY = 1.0;

                uint uiBestSize = 0;

                for (uint uiTileSize = m_uiNominalTileSize - 100; uiTileSize < m_uiNominalTileSize + 101; uiTileSize += 10)
                {
                    double dblMaxLowerRemainder = 0;
                    double dblMinUpperRemainder = 1.0;

                    for (uint uiIterator = 0; uiIterator < m_uiImageCount; ++uiIterator)
                    {
                        m_aimageinfo[uiIterator].dblTilesY = m_aimageinfo[uiIterator].uiHeight / (double) uiTileSize;
                        double dblTilesY = m_aimageinfo[uiIterator].dblTilesY - (int) m_aimageinfo[uiIterator].dblTilesY;

                        if (dblTilesY >= 0.5)
                        {
                            if (dblTilesY < dblMinUpperRemainder)
                            {
                                dblMinUpperRemainder = dblTilesY;
                            }
                        }
                        else
                        {
                            if (dblTilesY > dblMaxLowerRemainder)
                            {
                                dblMaxLowerRemainder = dblTilesY;
                            }
                        }
                    }

                    if ((dblMaxLowerRemainder < dblWasteFactorY) && ((1.0 - dblMinUpperRemainder) < dblWasteFactorY))
                    {
                        if (dblMaxLowerRemainder > (1.0 - dblMinUpperRemainder))
                        {
                            dblWasteFactorY = dblMaxLowerRemainder;
                        }
                        else
                        {
                            dblWasteFactorY = 1.0 - dblMinUpperRemainder;   
                        }

                        uiBestSize = uiTileSize;
                    }
                }
                
                m_uiTileHeight = uiBestSize;
                m_dblFractionalLowerRemainderY = 0;
                m_dblFractionalUpperRemainderY = 1;

                for (uint uiIterator = 0; uiIterator < m_uiImageCount; ++uiIterator)
                {
                    m_aimageinfo[uiIterator].dblTilesY = m_aimageinfo[uiIterator].uiHeight / (double) m_uiTileHeight;
                    double dblTilesY = m_aimageinfo[uiIterator].dblTilesY - (int) (m_aimageinfo[uiIterator].dblTilesY);

                    if (dblTilesY >= 0.5)
                    {
                        if (dblTilesY < m_dblFractionalUpperRemainderY)
                        {
                            m_dblFractionalUpperRemainderY = dblTilesY;
                        }
                    }
                    else
                    {
                        if (dblTilesY > m_dblFractionalLowerRemainderY)
                        {
                            m_dblFractionalLowerRemainderY = dblTilesY;
                        }
                    }
                }

                m_dblFractionalUpperRemainderY = 1.0 - m_dblFractionalUpperRemainderY;

                uint uiTotalTiles = 0;
                for (uint uiIterator = 0; uiIterator < m_uiImageCount; ++uiIterator)
                {
                    //collect tile counting information
                    m_aimageinfo[uiIterator].dblTilesX = m_aimageinfo[uiIterator].uiWidth / (double) m_uiTileWidth;
                    m_aimageinfo[uiIterator].dblTilesY = m_aimageinfo[uiIterator].uiHeight / (double) m_uiTileHeight;
                    // Each cast applies to the sum, so tile counts per axis are rounded half up
                    // before multiplying. Example: 2.5 by 2.0 tiles rounds to 3 by 2, giving 6.
                    uiTotalTiles += (uint) (m_aimageinfo[uiIterator].dblTilesX + 0.5) * (uint) (m_aimageinfo[uiIterator].dblTilesY + 0.5);

                    // The first image seeds the bounding box and later ones only widen it, so with
                    // no images the extent keeps the zeros set by Init.
                    if (uiIterator == 0)
                    {
                        //set bounding box to first image
                        m_extentExtent = m_aimageinfo[uiIterator].extentExtent;
                    }
                    else
                    {
                        //extend bounding box to include image
                        if (m_extentExtent.dblLeft > m_aimageinfo[uiIterator].extentExtent.dblLeft)
                        {
                            m_extentExtent.dblLeft = m_aimageinfo[uiIterator].extentExtent.dblLeft;
                        }
                        if (m_extentExtent.dblRight < m_aimageinfo[uiIterator].extentExtent.dblRight)
                        {
                            m_extentExtent.dblRight = m_aimageinfo[uiIterator].extentExtent.dblRight;
                        }
                        if (m_extentExtent.dblTop < m_aimageinfo[uiIterator].extentExtent.dblTop)
                        {
                            m_extentExtent.dblTop = m_aimageinfo[uiIterator].extentExtent.dblTop;
                        }
                        if (m_extentExtent.dblBottom > m_aimageinfo[uiIterator].extentExtent.dblBottom)
                        {
                            m_extentExtent.dblBottom = m_aimageinfo[uiIterator].extentExtent.dblBottom;
                        }
                    }
                }

				if (m_sourcedatum != SourceDatum.WGS_84)
				{
                    // Only the top-left and bottom-right corners are transformed. m_iZone is
                    // passed by ref, so it bypasses the Zone setter and keeps the results; because
                    // it is non-zero, the same zone is written back.
                    GDALUtil.ReprojectToUTMWGS84(m_sourcedatum, ref m_iZone, ref m_extentExtent);
                }
                {
                    // Example: 12000 tiles give 12000 / 5000 + 1 = 3, which picks four groups with
                    // 3000 tiles each; fewer than 5000 tiles stay a single group.
                    uint uiGroupFactor = (uiTotalTiles / MAX_TILE_COUNT) + 1;

                    // The per-group tile count uses integer division, so any leftover tiles are
                    // dropped from TileCount.
                    if (uiGroupFactor < 2)
                    {
                        m_mapsetgroupsegmentation = MapsetGroupSegmentation.Single;
                        m_uiTileCount = uiTotalTiles;
                    }
                    else if (uiGroupFactor < 3)
                    {
                        double dblDimensionX = m_extentExtent.dblRight - m_extentExtent.dblLeft;
                        double dblDimensionY = m_extentExtent.dblTop - m_extentExtent.dblBottom;

                        if (dblDimensionX > dblDimensionY)
                        {
                            m_mapsetgroupsegmentation = MapsetGroupSegmentation.TwoEastWest;
                        }
                        else
                        {
                            m_mapsetgroupsegmentation = MapsetGroupSegmentation.TwoNorthSouth;
                        }

                        // With two groups the split runs across the longer side of the reprojected
                        // extent: wider than tall gives east/west halves.
                        m_uiTileCount = uiTotalTiles / 2;
                    }
                    else if (uiGroupFactor < 5)
                    {
                        m_mapsetgroupsegmentation = MapsetGroupSegmentation.Four;
                        m_uiTileCount = uiTotalTiles / 4;
                    }
                    else
                    {
                        m_mapsetgroupsegmentation = MapsetGroupSegmentation.Nine;
                        m_uiTileCount = uiTotalTiles / 9;
                    }
                }
                //analyze threshold info
                uint uiMinImageWidth = 0;
                uint uiMinImageHeight = 0;

				double dblMultiplier = 1.0;
                if (m_uiCacheSize < 9)
                {
                    dblMultiplier = 1.0;
                }
                else if (m_uiCacheSize < 16)
                {
                    dblMultiplier = 1.5;
                }
                else if (m_uiCacheSize < 25)
                {
                    dblMultiplier = 2.0;
                }
                else
                {
                    dblMultiplier = 3.0;
                }

                for (uint uiIterator = 0; uiIterator < m_uiImageCount; ++uiIterator)
                {
                    WorldFile wf = m_aimageinfo[uiIterator].worldFile;
                    // Each image's limit grows with the cache multiplier, its pixel size and the
                    // tile size relative to 500, and shrinks with the upper remainder. Example:
                    // multiplier 1.5, remainder 0, pixel size 1 and tile width 500 give 12840
                    // across.
                    uint uiImageMaxWidth = (uint) (dblMultiplier * (1.0 - m_dblFractionalUpperRemainderX) * 8560.0 * wf.PixelSizeX * m_uiTileWidth / 500);
                    uint uiImageMaxHeight = (uint) (dblMultiplier * (1.0 - m_dblFractionalUpperRemainderY) * 7680.0 * wf.AbsPixelSizeY * m_uiTileHeight / 500);

                    if (uiIterator == 0)
                    {
                        uiMinImageWidth = uiImageMaxWidth;
                        uiMinImageHeight = uiImageMaxHeight;
                    }
                    else
                    {
                        if (uiImageMaxWidth < uiMinImageWidth)
                        {
                            uiMinImageWidth = uiImageMaxWidth;
                        }
                        
                        if (uiImageMaxHeight < uiMinImageHeight)
                        {
                            uiMinImageHeight = uiImageMaxHeight;
                        }
                    }
                }

                // The maximum threshold is the smallest limit over all images and both axes.
                if (uiMinImageWidth < uiMinImageHeight)
                {
                    m_uiMaxUpperThreshold = uiMinImageWidth;
                }
                else
                {
                    m_uiMaxUpperThreshold = uiMinImageHeight;
                }

                if (m_uiDesiredUpperThreshold == 0)
                {
                    m_uiGroupLayers = 0;
                }
                else if (m_uiDesiredUpperThreshold < m_uiMaxUpperThreshold / 4)
                {
                    // Each further layer doubles the bound. With a maximum of 1000, a desired
                    // value below 250 gives 1 layer, below 500 gives 2 and below 1000 gives 3, up
                    // to 8 for 16000 or more.
                    m_uiGroupLayers = 1;
                }
                else if (m_uiDesiredUpperThreshold < (2 * m_uiMaxUpperThreshold / 4))
                {
                    m_uiGroupLayers = 2;
                }
                else if (m_uiDesiredUpperThreshold < (4 * m_uiMaxUpperThreshold / 4))
                {
                    m_uiGroupLayers = 3;
                }
                else if (m_uiDesiredUpperThreshold < (8 * m_uiMaxUpperThreshold / 4))
                {
                    m_uiGroupLayers = 4;
                }
                else if (m_uiDesiredUpperThreshold < (16 * m_uiMaxUpperThreshold / 4))
                {
                    m_uiGroupLayers = 5;
                }
                else if (m_uiDesiredUpperThreshold < (32 * m_uiMaxUpperThreshold / 4))
                {
                    m_uiGroupLayers = 6;
                }
                else if (m_uiDesiredUpperThreshold < (64 * m_uiMaxUpperThreshold / 4))
                {
                    m_uiGroupLayers = 7;
                }
                else
                {
                    m_uiGroupLayers = 8;
                }

                // Set only here, after every step has finished, so an exception anywhere above
                // leaves Analyzed false.
                m_bAnalysed = true;
            }
        }

        /// <summary>
        /// One record per image file, filled by Analyse and stored through AppendImageInfo.
        /// </summary>
        public struct IMAGE_INFO
        {
            public string strName;
    	    public uint uiHeight;
            public uint uiWidth;
            public Extent extentExtent;
            /// <summary>
            /// Image size in tiles for the tile size used most recently; the tile searches
            /// overwrite it on every pass, and the last pass leaves it set for the chosen width and
            /// height.
            /// </summary>
            public double dblTilesX;
            public double dblTilesY;
	        public WorldFile worldFile;
        }
   }
}
