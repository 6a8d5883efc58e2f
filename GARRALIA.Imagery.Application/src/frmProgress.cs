/*
 * Shows a dockable progress window with four stacked bars (layer, file, segment, tile), each with
 * a caption and an "n of m" count, plus a status strip and a Cancel button. A processing loop
 * calls LayerProgress, FileProgress, SegmentProgress and TilingProgress with zero-based indexes.
 * Each of these sizes and reveals its bar only on index 0, then sets the bar to the index and
 * repaints. TilingComplete fills bars when work finishes. Idle and the Cancel button hide
 * everything through HideProgressInfo, and Cancel also raises Canceled and sets DialogResult, as
 * Close does with OK.
 */
namespace GARRALIA.Imagery.Application
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using WeifenLuo.WinFormsUI.Docking;

    /// <summary>
    /// This class derives from <see cref="DockContent"/>
    /// </summary>
    public class frmProgress : DockContentInheritableUtils
    {
        /// <summary>
        /// Raised with no arguments after the Cancel button has reset the display; it is null while
        /// nobody subscribes, which the click handler checks before invoking it.
        /// </summary>
        public event frmprogress_Canceled Canceled;            
 
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label labelLayer;
        private System.Windows.Forms.ProgressBar progressBarGroupLayer;

        private System.Windows.Forms.ProgressBar progressBarTile;
        private System.Windows.Forms.Label labelTile;

        private System.Windows.Forms.ProgressBar progressBarFile;
        private System.Windows.Forms.Label labelFile;
        private System.Windows.Forms.Label labelLayerCount;
        private System.Windows.Forms.Label labelFileCount;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Label labelTileCount;
        private System.Windows.Forms.Label labelSegmentCount;
        private System.Windows.Forms.ProgressBar progressBarSegment;
        private System.Windows.Forms.Label labelSegment;
        /// <summary>
        /// File name without its directory, taken from after the last backslash; HideProgressInfo
        /// empties it.
        /// </summary>
        private string m_strFile;
        /// <summary>
        /// Zero-based index of the file most recently passed to FileProgress, which is also the
        /// file bar's value.
        /// </summary>
        private int m_iFile;


        /// <summary>
        /// Contructor for frmProgress class - creates a window which 
        /// is used to display the overall progress of a user's 
        /// processing operation
        /// </summary>
        public frmProgress()
        {
            // Creates every bar, label and button as visible with placeholder text; the Load
            // handler hides them until progress calls arrive.
            InitializeComponent();
        }

        /// <summary>
        /// "load" event handler - status bar is "Idle" here until set differently
        /// somewhere else. All progress bars (the "processing" items) are hidden.
        /// </summary>
        private void frmProgress_Load(object sender, System.EventArgs e)
        {
            // Status text shown until a progress call or ProgressInfo replaces it.
            this.toolStripStatusLabel1.Text = "Idle";

            HideProgressInfo();
        }

        /// <summary>
        /// Method to hide all of the processing bars
        /// </summary>
        private void HideProgressInfo()
        {
            // Hides each caption, count label and bar but leaves their Minimum, Maximum and Value
            // as they were, so the next index-0 call for each row must range it again.
            this.labelLayer.Visible = false;
            this.labelLayerCount.Visible = false;
            this.progressBarGroupLayer.Visible = false;

            this.labelTile.Visible = false;
            this.labelTileCount.Visible = false;
            this.progressBarTile.Visible = false;

            this.labelSegment.Visible = false;
            this.labelSegmentCount.Visible = false;
            this.progressBarSegment.Visible = false;

            this.labelFile.Visible = false;
            this.labelFileCount.Visible = false;
            this.progressBarFile.Visible = false;
                        
            this.buttonCancel.Visible = false;

            m_strFile = "";
        }

        /// <summary>
        /// Method which updates the display with information about layer progress.
        /// </summary>
        /// <param name="iLayer">iLayer indicates which layer is being processed (for multi-layer
        /// images, divider layer1=0, layer2=1, etc.). Used for looking up processing information
        /// about a given layer.</param>
        /// <param name="uiNumLayers">uiNumLayers indicates the total number of layers which need to 
        /// be processed for tiling.</param>
        /// <param name="uiSamplingRatio">uiSamplingRatio denotes the sampling ratio which was determined
        /// for displaying a given layer.</param>
        public void LayerProgress(int iLayer, uint uiNumLayers, uint uiSamplingRatio)
        {
            // A new layer starts a new round of tiles, so the tile row is hidden and reset to 0
            // until TilingProgress is called again with index 0.
            this.progressBarTile.Visible = false;
            this.labelTile.Visible = false;
            this.labelTileCount.Visible = false;
            this.progressBarTile.Value = 0;

            // Cancel becomes available once a layer is under way; TilingComplete, the click
            // handler and HideProgressInfo hide it again.
            this.buttonCancel.Visible = true;            
            
            // Counts are shown one-based: iLayer 1 with uiNumLayers 4 and uiSamplingRatio 8 gives
            // "Processing layer 2", "2 of 4" and "Layer (Sampling Ratio = 1:8)".
            this.toolStripStatusLabel1.Text = "Processing layer " + (iLayer + 1).ToString();
            this.labelLayerCount.Text = (iLayer + 1).ToString() + " of " + uiNumLayers.ToString();
            this.labelLayer.Text = "Layer (Sampling Ratio = 1:" + uiSamplingRatio.ToString() + ")";

            // The range is set and the row shown only for the first layer, so callers must start
            // each run at index 0; a run starting higher leaves the row hidden with its earlier
            // range.
            if (0 == iLayer)
            {
                this.progressBarGroupLayer.Minimum = 0;
                this.progressBarGroupLayer.Maximum = (int)uiNumLayers;
                this.labelLayer.Visible = true;
                this.labelLayerCount.Visible = true;
                this.progressBarGroupLayer.Visible = true;
            }

            // The value is the zero-based index, so with 4 layers the bar stands at 3 of 4 while
            // the last layer runs, and TilingComplete fills it to Maximum. A value above Maximum
            // makes ProgressBar throw ArgumentOutOfRangeException.
            this.progressBarGroupLayer.Value = iLayer;

            // Repaints at once so the new values are drawn before the caller goes on with its
            // work.
            this.Refresh();
        }

        public void FileProgress(string strImageFile, int iFile, int iFileCount)
        {            
            // File or group progress is changing - hide tile progress info
            this.progressBarTile.Visible = false;
            this.labelTile.Visible = false;
            this.labelTileCount.Visible = false;
            this.progressBarTile.Value = 0;

            // Keeps only the part after the last backslash: "dir\a.tif" gives "a.tif". With no
            // backslash LastIndexOf returns -1, so the start index is 0 and the whole string is
            // kept.
            m_strFile = strImageFile.Substring(strImageFile.LastIndexOf("\\")+1);
            

            this.toolStripStatusLabel1.Text = "Reading File";
            this.labelFile.Text = "File: " + m_strFile;
            this.labelFileCount.Text = (iFile + 1).ToString() + " of " + iFileCount.ToString();

            // As with layers, the file bar is ranged 0 to iFileCount and shown only when the first
            // file (index 0) arrives.
            if (0 == iFile)
            {                
                // Setup the file progress bars
                this.progressBarFile.Minimum = 0;
                this.progressBarFile.Maximum = iFileCount;
                this.labelFile.Visible = true;
                this.labelFileCount.Visible = true;
                this.progressBarFile.Visible = true;
            }

            m_iFile = iFile;
            this.progressBarFile.Value = m_iFile;

            this.Refresh();
        }


        public void SegmentProgress(string strSegmentName, int iSegment, int iSegmentCount)
        {                    
            // Unlike the file and layer methods, this leaves the tile row and the status text as
            // they are; only the segment row changes.
            this.labelSegmentCount.Text = (iSegment + 1).ToString() + " of " + iSegmentCount.ToString();

            // The segment bar gets its range and becomes visible only on index 0, so each segment
            // run must begin there.
            if (0 == iSegment)
            {
                // Setup the segment progress bars
                this.progressBarSegment.Minimum = 0;
                this.progressBarSegment.Maximum = iSegmentCount;
                this.labelSegment.Visible = true;
                this.labelSegmentCount.Visible = true;
                this.progressBarSegment.Visible = true;
            }

            this.labelSegment.Text = "Segment: " + strSegmentName;
            this.progressBarSegment.Value = iSegment;
            this.Refresh();
        }

        public void TilingProgress(string strTile, int iTile, int iTileCount)
        {
            // Shows only the tile name after the last backslash, the same way FileProgress trims
            // file paths.
            this.labelTile.Text = "Tile: " + strTile.Substring(strTile.LastIndexOf("\\")+1);
            this.toolStripStatusLabel1.Text = "Tiling";
            this.labelTileCount.Text = (iTile + 1).ToString() + " of " + iTileCount.ToString();

            // On the first tile the bar is ranged 0 to iTileCount and shown; LayerProgress and
            // FileProgress hide it and reset its value to 0 before the next run of tiles.
            if (0 == iTile)
            {
                // Setup the tile progress bars
                this.progressBarTile.Minimum = 0;
                this.progressBarTile.Maximum = iTileCount;
                this.labelTile.Visible = true;
                this.labelTileCount.Visible = true;
                this.progressBarTile.Visible = true;
            }

            this.progressBarTile.Value = iTile;

            this.Refresh();
        }

        public void ProgressInfo(string strInfo)
        {
            // Only replaces the status text; unlike the progress methods it does not call Refresh.
            this.toolStripStatusLabel1.Text = strInfo;
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {

            // The display is reset and repainted before Canceled is raised, so subscribers run
            // with the window already idle.
            this.toolStripStatusLabel1.Text = "Idle";

            HideProgressInfo();

            this.Refresh();

            // Raise the cancel
            if(Canceled != null)
            {
                Canceled();
            }

            // When the form is shown modally, setting DialogResult closes it.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Signal the dialog to close
        /// </summary>
        public void Close()
        {
            // This method hides the inherited Close, so a call through a frmProgress reference
            // only sets DialogResult to OK.
            this.DialogResult = DialogResult.OK;
        }

        public void TilingComplete(bool bSuccess)
        {            
            if (bSuccess)
            {
                // Counts as the end of the whole run only when the tile, layer and file bars each
                // sit at Maximum - 1, the last index of their sequence. With 3 files, 2 layers and
                // 10 tiles that means file 2, layer 1 and tile 9; the segment bar is not checked.
                if (this.progressBarTile.Value == this.progressBarTile.Maximum - 1
                    && this.progressBarGroupLayer.Value == this.progressBarGroupLayer.Maximum - 1
                    && this.progressBarFile.Value == this.progressBarFile.Maximum - 1
                    )
                {
                    //We are on the last tile
                    this.toolStripStatusLabel1.Text = "Group Complete";
                    // All four bars, segment included, are then filled to Maximum.
                    this.progressBarTile.Value = this.progressBarTile.Maximum;
                    this.progressBarSegment.Value = this.progressBarSegment.Maximum;
                    this.progressBarFile.Value = this.progressBarFile.Maximum;
                    this.progressBarGroupLayer.Value = this.progressBarGroupLayer.Maximum;
                    buttonCancel.Hide();
                }
                else
                {                   
                    //Just a representative tile has completed
                    this.toolStripStatusLabel1.Text = "Tiling Complete";
                    // Otherwise only the tile bar is filled, and the outer bars keep showing their
                    // current index.
                    this.progressBarTile.Value = this.progressBarTile.Maximum;
                }
            }
            else
            {
                this.toolStripStatusLabel1.Text = "Tiling Failed";
            }

            // Cancel is hidden in every outcome, success or failure.
            buttonCancel.Visible = false;                                       
        }


        public void Idle()
        {
            this.toolStripStatusLabel1.Text = "Idle";
            // Gives the same reset as the Cancel button, but without raising Canceled or setting
            // DialogResult.
            HideProgressInfo();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer container only when called with disposing true, then lets the base
        /// class release the window.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }        

        /// <summary>
        /// Designer-generated controls - create all the controls seen on the progress window instance.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelLayer = new System.Windows.Forms.Label();
            this.progressBarGroupLayer = new System.Windows.Forms.ProgressBar();
            this.progressBarTile = new System.Windows.Forms.ProgressBar();
            this.labelTile = new System.Windows.Forms.Label();
            this.progressBarFile = new System.Windows.Forms.ProgressBar();
            this.labelFile = new System.Windows.Forms.Label();
            this.labelLayerCount = new System.Windows.Forms.Label();
            this.labelFileCount = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelTileCount = new System.Windows.Forms.Label();
            this.labelSegmentCount = new System.Windows.Forms.Label();
            this.progressBarSegment = new System.Windows.Forms.ProgressBar();
            this.labelSegment = new System.Windows.Forms.Label();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelLayer
            // 
            this.labelLayer.AutoSize = true;
            this.labelLayer.Location = new System.Drawing.Point(13, 7);
            this.labelLayer.Name = "labelLayer";
            this.labelLayer.Size = new System.Drawing.Size(36, 13);
            this.labelLayer.TabIndex = 1;
            this.labelLayer.Text = "Layer:";
            // 
            // progressBarGroupLayer
            // 
            this.progressBarGroupLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarGroupLayer.Location = new System.Drawing.Point(13, 24);
            this.progressBarGroupLayer.Name = "progressBarGroupLayer";
            this.progressBarGroupLayer.Size = new System.Drawing.Size(282, 23);
            this.progressBarGroupLayer.TabIndex = 2;
            // 
            // progressBarTile
            // 
            this.progressBarTile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarTile.Location = new System.Drawing.Point(13, 168);
            this.progressBarTile.Name = "progressBarTile";
            this.progressBarTile.Size = new System.Drawing.Size(282, 23);
            this.progressBarTile.TabIndex = 4;
            // 
            // labelTile
            // 
            this.labelTile.AutoSize = true;
            this.labelTile.Location = new System.Drawing.Point(13, 151);
            this.labelTile.Name = "labelTile";
            this.labelTile.Size = new System.Drawing.Size(35, 13);
            this.labelTile.TabIndex = 3;
            this.labelTile.Text = "Tiling:";
            // 
            // progressBarFile
            // 
            this.progressBarFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarFile.Location = new System.Drawing.Point(13, 72);
            this.progressBarFile.Name = "progressBarFile";
            this.progressBarFile.Size = new System.Drawing.Size(282, 23);
            this.progressBarFile.TabIndex = 6;
            // 
            // labelFile
            // 
            this.labelFile.AutoSize = true;
            this.labelFile.Location = new System.Drawing.Point(13, 55);
            this.labelFile.Name = "labelFile";
            this.labelFile.Size = new System.Drawing.Size(26, 13);
            this.labelFile.TabIndex = 5;
            this.labelFile.Text = "File:";
            // 
            // labelLayerCount
            // 
            this.labelLayerCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLayerCount.AutoSize = true;
            this.labelLayerCount.Location = new System.Drawing.Point(245, 7);
            this.labelLayerCount.Name = "labelLayerCount";
            this.labelLayerCount.Size = new System.Drawing.Size(50, 13);
            this.labelLayerCount.TabIndex = 8;
            this.labelLayerCount.Text = "XX of XX";
            // 
            // labelFileCount
            // 
            this.labelFileCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelFileCount.AutoSize = true;
            this.labelFileCount.Location = new System.Drawing.Point(245, 55);
            this.labelFileCount.Name = "labelFileCount";
            this.labelFileCount.Size = new System.Drawing.Size(50, 13);
            this.labelFileCount.TabIndex = 10;
            this.labelFileCount.Text = "XX of XX";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(220, 201);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 11;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 238);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(312, 22);
            this.statusStrip1.TabIndex = 12;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // labelTileCount
            // 
            this.labelTileCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTileCount.AutoSize = true;
            this.labelTileCount.Location = new System.Drawing.Point(245, 152);
            this.labelTileCount.Name = "labelTileCount";
            this.labelTileCount.Size = new System.Drawing.Size(50, 13);
            this.labelTileCount.TabIndex = 13;
            this.labelTileCount.Text = "XX of XX";
            // 
            // labelSegmentCount
            // 
            this.labelSegmentCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSegmentCount.AutoSize = true;
            this.labelSegmentCount.Location = new System.Drawing.Point(247, 104);
            this.labelSegmentCount.Name = "labelSegmentCount";
            this.labelSegmentCount.Size = new System.Drawing.Size(50, 13);
            this.labelSegmentCount.TabIndex = 16;
            this.labelSegmentCount.Text = "XX of XX";
            // 
            // progressBarSegment
            // 
            this.progressBarSegment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarSegment.Location = new System.Drawing.Point(14, 121);
            this.progressBarSegment.Name = "progressBarSegment";
            this.progressBarSegment.Size = new System.Drawing.Size(282, 23);
            this.progressBarSegment.TabIndex = 15;
            // 
            // labelSegment
            // 
            this.labelSegment.AutoSize = true;
            this.labelSegment.Location = new System.Drawing.Point(10, 105);
            this.labelSegment.Name = "labelSegment";
            this.labelSegment.Size = new System.Drawing.Size(52, 13);
            this.labelSegment.TabIndex = 14;
            this.labelSegment.Text = "Segment:";
            // 
            // frmProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(312, 260);
            this.CloseButton = false;
            this.ControlBox = false;
            this.Controls.Add(this.labelSegmentCount);
            this.Controls.Add(this.progressBarSegment);
            this.Controls.Add(this.labelSegment);
            this.Controls.Add(this.labelTileCount);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.labelFileCount);
            this.Controls.Add(this.labelLayerCount);
            this.Controls.Add(this.progressBarFile);
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.progressBarTile);
            this.Controls.Add(this.labelTile);
            this.Controls.Add(this.progressBarGroupLayer);
            this.Controls.Add(this.labelLayer);
            this.HideOnClose = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProgress";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockRightAutoHide;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TabText = "Progress";
            this.Text = "Mapset Creation Progress";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmProgress_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
