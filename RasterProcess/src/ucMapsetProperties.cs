/*
 * Shows one mapset's properties as label text. UpdateProperties keeps the passed properties in a
 * public field, then rebuilds each label as a caption followed by its value. The labels exist only
 * after the constructor has run InitializeComponent.
 */
using System.Windows.Forms;

namespace RasterProcess
{
    public partial class ucMapsetProperties : UserControl
    {
        /// <summary>
        /// Holds the properties from the latest UpdateProperties call.
        /// </summary>
        public RasterProcess.MAPSET_PROPERTIES m_mapset_properties;

        public ucMapsetProperties()
        {
            // Must run before UpdateProperties, since the labels written there are created here.
            InitializeComponent();
        }

        public void UpdateProperties(RasterProcess.MAPSET_PROPERTIES mapset_properties)
        {
            m_mapset_properties = mapset_properties;

            labelMapsetName.Text = "Mapset Name: " + m_mapset_properties.m_strMapsetName;
            labelZone.Text = "Zone: " + m_mapset_properties.m_iZone.ToString();
            labelQuality.Text = "Quality: " + m_mapset_properties.m_iQuality.ToString();
            labelInputDirectory.Text = "Input Directory: " + m_mapset_properties.m_strInputDirectory;
            labelLowerThreshold.Text = "Lower Threshold: " + m_mapset_properties.m_iLowerThreshold.ToString();
            labelMapsetName.Text = "Mapset Name: " + m_mapset_properties.m_strMapsetName;
            labelRootOutputDirectory.Text = "Root Output Directory: " + m_mapset_properties.m_strRootOutputDirectory;
            // The stored scale is shown against one, so a value of 4 reads "Down Sample Ratio:
            // 4:1".
            labelSubsmaple.Text = "Down Sample Ratio: " + m_mapset_properties.m_iRasterDownScale.ToString() + ":1";
            labelUpperThreshold.Text = "Upper Threshold: " + m_mapset_properties.m_iUpperThreshold;
            labelDataDirectory.Text = "Data Directory: " + m_mapset_properties.m_strDataDirectory;
            // The stored integer is cast to the datum enum, so any value other than the two cases
            // below, including undefined ones, shows Unknown.
            switch ((GARRALIA.GeoDb.GeoDbDatum)m_mapset_properties.m_iSourceDatum)
            {
                case GARRALIA.GeoDb.GeoDbDatum.WGS84:
                    labelSourceDatum.Text ="Souce Datum:  " + GARRALIA.GeoDb.GeoDbDatum.WGS84 .ToString();
                    break;

                case GARRALIA.GeoDb.GeoDbDatum.NAD27:
                    labelSourceDatum.Text ="Souce Datum:  " + GARRALIA.GeoDb.GeoDbDatum.NAD27.ToString();
                    break;

                default:
                    labelSourceDatum.Text ="Souce Datum:  Unknown";
                    break;
            }
        }

    }
}
