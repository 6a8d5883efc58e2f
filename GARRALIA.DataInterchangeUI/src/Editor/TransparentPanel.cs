/*
 * Panel that paints no background and draws only an optional 2-pixel black rectangle. It sets the
 * transparent extended window style so whatever lies beneath shows through.
 */
using System.Windows.Forms;
using System.Drawing;
using GARRALIA.DataInterchangeUI.Editor.Forms;

namespace GARRALIA.DataInterchangeUI.Editor
{
    internal class TransparentPanel : Panel
    {
        /// <summary>
        /// The rectangle is drawn only when both fields are non-empty, so a rectangle at (0, 0) or
        /// with zero size is not drawn.
        /// </summary>
        public Point DrawRectangleUpperLeft = Point.Empty;
        public Size DrawRectangleSize = Size.Empty;

        public TransparentPanel()
        {
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // 0x20 is the Win32 WS_EX_TRANSPARENT extended style.
                cp.ExStyle |= 0x20;
                return cp;
            }
        }
        /// <summary>
        /// Left empty so the background is never erased and content beneath stays visible.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) { }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (DrawRectangleUpperLeft != Point.Empty && DrawRectangleSize != Size.Empty)
            {
                Pen pen = new Pen(Color.Black, 2f);

                e.Graphics.DrawRectangle(pen, new Rectangle(DrawRectangleUpperLeft, DrawRectangleSize));
            }
        }
    }
}
