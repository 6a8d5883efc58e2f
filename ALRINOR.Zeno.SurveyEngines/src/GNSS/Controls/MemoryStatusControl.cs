/*
 * Shows a four-level storage indicator. A Windows Forms timer queries free and total disk space
 * every five seconds and swaps in one of four preloaded bitmaps, according to the fraction of
 * space still free.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALRINOR.Zeno.SurveyEngines;

namespace ALRINOR.Zeno.GNSS.Controls
{
    internal partial class MemoryStatusControl : UserControl
    {
        #region Members

        /// <summary>
        /// This is the Windows Forms timer, so Tick runs on the UI thread and can set the picture
        /// directly.
        /// </summary>
        private Timer m_timer = new Timer();
        private Bitmap m_bmpMemState0;
        private Bitmap m_bmpMemState1;
        private Bitmap m_bmpMemState2;
        private Bitmap m_bmpMemState3;

        #endregion

        #region "Constructor/Destructor"

        public MemoryStatusControl()
        {
            InitializeComponent();

            // load bitmap
            m_bmpMemState0 = Resource.MemoryState0;
            m_bmpMemState1 = Resource.MemoryState1;
            m_bmpMemState2 = Resource.MemoryState2;
            m_bmpMemState3 = Resource.MemoryState3;
            // State 0 stays shown until the first tick, five seconds after construction.
            this.pbxMemoryStatus.Image = m_bmpMemState0;

            // initialise timer event handler
            this.m_timer.Interval = 5000;
            this.m_timer.Tick += new EventHandler(this.m_timer_Tick);
            this.m_timer.Enabled = true;
        }
        #endregion

        #region "Events"

        void m_timer_Tick(object sender, EventArgs e)
        {
            try
            {
                long lFreeBytesAvailable, lTotalBytes, lTotalFreeBytes;

                // When the query returns false, or anything throws, the picture keeps its current
                // state.
                if (NativeMethods.GetDiskFreeSpaceEx("", out lFreeBytesAvailable, out lTotalBytes, out lTotalFreeBytes) == true)
                {
                    double dblFreeFraction = 0.0;

                    // lFreeBytesAvailable / lTotalBytes is used as the free fraction. For example, 30 / 100 = 0.3 selects
                    // state 2. If lTotalBytes is 0, the result is NaN or infinity: NaN matches no band and
                    // keeps the old image, while infinity selects state 0.
                    dblFreeFraction = (double)lFreeBytesAvailable / (double)lTotalBytes;
                    // Bands are half-open: below 0.25 gives state 3, 0.25 to below 0.5 gives state
                    // 2, 0.5 to below 0.75 gives state 1, and 0.75 or more gives state 0. For
                    // example, 80 free of 100 is 0.8, which gives state 0.
                    if (dblFreeFraction < 0.25)
                    {
                        this.pbxMemoryStatus.Image = m_bmpMemState3;
                    }
                    else if (dblFreeFraction >= 0.25 && dblFreeFraction < 0.5)
                    {
                        this.pbxMemoryStatus.Image = m_bmpMemState2;
                    }
                    else if (dblFreeFraction >= 0.5 && dblFreeFraction < 0.75)
                    {
                        this.pbxMemoryStatus.Image = m_bmpMemState1;
                    }
                    else if (dblFreeFraction >= 0.75)
                    {
                        this.pbxMemoryStatus.Image = m_bmpMemState0;
                    }
                }
            }
            catch (Exception) { }
        }
        #endregion
    }
}
