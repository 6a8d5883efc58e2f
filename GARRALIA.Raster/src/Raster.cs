using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using GARRALIA.Maplib.Raster;
using GARRALIA.Maplib;
using GARRALIA.GeoDb;
using Rectangle = System.Drawing.Rectangle;
namespace GARRALIA.Raster
{
    /// <summary>
    /// Negative values are failure HRESULTs, so COM callers see them as errors.
    /// </summary>
    public enum RASTER_HRESULTS: int
    {
        S_OK = 0,
        E_INVALIDARG = -2147024809,
        E_FILE_NOT_FOUND = -2147024894,
        E_PATH_NOT_FOUND = -2147024893,
        E_UNEXPECTED = -2147418113,
        NUM_RASTER_HRESULTS = -2147418112,
    }
    /// <summary>
    /// Has the same signature as _IRasterEvents.Progress, so the event can be raised to COM
    /// clients.
    /// </summary>
    public delegate void Raster_ProgressDelegate(string strStep, int iStep, int iNumSteps);

    /// \interface _IRasterEvents "Raster.idl"
    /// <summary> A collection of events that the Raster object can trigger. </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [GuidAttribute("08AA5C3A-816B-4b18-95E1-8CC8DB97DC86")]
    public interface _IRasterEvents
    {
        /// \entry Raster
        /// <summary> Progress of the import. </summary>
        /// <param name="strStep"> The progress step name. </param>
        /// <param name="iStep"> The progress step (min 0, max iNumSteps-1). </param>
        /// <param name="iNumSteps"> The number of progress steps. </param>
        void Progress(string strStep, int iStep, int iNumSteps);
    }

    /// \interface IRaster "Raster.idl"
    /// <summary> A COM interface that wraps up the Raster object. </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [GuidAttribute("E5931ACD-A593-416a-A36A-555E70350498")]
    public interface IRaster
    {
        /// \entry Raster
        /// <summary> Converts a file (specified by its path) to JPEG format and 
        /// resaves to file at the same path. This addresses problems that often 
        /// occur with decompessing jpeg files to a TIFF format and 
        /// later converting them back to jpeg format (jpeg artifacts). The saving 
        /// is done with the specified quality (0 is low quality 100 is highest).
        /// The original file is overwritten with the new file. </summary>
        /// <param name="strPath"> The path to the file. </param>
        /// <param name="uiQuality"> The desired quality of the file (0 is low
        /// 100 is highest. Note that highest usually means large
        /// file sizes.) </param>
        /// <returns> One of the values in RASTER_HRESULTS. </returns>
        RASTER_HRESULTS ConvertToStandardMapSetJPEGFormat([In] string strPath, [In] uint uiQuality);

        /// \entry Raster
        /// <summary> Adaptively converts an input .jpg and .wld file (a jpeg with a
        /// world file) into a set of .jpg tiles in an output directory in the GARRALIA 
        /// standard JPEG Map Set format) and appends the tiles with to existing .pdz file in 
        /// MapSet directory. This is designed to accept data from another
        /// projection but to output into an GARRALIA map set so that it can be used
        /// in real-time radar navigation. </summary>
        /// <param name="strImagePath"> The input image file (.jpg).</param> 
        /// <param name="strOutputDirectory"> The output directory for the tile files (.jpg).</param> 
        /// <param name="strMasterSetPath"> The output path for .pdz file with the cumulative
        /// mapset catalog.(.pdz)</param>
        /// <param name="iProjection"> Target projection.(2 for Lambert Conic Conformal.)</param>
        /// <param name="iSourceDatum"> Source datum used for jpeg ( .wld file).</param>
        /// <param name="iTargetDatum"> Target datum, does not have to match datum of input jpeg.</param> 
        /// <param name="iZone"> Zone for LCC projection, will be ignored if datum is
        /// projection is not Lambert conic conformal. May range from 1 to 5 
        /// for GARRALIA products.</param>
        /// <param name="dblLongLeft"> Longitude of the center of the left edge of the 
        /// image (not used by function).</param>
        /// <param name="dblLatTop"> Latitude of the center of the top edge of the image
        /// (not used by function).</param>
        /// <param name="uiQuality">Desired JPEG Quality. (Lower looks bad, High looks good,
        /// sometimes very bad for compression. 0 corresponds to worst quality, and 
        /// 100 to best.)</param>
        /// <param name="iChopWidth"> Width of image in pixels from input jpeg that
        /// is used as an image tile for the GARRALIA jpeg map sets.</param>
        /// <param name="iChopHeight"> Height of image in pixels from input jpeg that
        /// is used as an image tile for the GARRALIA jpes map sets. </param>
        /// <param name="iRasterDownSampling"> The amount by which to down sample a
        /// raster map file (digitized raster chart such as topographic maps 
        /// and aeronautical charts are often very high resolution compared to 
        /// GARRALIA resolution requirements, so good files in the proper diminsions can be
        /// made by down sampling.</param>
        /// <param name="bShowProgress"> Pass true to display a progress dialog during import. </param>
        /// <returns> One of the values in RASTER_HRESULTS. </returns>
        RASTER_HRESULTS ChopAndAppendImageToMapSet([In] string strImagePath, [In] string strOutputDirectory, [In] string strMasterSetPath, 
            [In] int iProjection, [In] int iSourceDatum, [In] int iTargetDatum, [In] int iZone, [In] double dblLongLeft, [In] double dblLatTop,
            [In] uint uiQuality, [In] int iChopWidth, [In] int iChopHeight, [In] int iRasterDownSampling, [In] bool bShowProgress);
    }

