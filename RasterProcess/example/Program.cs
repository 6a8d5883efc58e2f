/*
 * Runs the tile-processing control from the command line. It builds the mapset properties from the
 * arguments, hosts the control in a small form, starts processing once the form is shown, and
 * closes the form when the control reports completion. Exit code 2 means too few arguments, 0
 * means the reported count was above zero, and 1 means anything else.
 */
using System;
using System.Windows.Forms;

namespace RasterProcess.Example
{
    /// <summary>
    /// Hosts ucProcessTiles: tiles every .jpg/.tif (with its world file) of a folder into one mapset and writes the
    /// AutoMapsets file. Usage: RasterProcess.Example.exe inputFolder outputRoot mapsetName [dataDirectory] [zone] [tileSize]
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("Usage: RasterProcess.Example inputFolder outputRoot mapsetName [dataDirectory] [zone] [tileSize]");
                return 2;
            }
            MAPSET_PROPERTIES properties = new MAPSET_PROPERTIES();
            properties.m_strInputDirectory = args[0];
            properties.m_strRootOutputDirectory = args[1];
            properties.m_strMapsetName = args[2];
            // Without a fourth argument, the data directory takes the mapset name.
            properties.m_strDataDirectory = args.Length > 3 ? args[3] : args[2];
            // A zone or tile size that is not an integer makes int.Parse throw before any window
            // opens.
            properties.m_iZone = args.Length > 4 ? int.Parse(args[4]) : 0;
            properties.m_iTileSize = args.Length > 5 ? int.Parse(args[5]) : 256;
            properties.m_iSourceDatum = (int)GARRALIA.GeoDb.GeoDbDatum.WGS_84;
            properties.m_iQuality = 80;
            properties.m_iRasterDownScale = 1;
            properties.m_iLowerThreshold = 0;
            properties.m_iUpperThreshold = 10000;

            int iProcessed = 0;
            Form form = new Form { Text = "Process Tiles", ClientSize = new System.Drawing.Size(290, 140) };
            ucProcessTiles processTiles = new ucProcessTiles { Dock = DockStyle.Fill };
            processTiles.UpdateProperties(properties);
            // If Complete never fires, the form stays open until the user closes it, and
            // iProcessed stays 0, so the exit code is 1.
            processTiles.Complete += delegate(int iTiles) { iProcessed = iTiles; form.Close(); };
            form.Controls.Add(processTiles);
            // Waiting for Shown puts the control on a visible form before processing starts.
            form.Shown += delegate { processTiles.StartProcessing(); };
            Application.Run(form);
            Console.WriteLine("Image files processed: " + iProcessed);
            return iProcessed > 0 ? 0 : 1;
        }
    }
}
