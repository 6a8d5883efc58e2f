namespace GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors
{
    partial class EquationEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EquationEditor));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.insertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.operatorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._plusMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._minusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.functionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sQRTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sINToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cOSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tANToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aSINToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aCOSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aBSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aTANToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._equationTextBox = new System.Windows.Forms.TextBox();
            this._equationInstructions = new System.Windows.Forms.Label();
            this._insertAttributeListBox = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.insertToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(574, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(12, 20);
            // 
            // insertToolStripMenuItem
            // 
            this.insertToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.operatorsToolStripMenuItem,
            this.functionsToolStripMenuItem});
            this.insertToolStripMenuItem.Name = "insertToolStripMenuItem";
            this.insertToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.insertToolStripMenuItem.Text = "Insert";
            // 
            // operatorsToolStripMenuItem
            // 
            this.operatorsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._plusMenuItem,
            this._minusToolStripMenuItem,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4});
            this.operatorsToolStripMenuItem.Name = "operatorsToolStripMenuItem";
            this.operatorsToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.operatorsToolStripMenuItem.Text = "Operators";
            // 
            // _plusMenuItem
            // 
            this._plusMenuItem.Name = "_plusMenuItem";
            this._plusMenuItem.Size = new System.Drawing.Size(82, 22);
            this._plusMenuItem.Text = "+";
            this._plusMenuItem.BackColorChanged += new System.EventHandler(this._insertText);
            this._plusMenuItem.Click += new System.EventHandler(this._insertText);
            // 
            // _minusToolStripMenuItem
            // 
            this._minusToolStripMenuItem.Name = "_minusToolStripMenuItem";
            this._minusToolStripMenuItem.Size = new System.Drawing.Size(82, 22);
            this._minusToolStripMenuItem.Text = "-";
            this._minusToolStripMenuItem.Click += new System.EventHandler(this._insertText);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(82, 22);
            this.toolStripMenuItem3.Text = "*";
            this.toolStripMenuItem3.Click += new System.EventHandler(this._insertText);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(82, 22);
            this.toolStripMenuItem4.Text = "/";
            this.toolStripMenuItem4.Click += new System.EventHandler(this._insertText);
            // 
            // functionsToolStripMenuItem
            // 
            this.functionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sQRTToolStripMenuItem,
            this.sINToolStripMenuItem,
            this.cOSToolStripMenuItem,
            this.tANToolStripMenuItem,
            this.aSINToolStripMenuItem,
            this.aCOSToolStripMenuItem,
            this.aBSToolStripMenuItem,
            this.aTANToolStripMenuItem});
            this.functionsToolStripMenuItem.Name = "functionsToolStripMenuItem";
            this.functionsToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.functionsToolStripMenuItem.Text = "Functions";
            // 
            // sQRTToolStripMenuItem
            // 
            this.sQRTToolStripMenuItem.Name = "sQRTToolStripMenuItem";
            this.sQRTToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.sQRTToolStripMenuItem.Text = "SQRT";
            this.sQRTToolStripMenuItem.Click += new System.EventHandler(this._insertText);
            // 
            // sINToolStripMenuItem
            // 
            this.sINToolStripMenuItem.Name = "sINToolStripMenuItem";
            this.sINToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.sINToolStripMenuItem.Text = "SIN";
            this.sINToolStripMenuItem.Click += new System.EventHandler(this._insertText);
            // 
            // cOSToolStripMenuItem
            // 
            this.cOSToolStripMenuItem.Name = "cOSToolStripMenuItem";
            this.cOSToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.cOSToolStripMenuItem.Text = "COS";
            this.cOSToolStripMenuItem.Click += new System.EventHandler(this._insertText);
            // 
            // tANToolStripMenuItem
            // 
            this.tANToolStripMenuItem.Name = "tANToolStripMenuItem";
            this.tANToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.tANToolStripMenuItem.Text = "TAN";
            this.tANToolStripMenuItem.Click += new System.EventHandler(this._insertText);
            // 
            // aSINToolStripMenuItem
            // 
            this.aSINToolStripMenuItem.Name = "aSINToolStripMenuItem";
            this.aSINToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.aSINToolStripMenuItem.Text = "ASIN";
            this.aSINToolStripMenuItem.Click += new System.EventHandler(this._insertText);
            // 
            // aCOSToolStripMenuItem
            // 
            this.aCOSToolStripMenuItem.Name = "aCOSToolStripMenuItem";
            this.aCOSToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.aCOSToolStripMenuItem.Text = "ACOS";
            this.aCOSToolStripMenuItem.Click += new System.EventHandler(this._insertText);
            // 
            // aBSToolStripMenuItem
            // 
            this.aBSToolStripMenuItem.Name = "aBSToolStripMenuItem";
            this.aBSToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.aBSToolStripMenuItem.Text = "ABS";
            this.aBSToolStripMenuItem.Click += new System.EventHandler(this._insertText);
            // 
            // aTANToolStripMenuItem
            // 
            this.aTANToolStripMenuItem.Name = "aTANToolStripMenuItem";
            this.aTANToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.aTANToolStripMenuItem.Text = "ATAN";
            this.aTANToolStripMenuItem.Click += new System.EventHandler(this._insertText);
            // 
            // _equationTextBox
            // 
            this._equationTextBox.Location = new System.Drawing.Point(15, 233);
            this._equationTextBox.Name = "_equationTextBox";
            this._equationTextBox.Size = new System.Drawing.Size(547, 20);
            this._equationTextBox.TabIndex = 1;
            // 
            // _equationInstructions
            // 
            this._equationInstructions.AutoSize = true;
            this._equationInstructions.Location = new System.Drawing.Point(12, 24);
            this._equationInstructions.Name = "_equationInstructions";
            this._equationInstructions.Size = new System.Drawing.Size(453, 195);
            this._equationInstructions.TabIndex = 2;
            this._equationInstructions.Text = resources.GetString("_equationInstructions.Text");
            // 
            // _insertAttributeListBox
            // 
            this._insertAttributeListBox.FormattingEnabled = true;
            this._insertAttributeListBox.Location = new System.Drawing.Point(265, 110);
            this._insertAttributeListBox.Name = "_insertAttributeListBox";
            this._insertAttributeListBox.Size = new System.Drawing.Size(297, 108);
            this._insertAttributeListBox.TabIndex = 3;
            this._insertAttributeListBox.DoubleClick += new System.EventHandler(this._insertAttributeListBox_DoubleClick);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(262, 94);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Attributes:";
            // 
            // _okButton
            // 
            this._okButton.Location = new System.Drawing.Point(406, 267);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 5;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Location = new System.Drawing.Point(487, 267);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 6;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // EquationEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(574, 302);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._insertAttributeListBox);
            this.Controls.Add(this._equationInstructions);
            this.Controls.Add(this._equationTextBox);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "EquationEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Equation Editor";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem insertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem operatorsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _plusMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _minusToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem functionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sQRTToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sINToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cOSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tANToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aSINToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aCOSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aTANToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aBSToolStripMenuItem;
        private System.Windows.Forms.TextBox _equationTextBox;
        private System.Windows.Forms.Label _equationInstructions;
        private System.Windows.Forms.ListBox _insertAttributeListBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
    }
}
