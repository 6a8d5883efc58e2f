namespace GARRALIA.DataInterchangeUI.FieldCast
{
  partial class FontWarning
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
    private void InitializeComponent()
    {
      this.label1 = new System.Windows.Forms.Label();
      this._dontShowMessageCheckBox = new System.Windows.Forms.CheckBox();
      this._continueAndDownload = new System.Windows.Forms.Button();
      this._continueWithoutDownload = new System.Windows.Forms.Button();
      this._cancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(12, 9);
      this.label1.MaximumSize = new System.Drawing.Size(400, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(399, 39);
      this.label1.TabIndex = 0;
      this.label1.Text = "Project was collected with fonts which are not installed on this device. Download" +
          " fonts to enable them?";
      // 
      // _dontShowMessageCheckBox
      // 
      this._dontShowMessageCheckBox.AutoSize = true;
      this._dontShowMessageCheckBox.Location = new System.Drawing.Point(59, 128);
      this._dontShowMessageCheckBox.Name = "_dontShowMessageCheckBox";
      this._dontShowMessageCheckBox.Size = new System.Drawing.Size(319, 17);
      this._dontShowMessageCheckBox.TabIndex = 1;
      this._dontShowMessageCheckBox.Text = "Don\'t show this message in the future (Always download fonts)";
      this._dontShowMessageCheckBox.UseVisualStyleBackColor = true;
      // 
      // _continueAndDownload
      // 
      this._continueAndDownload.Location = new System.Drawing.Point(12, 70);
      this._continueAndDownload.Name = "_continueAndDownload";
      this._continueAndDownload.Size = new System.Drawing.Size(178, 23);
      this._continueAndDownload.TabIndex = 2;
      this._continueAndDownload.Text = "Continue and Download Fonts";
      this._continueAndDownload.UseVisualStyleBackColor = true;
      this._continueAndDownload.Click += new System.EventHandler(this._continueAndDownload_Click);
      // 
      // _continueWithoutDownload
      // 
      this._continueWithoutDownload.Location = new System.Drawing.Point(233, 70);
      this._continueWithoutDownload.Name = "_continueWithoutDownload";
      this._continueWithoutDownload.Size = new System.Drawing.Size(178, 23);
      this._continueWithoutDownload.TabIndex = 3;
      this._continueWithoutDownload.Text = "Continue Without Fonts";
      this._continueWithoutDownload.UseVisualStyleBackColor = true;
      this._continueWithoutDownload.Click += new System.EventHandler(this._continueWithoutDownload_Click);
      // 
      // _cancel
      // 
      this._cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._cancel.Location = new System.Drawing.Point(123, 99);
      this._cancel.Name = "_cancel";
      this._cancel.Size = new System.Drawing.Size(178, 23);
      this._cancel.TabIndex = 4;
      this._cancel.Text = "Cancel";
      this._cancel.UseVisualStyleBackColor = true;
      this._cancel.Click += new System.EventHandler(this._cancel_Click);
      // 
      // FontWarning
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._cancel;
      this.ClientSize = new System.Drawing.Size(425, 163);
      this.ControlBox = false;
      this.Controls.Add(this._cancel);
      this.Controls.Add(this._continueWithoutDownload);
      this.Controls.Add(this._continueAndDownload);
      this.Controls.Add(this._dontShowMessageCheckBox);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.Name = "FontWarning";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Font Warning";
      this.Shown += new System.EventHandler(this.FontWarning_Shown);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.CheckBox _dontShowMessageCheckBox;
    private System.Windows.Forms.Button _continueAndDownload;
    private System.Windows.Forms.Button _continueWithoutDownload;
    private System.Windows.Forms.Button _cancel;
  }
}
