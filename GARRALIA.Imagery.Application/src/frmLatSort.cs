/*
 * Copies georeferenced images from a chosen folder into a set number of subfolders by latitude.
 * The click handler checks the path and bin count, then asks ImageryType which world file
 * extension to use. It reads every matching world file twice: the first pass finds the latitude
 * and longitude bounds, and the second uses those bounds to pick each file's bin. It then copies
 * the world file and its image into a BinN subfolder and leaves the originals in place. The result
 * or an error goes to the status box or a message box.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace GARRALIA.Imagery.Application
{
    public partial class frmLatSort : System.Windows.Forms.Form
    {
        public frmLatSort()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each validation failure shows a message and returns before any folder is created or file
        /// is copied.
        /// </summary>
        private void buttonSort_Click(object sender, EventArgs e)
        {
            // Make sure incoming data is valid
            string strPath = textBoxPath.Text;
            if (Directory.Exists(strPath) == false)
            {
                MessageBox.Show("Could not find directory: " + strPath, "Invalid Path", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            int nBins = 0;
            // If parsing fails, nBins stays 0, so the check below rejects it along with 0 and 1.
            int.TryParse(textBoxBins.Text, out nBins);

            if (nBins < 2)
            {
                MessageBox.Show("Please enter a bin count greater than 1", "Invalid Bins", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            ImageType type = ImageryType(strPath);
            if (type == ImageType.Unknown)
            {
                MessageBox.Show("No imagery world files were found in the target folder.", "Invalid Folder Contents", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Get world file extension
            string worldExt = "";
            string imageExt = "";
            // Maps the detected type to the world file extension and the image extension that
            // share a base name.
            switch (type)
            {
                case ImageType.JPEG:
                    worldExt = ".jpw";
                    imageExt = ".jpg";
                    break;
                case ImageType.JPEG2000:
                    worldExt = ".j2w";
                    imageExt = ".jp2";
                    break;
                case ImageType.TIFF:
                    worldExt = ".tfw";
                    imageExt = ".tif";
                    break;
                case ImageType.MrSid:
                    worldExt = ".sdw";
                    imageExt = ".sid";
                    break;
                default:
                    break;
            }

            // Get latitude bounds
            WorldFile world = new WorldFile();
            string strFilter = "*" + worldExt;
            string[] arFiles = Directory.GetFiles(strPath, strFilter);
            // The first file seeds all bounds so that they come from real data rather than from
            // the zero starting values; the pixel sizes are taken from that file only.
            bool bFirst = true;
            double dMinLat = 0;
            double dMaxLat = 0;
            double dMinLong = 0;
            double dMaxLong = 0;
            double dResX = 0;
            double dResY = 0;
            foreach (string strFile in arFiles)
            {
                world.Read(strFile);
                if (bFirst == true)
                {
                    dMinLat = world.Lat;
                    dMaxLat = world.Lat;
                    dMinLong = world.Long;
                    dMaxLong = world.Long;
                    dResX = world.PixelSizeX;
                    dResY = world.PixelSizeY;
                    bFirst = false;
                }
                else
                {
                    // The longitude bounds are only shown in the status text and play no part in
                    // binning.
                    if (world.Lat < dMinLat)
                        dMinLat = world.Lat;
                    else if (world.Lat > dMaxLat)
                        dMaxLat = world.Lat;

                    if (world.Long < dMinLong)
                        dMinLong = world.Long;
                    else if (world.Long > dMaxLong)
                        dMaxLong = world.Long;
                }
            }

            // Compute latitude bin size
            double dLatDiff = dMaxLat - dMinLat;
            double dLatBinSize = dLatDiff / nBins;

            // The size is zero when every world file has the same latitude or no file was read; in
            // that case the method returns before any bin folder is made.
            if (dLatBinSize == 0)
            {
                textBoxStatus.Text = "Min-Max Latitude are equal.";
                return;
            }

            // Create bin directories and build bin information array
            string[] arBinDirs = new string[nBins];

            for (int nBin = 0; nBin < nBins; nBin++)
            {
                // A failure to create a folder is swallowed, but the path is already stored in the
                // array because it is built before CreateDirectory runs.
                try
                {
                    arBinDirs[nBin] = strPath + Path.DirectorySeparatorChar + "Bin" + nBin;
                    Directory.CreateDirectory(arBinDirs[nBin]);
                }
                catch (Exception)
                {
                }
            }

            // Move image files to their bins
            int nBinNumber = 0;
            int nFiles = 0;
            string strImageName = "";
            string strNewPath = "";
            string strOldWorldPath = "";
            foreach (string strFile in arFiles)
            {
                world.Read(strFile);

                // Extract imagery names
                int nNameStart = strFile.LastIndexOf(Path.DirectorySeparatorChar);
                int nNameEnd = strFile.LastIndexOf(".");
                // The base name is the text between the last folder separator and the last dot. It is
                // shared by the world file and its image.
                strImageName = strFile.Substring(nNameStart + 1, nNameEnd - nNameStart - 1);
                // Despite its name, this holds the image path: the world file path with its last
                // extension swapped for imageExt.
                strOldWorldPath = strFile.Substring(0, strFile.LastIndexOf("."));
                strOldWorldPath += imageExt;

                // Determine bin
                nBinNumber = (int)((world.Lat - dMinLat) / dLatBinSize);
                // For example, with latitudes 40 to 42 and 4 bins the size is 0.5. Latitude 41.3
                // gives 2.6, truncated to bin 2, and latitude 42 gives 4, which equals nBins, so
                // it is pulled back into the last bin, 3.
                if (nBinNumber == nBins && world.Lat == dMaxLat)
                {
                    nBinNumber--;
                }

                // Move image and world file to the bin
                strNewPath = arBinDirs[nBinNumber] + Path.DirectorySeparatorChar + strImageName + worldExt;
                // File.Copy without an overwrite flag throws if the target exists, so running it
                // again into existing bins stops at the first file already copied.
                File.Copy(strFile, strNewPath);
                strNewPath = arBinDirs[nBinNumber] + Path.DirectorySeparatorChar + strImageName + imageExt;
                File.Copy(strOldWorldPath, strNewPath);
                ++nFiles;
            }

            // Display results
            string strOut = "Number of Images Sorted: " + nFiles.ToString();
            strOut += " -- ";
            strOut += "Minimum Latitude: " + dMinLat.ToString();
            strOut += " -- ";
            strOut += "Minimum Longitude: " + dMinLong.ToString();
            strOut += " -- ";
            strOut += "Maximum Latitude: " + dMaxLat.ToString();
            strOut += " -- ";
            strOut += "Maximum Longitude: " + dMaxLong.ToString();
            textBoxStatus.Text = strOut;
        }

        /// <summary>
        /// Tests the patterns in a fixed order (.jpw, .jp2, .tfw, .sid) and returns the first one
        /// that has a match, so a folder holding several kinds is treated as the first found.
        /// </summary>
        private ImageType ImageryType(string strPath)
        {
            string strFilter = "*.jpw";
            string[] arFiles = Directory.GetFiles(strPath, strFilter);
            if (arFiles.Length > 0)
            {
                return ImageType.JPEG;
            }

            strFilter = "*.jp2";
            arFiles = Directory.GetFiles(strPath, strFilter);
            if (arFiles.Length > 0)
            {
                return ImageType.JPEG2000;
            }

            strFilter = "*.tfw";
            arFiles = Directory.GetFiles(strPath, strFilter);
            if (arFiles.Length > 0)
            {
                return ImageType.TIFF;
            }

            strFilter = "*.sid";
            arFiles = Directory.GetFiles(strPath, strFilter);
            if (arFiles.Length > 0)
            {
                return ImageType.MrSid;
            }

            return ImageType.Unknown;
        }
    }
}
