/*
 * User control whose three-position track bar (maximum 2 in the designer) selects how obstructed
 * the sky is, read and written as a SkyViewObstruction through Obstruction, and whose panel paints
 * a one-pixel black border.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALRINOR.Zeno.GNSS.Devices;
using ALRINOR.SystemUtilities;

namespace ALRINOR.Zeno.UIControls
{
    public partial class SkyView : UserControl
    {
        public SkyView()
        {
            InitializeComponent();
        }


        internal SkyViewObstruction Obstruction
        {
            get
            {
                // Stays LocalObstruction if the track bar value is outside 0 to 2.
                SkyViewObstruction eObstruction = SkyViewObstruction.LocalObstruction;  //  normal

                switch (tbrSkyView.Value)
                {
                    case 0:
                        eObstruction = SkyViewObstruction.OpenSky;
                        break;
                    case 1:
                        eObstruction = SkyViewObstruction.LocalObstruction;
                        break;
                    case 2:
                        eObstruction = SkyViewObstruction.BlockedSky;
                        break;
                }
                return eObstruction;
            }
            set
            {
                // An enum value not matched below leaves position 0, so it reads back as OpenSky.
                int nPos = 0;
                switch (value)
                {
                    case SkyViewObstruction.OpenSky:
                        nPos = 0;
                        break;
                    case SkyViewObstruction.LocalObstruction:
                        nPos = 1;
                        break;
                    case SkyViewObstruction.BlockedSky:
                        nPos = 2;
                        break;
                }
                tbrSkyView.Value = nPos;
            }
        }

        void DrawPanelBorder(Panel pnl, PaintEventArgs e)
        {
            // Painting errors are swallowed so a failed border does not break the panel's Paint
            // event.
            try
            {
                int size = 1;
                // One pixel is taken off width and height because DrawRectangle covers x through
                // x+width, which keeps the right and bottom edges inside the panel.
                Rectangle rc = new Rectangle(0, 0, pnl.Width - size, pnl.Height - size);
                Pen pen = new Pen(Color.Black, size);
                e.Graphics.DrawRectangle(pen, rc);
            }
            catch (Exception) { }
        }

        private void pnlSkyView_Paint(object sender, PaintEventArgs e)
        {
            DrawPanelBorder((Panel)sender, e);
        }
    }
}
