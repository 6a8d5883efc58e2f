namespace GARRALIA.DataInterchangeUI.FieldCast
{
	partial class CleanDeviceForm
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
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			this._projectGroupBox = new System.Windows.Forms.GroupBox();
			this._selectDeselectAllProjects = new System.Windows.Forms.CheckBox();
			this._selectedProjectListBox = new System.Windows.Forms.ListBox();
			this._cleanProjectCheckBox = new System.Windows.Forms.CheckBox();
			this._deviceGroupBox = new System.Windows.Forms.GroupBox();
			this._localMachineRadioButton = new System.Windows.Forms.RadioButton();
			this._activesyncDeviceRadioButton = new System.Windows.Forms.RadioButton();
			this._cleanImageryCheckBox = new System.Windows.Forms.CheckBox();
			this._cleanSoftwareCheckBox = new System.Windows.Forms.CheckBox();
			this._okButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this._selectedImageSetsListBox = new System.Windows.Forms.ListBox();
			this._imageryGroupBox = new System.Windows.Forms.GroupBox();
			this._selectDeselectAllImageSets = new System.Windows.Forms.CheckBox();
			this._cleanRegistryCheckBox = new System.Windows.Forms.CheckBox();
			this._projectGroupBox.SuspendLayout();
			this._deviceGroupBox.SuspendLayout();
			this._imageryGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// _projectGroupBox
			// 
			this._projectGroupBox.Controls.Add(this._selectDeselectAllProjects);
			this._projectGroupBox.Controls.Add(this._selectedProjectListBox);
			this._projectGroupBox.Location = new System.Drawing.Point(12, 109);
			this._projectGroupBox.Name = "_projectGroupBox";
			this._projectGroupBox.Size = new System.Drawing.Size(268, 108);
			this._projectGroupBox.TabIndex = 0;
			this._projectGroupBox.TabStop = false;
			this._projectGroupBox.Text = "Selected Project(s)";
			// 
			// _selectDeselectAllProjects
			// 
			this._selectDeselectAllProjects.AutoSize = true;
			this._selectDeselectAllProjects.Location = new System.Drawing.Point(16, 82);
			this._selectDeselectAllProjects.Name = "_selectDeselectAllProjects";
			this._selectDeselectAllProjects.Size = new System.Drawing.Size(158, 17);
			this._selectDeselectAllProjects.TabIndex = 3;
			this._selectDeselectAllProjects.Text = "Select/Deselect All Projects";
			this._selectDeselectAllProjects.ThreeState = true;
			this._selectDeselectAllProjects.UseVisualStyleBackColor = true;
			this._selectDeselectAllProjects.CheckStateChanged += new System.EventHandler(this._selectDeselectAllProjectsCheckBox_CheckStateChanged);
			// 
			// _selectedProjectListBox
			// 
			this._selectedProjectListBox.FormattingEnabled = true;
			this._selectedProjectListBox.Location = new System.Drawing.Point(16, 19);
			this._selectedProjectListBox.Name = "_selectedProjectListBox";
			this._selectedProjectListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this._selectedProjectListBox.Size = new System.Drawing.Size(236, 56);
			this._selectedProjectListBox.TabIndex = 2;
			this._selectedProjectListBox.Sorted = true;
			this._selectedProjectListBox.SelectedIndexChanged += new System.EventHandler(this._selectedProjectListBox_SelectedIndexChanged);
			// 
			// _cleanProjectCheckBox
			// 
			this._cleanProjectCheckBox.AutoSize = true;
			this._cleanProjectCheckBox.Checked = true;
			this._cleanProjectCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this._cleanProjectCheckBox.Location = new System.Drawing.Point(12, 86);
			this._cleanProjectCheckBox.Name = "_cleanProjectCheckBox";
			this._cleanProjectCheckBox.Size = new System.Drawing.Size(113, 17);
			this._cleanProjectCheckBox.TabIndex = 1;
			this._cleanProjectCheckBox.Text = "Clean Project Files";
			this._cleanProjectCheckBox.UseVisualStyleBackColor = true;
			this._cleanProjectCheckBox.CheckedChanged += new System.EventHandler(this._cleanProjectCheckBox_CheckedChanged);
			// 
			// _deviceGroupBox
			// 
			this._deviceGroupBox.Controls.Add(this._localMachineRadioButton);
			this._deviceGroupBox.Controls.Add(this._activesyncDeviceRadioButton);
			this._deviceGroupBox.Location = new System.Drawing.Point(12, 8);
			this._deviceGroupBox.Name = "_deviceGroupBox";
			this._deviceGroupBox.Size = new System.Drawing.Size(268, 72);
			this._deviceGroupBox.TabIndex = 2;
			this._deviceGroupBox.TabStop = false;
			this._deviceGroupBox.Text = "Device";
			// 
			// _localMachineRadioButton
			// 
			this._localMachineRadioButton.AutoSize = true;
			this._localMachineRadioButton.Location = new System.Drawing.Point(6, 42);
			this._localMachineRadioButton.Name = "_localMachineRadioButton";
			this._localMachineRadioButton.Size = new System.Drawing.Size(95, 17);
			this._localMachineRadioButton.TabIndex = 1;
			this._localMachineRadioButton.TabStop = true;
			this._localMachineRadioButton.Text = "Local Machine";
			this._localMachineRadioButton.UseVisualStyleBackColor = true;
			// 
			// _activesyncDeviceRadioButton
			// 
			this._activesyncDeviceRadioButton.AutoSize = true;
			this._activesyncDeviceRadioButton.Checked = true;
			this._activesyncDeviceRadioButton.Location = new System.Drawing.Point(6, 19);
			this._activesyncDeviceRadioButton.Name = "_activesyncDeviceRadioButton";
			this._activesyncDeviceRadioButton.Size = new System.Drawing.Size(77, 17);
			this._activesyncDeviceRadioButton.TabIndex = 0;
			this._activesyncDeviceRadioButton.TabStop = true;
			this._activesyncDeviceRadioButton.Text = "Activesync";
			this._activesyncDeviceRadioButton.UseVisualStyleBackColor = true;
			this._activesyncDeviceRadioButton.CheckedChanged += new System.EventHandler(this._activesyncDeviceRadioButton_CheckedChanged);
			// 
			// _cleanImageryCheckBox
			// 
			this._cleanImageryCheckBox.AutoSize = true;
			this._cleanImageryCheckBox.Location = new System.Drawing.Point(12, 223);
			this._cleanImageryCheckBox.Name = "_cleanImageryCheckBox";
			this._cleanImageryCheckBox.Size = new System.Drawing.Size(93, 17);
			this._cleanImageryCheckBox.TabIndex = 3;
			this._cleanImageryCheckBox.Text = "Clean Imagery";
			this._cleanImageryCheckBox.UseVisualStyleBackColor = true;
			this._cleanImageryCheckBox.CheckedChanged += new System.EventHandler(this._cleanImageryCheckBox_CheckedChanged);
			// 
			// _cleanSoftwareCheckBox
			// 
			this._cleanSoftwareCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._cleanSoftwareCheckBox.AutoSize = true;
			this._cleanSoftwareCheckBox.Location = new System.Drawing.Point(12, 359);
			this._cleanSoftwareCheckBox.Name = "_cleanSoftwareCheckBox";
			this._cleanSoftwareCheckBox.Size = new System.Drawing.Size(98, 17);
			this._cleanSoftwareCheckBox.TabIndex = 4;
			this._cleanSoftwareCheckBox.Text = "Clean Software";
			this._cleanSoftwareCheckBox.UseVisualStyleBackColor = true;
			this._cleanSoftwareCheckBox.CheckedChanged += new System.EventHandler(this._cleanSoftwareCheckBox_CheckedChanged);
			// 
			// _okButton
			// 
			this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._okButton.Location = new System.Drawing.Point(67, 405);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(75, 23);
			this._okButton.TabIndex = 5;
			this._okButton.Text = "OK";
			this._okButton.UseVisualStyleBackColor = true;
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(148, 405);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(75, 23);
			this._cancelButton.TabIndex = 6;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.UseVisualStyleBackColor = true;
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// _selectedImageSetsListBox
			// 
			this._selectedImageSetsListBox.FormattingEnabled = true;
			this._selectedImageSetsListBox.Location = new System.Drawing.Point(16, 19);
			this._selectedImageSetsListBox.Name = "_selectedImageSetsListBox";
			this._selectedImageSetsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this._selectedImageSetsListBox.Size = new System.Drawing.Size(236, 56);
			this._selectedImageSetsListBox.TabIndex = 2;
			this._selectedImageSetsListBox.SelectedIndexChanged += new System.EventHandler(this._selectedImageSetsListBox_SelectedIndexChanged);
			// 
			// _imageryGroupBox
			// 
			this._imageryGroupBox.Controls.Add(this._selectDeselectAllImageSets);
			this._imageryGroupBox.Controls.Add(this._selectedImageSetsListBox);
			this._imageryGroupBox.Location = new System.Drawing.Point(12, 246);
			this._imageryGroupBox.Name = "_imageryGroupBox";
			this._imageryGroupBox.Size = new System.Drawing.Size(268, 106);
			this._imageryGroupBox.TabIndex = 3;
			this._imageryGroupBox.TabStop = false;
			this._imageryGroupBox.Text = "Selected Image Set(s)";
			// 
			// _selectDeselectAllImageSets
			// 
			this._selectDeselectAllImageSets.AutoSize = true;
			this._selectDeselectAllImageSets.Location = new System.Drawing.Point(16, 81);
			this._selectDeselectAllImageSets.Name = "_selectDeselectAllImageSets";
			this._selectDeselectAllImageSets.Size = new System.Drawing.Size(173, 17);
			this._selectDeselectAllImageSets.TabIndex = 4;
			this._selectDeselectAllImageSets.Text = "Select/Deselect All Image Sets";
			this._selectDeselectAllImageSets.ThreeState = true;
			this._selectDeselectAllImageSets.UseVisualStyleBackColor = true;
			this._selectDeselectAllImageSets.CheckStateChanged += new System.EventHandler(this._selectDeselectAllImageSetsCheckBox_CheckStateChanged);
			// 
			// _cleanRegistryCheckBox
			// 
			this._cleanRegistryCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._cleanRegistryCheckBox.AutoSize = true;
			this._cleanRegistryCheckBox.Location = new System.Drawing.Point(12, 382);
			this._cleanRegistryCheckBox.Name = "_cleanRegistryCheckBox";
			this._cleanRegistryCheckBox.Size = new System.Drawing.Size(135, 17);
			this._cleanRegistryCheckBox.TabIndex = 7;
			this._cleanRegistryCheckBox.Text = "Clean Registry Settings";
			this._cleanRegistryCheckBox.UseVisualStyleBackColor = true;
			this._cleanRegistryCheckBox.CheckedChanged += new System.EventHandler(this._cleanRegistryCheckBox_CheckedChanged);
			// 
			// CleanDeviceForm
			// 
			this.AcceptButton = this._okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(294, 439);
			this.Controls.Add(this._cleanRegistryCheckBox);
			this.Controls.Add(this._imageryGroupBox);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._okButton);
			this.Controls.Add(this._cleanSoftwareCheckBox);
			this.Controls.Add(this._cleanImageryCheckBox);
			this.Controls.Add(this._deviceGroupBox);
			this.Controls.Add(this._cleanProjectCheckBox);
			this.Controls.Add(this._projectGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "CleanDeviceForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Clean Device";
			this.TopMost = true;
			this._projectGroupBox.ResumeLayout(false);
			this._projectGroupBox.PerformLayout();
			this._deviceGroupBox.ResumeLayout(false);
			this._deviceGroupBox.PerformLayout();
			this._imageryGroupBox.ResumeLayout(false);
			this._imageryGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		bool _userEvent = true;

		private System.Windows.Forms.GroupBox _projectGroupBox;
		private System.Windows.Forms.CheckBox _cleanProjectCheckBox;
		private System.Windows.Forms.ListBox _selectedProjectListBox;

		private System.Windows.Forms.GroupBox _deviceGroupBox;
		private System.Windows.Forms.RadioButton _localMachineRadioButton;
		private System.Windows.Forms.RadioButton _activesyncDeviceRadioButton;

		private System.Windows.Forms.CheckBox _cleanImageryCheckBox;
		private System.Windows.Forms.CheckBox _cleanSoftwareCheckBox;
		private System.Windows.Forms.Button _okButton;
		private System.Windows.Forms.Button _cancelButton;

		private System.Windows.Forms.ListBox _selectedImageSetsListBox;
		private System.Windows.Forms.GroupBox _imageryGroupBox;

		private System.Windows.Forms.CheckBox _cleanRegistryCheckBox;

		private System.Windows.Forms.CheckBox _selectDeselectAllProjects;
		private System.Windows.Forms.CheckBox _selectDeselectAllImageSets;
	}
}
