namespace GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors {
    partial class FormatSelectionForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this._vgaLandscapeRadioButton = new System.Windows.Forms.RadioButton();
            this._vgaPortraitRadioButton = new System.Windows.Forms.RadioButton();
            this._qvgaLandscapeRadioButton = new System.Windows.Forms.RadioButton();
            this._qvgaPortraitRadioButton = new System.Windows.Forms.RadioButton();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._tabletLandscapeRadioButton = new System.Windows.Forms.RadioButton();
            this._tabletPortraitRadioButton = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // _vgaLandscapeRadioButton
            // 
            this._vgaLandscapeRadioButton.AutoSize = true;
            this._vgaLandscapeRadioButton.Location = new System.Drawing.Point(12, 132);
            this._vgaLandscapeRadioButton.Name = "_vgaLandscapeRadioButton";
            this._vgaLandscapeRadioButton.Size = new System.Drawing.Size(109, 17);
            this._vgaLandscapeRadioButton.TabIndex = 7;
            this._vgaLandscapeRadioButton.TabStop = true;
            this._vgaLandscapeRadioButton.Text = "VGA - Landscape";
            this._vgaLandscapeRadioButton.UseVisualStyleBackColor = true;
            // 
            // _vgaPortraitRadioButton
            // 
            this._vgaPortraitRadioButton.AutoSize = true;
            this._vgaPortraitRadioButton.Location = new System.Drawing.Point(12, 106);
            this._vgaPortraitRadioButton.Name = "_vgaPortraitRadioButton";
            this._vgaPortraitRadioButton.Size = new System.Drawing.Size(89, 17);
            this._vgaPortraitRadioButton.TabIndex = 6;
            this._vgaPortraitRadioButton.TabStop = true;
            this._vgaPortraitRadioButton.Text = "VGA - Portrait";
            this._vgaPortraitRadioButton.UseVisualStyleBackColor = true;
            // 
            // _qvgaLandscapeRadioButton
            // 
            this._qvgaLandscapeRadioButton.AutoSize = true;
            this._qvgaLandscapeRadioButton.Location = new System.Drawing.Point(12, 35);
            this._qvgaLandscapeRadioButton.Name = "_qvgaLandscapeRadioButton";
            this._qvgaLandscapeRadioButton.Size = new System.Drawing.Size(117, 17);
            this._qvgaLandscapeRadioButton.TabIndex = 5;
            this._qvgaLandscapeRadioButton.TabStop = true;
            this._qvgaLandscapeRadioButton.Text = "QVGA - Landscape";
            this._qvgaLandscapeRadioButton.UseVisualStyleBackColor = true;
            // 
            // _qvgaPortraitRadioButton
            // 
            this._qvgaPortraitRadioButton.AutoSize = true;
            this._qvgaPortraitRadioButton.Location = new System.Drawing.Point(12, 12);
            this._qvgaPortraitRadioButton.Name = "_qvgaPortraitRadioButton";
            this._qvgaPortraitRadioButton.Size = new System.Drawing.Size(97, 17);
            this._qvgaPortraitRadioButton.TabIndex = 4;
            this._qvgaPortraitRadioButton.TabStop = true;
            this._qvgaPortraitRadioButton.Text = "QVGA - Portrait";
            this._qvgaPortraitRadioButton.UseVisualStyleBackColor = true;
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._okButton.Location = new System.Drawing.Point(12, 171);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 8;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._cancelButton.Location = new System.Drawing.Point(93, 171);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 9;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // _tabletLandscapeRadioButton
            // 
            this._tabletLandscapeRadioButton.AutoSize = true;
            this._tabletLandscapeRadioButton.Location = new System.Drawing.Point(12, 81);
            this._tabletLandscapeRadioButton.Name = "_tabletLandscapeRadioButton";
            this._tabletLandscapeRadioButton.Size = new System.Drawing.Size(117, 17);
            this._tabletLandscapeRadioButton.TabIndex = 11;
            this._tabletLandscapeRadioButton.TabStop = true;
            this._tabletLandscapeRadioButton.Text = "Tablet - Landscape";
            this._tabletLandscapeRadioButton.UseVisualStyleBackColor = true;
            // 
            // _tabletPortraitRadioButton
            // 
            this._tabletPortraitRadioButton.AutoSize = true;
            this._tabletPortraitRadioButton.Location = new System.Drawing.Point(12, 58);
            this._tabletPortraitRadioButton.Name = "_tabletPortraitRadioButton";
            this._tabletPortraitRadioButton.Size = new System.Drawing.Size(97, 17);
            this._tabletPortraitRadioButton.TabIndex = 10;
            this._tabletPortraitRadioButton.TabStop = true;
            this._tabletPortraitRadioButton.Text = "Tablet - Portrait";
            this._tabletPortraitRadioButton.UseVisualStyleBackColor = true;
            // 
            // FormatSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(185, 206);
            this.ControlBox = false;
            this.Controls.Add(this._tabletLandscapeRadioButton);
            this.Controls.Add(this._tabletPortraitRadioButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._vgaLandscapeRadioButton);
            this.Controls.Add(this._vgaPortraitRadioButton);
            this.Controls.Add(this._qvgaLandscapeRadioButton);
            this.Controls.Add(this._qvgaPortraitRadioButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormatSelectionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select a format:";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton _vgaLandscapeRadioButton;
        private System.Windows.Forms.RadioButton _vgaPortraitRadioButton;
        private System.Windows.Forms.RadioButton _qvgaLandscapeRadioButton;
        private System.Windows.Forms.RadioButton _qvgaPortraitRadioButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.RadioButton _tabletLandscapeRadioButton;
        private System.Windows.Forms.RadioButton _tabletPortraitRadioButton;
    }
}
