/*
 * Start page for a docking editor that passes user actions to an IEditorContainer. The quick-task
 * buttons open the explorers or a table-selection dialog. The recent-solutions list shows up to
 * five of the container's recent files and opens the one that is clicked. The constructor builds
 * the designer controls, applies OEM images, adapts the layout for ArcMap and then calls
 * RefreshContents. The list keeps its designer placeholder items until UpdateRecentFileList
 * replaces them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using GARRALIA.Util;
using System.IO;

namespace GARRALIA.DataInterchangeUI.Editor
{
    public class StartPage : DockContentInheritableUtils
    {
        private const String T = "\t";
        private const String N = "\r\n";
        /// <summary>
        /// Every handler forwards to this container; it is assigned before RefreshContents runs.
        /// </summary>
        private IEditorContainer _editor;
        private System.ComponentModel.IContainer components;
        private Button _slatButton;
        private GroupBox _quickTasksGroupBox;
        private Button _roleButton;
        private Button _transferSettingsButton;
        private Button _formsButton;
        private GroupBox _recentGroupBox;
        private ListBox _recentProjectsListBox;
        private Label Open;
        private Label _openLabel;
        private Label _createLabel;
        private ToolTip toolTip;

        internal StartPage(IEditorContainer editor)
        {
            InitializeComponent();

            // Only the Alrinor OEM swaps in its own background and icon from embedded resources.
            // Every other OEM keeps the designer images.
            switch (Configuration.OEM.OEMVersion)
            {
                case OEMType.Alrinor:
                    this.BackgroundImage = new System.Drawing.Bitmap(this.GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.Resources.AlrinorStudio-Background.png"));
                    this.Icon = new System.Drawing.Icon(this.GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.icons.Optim_Studio.ico"));
                break;
                default:
                break;
            }

            _editor = editor;
            // Under ArcMap the recent group is hidden and the quick tasks move up to its position,
            // (6,174) in the designer, so no empty gap is left above them.
            if (_editor.EditorConfig == EditorConfig.ArcMap)
            {
                _recentGroupBox.Visible = false;
                _quickTasksGroupBox.Location = _recentGroupBox.Location;
            }
            RefreshContents();
        }

        public override void RefreshContents()
        {
        }

        private void _slatButton_Click(object sender, EventArgs e)
        {
            TableListEditor dlg = new TableListEditor(_editor.TransferDef); 
            // Any result other than Cancel refreshes; RefreshContents has an empty body in this
            // class.
            if (dlg.ShowDialog() != DialogResult.Cancel)
            {
				RefreshContents();
            }
        }

        private void _transferSettingsButton_Click(object sender, EventArgs e)
        {
            _editor.ShowDatabaseExplorer();
        }

        private void _roleButton_Click(object sender, EventArgs e)
        {
            _editor.ShowRoleExplorer();
        }

        private void _formsButton_Click(object sender, EventArgs e)
        {
            _editor.ShowFormsExplorer();
        }

        public void UpdateRecentFileList()
        {
            _recentProjectsListBox.Items.Clear();
            // Walks the array from its last entry back through at most five entries. For a length
            // of 8, i runs 7, 6, 5, 4, 3 and stops because i must stay above 2. Paths that no
            // longer exist are skipped and not replaced by older entries, so fewer than five items
            // can appear; an empty array adds nothing.
            for (int i = _editor.RecentFiles.Length - 1; i >= 0 && i > _editor.RecentFiles.Length - 1 - 5; i--)
            {
                if (File.Exists(_editor.RecentFiles[i]))
                {
                    _recentProjectsListBox.Items.Add(new RecentProjectListItem(_editor.RecentFiles[i]));
                }
            }
        }

        private void _recentProjectsListBox_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // The finally block restores the cursor after an early return or an exception from
                // OpenFile.
                Cursor = Cursors.WaitCursor;
                if (_recentProjectsListBox.SelectedItem == null)
                {
                    return;
                }
                // InitializeComponent wires both Click and DoubleClick to this handler, so a
                // single click already opens the file.
                _editor.OpenFile(((RecentProjectListItem)_recentProjectsListBox.SelectedItem).FileName);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Keeps the full path for opening and tooltips, while ToString gives the list only the
        /// bare file name.
        /// </summary>
        private class RecentProjectListItem
        {
            public String FileName;
            public RecentProjectListItem(String fileName)
            {
                FileName = fileName;
            }
            public override String ToString()
            {
                return Path.GetFileNameWithoutExtension(FileName);
            }
        }

        private void _openLabel_Click(object sender, EventArgs e)
        {
            _editor.Open();
        }

        private void _createLabel_Click(object sender, EventArgs e)
        {
            _editor.New();
        }

        private void _recentProjectsListBox_MouseMove(object sender, MouseEventArgs e)
        {
            // IndexFromPoint returns a negative value when the pointer is not over an item.
            int index = _recentProjectsListBox.IndexFromPoint(e.Location);
            if (index >= 0)
            {
                String current = ((RecentProjectListItem)_recentProjectsListBox.Items[index]).FileName;
                // Compares first so the tip is replaced only when the hovered path changes.
                if (!current.Equals(toolTip.GetToolTip(_recentProjectsListBox)))
                {
                    toolTip.SetToolTip(_recentProjectsListBox, current);
                }
            }
            else
            {
                // Clears the tip away from items, which also removes the designer's hint text.
                toolTip.SetToolTip(_recentProjectsListBox, null);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the ToolTip, so disposing it releases the tooltip as well.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartPage));
            this._slatButton = new System.Windows.Forms.Button();
            this._quickTasksGroupBox = new System.Windows.Forms.GroupBox();
            this._formsButton = new System.Windows.Forms.Button();
            this._roleButton = new System.Windows.Forms.Button();
            this._transferSettingsButton = new System.Windows.Forms.Button();
            this._recentGroupBox = new System.Windows.Forms.GroupBox();
            this._openLabel = new System.Windows.Forms.Label();
            this._createLabel = new System.Windows.Forms.Label();
            this._recentProjectsListBox = new System.Windows.Forms.ListBox();
            this.Open = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._quickTasksGroupBox.SuspendLayout();
            this._recentGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _slatButton
            // 
            this._slatButton.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this._slatButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._slatButton.Image = global::GARRALIA.DataInterchangeUI.Properties.Resources.selectTables;
            this._slatButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._slatButton.Location = new System.Drawing.Point(6, 19);
            this._slatButton.Name = "_slatButton";
            this._slatButton.Size = new System.Drawing.Size(171, 29);
            this._slatButton.TabIndex = 0;
            this._slatButton.Text = "Select Layers and Tables";
            this._slatButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._slatButton.UseVisualStyleBackColor = true;
            this._slatButton.Click += new System.EventHandler(this._slatButton_Click);
            // 
            // _quickTasksGroupBox
            // 
            this._quickTasksGroupBox.BackColor = System.Drawing.Color.White;
            this._quickTasksGroupBox.Controls.Add(this._formsButton);
            this._quickTasksGroupBox.Controls.Add(this._roleButton);
            this._quickTasksGroupBox.Controls.Add(this._transferSettingsButton);
            this._quickTasksGroupBox.Controls.Add(this._slatButton);
            this._quickTasksGroupBox.ForeColor = System.Drawing.Color.DarkBlue;
            this._quickTasksGroupBox.Location = new System.Drawing.Point(6, 300);
            this._quickTasksGroupBox.Name = "_quickTasksGroupBox";
            this._quickTasksGroupBox.Size = new System.Drawing.Size(221, 161);
            this._quickTasksGroupBox.TabIndex = 1;
            this._quickTasksGroupBox.TabStop = false;
            this._quickTasksGroupBox.Text = "Quick Tasks";
            // 
            // _formsButton
            // 
            this._formsButton.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this._formsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._formsButton.Image = global::GARRALIA.DataInterchangeUI.Properties.Resources.DataForm;
            this._formsButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._formsButton.Location = new System.Drawing.Point(6, 124);
            this._formsButton.Name = "_formsButton";
            this._formsButton.Size = new System.Drawing.Size(171, 29);
            this._formsButton.TabIndex = 3;
            this._formsButton.Text = "Forms Explorer";
            this._formsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._formsButton.UseVisualStyleBackColor = true;
            this._formsButton.Click += new System.EventHandler(this._formsButton_Click);
            // 
            // _roleButton
            // 
            this._roleButton.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this._roleButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._roleButton.Image = global::GARRALIA.DataInterchangeUI.Properties.Resources.profile;
            this._roleButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._roleButton.Location = new System.Drawing.Point(6, 89);
            this._roleButton.Name = "_roleButton";
            this._roleButton.Size = new System.Drawing.Size(171, 29);
            this._roleButton.TabIndex = 2;
            this._roleButton.Text = "UI and Display Settings";
            this._roleButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._roleButton.UseVisualStyleBackColor = true;
            this._roleButton.Click += new System.EventHandler(this._roleButton_Click);
            // 
            // _transferSettingsButton
            // 
            this._transferSettingsButton.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this._transferSettingsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._transferSettingsButton.Image = global::GARRALIA.DataInterchangeUI.Properties.Resources.database;
            this._transferSettingsButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._transferSettingsButton.Location = new System.Drawing.Point(6, 54);
            this._transferSettingsButton.Name = "_transferSettingsButton";
            this._transferSettingsButton.Size = new System.Drawing.Size(171, 29);
            this._transferSettingsButton.TabIndex = 1;
            this._transferSettingsButton.Text = "Solution Explorer";
            this._transferSettingsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._transferSettingsButton.UseVisualStyleBackColor = true;
            this._transferSettingsButton.Click += new System.EventHandler(this._transferSettingsButton_Click);
            // 
            // _recentGroupBox
            // 
            this._recentGroupBox.BackColor = System.Drawing.Color.White;
            this._recentGroupBox.Controls.Add(this._openLabel);
            this._recentGroupBox.Controls.Add(this._createLabel);
            this._recentGroupBox.Controls.Add(this._recentProjectsListBox);
            this._recentGroupBox.Controls.Add(this.Open);
            this._recentGroupBox.ForeColor = System.Drawing.Color.DarkBlue;
            this._recentGroupBox.Location = new System.Drawing.Point(6, 174);
            this._recentGroupBox.Name = "_recentGroupBox";
            this._recentGroupBox.Size = new System.Drawing.Size(221, 120);
            this._recentGroupBox.TabIndex = 2;
            this._recentGroupBox.TabStop = false;
            this._recentGroupBox.Text = "Recent Solutions";
            // 
            // _openLabel
            // 
            this._openLabel.AutoSize = true;
            this._openLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this._openLabel.Location = new System.Drawing.Point(101, 100);
            this._openLabel.Name = "_openLabel";
            this._openLabel.Size = new System.Drawing.Size(42, 13);
            this._openLabel.TabIndex = 8;
            this._openLabel.Text = "Open...";
            this._openLabel.Click += new System.EventHandler(this._openLabel_Click);
            // 
            // _createLabel
            // 
            this._createLabel.AutoSize = true;
            this._createLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this._createLabel.Location = new System.Drawing.Point(169, 100);
            this._createLabel.Name = "_createLabel";
            this._createLabel.Size = new System.Drawing.Size(47, 13);
            this._createLabel.TabIndex = 7;
            this._createLabel.Text = "Create...";
            this._createLabel.Click += new System.EventHandler(this._createLabel_Click);
            // 
            // _recentProjectsListBox
            // 
            this._recentProjectsListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._recentProjectsListBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this._recentProjectsListBox.FormattingEnabled = true;
            this._recentProjectsListBox.Items.AddRange(new object[] {
            "Solution 1",
            "Solution 2",
            "Solution 3",
            "Solution 4",
            "Solution 5"});
            this._recentProjectsListBox.Location = new System.Drawing.Point(3, 19);
            this._recentProjectsListBox.Name = "_recentProjectsListBox";
            this._recentProjectsListBox.Size = new System.Drawing.Size(213, 78);
            this._recentProjectsListBox.TabIndex = 6;
            this.toolTip.SetToolTip(this._recentProjectsListBox, "Click a solution to open");
            this._recentProjectsListBox.Click += new System.EventHandler(this._recentProjectsListBox_DoubleClick);
            this._recentProjectsListBox.DoubleClick += new System.EventHandler(this._recentProjectsListBox_DoubleClick);
            this._recentProjectsListBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this._recentProjectsListBox_MouseMove);
            // 
            // Open
            // 
            this.Open.AutoSize = true;
            this.Open.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Open.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Open.Location = new System.Drawing.Point(149, 95);
            this.Open.Name = "Open";
            this.Open.Size = new System.Drawing.Size(14, 20);
            this.Open.TabIndex = 5;
            this.Open.Text = "|";
            // 
            // StartPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(234, 468);
            this.Controls.Add(this._recentGroupBox);
            this.Controls.Add(this._quickTasksGroupBox);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.Document)));
            this.HideOnClose = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(250, 214);
            this.Name = "StartPage";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeft;
            this.TabText = "Start";
            this.Text = "Start";
            this._quickTasksGroupBox.ResumeLayout(false);
            this._recentGroupBox.ResumeLayout(false);
            this._recentGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

    }
}
