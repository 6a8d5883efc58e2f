/*
 * The main window is a dock panel with a menu, the imagery explorer, a Properties pane, a status
 * list, a progress panel and an optional map view. The explorer drives the window: its events
 * choose what the property grid shows and whether the progress panel is docked. The map view's
 * completion event makes the explorer rebuild its tree. Map view creation and GDAL setup each run
 * in their own try block, so a failure in either becomes a status-list message and the window
 * still opens. The panels are docked in OnLoad, after the constructor has wired their events.
 */
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace GARRALIA.Imagery.Application
{
    /// <summary>
    /// Main window of Imagery Studio: a dock panel holding the imagery explorer (left) with the property grid of the
    /// selected mapset or group below it, the status list (bottom), the progress panel (right, shown while a group
    /// is created) and the Open Street Map view (document). The -S and -Z start arguments go to the Open Street Map
    /// view (skip the download; zoom level the OSM mapset starts at).
    /// </summary>
    public class frmMain : Form
    {
        private DockPanel dockPanel = new DockPanel { Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingWindow };
        private PropertyGrid propertyGrid = new PropertyGrid { Dock = DockStyle.Fill };
        private DockContent m_frmproperties = new DockContent { Text = "Properties", TabText = "Properties", CloseButton = false, HideOnClose = true };
        private frmStatus m_frmstatus = new frmStatus();
        private frmProgress m_frmprogress = new frmProgress();
        /// <summary>
        /// The explorer is created in the constructor because it takes the progress and status
        /// panels it reports to.
        /// </summary>
        private frmImageryExplorer m_frmexplorer;
        /// <summary>
        /// This stays null when CreateOSM throws, and both OnLoad and ShowOSM test for that.
        /// </summary>
        private frmOSM m_frmosm;

        public frmMain(bool bAoiStartup, bool bZoomStartup, int iZoomStartup)
        {
            Text = "MidaLia Imagery Studio";
            ClientSize = new System.Drawing.Size(1000, 700);
            m_frmexplorer = new frmImageryExplorer(m_frmprogress, m_frmstatus);

            dockPanel.Theme = new PlainDockTheme();

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("&Refresh", null, delegate { m_frmexplorer.UpdateTreeView(); });
            file.DropDownItems.Add("E&xit", null, delegate { Close(); });
            ToolStripMenuItem tools = new ToolStripMenuItem("&Tools");
            tools.DropDownItems.Add("&Open Street Map ...", Properties.Resources.OSM, delegate { ShowOSM(); });
            tools.DropDownItems.Add("&Sort Imagery By Latitude ...", null, delegate { using (frmLatSort dlg = new frmLatSort()) dlg.ShowDialog(this); });
            ToolStripMenuItem help = new ToolStripMenuItem("&Help");
            help.DropDownItems.Add("&License ...", null, delegate { using (LicenseInfo dlg = new LicenseInfo()) dlg.ShowDialog(this); });
            help.DropDownItems.Add("&About ...", null, delegate { ShowAbout(); });
            menu.Items.AddRange(new ToolStripItem[] { file, tools, help });
            Controls.Add(dockPanel);
            Controls.Add(menu);
            MainMenuStrip = menu;

            m_frmproperties.Controls.Add(propertyGrid);
            // Selecting an item only swaps the grid's object. The analysis events below also call
            // Refresh, so values changed on the same object are redrawn.
            m_frmexplorer.ShowMapsetConfig += delegate(MapsetConfigWrapper mcw) { propertyGrid.SelectedObject = mcw; };
            m_frmexplorer.ShowMapsetGroup += delegate(MapsetGroupWrapper mgw) { propertyGrid.SelectedObject = mgw; };
            m_frmexplorer.UpdateMapsetAnalysis += delegate(MapsetConfigWrapper mcw) { ShowProperties(mcw); };
            m_frmexplorer.UpdateMapsetGroupAnalysis += delegate(MapsetGroupWrapper mgw) { ShowProperties(mgw); };
            // When asked to show, the progress panel docks on the right. When asked to hide, it is
            // hidden rather than closed, so the next Show reuses it.
            m_frmexplorer.ShowProgress += delegate(bool bShow)
            {
                if (bShow)
                    m_frmprogress.Show(dockPanel, DockState.DockRight);
                else
                    m_frmprogress.Hide();
            };

            try
            {
                CreateOSM(bAoiStartup, bZoomStartup, iZoomStartup);
            }
            catch (Exception ex)
            {
                // The map view is a WPF control; where WPF is missing (Mono) Imagery Studio runs without it.
                m_frmosm = null;
                m_frmstatus.AddWarning("Open Street Map view unavailable: " + ex.Message);
            }

            // A GDAL initialization failure goes to the status list as an error and does not stop
            // startup.
            try
            {
                GDALUtil.Init();
            }
            catch (Exception ex)
            {
                m_frmstatus.AddError("GDAL could not be initialized: " + ex.Message);
            }
        }

        // Kept apart so that a missing WPF fails this call (caught by the caller), not the constructor.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CreateOSM(bool bAoiStartup, bool bZoomStartup, int iZoomStartup)
        {
            m_frmosm = new frmOSM(bAoiStartup, bZoomStartup, iZoomStartup);
            // The map view reports to the same status list as the rest of the window.
            m_frmosm.m_frmstatus = m_frmstatus;
            // The success flag is ignored, so the tree refreshes after every mapset the map view
            // completes, whether or not it succeeded.
            m_frmosm.MapsetComplete += delegate(bool bSuccess) { m_frmexplorer.UpdateTreeView(); };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_frmexplorer.Show(dockPanel);
            // The Properties pane splits the explorer's pane and takes its lower half. The
            // explorer is shown first so that it has a pane to split.
            m_frmproperties.Show(m_frmexplorer.Pane, DockAlignment.Bottom, 0.5);
            m_frmstatus.Show(dockPanel);
            if (m_frmosm != null)
                m_frmosm.Show(dockPanel, DockState.Document);
        }

        private void ShowProperties(object wrapper)
        {
            propertyGrid.SelectedObject = wrapper;
            propertyGrid.Refresh();
        }

        private void ShowOSM()
        {
            if (m_frmosm == null)
                MessageBox.Show(this, "The Open Street Map view needs WPF, which is not available here.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                m_frmosm.Show(dockPanel, DockState.Document);
        }

        private void ShowAbout()
        {
            // The About dialog is built on demand and disposed by the using block once it closes.
            // Its label shows the running assembly's version.
            using (Form about = new Form { Text = "About " + Text, StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false, ClientSize = new System.Drawing.Size(460, 300) })
            {
                ucAboutAcknowledgements ack = new ucAboutAcknowledgements { Dock = DockStyle.Fill };
                Label version = new Label { Dock = DockStyle.Top, Height = 24, Text = Text + " " + GetType().Assembly.GetName().Version };
                about.Controls.Add(ack);
                about.Controls.Add(version);
                about.ShowDialog(this);
            }
        }
    }
}
