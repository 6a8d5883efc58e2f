namespace GARRALIA.DataInterchangeUI.FieldCast
{
	partial class UploadProjectForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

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
		private void InitializeComponent()
		{
			this._projectListView = new System.Windows.Forms.ListView();
			this._projectIDColumnHeader = new System.Windows.Forms.ColumnHeader();
			this._projectNameColumnHeader = new System.Windows.Forms.ColumnHeader();
			this._downloadedDateTimeColumnHeader = new System.Windows.Forms.ColumnHeader();
			this._projectCommentsColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this._uploadButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this._showAllProjectsCheckBox = new System.Windows.Forms.CheckBox();
			this._crpcRadioButton = new System.Windows.Forms.RadioButton();
			this._localMachineRadioButton = new System.Windows.Forms.RadioButton();
			this._deviceGroupBox = new System.Windows.Forms.GroupBox();
			this._activeSyncDeviceRadioButton = new System.Windows.Forms.RadioButton();
			this._deviceGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// _projectListView
			// 
			this._projectListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._projectListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._projectIDColumnHeader,
            this._projectNameColumnHeader,
            this._downloadedDateTimeColumnHeader,
            this._projectCommentsColumnHeader});
			this._projectListView.FullRowSelect = true;
			this._projectListView.GridLines = true;
			this._projectListView.Location = new System.Drawing.Point(12, 142);
			this._projectListView.MultiSelect = false;
			this._projectListView.Name = "_projectListView";
			this._projectListView.Size = new System.Drawing.Size(405, 123);
			this._projectListView.TabIndex = 0;
			this._projectListView.UseCompatibleStateImageBehavior = false;
			this._projectListView.View = System.Windows.Forms.View.Details;
			this._projectListView.SelectedIndexChanged += new System.EventHandler(this._projectListView_SelectedIndexChanged);
			this._projectListView.DoubleClick += new System.EventHandler(this._uploadButton_Click);
			this._projectListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this._projectListView_KeyDown);
			// 
			// _projectIDColumnHeader
			// 
			this._projectIDColumnHeader.Text = "ProjectID";
			this._projectIDColumnHeader.Width = 0;
			// 
			// _projectNameColumnHeader
			// 
			this._projectNameColumnHeader.Text = "Project Name";
			this._projectNameColumnHeader.Width = 102;
			// 
			// _downloadedDateTimeColumnHeader
			// 
			this._downloadedDateTimeColumnHeader.Text = "Downloaded Date/Time";
			this._downloadedDateTimeColumnHeader.Width = 130;
			// 
			// _projectCommentsColumnHeader
			// 
			this._projectCommentsColumnHeader.Text = "Comments";
			this._projectCommentsColumnHeader.Width = 169;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 123);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(164, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Please select a project to upload:";
			// 
			// _uploadButton
			// 
			this._uploadButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this._uploadButton.Location = new System.Drawing.Point(146, 294);
			this._uploadButton.Name = "_uploadButton";
			this._uploadButton.Size = new System.Drawing.Size(75, 23);
			this._uploadButton.TabIndex = 2;
			this._uploadButton.Text = "Upload";
			this._uploadButton.UseVisualStyleBackColor = true;
			this._uploadButton.Click += new System.EventHandler(this._uploadButton_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(227, 294);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(75, 23);
			this._cancelButton.TabIndex = 3;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.UseVisualStyleBackColor = true;
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// _showAllProjectsCheckBox
			// 
			this._showAllProjectsCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._showAllProjectsCheckBox.AutoSize = true;
			this._showAllProjectsCheckBox.Location = new System.Drawing.Point(12, 271);
			this._showAllProjectsCheckBox.Name = "_showAllProjectsCheckBox";
			this._showAllProjectsCheckBox.Size = new System.Drawing.Size(154, 17);
			this._showAllProjectsCheckBox.TabIndex = 4;
			this._showAllProjectsCheckBox.Text = "Show All Available Projects";
			this._showAllProjectsCheckBox.UseVisualStyleBackColor = true;
			this._showAllProjectsCheckBox.CheckedChanged += new System.EventHandler(this._showAllProjectsCheckBox_CheckedChanged);
			// 
			// _crpcRadioButton
			// 
			this._crpcRadioButton.AutoSize = true;
			this._crpcRadioButton.Location = new System.Drawing.Point(6, 65);
			this._crpcRadioButton.Name = "_crpcRadioButton";
			this._crpcRadioButton.Size = new System.Drawing.Size(146, 17);
			this._crpcRadioButton.TabIndex = 2;
			this._crpcRadioButton.TabStop = true;
			this._crpcRadioButton.Text = "Remote Project Container";
			this._crpcRadioButton.UseVisualStyleBackColor = true;
			this._crpcRadioButton.CheckedChanged += new System.EventHandler(this.UpdateData);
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
			this._localMachineRadioButton.CheckedChanged += new System.EventHandler(this.UpdateData);
			// 
			// _deviceGroupBox
			// 
			this._deviceGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._deviceGroupBox.Controls.Add(this._crpcRadioButton);
			this._deviceGroupBox.Controls.Add(this._localMachineRadioButton);
			this._deviceGroupBox.Controls.Add(this._activeSyncDeviceRadioButton);
			this._deviceGroupBox.Location = new System.Drawing.Point(15, 12);
			this._deviceGroupBox.Name = "_deviceGroupBox";
			this._deviceGroupBox.Size = new System.Drawing.Size(401, 100);
			this._deviceGroupBox.TabIndex = 5;
			this._deviceGroupBox.TabStop = false;
			this._deviceGroupBox.Text = "Device";
			// 
			// _activeSyncDeviceRadioButton
			// 
			this._activeSyncDeviceRadioButton.AutoSize = true;
			this._activeSyncDeviceRadioButton.Location = new System.Drawing.Point(6, 19);
			this._activeSyncDeviceRadioButton.Name = "_activeSyncDeviceRadioButton";
			this._activeSyncDeviceRadioButton.Size = new System.Drawing.Size(79, 17);
			this._activeSyncDeviceRadioButton.TabIndex = 0;
			this._activeSyncDeviceRadioButton.TabStop = true;
			this._activeSyncDeviceRadioButton.Text = "ActiveSync";
			this._activeSyncDeviceRadioButton.UseVisualStyleBackColor = true;
			this._activeSyncDeviceRadioButton.CheckedChanged += new System.EventHandler(this.UpdateData);
			// 
			// UploadProjectForm
			// 
			this.AcceptButton = this._uploadButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(428, 337);
			this.Controls.Add(this._deviceGroupBox);
			this.Controls.Add(this._showAllProjectsCheckBox);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._uploadButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this._projectListView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximumSize = new System.Drawing.Size(444, 371);
			this.Name = "UploadProjectForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Upload Project";
			this.TopMost = true;
			this._deviceGroupBox.ResumeLayout(false);
			this._deviceGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.ListView _projectListView;
		private System.Windows.Forms.ColumnHeader _projectIDColumnHeader;
		private System.Windows.Forms.ColumnHeader _projectNameColumnHeader;
		private System.Windows.Forms.ColumnHeader _downloadedDateTimeColumnHeader;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button _uploadButton;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.ColumnHeader _projectCommentsColumnHeader;
		private System.Windows.Forms.CheckBox _showAllProjectsCheckBox;
		private System.Windows.Forms.RadioButton _crpcRadioButton;
		private System.Windows.Forms.RadioButton _localMachineRadioButton;
		private System.Windows.Forms.GroupBox _deviceGroupBox;
		private System.Windows.Forms.RadioButton _activeSyncDeviceRadioButton;
	}
}
