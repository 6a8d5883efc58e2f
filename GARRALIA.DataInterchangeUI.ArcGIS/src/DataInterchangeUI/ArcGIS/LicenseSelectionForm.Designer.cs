namespace GARRALIA.DataInterchangeUI.ArcGIS
{
    partial class LicenseSelectionForm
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

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this._midaliaStudioRadioButton = new System.Windows.Forms.RadioButton();
            this._midaliaLiteRadioButton = new System.Windows.Forms.RadioButton();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._noneRadioButton = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(264, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Which type of " + GARRALIA.Util.Configuration.OEM.ShortName + " license would you like to use?";
            // 
            // _midaliaStudioRadioButton
            // 
            this._midaliaStudioRadioButton.AutoSize = true;
            this._midaliaStudioRadioButton.Location = new System.Drawing.Point(15, 74);
            this._midaliaStudioRadioButton.Name = "_midaliaStudioRadioButton";
            this._midaliaStudioRadioButton.Size = new System.Drawing.Size(85, 17);
            this._midaliaStudioRadioButton.TabIndex = 1;
            this._midaliaStudioRadioButton.Text = GARRALIA.Util.Configuration.OEM.ShortName + " Studio";
            this._midaliaStudioRadioButton.UseVisualStyleBackColor = true;
            this._midaliaStudioRadioButton.CheckedChanged += new System.EventHandler(this._midaliaStudioRadioButton_CheckedChanged);
            // 
            // _midaliaLiteRadioButton
            // 
            this._midaliaLiteRadioButton.AutoSize = true;
            this._midaliaLiteRadioButton.Location = new System.Drawing.Point(15, 51);
            this._midaliaLiteRadioButton.Name = "_midaliaLiteRadioButton";
            this._midaliaLiteRadioButton.Size = new System.Drawing.Size(89, 17);
            this._midaliaLiteRadioButton.TabIndex = 2;
            this._midaliaLiteRadioButton.Text = GARRALIA.Util.Configuration.OEM.ShortName + " Lite";
            this._midaliaLiteRadioButton.UseVisualStyleBackColor = true;
            this._midaliaLiteRadioButton.CheckedChanged += new System.EventHandler(this._midaliaLiteRadioButton_CheckedChanged);
            // 
            // _okButton
            // 
            this._okButton.Location = new System.Drawing.Point(120, 91);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 3;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(201, 91);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 4;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // _noneRadioButton
            // 
            this._noneRadioButton.AutoSize = true;
            this._noneRadioButton.Checked = true;
            this._noneRadioButton.Location = new System.Drawing.Point(15, 28);
            this._noneRadioButton.Name = "_noneRadioButton";
            this._noneRadioButton.Size = new System.Drawing.Size(51, 17);
            this._noneRadioButton.TabIndex = 5;
            this._noneRadioButton.TabStop = true;
            this._noneRadioButton.Text = "None";
            this._noneRadioButton.UseVisualStyleBackColor = true;
            // 
            // LicenseSelectionForm
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(287, 126);
            this.Controls.Add(this._noneRadioButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._midaliaLiteRadioButton);
            this.Controls.Add(this._midaliaStudioRadioButton);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "LicenseSelectionForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = GARRALIA.Util.Configuration.OEM.ShortName + " License Selection";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LicenseSelectionForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton _midaliaStudioRadioButton;
        private System.Windows.Forms.RadioButton _midaliaLiteRadioButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.RadioButton _noneRadioButton;
    }
}
