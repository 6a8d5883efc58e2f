/*
 * The group's settings are edited through a GroupConfigWrapper shown in a property grid. Setting
 * MagpsetGroupWrapper binds the grid and asks the wrapper to re-check its attributes, and the
 * wrapper's ValidAttributes event turns OK on or off. On OK the checkbox state is stored on the
 * wrapper. When the box is ticked, the group's source settings are copied into its analysis, the
 * analysis runs, and its results are written back to the group before the dialog closes with OK.
 */
using System;
using System.Windows.Forms;

namespace GARRALIA.Imagery.Application
{
    /// <summary>
    /// Collects the settings of a mapset group (through a GroupConfigWrapper over MagpsetGroupWrapper). OK is enabled
    /// once the wrapper reports the settings valid. With "start group creation" ticked, OK analyses the source imagery
    /// and takes the recommended tile size and segmentation, so that the caller can start creating the group.
    /// </summary>
    public class frmGroupWizard : Form
    {
        private GroupConfigWrapper m_groupconfigwrapper = new GroupConfigWrapper();
        private PropertyGrid propertyGridGroup = new PropertyGrid { Dock = DockStyle.Fill };
        private CheckBox checkBoxStart = new CheckBox { Text = "Analyze and start group creation", AutoSize = true };
        /// <summary>
        /// OK starts disabled and has no DialogResult. The form therefore closes only through
        /// buttonOK_Click, and only after ValidAttributes has reported true.
        /// </summary>
        private Button buttonOK = new Button { Text = "OK", Enabled = false };

        public frmGroupWizard()
        {
            Text = "Group Wizard";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(420, 460);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 33, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.AddRange(new Control[] { cancel, buttonOK, checkBoxStart });
            Controls.Add(propertyGridGroup);
            Controls.Add(buttons);
            CancelButton = cancel;
            buttonOK.Click += new EventHandler(buttonOK_Click);
            // This handler keeps OK in step with the wrapper's validation for the life of the
            // form.
            m_groupconfigwrapper.ValidAttributes += new GroupConfigWrapper.GroupConfigWrapper_ValidAttributes(delegate(bool bValid) { buttonOK.Enabled = bValid; });
        }

        public MapsetGroupWrapper MagpsetGroupWrapper
        {
            get { return m_groupconfigwrapper.MapsetGroupWrapper; }
            set
            {
                m_groupconfigwrapper.MapsetGroupWrapper = value;
                propertyGridGroup.SelectedObject = m_groupconfigwrapper;
                // This call comes after the grid is bound, so OK reflects the new group's settings
                // immediately.
                m_groupconfigwrapper.UpdateValidAttributes();
            }
        }

        public GroupConfigWrapper GroupConfigWrapper
        {
            get { return m_groupconfigwrapper; }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The value is recorded even when the box is unticked. A caller reading
            // GroupConfigWrapper after OK therefore sees false rather than an earlier value.
            m_groupconfigwrapper.StartGroupCreation = checkBoxStart.Checked;
            if (checkBoxStart.Checked)
            {
                MapsetGroupWrapper mgw = MagpsetGroupWrapper;
                MapsetConfig mapsetconfig = mgw.MapsetConfig();
                MapsetAnalysis mapsetanalysis = mapsetconfig.MapsetAnalysis;
                mapsetanalysis.ImagerySourceDirectory = mapsetconfig.SourceDirectory;
                mapsetanalysis.ImageType = mapsetconfig.SourceImageType;
                // The analysis takes its inputs from the group's MapsetConfig. The minimum cache
                // size becomes the cache size, and the upper group threshold becomes the desired
                // upper threshold.
                mapsetanalysis.CacheSize = mapsetconfig.MinCacheSize;
                mapsetanalysis.DesiredUpperThreshold = mapsetconfig.UpperGroupThreshold;
                mapsetanalysis.Zone = mapsetconfig.Zone;
                mapsetanalysis.Datum = mapsetconfig.Datum;
                try
                {
                    // If the analysis throws, the error is shown and the method returns before
                    // DialogResult is set. The dialog stays open and the group's tile size and
                    // segmentation are left unchanged.
                    mgw.MapsetAnalysis.Analyze();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Image Analysis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Tile size and segmentation are copied onto the group only after the analysis
                // succeeds.
                mgw.Width = mapsetanalysis.TileWidth;
                mgw.Height = mapsetanalysis.TileHeight;
                mgw.Segmentation = mapsetanalysis.GroupSegmentation;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
