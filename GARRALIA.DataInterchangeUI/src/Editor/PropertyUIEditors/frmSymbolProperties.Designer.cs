namespace GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors
{
    partial class frmSymbolProperties
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.comboBoxSymbol = new System.Windows.Forms.ComboBox();
            this.labelKey = new System.Windows.Forms.Label();
            this.textBoxKey = new System.Windows.Forms.TextBox();
            this.labelSymbol = new System.Windows.Forms.Label();
            this.checkBoxCustomColor = new System.Windows.Forms.CheckBox();
            this.buttonColor = new System.Windows.Forms.Button();
            this.checkBoxCustomSize = new System.Windows.Forms.CheckBox();
            this.numericUpDownSize = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSize)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(116, 136);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(219, 136);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // comboBoxSymbol
            // 
            this.comboBoxSymbol.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxSymbol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSymbol.FormattingEnabled = true;
            this.comboBoxSymbol.ItemHeight = 15;
            this.comboBoxSymbol.Location = new System.Drawing.Point(13, 75);
            this.comboBoxSymbol.Name = "comboBoxSymbol";
            this.comboBoxSymbol.Size = new System.Drawing.Size(88, 21);
            this.comboBoxSymbol.TabIndex = 2;
            this.comboBoxSymbol.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxSymbol_DrawItem);
            // 
            // labelKey
            // 
            this.labelKey.AutoSize = true;
            this.labelKey.Location = new System.Drawing.Point(13, 13);
            this.labelKey.Name = "labelKey";
            this.labelKey.Size = new System.Drawing.Size(28, 13);
            this.labelKey.TabIndex = 3;
            this.labelKey.Text = "Key:";
            // 
            // textBoxKey
            // 
            this.textBoxKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxKey.Location = new System.Drawing.Point(13, 30);
            this.textBoxKey.Name = "textBoxKey";
            this.textBoxKey.Size = new System.Drawing.Size(282, 20);
            this.textBoxKey.TabIndex = 4;
            // 
            // labelSymbol
            // 
            this.labelSymbol.AutoSize = true;
            this.labelSymbol.Location = new System.Drawing.Point(13, 58);
            this.labelSymbol.Name = "labelSymbol";
            this.labelSymbol.Size = new System.Drawing.Size(44, 13);
            this.labelSymbol.TabIndex = 5;
            this.labelSymbol.Text = "Symbol:";
            // 
            // checkBoxCustomColor
            // 
            this.checkBoxCustomColor.AutoSize = true;
            this.checkBoxCustomColor.Location = new System.Drawing.Point(116, 77);
            this.checkBoxCustomColor.Name = "checkBoxCustomColor";
            this.checkBoxCustomColor.Size = new System.Drawing.Size(88, 17);
            this.checkBoxCustomColor.TabIndex = 6;
            this.checkBoxCustomColor.Text = "Custom Color";
            this.checkBoxCustomColor.UseVisualStyleBackColor = true;
            this.checkBoxCustomColor.Click += new System.EventHandler(this.checkBoxCustomColor_Click);
            // 
            // buttonColor
            // 
            this.buttonColor.Location = new System.Drawing.Point(219, 73);
            this.buttonColor.Name = "buttonColor";
            this.buttonColor.Size = new System.Drawing.Size(75, 23);
            this.buttonColor.TabIndex = 7;
            this.buttonColor.Text = "Color ...";
            this.buttonColor.UseVisualStyleBackColor = true;
            this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
            // 
            // checkBoxCustomSize
            // 
            this.checkBoxCustomSize.AutoSize = true;
            this.checkBoxCustomSize.Location = new System.Drawing.Point(116, 110);
            this.checkBoxCustomSize.Name = "checkBoxCustomSize";
            this.checkBoxCustomSize.Size = new System.Drawing.Size(84, 17);
            this.checkBoxCustomSize.TabIndex = 8;
            this.checkBoxCustomSize.Text = "Custom Size";
            this.checkBoxCustomSize.UseVisualStyleBackColor = true;
            this.checkBoxCustomSize.Click += new System.EventHandler(this.checkBoxCustomSize_Click);
            // 
            // numericUpDownSize
            // 
            this.numericUpDownSize.Location = new System.Drawing.Point(219, 110);
            this.numericUpDownSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownSize.Name = "numericUpDownSize";
            this.numericUpDownSize.Size = new System.Drawing.Size(75, 20);
            this.numericUpDownSize.TabIndex = 10;
            this.numericUpDownSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownSize.ValueChanged += new System.EventHandler(this.numericUpDownSize_ValueChanged);
            // 
            // frmSymbolProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(307, 174);
            this.Controls.Add(this.numericUpDownSize);
            this.Controls.Add(this.checkBoxCustomSize);
            this.Controls.Add(this.buttonColor);
            this.Controls.Add(this.checkBoxCustomColor);
            this.Controls.Add(this.labelSymbol);
            this.Controls.Add(this.textBoxKey);
            this.Controls.Add(this.labelKey);
            this.Controls.Add(this.comboBoxSymbol);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Name = "frmSymbolProperties";
            this.Text = "Custom Symbol Properties";
            this.Load += new System.EventHandler(this.frmSymbolProperties_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ComboBox comboBoxSymbol;
        private System.Windows.Forms.Label labelKey;
        private System.Windows.Forms.TextBox textBoxKey;
        private System.Windows.Forms.Label labelSymbol;
        private System.Windows.Forms.CheckBox checkBoxCustomColor;
        private System.Windows.Forms.Button buttonColor;
        private System.Windows.Forms.CheckBox checkBoxCustomSize;
        private System.Windows.Forms.NumericUpDown numericUpDownSize;
    }
}
