/*
 * Plays a looping frame animation in a square user control. The constructor tries to load eight
 * default bitmaps, takes a Graphics for the control and wires up a Windows Forms timer. Start and
 * Stop only enable and disable that timer. Each tick advances a shared frame counter, wrapping
 * after the last frame, and draws that bitmap into a rectangle that OnResize keeps square and the
 * same size as the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ALRINOR.Zeno.UIControls.Platform.Windows;
using ALRINOR.Zeno.UIControls.Platform.Windows.Resources;
using System.Drawing.Imaging;


namespace ALRINOR.Zeno.UIControls
{
    public class CircularProgressBar : UserControl
    { 
        #region Variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        int m_nCounter;
        int m_nTotalFrames;
        /// <summary>
        /// Taken once in the constructor and reused for every frame, so frames are drawn on timer
        /// ticks rather than in a paint event.
        /// </summary>
        Graphics m_graphics;
        ImageAttributes m_imgAttributes = new ImageAttributes();
        Bitmap[] m_arrBitmaps;
        Rectangle m_rectImgDestination;
        System.Windows.Forms.Timer m_timerAnimation = new System.Windows.Forms.Timer();

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CircularProgressBar));
            this.SuspendLayout();
            // 
            // CircularProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "CircularProgressBar";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion

        #region Constructor

        public CircularProgressBar()
        {
            InitializeComponent();
            LoadDefaultImages();

            m_graphics = this.CreateGraphics();
            m_rectImgDestination = new Rectangle(0, 0, Width, Height);
            // 500 ms per frame, so the eight default frames take 4 seconds per cycle.
            m_timerAnimation.Interval = 500;
            m_timerAnimation.Tick += new EventHandler(m_timerAnimation_Tick);

        }
        #endregion

        #region Methods

        private void LoadDefaultImages()
        {
            try
            {
                // If any resource fails to load, the exception is swallowed. The array stays null
                // and the frame count stays 0, which DrawImage handles by drawing nothing.
                m_arrBitmaps = new Bitmap[] { Resource.loader0001, Resource.loader0002, Resource.loader0003, Resource.loader0004, Resource.loader0005,
                                                  Resource.loader0006, Resource.loader0007, Resource.loader0008};
                m_nTotalFrames = m_arrBitmaps.Length;
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Milliseconds between frames, passed straight through to the timer interval.
        /// </summary>
        public int AnimationSpeed
        {
            get { return m_timerAnimation.Interval; }
            set { m_timerAnimation.Interval = value; }
        }

        /// <summary>
        /// An array that contains any null bitmap is ignored entirely. Assigning null sets the
        /// frame count to 0 but keeps the previous array, so each tick resets the counter to 0 and
        /// draws frame 0 of that array.
        /// </summary>
        public Bitmap[] AnimationImages
        {
            get { return m_arrBitmaps; }
            set
            {
                if (value != null)
                {
                    foreach (Bitmap bmp in value)
                    {
                        if (bmp == null)
                        {
                            return;
                        }
                    }

                    m_arrBitmaps = value;
                    m_nTotalFrames = m_arrBitmaps.Length;
                    m_nCounter = 0;
                }
                else
                {
                    m_nTotalFrames = 0;
                }
            }
        }
        #endregion

        #region Control members
        
        /// <summary>
        /// Start Animation
        /// </summary>
        public void Start()
        {
            m_timerAnimation.Enabled = true;
        }

        /// <summary>
        /// Stop Animation
        /// </summary>
        public void Stop()
        {
            m_timerAnimation.Enabled = false;
        }

        #endregion

        #region Private Methods
        // To set the width and height of a control with on same value
        private void SetNewSize()
        {
            // Both sides take the larger dimension, so 40 x 60 becomes 60 x 60. Setting Size can
            // raise OnResize again; the sides are then equal, the same size is set again, and the
            // chain stops.
            int size = Math.Max(this.Width, this.Height);
            this.Size = new Size(size, size);
            m_rectImgDestination.Width = size;
            m_rectImgDestination.Height = size;
        }
        #endregion

        #region Event Handlers
        private void m_timerAnimation_Tick(object sender, EventArgs e)
        {
            // With 8 frames the counter runs 1, 2, ... 7 and then wraps to 0. With zero frames the
            // test is 0 < -1, so the counter stays at 0.
            if (m_nCounter < (m_nTotalFrames - 1))
            {
                m_nCounter = m_nCounter + 1;
            }
            else
            {
                m_nCounter = 0;
            }
            DrawImage();

        }

        //Draw images with transparent color
        private void DrawImage()
        {
            try
            {
                if ((m_arrBitmaps != null) && (m_graphics != null))
                {
                    Bitmap bmp = m_arrBitmaps[m_nCounter];
                    if (bmp != null)
                    {
                        // The top-left pixel's color is treated as the background and keyed out as
                        // transparent.
                        Color transparentColor = bmp.GetPixel(0, 0);
                        m_imgAttributes.SetColorKey(transparentColor, transparentColor);
                        m_graphics.DrawImage(bmp, m_rectImgDestination, 0, 0, bmp.Width, bmp.Height,
                                                            GraphicsUnit.Pixel, m_imgAttributes);
                    }
                }
            }
            catch (Exception)
            {
                // Any drawing error stops the animation until Start is called again.
                m_timerAnimation.Enabled = false;
            }

        }

        protected override void OnResize(EventArgs e)
        {
            SetNewSize();
            base.OnResize(e);
        }
        #endregion

    }
}
