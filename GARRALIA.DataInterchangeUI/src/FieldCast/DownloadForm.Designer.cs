namespace GARRALIA.DataInterchangeUI.FieldCast {
  partial class DownloadForm {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.GroupBox _deviceGroupBox;
    private System.Windows.Forms.RadioButton _crpcRadioButton;
    private System.Windows.Forms.RadioButton _localMachineRadioButton;
    private System.Windows.Forms.RadioButton _activesyncDeviceRadioButton;
    private System.Windows.Forms.CheckBox _projectLayersCheckBox;
    private System.Windows.Forms.CheckBox _imageryCheckBox;
    private System.Windows.Forms.Button _downloadButton;
    private System.Windows.Forms.Button _cancelButton;
    private System.Windows.Forms.TextBox _projectCommentsTextBox;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox _alternateProjectNameTextBox;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.RadioButton _fileSystemRadioButton;
    private System.Windows.Forms.TextBox _userNameTextBox;
    private System.Windows.Forms.Label label4;
    // An ElementHost holding the WPF SelectionCriteriaView, made by CreateSelectionCriteriaHost: no WPF type in the
    // fields or here, so the form loads where WPF is absent (Mono).
    private System.Windows.Forms.Control elementHost1;
    private object _selectionCriteriaView;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this._deviceGroupBox = new System.Windows.Forms.GroupBox();
      this._fileSystemRadioButton = new System.Windows.Forms.RadioButton();
      this._crpcRadioButton = new System.Windows.Forms.RadioButton();
      this._localMachineRadioButton = new System.Windows.Forms.RadioButton();
      this._activesyncDeviceRadioButton = new System.Windows.Forms.RadioButton();
      this._projectLayersCheckBox = new System.Windows.Forms.CheckBox();
      this._imageryCheckBox = new System.Windows.Forms.CheckBox();
      this._downloadButton = new System.Windows.Forms.Button();
      this._cancelButton = new System.Windows.Forms.Button();
      this._projectCommentsTextBox = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this._alternateProjectNameTextBox = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this._userNameTextBox = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.elementHost1 = CreateSelectionCriteriaHost();
      this._deviceGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // _deviceGroupBox
      // 
      this._deviceGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this._deviceGroupBox.Controls.Add(this._fileSystemRadioButton);
      this._deviceGroupBox.Controls.Add(this._crpcRadioButton);
      this._deviceGroupBox.Controls.Add(this._localMachineRadioButton);
      this._deviceGroupBox.Controls.Add(this._activesyncDeviceRadioButton);
      this._deviceGroupBox.Location = new System.Drawing.Point(12, 12);
      this._deviceGroupBox.Name = "_deviceGroupBox";
      this._deviceGroupBox.Size = new System.Drawing.Size(492, 114);
      this._deviceGroupBox.TabIndex = 0;
      this._deviceGroupBox.TabStop = false;
      this._deviceGroupBox.Text = "Device";
      // 
      // _fileSystemRadioButton
      // 
      this._fileSystemRadioButton.AutoSize = true;
      this._fileSystemRadioButton.Location = new System.Drawing.Point(6, 88);
      this._fileSystemRadioButton.Name = "_fileSystemRadioButton";
      this._fileSystemRadioButton.Size = new System.Drawing.Size(129, 17);
      this._fileSystemRadioButton.TabIndex = 3;
      this._fileSystemRadioButton.TabStop = true;
      this._fileSystemRadioButton.Text = "File System / SD Card";
      this._fileSystemRadioButton.UseVisualStyleBackColor = true;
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
      this._activesyncDeviceRadioButton.Location = new System.Drawing.Point(6, 19);
      this._activesyncDeviceRadioButton.Name = "_activesyncDeviceRadioButton";
      this._activesyncDeviceRadioButton.Size = new System.Drawing.Size(79, 17);
      this._activesyncDeviceRadioButton.TabIndex = 0;
      this._activesyncDeviceRadioButton.TabStop = true;
      this._activesyncDeviceRadioButton.Text = "ActiveSync";
      this._activesyncDeviceRadioButton.UseVisualStyleBackColor = true;
      this._activesyncDeviceRadioButton.CheckedChanged += new System.EventHandler(this._activesyncDeviceRadioButton_CheckedChanged);
      // 
      // _projectLayersCheckBox
      // 
      this._projectLayersCheckBox.AutoSize = true;
      this._projectLayersCheckBox.Checked = true;
      this._projectLayersCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      this._projectLayersCheckBox.Location = new System.Drawing.Point(12, 132);
      this._projectLayersCheckBox.Name = "_projectLayersCheckBox";
      this._projectLayersCheckBox.Size = new System.Drawing.Size(181, 17);
      this._projectLayersCheckBox.TabIndex = 1;
      this._projectLayersCheckBox.Text = "Project (Layers / Tables / Forms)";
      this._projectLayersCheckBox.UseVisualStyleBackColor = true;
      this._projectLayersCheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
      // 
      // _imageryCheckBox
      // 
      this._imageryCheckBox.AutoSize = true;
      this._imageryCheckBox.Location = new System.Drawing.Point(12, 181);
      this._imageryCheckBox.Name = "_imageryCheckBox";
      this._imageryCheckBox.Size = new System.Drawing.Size(63, 17);
      this._imageryCheckBox.TabIndex = 2;
      this._imageryCheckBox.Text = "Imagery";
      this._imageryCheckBox.UseVisualStyleBackColor = true;
      this._imageryCheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
      // 
      // _downloadButton
      // 
      this._downloadButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this._downloadButton.Location = new System.Drawing.Point(169, 486);
      this._downloadButton.Name = "_downloadButton";
      this._downloadButton.Size = new System.Drawing.Size(75, 23);
      this._downloadButton.TabIndex = 3;
      this._downloadButton.Text = "Download";
      this._downloadButton.UseVisualStyleBackColor = true;
      this._downloadButton.Click += new System.EventHandler(this._downloadButton_Click);
      // 
      // _cancelButton
      // 
      this._cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this._cancelButton.CausesValidation = false;
      this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._cancelButton.Location = new System.Drawing.Point(250, 486);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new System.Drawing.Size(75, 23);
      this._cancelButton.TabIndex = 4;
      this._cancelButton.Text = "Cancel";
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
      // 
      // _projectCommentsTextBox
      // 
      this._projectCommentsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
      this._projectCommentsTextBox.Location = new System.Drawing.Point(12, 221);
      this._projectCommentsTextBox.Multiline = true;
      this._projectCommentsTextBox.Name = "_projectCommentsTextBox";
      this._projectCommentsTextBox.Size = new System.Drawing.Size(492, 39);
      this._projectCommentsTextBox.TabIndex = 5;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(12, 205);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(143, 13);
      this.label1.TabIndex = 6;
      this.label1.Text = "Project Comments (Optional):";
      // 
      // _alternateProjectNameTextBox
      // 
      this._alternateProjectNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
      this._alternateProjectNameTextBox.Enabled = false;
      this._alternateProjectNameTextBox.Location = new System.Drawing.Point(124, 155);
      this._alternateProjectNameTextBox.Name = "_alternateProjectNameTextBox";
      this._alternateProjectNameTextBox.Size = new System.Drawing.Size(380, 20);
      this._alternateProjectNameTextBox.TabIndex = 8;
      this._alternateProjectNameTextBox.TextChanged += new System.EventHandler(this._alternateProjectNameTextBox_TextChanged);
      this._alternateProjectNameTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this._alternateProjectNameTextBox_KeyDown);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(17, 158);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(74, 13);
      this.label2.TabIndex = 11;
      this.label2.Text = "Project Name:";
      // 
      // _userNameTextBox
      // 
      this._userNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._userNameTextBox.Location = new System.Drawing.Point(12, 279);
      this._userNameTextBox.Name = "_userNameTextBox";
      this._userNameTextBox.Size = new System.Drawing.Size(492, 20);
      this._userNameTextBox.TabIndex = 13;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(12, 263);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(58, 13);
      this.label4.TabIndex = 14;
      this.label4.Text = "Username:";
      // 
      // elementHost1
      // 
      this.elementHost1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.elementHost1.Location = new System.Drawing.Point(12, 305);
      this.elementHost1.Name = "elementHost1";
      this.elementHost1.Size = new System.Drawing.Size(492, 175);
      this.elementHost1.TabIndex = 15;
      this.elementHost1.Text = "elementHost1";
      // 
      // DownloadForm
      // 
      this.AcceptButton = this._downloadButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._cancelButton;
      this.ClientSize = new System.Drawing.Size(516, 521);
      this.Controls.Add(this.elementHost1);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label4);
      this.Controls.Add(this._alternateProjectNameTextBox);
      this.Controls.Add(this._userNameTextBox);
      this.Controls.Add(this.label1);
      this.Controls.Add(this._projectCommentsTextBox);
      this.Controls.Add(this._cancelButton);
      this.Controls.Add(this._downloadButton);
      this.Controls.Add(this._imageryCheckBox);
      this.Controls.Add(this._projectLayersCheckBox);
      this.Controls.Add(this._deviceGroupBox);
      this.Name = "DownloadForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Download Project";
      this.TopMost = true;
      this._deviceGroupBox.ResumeLayout(false);
      this._deviceGroupBox.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
