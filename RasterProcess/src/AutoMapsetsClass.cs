using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using GARRALIA.Maplib.Raster;
using System.IO;

namespace RasterProcess
{
    public class AutoMapsetsClass
    {
        /// <summary>
        /// Consrtructor.
        /// </summary>
        public AutoMapsetsClass()
        {
        }

        /// <summary>
        /// Create and empty AutoMapsets XML file.
        /// </summary>
        /// <param name="mapsetName">Name of the data directory</param>
        /// <param name="filePath">File path of AutoMapsets file.</param>
        public void CreateEmptyAutoMapsetFile(string mapsetName, string filePath)
        {
            // An existing file is left untouched, so calling this never wipes records already
            // written.
            if (System.IO.File.Exists(filePath))
            {
                return;
            }

            XmlDocument xmlDoc = new XmlDocument();
            XmlDocumentFragment frag = xmlDoc.CreateDocumentFragment();

            // The set name is escaped before it is spliced into the markup.
            frag.InnerXml = "<?xml version='1.0' encoding='utf-8' standalone='yes'?><Mapsets><Mapset Name='" +
                System.Security.SecurityElement.Escape(mapsetName) + "'><Zone Value =''/><Thresholds><Upper Value =''/><Lower Value =''/></Thresholds>" +
                "<Extent><Top Value =''/><Left Value =''/><Bottom Value =''/><Right Value =''/></Extent></Mapset></Mapsets>";

            xmlDoc.AppendChild(frag);

            XmlTextWriter tw;
            tw = new XmlTextWriter(filePath, Encoding.UTF8);
            tw.Formatting = Formatting.Indented;
            xmlDoc.Save(tw);
            tw.Close();
            return;
        }

        /// <summary>
        /// Add an AutoMaspets XML file entry.
        /// </summary>
        /// <param name="autoMapsetFilePath">File path of AutoMaspets XML file.</param>
        /// <param name="dataPath">Path to data root directory containing .set files.</param>
        /// <param name="setFileName">Mapset file name.</param>
        /// <param name="lowerThreshold">Mapset lower threshold value.</param>
        /// <param name="upperThreshold">Mapset uooer threshold value.</param>
        public void AddAutoMapsetFileRecord(string autoMapsetFilePath, string dataPath, string setFileName, uint lowerThreshold, uint upperThreshold)
        {
            // Any extension on setFileName is replaced, so "area.map" opens "area.set" under
            // dataPath.
            string mapsetFilePath = Path.Combine(dataPath, Path.GetFileNameWithoutExtension(setFileName) + ".set");
            // These placeholder bounds stay in the record if Bounds leaves its ref arguments
            // unchanged.
            double top = 0.1;
            double left = 0.2;
            double bottom = 0.3;
            double right = 0.4;
            int zone = 0;

            MapSet mapset = new MapSet(mapsetFilePath);
            mapset.Zone(ref zone);
            mapset.Bounds(ref top, ref left, ref bottom, ref right);

            // now output to disk
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, loading the file fetches no external DTDs or entities.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(autoMapsetFilePath);

            XmlElement root = xmlDoc.DocumentElement;

            // A file whose root element is not Mapsets is rejected before anything is changed.
            if (root.Name != "Mapsets")
                throw (new Exception(autoMapsetFilePath + " is not a Mapsets XML file."));

            // Remove any previous data for current mapset file.
            string mapsetNode = "Mapset[@Name=\"" + setFileName + "\"]";

            // Every record for this name is removed before one new record is added, so repeated
            // calls leave a single record and the entry moves to the end.
            XmlNodeList nodelist = root.SelectNodes(mapsetNode);

            foreach (XmlNode node in nodelist)
                root.RemoveChild(node);

            XmlDocumentFragment frag = xmlDoc.CreateDocumentFragment();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // The doubles are formatted with the current culture, so a comma-decimal locale writes
            // values like "0,5".
            sb.AppendFormat("<Mapset Name='{0}'><Zone Value='{1}'/><Thresholds><Upper Value='{2}'/><Lower Value='{3}'/></Thresholds>" +
                    "<Extent><Top Value='{4}'/><Left Value='{5}'/><Bottom Value='{6}'/><Right Value='{7}'/></Extent></Mapset>",
                    System.Security.SecurityElement.Escape(setFileName), zone, upperThreshold, lowerThreshold, top, left, bottom, right);

            frag.InnerXml = sb.ToString();

            // Add new mapsets info.
            root.AppendChild(frag);

            XmlTextWriter tw;
            // The whole document is rewritten in place; if writing fails part way, the file may be
            // left incomplete.
            tw = new XmlTextWriter(autoMapsetFilePath, Encoding.UTF8);
            tw.Formatting = Formatting.Indented;
            xmlDoc.Save(tw);
            tw.Close();

            return;
        }
    }
}
