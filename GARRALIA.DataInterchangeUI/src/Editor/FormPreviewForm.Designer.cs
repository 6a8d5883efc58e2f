namespace GARRALIA.DataInterchangeUI.Editor
{
    partial class FormPreviewForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                _ucCEDialogFrame.Dispose();
                _ucPCDialogFrame.Dispose();
                _ucQVGALandscapeCEDialogFrame.Dispose();
                _ucQVGALandscapePCDialogFrame.Dispose();
                _ucVGALandscapePCDialogFrame.Dispose();
                _ucVGAPortraitPCDialogFrame.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPreviewForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this._moveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._snapToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._refreshToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this._moveUpToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._moveDownToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._moveLeftToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._moveRightToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this._increaseToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._decreaseToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._horIncreaseToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._horDecreaseToolStripButton = new System.Windows.Forms.ToolStripButton();
            this._snapControltoolStripButton = new System.Windows.Forms.ToolStripButton();
            this._tabControl = new System.Windows.Forms.TabControl();
            this._ceTab = new System.Windows.Forms.TabPage();
            this._ucQVGALandscapeCEDialogFrame = new ucQVGALandscapeCEDialogFrame();
            this._ucCEDialogFrame = new ucCEDialogFrame();
            this._ucTabletPortraitDialogFrame = new ucTabletPortraitDialogFrame();
            this._ucTabletLandscapeDialogFrame = new ucTabletLandscapeDialogFrame();
            this._pcTab = new System.Windows.Forms.TabPage();
            this._ucPCDialogFrame = new ucPCDialogFrame();
            this._ucVGAPortraitPCDialogFrame = new ucVGAPortraitPCDialogFrame();
            this._ucVGALandscapePCDialogFrame = new ucVGALandscapePCDialogFrame();
            this._ucQVGALandscapePCDialogFrame = new ucQVGALandscapePCDialogFrame();
            this._tabChangedTimer = new System.Windows.Forms.Timer(this.components);
            this.toolStrip1.SuspendLayout();
            this._tabControl.SuspendLayout();
            this._ceTab.SuspendLayout();
            this._pcTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._moveToolStripButton,
            this._snapToolStripButton,
            this.toolStripSeparator1,
            this._refreshToolStripButton,
            this.toolStripSeparator2,
            this._moveUpToolStripButton,
            this._moveDownToolStripButton,
            this._moveLeftToolStripButton,
            this._moveRightToolStripButton,
            this.toolStripSeparator6,
            this._increaseToolStripButton,
            this._decreaseToolStripButton,
            this._horIncreaseToolStripButton,
            this._horDecreaseToolStripButton,
            this._snapControltoolStripButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1416, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "Move Up";
            // 
            // _moveToolStripButton
            // 
            this._moveToolStripButton.CheckOnClick = true;
            this._moveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._moveToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_moveToolStripButton.Image")));
            this._moveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._moveToolStripButton.Name = "_moveToolStripButton";
            this._moveToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._moveToolStripButton.Text = "Arrange Controls";
            this._moveToolStripButton.Click += new System.EventHandler(this._moveToolStripButton_Click);
            // 
            // _snapToolStripButton
            // 
            this._snapToolStripButton.Checked = true;
            this._snapToolStripButton.CheckOnClick = true;
            this._snapToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this._snapToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._snapToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_snapToolStripButton.Image")));
            this._snapToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._snapToolStripButton.Name = "_snapToolStripButton";
            this._snapToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._snapToolStripButton.Text = "Snap To Grid";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // _refreshToolStripButton
            // 
            this._refreshToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._refreshToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_refreshToolStripButton.Image")));
            this._refreshToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._refreshToolStripButton.Name = "_refreshToolStripButton";
            this._refreshToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._refreshToolStripButton.Text = "Refresh View";
            this._refreshToolStripButton.Click += new System.EventHandler(this._refreshToolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // _moveUpToolStripButton
            // 
            this._moveUpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._moveUpToolStripButton.Enabled = false;
            this._moveUpToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_moveUpToolStripButton.Image")));
            this._moveUpToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._moveUpToolStripButton.Name = "_moveUpToolStripButton";
            this._moveUpToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._moveUpToolStripButton.Text = "Move Up";
            this._moveUpToolStripButton.Click += new System.EventHandler(this._arrangeToolStripItem_Click);
            // 
            // _moveDownToolStripButton
            // 
            this._moveDownToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._moveDownToolStripButton.Enabled = false;
            this._moveDownToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_moveDownToolStripButton.Image")));
            this._moveDownToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._moveDownToolStripButton.Name = "_moveDownToolStripButton";
            this._moveDownToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._moveDownToolStripButton.Text = "Move Down";
            this._moveDownToolStripButton.Click += new System.EventHandler(this._arrangeToolStripItem_Click);
            // 
            // _moveLeftToolStripButton
            // 
            this._moveLeftToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._moveLeftToolStripButton.Enabled = false;
            this._moveLeftToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_moveLeftToolStripButton.Image")));
            this._moveLeftToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._moveLeftToolStripButton.Name = "_moveLeftToolStripButton";
            this._moveLeftToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._moveLeftToolStripButton.Text = "Move Left";
            this._moveLeftToolStripButton.Click += new System.EventHandler(this._arrangeToolStripItem_Click);
            // 
            // _moveRightToolStripButton
            // 
            this._moveRightToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._moveRightToolStripButton.Enabled = false;
            this._moveRightToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_moveRightToolStripButton.Image")));
            this._moveRightToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._moveRightToolStripButton.Name = "_moveRightToolStripButton";
            this._moveRightToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._moveRightToolStripButton.Text = "Move Right";
            this._moveRightToolStripButton.Click += new System.EventHandler(this._arrangeToolStripItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator6.Click += new System.EventHandler(this._arrangeToolStripItem_Click);
            // 
            // _increaseToolStripButton
            // 
            this._increaseToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._increaseToolStripButton.Enabled = false;
            this._increaseToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_increaseToolStripButton.Image")));
            this._increaseToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._increaseToolStripButton.Name = "_increaseToolStripButton";
            this._increaseToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._increaseToolStripButton.Text = "Increase Height";
            this._increaseToolStripButton.Click += new System.EventHandler(this._arrangeToolStripItem_Click);
            // 
            // _decreaseToolStripButton
            // 
            this._decreaseToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._decreaseToolStripButton.Enabled = false;
            this._decreaseToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_decreaseToolStripButton.Image")));
            this._decreaseToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._decreaseToolStripButton.Name = "_decreaseToolStripButton";
            this._decreaseToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._decreaseToolStripButton.Text = "Decrease Height";
            this._decreaseToolStripButton.Click += new System.EventHandler(this._arrangeToolStripItem_Click);
            // 
            // _horIncreaseToolStripButton
            // 
            this._horIncreaseToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._horIncreaseToolStripButton.Enabled = false;
            this._horIncreaseToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_horIncreaseToolStripButton.Image")));
            this._horIncreaseToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._horIncreaseToolStripButton.Name = "_horIncreaseToolStripButton";
            this._horIncreaseToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._horIncreaseToolStripButton.Text = "Increase Width";
            this._horIncreaseToolStripButton.Click += new System.EventHandler(this._arrangeToolStripItem_Click);
            // 
            // _horDecreaseToolStripButton
            // 
            this._horDecreaseToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._horDecreaseToolStripButton.Enabled = false;
            this._horDecreaseToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_horDecreaseToolStripButton.Image")));
            this._horDecreaseToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._horDecreaseToolStripButton.Name = "_horDecreaseToolStripButton";
            this._horDecreaseToolStripButton.Size = new System.Drawing.Size(23, 22);
            this._horDecreaseToolStripButton.Text = "Decrease Width";
            this._horDecreaseToolStripButton.Click += new System.EventHandler(this._arrangeToolStripItem_Click);
            // 
            // _snapControltoolStripButton
            // 
            this._snapControltoolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._snapControltoolStripButton.Enabled = false;
            this._snapControltoolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("_snapControltoolStripButton.Image")));
            this._snapControltoolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._snapControltoolStripButton.Name = "_snapControltoolStripButton";
            this._snapControltoolStripButton.Size = new System.Drawing.Size(23, 22);
            this._snapControltoolStripButton.Text = "Snap control to grid";
            this._snapControltoolStripButton.Click += new System.EventHandler(this._arrangeToolStripItem_Click);
            // 
            // _tabControl
            // 
            this._tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tabControl.Controls.Add(this._ceTab);
            this._tabControl.Controls.Add(this._pcTab);
            this._tabControl.Location = new System.Drawing.Point(0, 28);
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            this._tabControl.Size = new System.Drawing.Size(1416, 695);
            this._tabControl.TabIndex = 5;
            this._tabControl.SelectedIndexChanged += new System.EventHandler(this.FormPreviewForm_Shown);
            // 
            // _ceTab
            // 
            this._ceTab.Controls.Add(this._ucQVGALandscapeCEDialogFrame);
            this._ceTab.Controls.Add(this._ucCEDialogFrame);
            this._ceTab.Controls.Add(this._ucTabletPortraitDialogFrame);
            this._ceTab.Controls.Add(this._ucTabletLandscapeDialogFrame);
            this._ceTab.Location = new System.Drawing.Point(4, 22);
            this._ceTab.Name = "_ceTab";
            this._ceTab.Padding = new System.Windows.Forms.Padding(3);
            this._ceTab.Size = new System.Drawing.Size(1408, 669);
            this._ceTab.TabIndex = 0;
            this._ceTab.Text = "CE Device Preview";
            this._ceTab.UseVisualStyleBackColor = true;
            this._ceTab.Click += new System.EventHandler(this._ucCEDialogFrame_Click);
            // 
            // _ucQVGALandscapeCEDialogFrame
            // 
            this._ucQVGALandscapeCEDialogFrame.ControlVisible = true;
            this._ucQVGALandscapeCEDialogFrame.Cursor = System.Windows.Forms.Cursors.Default;
            this._ucQVGALandscapeCEDialogFrame.Location = new System.Drawing.Point(558, 279);
            this._ucQVGALandscapeCEDialogFrame.Name = "_ucQVGALandscapeCEDialogFrame";
            this._ucQVGALandscapeCEDialogFrame.Size = new System.Drawing.Size(424, 273);
            this._ucQVGALandscapeCEDialogFrame.TabIndex = 3;
            // 
            // _ucCEDialogFrame
            // 
            this._ucCEDialogFrame.ControlVisible = true;
            this._ucCEDialogFrame.Cursor = System.Windows.Forms.Cursors.Default;
            this._ucCEDialogFrame.Location = new System.Drawing.Point(81, 117);
            this._ucCEDialogFrame.Name = "_ucCEDialogFrame";
            this._ucCEDialogFrame.Size = new System.Drawing.Size(328, 352);
            this._ucCEDialogFrame.TabIndex = 2;
            // 
            // _ucTabletPortraitDialogFrame
            // 
            this._ucTabletPortraitDialogFrame.ControlVisible = true;
            this._ucTabletPortraitDialogFrame.Cursor = System.Windows.Forms.Cursors.Default;
            this._ucTabletPortraitDialogFrame.Location = new System.Drawing.Point(767, 3);
            this._ucTabletPortraitDialogFrame.Name = "_ucTabletPortraitDialogFrame";
            this._ucTabletPortraitDialogFrame.Size = new System.Drawing.Size(761, 503);
            this._ucTabletPortraitDialogFrame.TabIndex = 1;
            // 
            // _ucTabletLandscapeDialogFrame
            // 
            this._ucTabletLandscapeDialogFrame.ControlVisible = true;
            this._ucTabletLandscapeDialogFrame.Cursor = System.Windows.Forms.Cursors.Default;
            this._ucTabletLandscapeDialogFrame.Location = new System.Drawing.Point(8, 279);
            this._ucTabletLandscapeDialogFrame.Name = "_ucTabletLandscapeDialogFrame";
            this._ucTabletLandscapeDialogFrame.Size = new System.Drawing.Size(628, 502);
            this._ucTabletLandscapeDialogFrame.TabIndex = 0;
            // 
            // _pcTab
            // 
            this._pcTab.Controls.Add(this._ucPCDialogFrame);
            this._pcTab.Controls.Add(this._ucVGAPortraitPCDialogFrame);
            this._pcTab.Controls.Add(this._ucVGALandscapePCDialogFrame);
            this._pcTab.Controls.Add(this._ucQVGALandscapePCDialogFrame);
            this._pcTab.Controls.Add(this._ucTabletLandscapeDialogFrame);
            this._pcTab.Controls.Add(this._ucTabletPortraitDialogFrame);
            this._pcTab.Location = new System.Drawing.Point(4, 22);
            this._pcTab.Name = "_pcTab";
            this._pcTab.Padding = new System.Windows.Forms.Padding(3);
            this._pcTab.Size = new System.Drawing.Size(1408, 669);
            this._pcTab.TabIndex = 1;
            this._pcTab.Text = "PC Device Preview";
            this._pcTab.UseVisualStyleBackColor = true;
            // 
            // _ucPCDialogFrame
            // 
            this._ucPCDialogFrame.ControlVisible = false;
            this._ucPCDialogFrame.Cursor = System.Windows.Forms.Cursors.Default;
            this._ucPCDialogFrame.Location = new System.Drawing.Point(21, 40);
            this._ucPCDialogFrame.Name = "_ucPCDialogFrame";
            this._ucPCDialogFrame.Size = new System.Drawing.Size(248, 264);
            this._ucPCDialogFrame.TabIndex = 3;
            // 
            // _ucVGAPortraitPCDialogFrame
            // 
            this._ucVGAPortraitPCDialogFrame.ControlVisible = false;
            this._ucVGAPortraitPCDialogFrame.Cursor = System.Windows.Forms.Cursors.Default;
            this._ucVGAPortraitPCDialogFrame.Location = new System.Drawing.Point(103, 138);
            this._ucVGAPortraitPCDialogFrame.Name = "_ucVGAPortraitPCDialogFrame";
            this._ucVGAPortraitPCDialogFrame.Size = new System.Drawing.Size(568, 296);
            this._ucVGAPortraitPCDialogFrame.TabIndex = 2;
            // 
            // _ucVGALandscapePCDialogFrame
            // 
            this._ucVGALandscapePCDialogFrame.ControlVisible = false;
            this._ucVGALandscapePCDialogFrame.Cursor = System.Windows.Forms.Cursors.Default;
            this._ucVGALandscapePCDialogFrame.Location = new System.Drawing.Point(361, 8);
            this._ucVGALandscapePCDialogFrame.Name = "_ucVGALandscapePCDialogFrame";
            this._ucVGALandscapePCDialogFrame.Size = new System.Drawing.Size(568, 296);
            this._ucVGALandscapePCDialogFrame.TabIndex = 1;
            // 
            // _ucQVGALandscapePCDialogFrame
            // 
            this._ucQVGALandscapePCDialogFrame.ControlVisible = false;
            this._ucQVGALandscapePCDialogFrame.Cursor = System.Windows.Forms.Cursors.Default;
            this._ucQVGALandscapePCDialogFrame.Location = new System.Drawing.Point(256, 330);
            this._ucQVGALandscapePCDialogFrame.Name = "_ucQVGALandscapePCDialogFrame";
            this._ucQVGALandscapePCDialogFrame.Size = new System.Drawing.Size(568, 296);
            this._ucQVGALandscapePCDialogFrame.TabIndex = 0;
            // 
            // _tabChangedTimer
            // 
            this._tabChangedTimer.Interval = 25;
            this._tabChangedTimer.Tick += new System.EventHandler(this._tabChangedTimer_Tick);
            // 
            // FormPreviewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1416, 722);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this._tabControl);
            this.HideOnClose = true;
            this.Name = "FormPreviewForm";
            this.TabText = "Form Preview";
            this.Text = "Form Preview";
            this.Shown += new System.EventHandler(this.FormPreviewForm_Shown);
            this.VisibleChanged += new System.EventHandler(this.FormPreviewForm_VisibleChanged);
            this.Click += new System.EventHandler(this._ucCEDialogFrame_Click);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this._tabControl.ResumeLayout(false);
            this._ceTab.ResumeLayout(false);
            this._pcTab.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton _moveToolStripButton;
        private System.Windows.Forms.TabControl _tabControl;
        private System.Windows.Forms.TabPage _ceTab;
        private System.Windows.Forms.TabPage _pcTab;
        private ucPCDialogFrame _ucPCDialogFrame;
        private ucVGAPortraitPCDialogFrame _ucVGAPortraitPCDialogFrame;
        private ucVGALandscapePCDialogFrame _ucVGALandscapePCDialogFrame;
        private ucQVGALandscapePCDialogFrame _ucQVGALandscapePCDialogFrame;
        private System.Windows.Forms.Timer _tabChangedTimer;
        private System.Windows.Forms.ToolStripButton _refreshToolStripButton;
        private System.Windows.Forms.ToolStripButton _snapToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton _moveUpToolStripButton;
        private System.Windows.Forms.ToolStripButton _moveDownToolStripButton;
        private System.Windows.Forms.ToolStripButton _moveLeftToolStripButton;
        private System.Windows.Forms.ToolStripButton _moveRightToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton _increaseToolStripButton;
        private System.Windows.Forms.ToolStripButton _decreaseToolStripButton;
        private System.Windows.Forms.ToolStripButton _horIncreaseToolStripButton;
        private System.Windows.Forms.ToolStripButton _horDecreaseToolStripButton;
        private System.Windows.Forms.ToolStripButton _snapControltoolStripButton;
        private ucTabletPortraitDialogFrame _ucTabletPortraitDialogFrame;
        private ucTabletLandscapeDialogFrame _ucTabletLandscapeDialogFrame;
        private ucCEDialogFrame _ucCEDialogFrame;
        private ucQVGALandscapeCEDialogFrame _ucQVGALandscapeCEDialogFrame;



    }
	
}
