using System.Drawing;
using System.Windows.Forms;

namespace GARRALIA.DataInterchangeUI.ArcGIS
{
    /// <summary>
    /// An invisible, never-activated window that stays open in the host after the first download
    /// dialog, so the extension keeps a window of its own in the host's message loop.
    /// </summary>
    public class MessageLoopHangPreventer : Form
    {
        public MessageLoopHangPreventer()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(-32000, -32000);
            Size = new Size(1, 1);
            Opacity = 0;
        }

        protected override bool ShowWithoutActivation { get { return true; } }
    }
}
