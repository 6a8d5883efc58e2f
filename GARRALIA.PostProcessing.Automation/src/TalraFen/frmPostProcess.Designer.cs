namespace TalraFen
{
	partial class frmPostProcess
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.buttonStop = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonPostProcess = new System.Windows.Forms.Button();
			this.buttonProperties = new System.Windows.Forms.Button();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.listViewConfig = new System.Windows.Forms.ListView();
			this.columnHeaderProject = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDevice = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderStartTime = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderStopTime = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderStatus = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderBaseDataSource = new System.Windows.Forms.ColumnHeader();
			this.contextMenuStripListViewConfig = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.baseDataSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.postProcessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.customPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.timerDefaultProperties = new System.Windows.Forms.Timer(this.components);
			this.toolStripMenuItemAutoPick = new System.Windows.Forms.ToolStripMenuItem();
			this.ucProgress1 = new ucProgress();
			this.ucInfo1 = new ucInfo();
			this.panelBottom.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.contextMenuStripListViewConfig.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.buttonStop);
			this.panelBottom.Controls.Add(this.buttonClose);
			this.panelBottom.Controls.Add(this.buttonPostProcess);
			this.panelBottom.Controls.Add(this.buttonProperties);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 318);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(989, 48);
			this.panelBottom.TabIndex = 0;
			// 
			// buttonStop
			// 
			this.buttonStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonStop.Location = new System.Drawing.Point(777, 13);
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.Size = new System.Drawing.Size(100, 23);
			this.buttonStop.TabIndex = 4;
			this.buttonStop.Text = "Stop";
			this.buttonStop.UseVisualStyleBackColor = true;
			this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(883, 13);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(100, 23);
			this.buttonClose.TabIndex = 3;
			this.buttonClose.Text = "Close";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonPostProcess
			// 
			this.buttonPostProcess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonPostProcess.Location = new System.Drawing.Point(671, 13);
			this.buttonPostProcess.Name = "buttonPostProcess";
			this.buttonPostProcess.Size = new System.Drawing.Size(100, 23);
			this.buttonPostProcess.TabIndex = 2;
			this.buttonPostProcess.Text = "Post Proces";
			this.buttonPostProcess.UseVisualStyleBackColor = true;
			this.buttonPostProcess.Click += new System.EventHandler(this.buttonPostProcess_Click);
			// 
			// buttonProperties
			// 
			this.buttonProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonProperties.Location = new System.Drawing.Point(565, 13);
			this.buttonProperties.Name = "buttonProperties";
			this.buttonProperties.Size = new System.Drawing.Size(100, 23);
			this.buttonProperties.TabIndex = 0;
			this.buttonProperties.Text = "Properties";
			this.buttonProperties.UseVisualStyleBackColor = true;
			this.buttonProperties.Click += new System.EventHandler(this.buttonProperties_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.listViewConfig);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.ucProgress1);
			this.splitContainer1.Panel2.Controls.Add(this.ucInfo1);
			this.splitContainer1.Size = new System.Drawing.Size(989, 318);
			this.splitContainer1.SplitterDistance = 668;
			this.splitContainer1.TabIndex = 1;
			this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
			// 
			// listViewConfig
			// 
			this.listViewConfig.CheckBoxes = true;
			this.listViewConfig.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeaderProject,
			this.columnHeaderDevice,
			this.columnHeaderStartTime,
			this.columnHeaderStopTime,
			this.columnHeaderStatus,
			this.columnHeaderBaseDataSource});
			this.listViewConfig.ContextMenuStrip = this.contextMenuStripListViewConfig;
			this.listViewConfig.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewConfig.FullRowSelect = true;
			this.listViewConfig.GridLines = true;
			this.listViewConfig.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewConfig.Location = new System.Drawing.Point(0, 0);
			this.listViewConfig.Name = "listViewConfig";
			this.listViewConfig.Size = new System.Drawing.Size(668, 318);
			this.listViewConfig.TabIndex = 0;
			this.listViewConfig.UseCompatibleStateImageBehavior = false;
			this.listViewConfig.View = System.Windows.Forms.View.Details;
			this.listViewConfig.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewConfig_ItemChecked);
			this.listViewConfig.Resize += new System.EventHandler(this.listViewConfig_Resize);
			this.listViewConfig.SelectedIndexChanged += new System.EventHandler(this.listViewConfig_SelectedIndexChanged);
			// 
			// columnHeaderProject
			// 
			this.columnHeaderProject.Text = "Project";
			// 
			// columnHeaderDevice
			// 
			this.columnHeaderDevice.Text = "Device";
			// 
			// columnHeaderStartTime
			// 
			this.columnHeaderStartTime.Text = "Start Time";
			this.columnHeaderStartTime.Width = 72;
			// 
			// columnHeaderStopTime
			// 
			this.columnHeaderStopTime.Text = "Stop Time";
			this.columnHeaderStopTime.Width = 72;
			// 
			// columnHeaderStatus
			// 
			this.columnHeaderStatus.Text = "Status";
			// 
			// columnHeaderBaseDataSource
			// 
			this.columnHeaderBaseDataSource.Text = "Base Data Source";
			this.columnHeaderBaseDataSource.Width = 117;
			// 
			// contextMenuStripListViewConfig
			// 
			this.contextMenuStripListViewConfig.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripMenuItemAutoPick,
			this.baseDataSourceToolStripMenuItem,
			this.toolStripSeparator2,
			this.postProcessToolStripMenuItem});
			this.contextMenuStripListViewConfig.Name = "contextMenuStripListViewConfig";
			this.contextMenuStripListViewConfig.ShowImageMargin = false;
			this.contextMenuStripListViewConfig.Size = new System.Drawing.Size(194, 98);
			this.contextMenuStripListViewConfig.Text = "Options:";
			this.contextMenuStripListViewConfig.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripListViewConfig_Opening);
			// 
			// baseDataSourceToolStripMenuItem
			// 
			this.baseDataSourceToolStripMenuItem.Name = "baseDataSourceToolStripMenuItem";
			this.baseDataSourceToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			this.baseDataSourceToolStripMenuItem.Text = "Base Data Source ...";
			this.baseDataSourceToolStripMenuItem.Click += new System.EventHandler(this.baseDataSourceToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(190, 6);
			// 
			// postProcessToolStripMenuItem
			// 
			this.postProcessToolStripMenuItem.Name = "postProcessToolStripMenuItem";
			this.postProcessToolStripMenuItem.Size = new System.Drawing.Size(193, 22);
			this.postProcessToolStripMenuItem.Text = "Post-Process";
			this.postProcessToolStripMenuItem.Click += new System.EventHandler(this.postProcessToolStripMenuItem_Click);
			// 
			// customPropertiesToolStripMenuItem
			// 
			this.customPropertiesToolStripMenuItem.Name = "customPropertiesToolStripMenuItem";
			this.customPropertiesToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
			this.customPropertiesToolStripMenuItem.Text = "Custom Properties ...";
			// 
			// timerDefaultProperties
			// 
			this.timerDefaultProperties.Tick += new System.EventHandler(this.timerDefaultProperties_Tick);
			// 
			// toolStripMenuItemAutoPick
			// 
			this.toolStripMenuItemAutoPick.Name = "toolStripMenuItemAutoPick";
			this.toolStripMenuItemAutoPick.Size = new System.Drawing.Size(193, 22);
			this.toolStripMenuItemAutoPick.Text = "Auto-pick Base Data Source";
			this.toolStripMenuItemAutoPick.Click += new System.EventHandler(this.toolStripMenuItemAutoPick_Click);
			// 
			// ucProgress1
			// 
			this.ucProgress1.Location = new System.Drawing.Point(130, 12);
			this.ucProgress1.Name = "ucProgress1";
			this.ucProgress1.Size = new System.Drawing.Size(191, 236);
			this.ucProgress1.TabIndex = 1;
			// 
			// ucInfo1
			// 
			this.ucInfo1.Location = new System.Drawing.Point(12, 44);
			this.ucInfo1.Name = "ucInfo1";
			this.ucInfo1.Size = new System.Drawing.Size(309, 256);
			this.ucInfo1.TabIndex = 0;
			// 
			// frmPostProcess
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(989, 366);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.panelBottom);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(730, 400);
			this.Name = "frmPostProcess";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Post-Process GNSS Data";
			this.Shown += new System.EventHandler(this.frmPostProcess_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPostProcess_FormClosing);
			this.Load += new System.EventHandler(this.frmPostProcess_Load);
			this.panelBottom.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.contextMenuStripListViewConfig.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ListView listViewConfig;
		private System.Windows.Forms.ColumnHeader columnHeaderProject;
		private System.Windows.Forms.Button buttonPostProcess;
		private System.Windows.Forms.Button buttonProperties;
		private System.Windows.Forms.ColumnHeader columnHeaderDevice;
		private System.Windows.Forms.ColumnHeader columnHeaderBaseDataSource;
		private System.Windows.Forms.ColumnHeader columnHeaderStatus;
		private ucProgress ucProgress1;
		private ucInfo ucInfo1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripListViewConfig;
		private System.Windows.Forms.ToolStripMenuItem postProcessToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem customPropertiesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem baseDataSourceToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.Timer timerDefaultProperties;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.ColumnHeader columnHeaderStartTime;
		private System.Windows.Forms.ColumnHeader columnHeaderStopTime;
		private System.Windows.Forms.Button buttonStop;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAutoPick;
	}
}
