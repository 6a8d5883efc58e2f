namespace GARRALIA.Imagery.Application
{
	partial class frmImageryExplorer
	{
		private System.ComponentModel.IContainer components;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImageryExplorer));
			this.treeViewImagery = new CodersLab.Windows.Controls.TreeView();
			this.imageListTreeViewImagery = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuStripMapset = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.analyzeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.createToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mapsetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.boundsShapefileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemSave = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStripImageryNode = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.createGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.groupCreationWizardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStripGroup = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.analyzeToolStripMenuItemGroup = new System.Windows.Forms.ToolStripMenuItem();
			this.createGroupMapsetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.saveGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStripDrive = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.createGARRALIAImageryFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.groupWizardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStripMapset.SuspendLayout();
			this.contextMenuStripImageryNode.SuspendLayout();
			this.contextMenuStripGroup.SuspendLayout();
			this.contextMenuStripDrive.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeViewImagery
			// 
			this.treeViewImagery.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeViewImagery.ImageIndex = 0;
			this.treeViewImagery.ImageList = this.imageListTreeViewImagery;
			this.treeViewImagery.Location = new System.Drawing.Point(0, 0);
			this.treeViewImagery.Name = "treeViewImagery";
			this.treeViewImagery.SelectedImageIndex = 0;
			this.treeViewImagery.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			this.treeViewImagery.SelectionMode = CodersLab.Windows.Controls.TreeViewSelectionMode.SingleSelect;
			this.treeViewImagery.Size = new System.Drawing.Size(284, 262);
			this.treeViewImagery.TabIndex = 0;
			this.treeViewImagery.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewImagery_BeforeCollapse);
			this.treeViewImagery.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewImagery_BeforeExpand);
			this.treeViewImagery.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewImagery_AfterSelect);
			this.treeViewImagery.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treeViewImagery_MouseClick);
			// 
			// imageListTreeViewImagery
			// 
			this.imageListTreeViewImagery.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTreeViewImagery.ImageStream")));
			this.imageListTreeViewImagery.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListTreeViewImagery.Images.SetKeyName(0, "DRIVE.ICO");
			this.imageListTreeViewImagery.Images.SetKeyName(1, "CLSDFOLD.ICO");
			this.imageListTreeViewImagery.Images.SetKeyName(2, "Open.ico");
			this.imageListTreeViewImagery.Images.SetKeyName(3, "MapsetGroup.ICO");
			this.imageListTreeViewImagery.Images.SetKeyName(4, "Mapset.ICO");
			// 
			// contextMenuStripMapset
			// 
			this.contextMenuStripMapset.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.analyzeToolStripMenuItem,
				this.createToolStripMenuItem,
				this.toolStripSeparator1,
				this.toolStripMenuItemSave});
			this.contextMenuStripMapset.Name = "contextMenuStripMapset";
			this.contextMenuStripMapset.Size = new System.Drawing.Size(153, 98);
			this.contextMenuStripMapset.Text = "Mapset Options";
			// 
			// analyzeToolStripMenuItem
			// 
			this.analyzeToolStripMenuItem.Name = "analyzeToolStripMenuItem";
			this.analyzeToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.analyzeToolStripMenuItem.Text = "Analyze ...";
			this.analyzeToolStripMenuItem.Click += new System.EventHandler(this.analyzeToolStripMenuItem_Click);
			// 
			// createToolStripMenuItem
			// 
			this.createToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mapsetToolStripMenuItem,
				this.boundsShapefileToolStripMenuItem});
			this.createToolStripMenuItem.Name = "createToolStripMenuItem";
			this.createToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.createToolStripMenuItem.Text = "Create";
			// 
			// mapsetToolStripMenuItem
			// 
			this.mapsetToolStripMenuItem.Name = "mapsetToolStripMenuItem";
			this.mapsetToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
			this.mapsetToolStripMenuItem.Text = "Mapset";
			this.mapsetToolStripMenuItem.Visible = false;
			this.mapsetToolStripMenuItem.Click += new System.EventHandler(this.mapsetToolStripMenuItem_Click);
			// 
			// boundsShapefileToolStripMenuItem
			// 
			this.boundsShapefileToolStripMenuItem.Name = "boundsShapefileToolStripMenuItem";
			this.boundsShapefileToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
			this.boundsShapefileToolStripMenuItem.Text = "Bounds Shapefile";
			this.boundsShapefileToolStripMenuItem.Click += new System.EventHandler(this.boundsShapefileToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
			// 
			// toolStripMenuItemSave
			// 
			this.toolStripMenuItemSave.Name = "toolStripMenuItemSave";
			this.toolStripMenuItemSave.Size = new System.Drawing.Size(152, 22);
			this.toolStripMenuItemSave.Text = "Save Mapset";
			this.toolStripMenuItemSave.ToolTipText = "Save changes to the selected mapset configuration file";
			this.toolStripMenuItemSave.Click += new System.EventHandler(this.toolStripMenuItemSave_Click);
			// 
			// contextMenuStripImageryNode
			// 
			this.contextMenuStripImageryNode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.createGroupToolStripMenuItem,
				this.groupCreationWizardToolStripMenuItem});
			this.contextMenuStripImageryNode.Name = "contextMenuStripImageryNode";
			this.contextMenuStripImageryNode.Size = new System.Drawing.Size(159, 48);
			// 
			// createGroupToolStripMenuItem
			// 
			this.createGroupToolStripMenuItem.Name = "createGroupToolStripMenuItem";
			this.createGroupToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
			this.createGroupToolStripMenuItem.Text = "Create Group ...";
			this.createGroupToolStripMenuItem.Click += new System.EventHandler(this.createGroupToolStripMenuItem_Click);
			// 
			// groupCreationWizardToolStripMenuItem
			// 
			this.groupCreationWizardToolStripMenuItem.Name = "groupCreationWizardToolStripMenuItem";
			this.groupCreationWizardToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
			this.groupCreationWizardToolStripMenuItem.Text = "Group Wizard ...";
			this.groupCreationWizardToolStripMenuItem.Click += new System.EventHandler(this.groupCreationWizardToolStripMenuItem_Click);
			// 
			// contextMenuStripGroup
			// 
			this.contextMenuStripGroup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.renameToolStripMenuItem,
				this.toolStripSeparator2,
				this.analyzeToolStripMenuItemGroup,
				this.createGroupMapsetToolStripMenuItem,
				this.groupWizardToolStripMenuItem,
				this.toolStripSeparator3,
				this.saveGroupToolStripMenuItem});
			this.contextMenuStripGroup.Name = "contextMenuStripGroup";
			this.contextMenuStripGroup.Size = new System.Drawing.Size(187, 148);
			// 
			// renameToolStripMenuItem
			// 
			this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
			this.renameToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
			this.renameToolStripMenuItem.Text = "Rename ...";
			this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(183, 6);
			// 
			// analyzeToolStripMenuItemGroup
			// 
			this.analyzeToolStripMenuItemGroup.Name = "analyzeToolStripMenuItemGroup";
			this.analyzeToolStripMenuItemGroup.Size = new System.Drawing.Size(186, 22);
			this.analyzeToolStripMenuItemGroup.Text = "Analyze ...";
			this.analyzeToolStripMenuItemGroup.Click += new System.EventHandler(this.analyzeToolStripMenuItemGroup_Click);
			// 
			// createGroupMapsetToolStripMenuItem
			// 
			this.createGroupMapsetToolStripMenuItem.Name = "createGroupMapsetToolStripMenuItem";
			this.createGroupMapsetToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
			this.createGroupMapsetToolStripMenuItem.Text = "Create Group Mapset";
			this.createGroupMapsetToolStripMenuItem.Click += new System.EventHandler(this.createGroupMapsetToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(183, 6);
			// 
			// saveGroupToolStripMenuItem
			// 
			this.saveGroupToolStripMenuItem.Name = "saveGroupToolStripMenuItem";
			this.saveGroupToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
			this.saveGroupToolStripMenuItem.Text = "Save Group";
			this.saveGroupToolStripMenuItem.Click += new System.EventHandler(this.saveGroupToolStripMenuItem_Click);
			// 
			// contextMenuStripDrive
			// 
			this.contextMenuStripDrive.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.createGARRALIAImageryFolderToolStripMenuItem});
			this.contextMenuStripDrive.Name = "contextMenuStripDrive";
			this.contextMenuStripDrive.Size = new System.Drawing.Size(212, 26);
			this.contextMenuStripDrive.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripDrive_Opening);
			// 
			// createGARRALIAImageryFolderToolStripMenuItem
			// 
			this.createGARRALIAImageryFolderToolStripMenuItem.Name = "createGARRALIAImageryFolderToolStripMenuItem";
			this.createGARRALIAImageryFolderToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
			this.createGARRALIAImageryFolderToolStripMenuItem.Text = "Create GARRALIAImagery Folder";
			this.createGARRALIAImageryFolderToolStripMenuItem.Click += new System.EventHandler(this.createGARRALIAImageryFolderToolStripMenuItem_Click);
			// 
			// groupWizardToolStripMenuItem
			// 
			this.groupWizardToolStripMenuItem.Name = "groupWizardToolStripMenuItem";
			this.groupWizardToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
			this.groupWizardToolStripMenuItem.Text = "Group Wizard ...";
			this.groupWizardToolStripMenuItem.Click += new System.EventHandler(this.groupWizardToolStripMenuItem_Click);
			// 
			// frmImageryExplorer
			// 
			this.AutoHidePortion = 0.33;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 262);
			this.CloseButton = false;
			this.Controls.Add(this.treeViewImagery);
			this.HideOnClose = true;
			this.Name = "frmImageryExplorer";
			this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeft;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.TabText = "Imagery Explorer";
			this.Text = "Imagery Explorer";
			this.Load += new System.EventHandler(this.frmImageryExplorer_Load);
			this.contextMenuStripMapset.ResumeLayout(false);
			this.contextMenuStripImageryNode.ResumeLayout(false);
			this.contextMenuStripGroup.ResumeLayout(false);
			this.contextMenuStripDrive.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private CodersLab.Windows.Controls.TreeView treeViewImagery;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripMapset;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSave;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem analyzeToolStripMenuItem;
		private System.Windows.Forms.ImageList imageListTreeViewImagery;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripImageryNode;
		private System.Windows.Forms.ToolStripMenuItem createGroupToolStripMenuItem;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripGroup;
		private System.Windows.Forms.ToolStripMenuItem analyzeToolStripMenuItemGroup;
		private System.Windows.Forms.ToolStripMenuItem createGroupMapsetToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem saveGroupToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem createToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mapsetToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem boundsShapefileToolStripMenuItem;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripDrive;
		private System.Windows.Forms.ToolStripMenuItem createGARRALIAImageryFolderToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem groupCreationWizardToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem groupWizardToolStripMenuItem;
	}
}
