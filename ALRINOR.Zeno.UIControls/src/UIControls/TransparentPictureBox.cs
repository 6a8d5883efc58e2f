using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace ALRINOR.Zeno.UIControls
{
	/// <summary>
	/// Picture box that draws its image with a transparent background.
	/// </summary>
	public class TransparentPictureBox : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Reused on every paint; its color key is reset for each image drawn.
        /// </summary>
        private ImageAttributes m_imgAttr = new ImageAttributes();
        private bool m_bPushed = false;
        private Bitmap m_bmpImage = null;
        /// <summary>
        /// Created at the client size and recreated when the client size changes.
        /// </summary>
        private Bitmap m_bmpOffScreen = null;
        private Bitmap m_bmpDisabledImg = null;
		private System.ComponentModel.IContainer components;

        public TransparentPictureBox()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        public Bitmap Image
        {
            get { return m_bmpImage; }
            set
            {
                m_bmpImage = value;
                this.Invalidate();
            }
        }
        public Bitmap DisabledImage
        {
            get 
            {
                // With no disabled image set, the normal image is shown and cached; a later Image
                // change leaves this cached value in place.
                if (m_bmpDisabledImg == null)
                {
                    //If not defined, set m_bmpDisabled = m_bmp
                    m_bmpDisabledImg = m_bmpImage; 
                }
                return m_bmpDisabledImg;
            }
            set 
            { 
                m_bmpDisabledImg = value;
                if (!Enabled)
                {
                    this.Invalidate();
                }
            }
        }
        //***********************************************************
        private void TransparentPictureBox_EnabledChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }
        //***********************************************************
        protected override void OnPaint(PaintEventArgs e)
        {
            //Set backgroud image for m_bmpOffScreen
            if (m_bmpOffScreen == null || m_bmpOffScreen.Size != ClientSize)
            {
                if (m_bmpOffScreen != null)
                    m_bmpOffScreen.Dispose();
                // Sized to the client area; drawing happens off screen, then one blit avoids
                // flicker.
                m_bmpOffScreen = new Bitmap(ClientSize.Width, ClientSize.Height);
            }

            Graphics graphics = Graphics.FromImage(m_bmpOffScreen);
            graphics.Clear(BackColor);

            //set color for rectangle during mouse down
            Color c = m_bPushed ? Color.LightGray : Parent.BackColor;
            Brush mybrushFront = new SolidBrush(c);
            graphics.FillRectangle(mybrushFront, ClientRectangle);

            //get enabled or disabled image to be draw on backgroud
            Bitmap bmp = Enabled ? Image : DisabledImage;


            if (bmp != null)
            {
                
                try
                {
                    //x, y poisiton for upper left corner of image
                    int x = (Width - bmp.Width) / 2;
                    int y = (Height - bmp.Height) / 2;
                    if (m_bPushed)
                    {
                        // slightly adjust image
                        x++;
                        y++;
                    }

                    //destination rectangle of the centered image
                    Rectangle rect = new Rectangle(x, y, bmp.Width, bmp.Height);

                    // this is important. makes the background of the image
                    // invisible, and keeps any smoothing around the outside of the image
                    // from showing up.
                    Color transMask = bmp.GetPixel(0, 0);
                    m_imgAttr.SetColorKey(transMask, transMask);
                    
                    // make the bitmap and its transparency
                    graphics.DrawImage(bmp, rect, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, m_imgAttr);

                    if (m_bPushed)
                        {
                        Rectangle r = ClientRectangle;
                        // Shrinks by one so the right and bottom edges of the outline stay inside
                        // the client area.
                        r.Width -= 1;
                        r.Height -= 1;
                        graphics.DrawRectangle(new Pen(Color.Black), r);
                        }

                    //full image for control, on upper left
                    //draw final result
                    e.Graphics.DrawImage(m_bmpOffScreen, 0, 0);

                }

                catch { }
            }

            graphics.Dispose();

            // perform the normal painting
            base.OnPaint(e);
        }
       
        //***********************************************************
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //bypass painting of the background, by not
            //plugging in a call to the base member 
        }
        
        //***********************************************************
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Clears the pressed look set in OnClick.
            m_bPushed = false;
            Invalidate();
        }       
        //***********************************************************
        protected override void OnClick(EventArgs e)
        {   
            // Refresh paints the pressed state at once, before click handlers run.
            m_bPushed = true;
            Refresh();
            base.OnClick (e);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TransparentPictureBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "TransparentPictureBox";
            this.EnabledChanged += new System.EventHandler(this.TransparentPictureBox_EnabledChanged);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


    }
}
