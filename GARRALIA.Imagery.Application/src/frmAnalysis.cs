/*
 * A modal dialog that binds a MapsetAnalysis to a property grid with no toolbar or help pane.
 * Accept and Cancel set DialogResult, and Enter and Escape map to them.
 */
using System;
using System.Windows.Forms;

namespace GARRALIA.Imagery.Application
{
    /// <summary>
    /// Shows the results of an image analysis; OK accepts them.
    /// </summary>
    public class frmAnalysis : Form
    {
        /// <summary>
        /// Assign this before the form is shown. OnLoad binds the grid to whatever it holds at that
        /// moment, and later assignments do not reach the grid.
        /// </summary>
        public MapsetAnalysis m_mapsetanalysis;
        private PropertyGrid propertyGridAnalysis = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };

        public frmAnalysis()
        {
            Text = "Image Analysis";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(400, 360);
            // The right-to-left flow puts Cancel at the right edge, because it is added first, and
            // places Accept to its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 33, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "Accept", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(propertyGridAnalysis);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        protected override void OnLoad(EventArgs e)
        {
            propertyGridAnalysis.SelectedObject = m_mapsetanalysis;
            base.OnLoad(e);
        }
    }
}
