namespace GARRALIA.DataInterchangeUI.Editor
{
	partial class OptionSetEditor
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionSetEditor));
			this._treeView = new CodersLab.Windows.Controls.TreeView();
			this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._imageList = new System.Windows.Forms.ImageList(this.components);
			this._contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// _treeView
			// 
			this._treeView.ContextMenuStrip = this._contextMenuStrip;
			this._treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._treeView.ImageIndex = 3;
			this._treeView.ImageList = this._imageList;
			this._treeView.Location = new System.Drawing.Point(0, 0);
			this._treeView.Name = "_treeView";
			this._treeView.SelectedImageIndex = 0;
			this._treeView.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			this._treeView.SelectionMode = CodersLab.Windows.Controls.TreeViewSelectionMode.SingleSelect;
			this._treeView.Size = new System.Drawing.Size(530, 421);
			this._treeView.TabIndex = 0;
			this._treeView.SelectionChanged += new System.Windows.Forms.TreeViewEventHandler(this._treeView_SelectionChanged);
			// 
			// _contextMenuStrip
			// 
			this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this._propertiesToolStripMenuItem});
			this._contextMenuStrip.Name = "_contextMenuStrip";
			this._contextMenuStrip.Size = new System.Drawing.Size(128, 26);
			// 
			// _propertiesToolStripMenuItem
			// 
			this._propertiesToolStripMenuItem.Image = global::GARRALIA.DataInterchangeUI.Properties.Resources.properties;
			this._propertiesToolStripMenuItem.Name = "_propertiesToolStripMenuItem";
			this._propertiesToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
			this._propertiesToolStripMenuItem.Text = "Properties";
			this._propertiesToolStripMenuItem.Click += new System.EventHandler(this._propertiesToolStripMenuItem_Click);
			// 
			// _imageList
			// 
			this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
			this._imageList.TransparentColor = System.Drawing.Color.Transparent;
			this._imageList.Images.SetKeyName(0, "Add.ico");
			this._imageList.Images.SetKeyName(1, "dialog.png");
			this._imageList.Images.SetKeyName(2, "menu.png");
			this._imageList.Images.SetKeyName(3, "gears.png");
			this._imageList.Images.SetKeyName(4, "option.png");
			this._imageList.Images.SetKeyName(5, "optionGroup.png");
			// 
			// OptionSetEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(530, 421);
			this.Controls.Add(this._treeView);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "OptionSetEditor";
			this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
			this.TabText = "Application Settings";
			this.Text = "Application Settings";
			this._contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private CodersLab.Windows.Controls.TreeView _treeView;
		private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem _propertiesToolStripMenuItem;
		private System.Windows.Forms.ImageList _imageList;
	}
}