    /// \class Raster "Raster.idl"
    /// <summary> A COM class </summary>
    [GuidAttribute("38212EEE-374D-4bc9-8250-92F8C610E7EE")]
    public class Raster: IRaster
    {
        public event Raster_ProgressDelegate Progress = delegate { };

        #region Public Methods
        /// <summary>
        /// Accepts quality 0 to 100, while ChopAndAppendImageToMapSet requires 1 to 100.
        /// </summary>
        public RASTER_HRESULTS ConvertToStandardMapSetJPEGFormat(string strPath, uint uiQuality)
        {
            // takes file with color width and height
            // saves as standard JPEG at quality uiQuality at same path 
            try
            {
                if (uiQuality > 100)
                    return RASTER_HRESULTS.E_INVALIDARG;

                Image imageIn = null;

                //Load the file into an Image object
                try
                {
                    // Any load failure, including an unreadable format, is reported as
                    // E_PATH_NOT_FOUND.
                    imageIn = new System.Drawing.Bitmap(strPath);
                }
                catch (Exception)
                {
                    return(RASTER_HRESULTS.E_PATH_NOT_FOUND);
                }

                // Create an image at the same size 
                Image imageOut = new System.Drawing.Bitmap(
                    imageIn.Width, imageIn.Height, PixelFormat.Format24bppRgb);

                // draw imageIn onto imageOut
                Graphics g = Graphics.FromImage(imageOut);
                // Redrawing into a 24bpp bitmap gives the JPEG encoder a plain RGB image whatever
                // the source pixel format was.
                g.DrawImage(imageIn, 0, 0);
                // GDI+ keeps the source file locked while its Bitmap is open. The input must be
                // disposed before saving, or writing back to the same path fails.
                imageIn.Dispose();

                // select the jpeg encoder
                ImageCodecInfo jpegEncoder = null;
                ImageCodecInfo[] encoders;
                encoders = ImageCodecInfo.GetImageEncoders();
                // If several encoders report image/jpeg, the last one found is used.
                foreach (ImageCodecInfo encoder in encoders)
                    if (String.Compare("image/jpeg", encoder.MimeType, true) == 0)
                        jpegEncoder = encoder;
                    
                if (jpegEncoder != null)
                {
                    // need these encoder paramterse to handle the quality settings
                    EncoderParameters eps = new EncoderParameters(1);
                    eps.Param[0] = new EncoderParameter(Encoder.Quality, uiQuality);

                    // save the image overwriting the old one
                    imageOut.Save(strPath, jpegEncoder, eps);
                }
                g.Dispose();
                imageOut.Dispose();
                return(RASTER_HRESULTS.S_OK);
            }
            catch (Exception e)
            {
                // Any other failure blocks in a message box before E_UNEXPECTED is returned.
                System.Windows.Forms.MessageBox.Show(e.Message);
                return(RASTER_HRESULTS.E_UNEXPECTED);
            }
        }

