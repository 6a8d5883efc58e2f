/*
 * Property-grid editor that lets the user pick a source image file and returns the directory that
 * holds it. It sets the image type from the extension, finds the world file (running listgeo.exe
 * for a TIFF that has none), reads pixel sizes from it, and takes datum and zone from a projection
 * file next to the image or in a metadata folder one level up. A new directory clears the
 * completion time and may prompt for a new mapset name; cancelling or any rejected step returns
 * the original value.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using GARRALIA.GeoDb;

using GARRALIA.Util;

namespace GARRALIA.Imagery.Application {
    public class SourceDirectoryEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            OpenFileDialog open = new OpenFileDialog();

            // get the wrapper
            MapsetConfigWrapper mw = null;
            // mw stays null unless the edited object is a MapsetConfigWrapper, and only then is
            // the mapset name prompt at the end shown.
            if (context.Instance is MapsetConfigWrapper)
            {
                mw = (MapsetConfigWrapper)context.Instance;
            }

            MapsetGroupWrapper mgw;
            if (context.Instance is GroupConfigWrapper)
            {
                mgw = ((GroupConfigWrapper)context.Instance).MapsetGroupWrapper;
            }
            else
            {
                // Any object other than a GroupConfigWrapper must itself be a MapsetGroupWrapper.
                mgw = (MapsetGroupWrapper)context.Instance;
            }

            open.Title = "Source Imagery";
            // The dialog opens on the current source if there is one, otherwise in the suggested
            // directory when that is not empty.
            if (mgw.SourceDirectory.Length == 0)
            {
                if (mgw.SuggestedSourceDirectory.Length > 0)
                {
                    open.InitialDirectory = mgw.SuggestedSourceDirectory;
                }
            }
            else
            {
                open.FileName = mgw.SourceDirectory;
            }

            // The first filter is the default and lists all four supported types together.
            open.Filter = "imagery files (*.jpg,*.jp2,*.tif,*.sid)|*.jpg;*.jp2;*.tif;*.sid" +
              "|jpeg files (*.jpg)|*.jpg" +
              "|jpeg 2000 files (*.jp2)|*.jp2" +
              "|tiff files (*.tif)|*.tif" +
              "|MrSid files (*.sid)|*.sid" +
              "|All files (*.*)|*.*";

            if (open.ShowDialog() == DialogResult.OK)
            {
                // Both start as the full file path; strDirectoryName is cut back to its folder
                // further down.
                string strDirectoryName = open.FileName;
                string strFileName = open.FileName;

                // Type comes from the last dot, so "a.b.tif" is TIFF; a name with no dot has no
                // type and is refused below.
                string strExt = Path.GetExtension(strFileName);
                // Upper-casing makes the match case-insensitive, so "a.Tif" gives ".TIF" and TIFF.
                strExt = strExt.ToUpper();

                // The group's image type is set only once the world file has been read.
                ImageType imageType;
                if (strExt == ".JPG")
                {
                    imageType = ImageType.JPEG;
                }
                else if (strExt == ".JP2")
                {
                    imageType = ImageType.JPEG2000;
                }
                else if (strExt == ".TIF")
                {
                    imageType = ImageType.TIFF;
                }
                else if (strExt == ".SID")
                {
                    imageType = ImageType.MrSid;
                }
                else
                {
                    imageType = ImageType.Unknown;
                    MessageBox.Show("An unsupported image type has been selected.\n\nSelection canceled.", "Invalid Image Type", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return value;
                }

                // derive the world file name
                string strWorldFile = strFileName.Substring(0, strFileName.LastIndexOf("."));
                // The world file shares the image's base name, so "C:\img\a.tif" gives
                // "C:\img\a.tfw". JPEG prefers .jpw, then .jgw, and falls back to the .jpw name so
                // the read below reports it as missing.
                switch (imageType)
                {
                    case ImageType.JPEG:
                        if (File.Exists(strWorldFile + ".jpw"))
                        {
                            strWorldFile += ".jpw";
                        }
                        else if (File.Exists(strWorldFile + ".jgw"))
                        {
                            strWorldFile += ".jgw";
                        }
                        else
                        {
                            strWorldFile += ".jpw";
                        }
                        break;
                    case ImageType.JPEG2000:
                        strWorldFile += ".j2w";
                        break;
                    case ImageType.TIFF:
                        strWorldFile += ".tfw";
                        break;
                    case ImageType.MrSid:
                        strWorldFile += ".sdw";
                        break;
                    default:
                        break;
                }

                // Only TIFF images get an attempt to generate a missing world file.
                if (imageType == ImageType.TIFF)
                {
                    // check to see whether the world file exists
                    if (!File.Exists(strWorldFile))
                    {
                        // it doesn't, try running listgeo.exe and then
                        // checking again
                        string strArguments = "-tfw \"" + strFileName + "\"";
                        Process processListGeo = Process.Start("listgeo.exe", strArguments);
                        // Polls once a second; the count is checked before it is raised, so
                        // waiting stops after about 62 seconds and the world file read then
                        // decides.
                        int iSeconds = 0;
                        while (!processListGeo.HasExited)
                        {
                            // give the process a second to do its work
                            System.Threading.Thread.Sleep(1000);

                            // make sure listgeo doesn't take too long
                            // - it should be in the range of .5 seconds or less
                            if (iSeconds > 60)
                            {
                                break; // just give up and show the "world file not found" dialog in this case
                            }
                            iSeconds++;
                        }
                    }
                }

                // Get world file information

                try
                {
                    // A missing or unreadable world file cancels the selection, leaving the
                    // property and the image type unchanged.
                    mgw.WorldFile().Read(strWorldFile);
                }
                catch (Exception x)
                {
                    MessageBox.Show(x.Message, "World File Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return value;
                }
                mgw.ImageType = imageType;

                // Pixel sizes are copied only after the world file has been read without error.
                mgw.PixelSizeX = mgw.WorldFile().PixelSizeX;
                mgw.PixelSizeY = mgw.WorldFile().PixelSizeY;
                // done getting world file information

                // get datum & zone
                string strProjectionFile = strFileName.Substring(0, strFileName.LastIndexOf("."));
                // Same base name with .prj, so "C:\img\a.tif" gives "C:\img\a.prj".
                strProjectionFile += ".prj";
                string strParentDirectory;
                if (File.Exists(strProjectionFile))
                {
                    try
                    {
                        mgw.ProjectionFile.Read(strProjectionFile);
                        // Datum and zone change only for valid data with a known datum; otherwise,
                        // and on any read error, the earlier values stay.
                        if (mgw.ProjectionFile.ValidData && mgw.ProjectionFile.Datum != SourceDatum.Unknown)
                        {
                            mgw.Datum = mgw.ProjectionFile.Datum;
                            mgw.Zone = mgw.ProjectionFile.Zone;
                        }
                    }
                    catch (Exception) { }
                }
                else
                {
                    // Parent directory is found by folder separators, so a path without one makes
                    // Substring throw.
                    strParentDirectory = strFileName.Substring(0, strFileName.LastIndexOf(Path.DirectorySeparatorChar));
                    if (strParentDirectory.Length > 0)
                    {
                        // For "C:\data\tiles\a.tif" the parent is "C:\data\tiles", then "C:\data",
                        // and the file looked for is the fixed .prj name under "C:\data\metadata".
                        strParentDirectory = strParentDirectory.Substring(0, strParentDirectory.LastIndexOf(Path.DirectorySeparatorChar)); // get one directory higher
                        if (strParentDirectory.Length > 0)
                        {
                            strParentDirectory += Path.DirectorySeparatorChar + "metadata" + Path.DirectorySeparatorChar + "DataDoors_aoi.prj";
                            if (File.Exists(strParentDirectory))
                            {
                                try
                                {
                                    mgw.ProjectionFile.Read(strParentDirectory);
                                    if (mgw.ProjectionFile.ValidData && mgw.ProjectionFile.Datum != SourceDatum.Unknown)
                                    {
                                        mgw.Datum = mgw.ProjectionFile.Datum;
                                        mgw.Zone = mgw.ProjectionFile.Zone;
                                    }
                                }
                                catch (Exception) { }
                            }
                        }
                    }
                }
                // Set whether or not a projection file was found.
                mgw.SystemID = Environment.UserDomainName;
                // done with getting datum and zone

                // strip file name to directory
                if (strDirectoryName.LastIndexOf(".") > 0)
                {
                    // Cuts the path at its last folder separator, so "C:\img\a.tif" becomes
                    // "C:\img".
                    strDirectoryName = strDirectoryName.Substring(0, strDirectoryName.LastIndexOf(Path.DirectorySeparatorChar));
                }
                // Choosing another file in the same directory keeps the completion time and mapset
                // name as they are.
                if (strDirectoryName != mgw.SourceDirectory)
                {
                    // they're different - create a new mapset name

                    mgw.CompletionDateTime = new DateTime(); // completion flag

                    frmMapsetName fMapsetName = new frmMapsetName();
                    if (mw != null)
                    {
                        fMapsetName.MapsetName = mw.Mapset;
                        // A cancelled name dialog keeps the old mapset name, but the completion
                        // time has already been reset.
                        if (fMapsetName.ShowDialog() == DialogResult.OK)
                        {
                            mw.Mapset = fMapsetName.MapsetName;
                        }
                    }
                }
                // Returns the directory rather than the chosen file, and the property grid stores
                // it as the new value.
                return strDirectoryName;
            }

            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the property grid show an ellipsis button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }
    }
}