        /// <summary>
        /// Cuts the image into a grid of JPEG tiles at 1/iRasterDownSampling scale and appends each
        /// tile to the map set catalog. Tiles are written column by column. dblLongLeft and
        /// dblLatTop are never read.
        /// </summary>
        public RASTER_HRESULTS ChopAndAppendImageToMapSet(string strImagePath, string strOutputDirectory, string strMasterSetPath, 
            int iProjection, int iSourceDatum, int iTargetDatum, int iZone, double dblLongLeft, double dblLatTop,
            uint uiQuality, int iChopWidth, int iChopHeight, int iRasterDownSampling, bool bShowProgress)
        {
            // Declared outside the try so the finally block can close the dialog on every return
            // path.
            frmProgress ufrProgress = null;
            try
            {
                // These casts do not validate. Only UPF_Lcc is accepted, and NoDatum is rejected
                // by the check below.
                GeoDbProjection Projection = (GeoDbProjection)iProjection;
                GeoDbDatum OutputDatum = (GeoDbDatum)iTargetDatum;
                GeoDbDatum InputDatum = (GeoDbDatum)iSourceDatum;

                // Empty paths are rejected here. A null path throws on Length instead and comes
                // back as E_UNEXPECTED from the outer catch.
                if((strImagePath.Length == 0) || (strOutputDirectory.Length == 0) 
                    || (strMasterSetPath.Length == 0) || (Projection != GeoDbProjection.UPF_Lcc) 
                    || (OutputDatum == GeoDbDatum.NoDatum) || (InputDatum == GeoDbDatum.NoDatum) 
                    || (uiQuality < 1) || (uiQuality > 100) || (iChopWidth < 1) || (iChopHeight < 1) 
                    || (iRasterDownSampling < 1))
                    return(RASTER_HRESULTS.E_INVALIDARG);

                // make names
                string strImageName = strImagePath.Substring(strImagePath.LastIndexOf("\\")+1);
                // Messages go either to the dialog or to the Progress event, never to both.
                if (bShowProgress)
                {
                    ufrProgress = new frmProgress();
                    ufrProgress.Init();
                    ufrProgress.Info = "Importing File: " + strImageName;
                    ufrProgress.TopLevel = true;
                    ufrProgress.Show();
                }
                else
                    Progress("Importing File: " + strImageName, 0, 0);

                MapSet u_MapSetGen = new MapSet();

                //first call method to initialize it without a file
                if( u_MapSetGen.SetAppendToMapSetPDZ(iProjection, iTargetDatum, iZone) != 0)
                    return(RASTER_HRESULTS.E_INVALIDARG);

                if (bShowProgress)
                    ufrProgress.Progress = "Reading Georeference File...";
                else
                    Progress("Reading Georeference File...", 0, 0);

                // now get nwlat and nw long from existing world file (not exact but small error 
                // will make it simple)
                string strWldFile = strImagePath;
                strWldFile.Substring(0, strWldFile.LastIndexOf('.'));
                double dblX = 0d, dblY = 0d;
                double dblWidth = 0d, dblHeight = 0d;
                int iNumBands = 0;
                // Any exception from reading or projecting is reported as an unopenable
                // georeference file and returns E_PATH_NOT_FOUND.
                try
                {
                    u_MapSetGen.ReadGeoReferenceFile(strWldFile, ref dblX, ref dblY, ref dblWidth, ref dblHeight, ref iNumBands);
                    // now convert from the input datum as required
                    if (InputDatum != OutputDatum)
                    {
                        GARRALIA.GeoDb.Point OldNWCorner = new GARRALIA.GeoDb.Point(dblWidth, dblHeight, 0d, 0d);
                        GARRALIA.GeoDb.Point NewNWCorner = OldNWCorner.Project(Projection, iSourceDatum, iTargetDatum, iZone);
                        dblWidth = NewNWCorner.X;
                        dblHeight = NewNWCorner.Y;
                    }
                }
                catch (Exception ex)
                {
                    string msg = "Unable to open Georeference file for image file:\n\n    \"" + strWldFile
                            + "\"\n\n" + ex.Message;
                    if (bShowProgress)
                        ufrProgress.ErrorMessage(msg, "File Open Error");
                    else
                        Progress(msg, 0, 0);
                    return(RASTER_HRESULTS.E_PATH_NOT_FOUND);
                }
                if (bShowProgress)
                    ufrProgress.Progress = "Loading Image File...";
                else
                    Progress("Loading Image File...", 0, 0);

                Bitmap bitmapIn;
                // Load up the new image (chop this one into a grid of chop width and height
                try
                {
                    // The Bitmap keeps the image file open until it is disposed after the last
                    // tile.
                    bitmapIn = new Bitmap(strImagePath);
                }
                catch (Exception s)
                {
                    string msg = "Unable to open image file:\n\n    \"" + strImagePath
                            + "\"\n\n" + s.Message;
                    if (bShowProgress)
                        ufrProgress.ErrorMessage(msg, "File Open Error");
                    else
                        Progress(msg, 0, 0);
                    return(RASTER_HRESULTS.E_PATH_NOT_FOUND);
                }

                if (bShowProgress)
                    ufrProgress.Progress = "Prepairing to create tiles...";
                else
                    Progress("Prepairing to create tiles...", 0, 0);

                // Integer division drops leftover source pixels. A 1001-pixel width with
                // downsampling 2 gives 500, so the last source column is never drawn.
                int iDownsampledBitmapWidth = (bitmapIn.Width / iRasterDownSampling);
                int iDownsampledBitmapHeight = (bitmapIn.Height / iRasterDownSampling);

                // Clamping means an image smaller than one tile yields a single tile. If the image
                // is narrower or shorter than the downsampling factor, the clamped size is 0. The
                // division below then throws and the call returns E_UNEXPECTED.
                int ichopHeight = iChopHeight;
                if (ichopHeight > iDownsampledBitmapHeight) ichopHeight = iDownsampledBitmapHeight;
                int ichopWidth = iChopWidth;
                if (ichopWidth > iDownsampledBitmapWidth) ichopWidth = iDownsampledBitmapWidth;

                // Ceiling division. A downsampled width of 500 with chop 256 gives 1, and the 244
                // remainder adds a second column.
                int iNumX = iDownsampledBitmapWidth / ichopWidth;
                int iNumY = iDownsampledBitmapHeight / ichopHeight;

                if ((iDownsampledBitmapWidth % ichopWidth) > 0) iNumX++;
                if ((iDownsampledBitmapHeight % ichopHeight) > 0) iNumY++;

                //Make output file path 
                string strNameIn = strImagePath.Substring(strImagePath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
                strNameIn = strNameIn.Substring(0, strNameIn.LastIndexOf('.'));
                string strOutputImagePath = "";
                string strChopFileName = "";


                // now do segments storing all the y segments first in order
                // then all the x segments
                float X, Y, DiffX, DiffY;// absolute pixel positions and widths
               
                int iChopCount =  0;

                // One progress step per tile. iChopCount runs from 1 to iNumSteps.
                int iNumSteps = iNumX * iNumY;
                if (bShowProgress)
                    ufrProgress.InitProgressBar(iNumSteps);
                else
                    Progress("Prepairing to process tiles", 0, iNumSteps);
            
                // Outer x and inner y means every row of a column is finished before the next
                // column starts.
                for (int iXCount = 0; iXCount < iNumX; iXCount++)
                {
                    for (int iYCount = 0; iYCount < iNumY; iYCount++)
                    {
                        iChopCount++;
                        string strStep = "Processing tile: " + iChopCount.ToString() + " of " + iNumSteps.ToString();
                        if (bShowProgress)
                            ufrProgress.Progress = strStep;
                        else
                            Progress(strStep, iChopCount, iNumSteps);
                        #region process this tile
                        // the source rectangle 
                        X = iXCount * ichopWidth;
                        // X, Y, DiffX and DiffY are in downsampled pixels.
                        Y = iYCount * ichopHeight;
                        // This always equals the chop size. Only the last column is trimmed. With
                        // width 500 and chop 256, column 1 has X = 256 and DiffX = 244.
                        DiffX = (iXCount + 1) * ichopWidth - X;
                        if (X + DiffX > iDownsampledBitmapWidth)
                            DiffX = iDownsampledBitmapWidth - X;
                        else
                            DiffX = ichopWidth;
                        DiffY = (iYCount + 1) * ichopHeight - Y;
                        if (Y + DiffY > iDownsampledBitmapHeight)
                            DiffY = iDownsampledBitmapHeight - Y;
                        else
                            DiffY = ichopHeight;
                        
                        // A 24bpp RGB target, because JPEG has no alpha channel.
                        using (Image destImage = new Bitmap((int)DiffX, (int)DiffY, PixelFormat.Format24bppRgb))
                        {
                            Rectangle destR = new Rectangle(new System.Drawing.Point(0, 0), destImage.Size);
                            Graphics g = Graphics.FromImage(destImage);
                            Brush whiteBrush = Brushes.White;
                            // The white fill keeps any part of the tile that the draw does not
                            // cover white rather than black.
                            g.FillRectangle(whiteBrush, 0, 0, destImage.Width, destImage.Height);

                            // The source rectangle is scaled back to full-resolution pixels, and
                            // GDI+ shrinks it into the tile. With downsampling 4, tile (256, 0,
                            // 256, 256) reads source (1024, 0, 1024, 1024).
                            g.DrawImage(bitmapIn, destR, (float)X * (float)iRasterDownSampling, (float)Y * (float)iRasterDownSampling,
                                (float)destImage.Width * (float)iRasterDownSampling, (float)destImage.Height * (float)iRasterDownSampling, GraphicsUnit.Pixel);

                            // Names follow the pattern name-x{column}y{row}.jpg. They are unique
                            // within one image, but importing the same image again overwrites its
                            // tiles.
                            strChopFileName = strNameIn + "-x" + iXCount.ToString() + "y" + iYCount.ToString() + ".jpg";
                            strOutputImagePath = System.IO.Path.Combine(strOutputDirectory, strChopFileName);
                        
                            // select the jpeg encoder
                            ImageCodecInfo jpegEncoder = null;
                            ImageCodecInfo[] encoders;
                            encoders = ImageCodecInfo.GetImageEncoders();
                            foreach (ImageCodecInfo encoder in encoders)
                                if (String.Compare("image/jpeg", encoder.MimeType, true) == 0)
                                    jpegEncoder = encoder;
                            
                            
                            if (jpegEncoder != null)
                            {
                                // need these encoder paramterse to handle the quality settings
                                EncoderParameters eps = new EncoderParameters(1);
                                eps.Param[0] = new EncoderParameter(Encoder.Quality, uiQuality);
                            
                                // save the image file and add to the mapset
                                try
                                {
                                    // A failed save is reported and ends the run with an error
                                    // before the tile is appended. Tiles already saved and
                                    // appended stay in place.
                                    destImage.Save(strOutputImagePath, jpegEncoder, eps);
                                }
                                catch (Exception ex)
                                {
                                    string msg = "Unable to save tile file:\n\n    \"" + strOutputImagePath
                                        + "\"\n\n" + ex.Message;
                                    if (bShowProgress)
                                        ufrProgress.ErrorMessage(msg, "File Save Error");
                                    else
                                        Progress(msg, 0, 0);
                                    g.Dispose();
                                    u_MapSetGen.Dispose();
                                    bitmapIn.Dispose();
                                    return(RASTER_HRESULTS.E_PATH_NOT_FOUND);
                                }
                                g.Dispose();
                                destImage.Dispose();
                                // The georeference origin is multiplied by the downsampling
                                // factor. The tile position and size stay in downsampled pixels.
                                u_MapSetGen.AppendToMapSet((dblX * iRasterDownSampling), (dblY * iRasterDownSampling), dblWidth, dblHeight,
                                    (int)X, (int)Y, (int)DiffX, (int)DiffY, strMasterSetPath, strOutputDirectory, strChopFileName, "");
                                if (bShowProgress)
                                {
                                    ufrProgress.StepProgressBar();
                                    // Cancel is checked only after a finished tile and returns
                                    // S_OK. Tiles already saved and appended stay in place.
                                    if (ufrProgress.Cancel)
                                        return (RASTER_HRESULTS.S_OK);
                                }
                            }
                            else // the image codec info for a jpeg image not found
                            {
                                string msg = "Unable to find an encoder for a jpeg image.";
                                if (bShowProgress)
                                    ufrProgress.ErrorMessage(msg, "Software Error");
                                else
                                    Progress(msg, 0, 0);
                                // A missing JPEG encoder stops the run at the first tile, before
                                // anything is written.
                                return(RASTER_HRESULTS.E_INVALIDARG);
                            }
                        } // using - get rid of temporary memory
                        #endregion
                    } // y loop
                } // x loop
                // give up the memory reserved by this object
                u_MapSetGen.Dispose();
                bitmapIn.Dispose();
                return(RASTER_HRESULTS.S_OK);
            }
            catch (Exception e)
            {
                // Covers failures outside the inner handlers, including a division by a zero chop
                // size.
                System.Windows.Forms.MessageBox.Show(e.Message);
                return(RASTER_HRESULTS.E_UNEXPECTED);
            }
            finally
            {
                // Runs on every return, including early errors and cancel, so the dialog never
                // outlives the call.
                if (bShowProgress && ufrProgress != null)
                {
                    ufrProgress.Hide();
                    ufrProgress.Dispose();
                }
            }
        }
        #endregion
    }
}
