/*
 * Small search prompt whose caller reads SearchText and UseWholeWord after the form closes. The
 * Find button only closes the form, and pressing Return anywhere in it acts as a click on Find.
 */
using System;
using System.Windows.Forms;

namespace GARRALIA.DataInterchangeUI.Editor
{
    public class SelectAttributesForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private TextBox _attributeTextBox;
        private CheckBox _matchWholeWordCheckBox;
        private Button _findButton;
        private Label label1;

        public SelectAttributesForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// selectType names what is searched, for example "Tables" gives the title "Select Tables"
        /// and the label "Find tables containing:".
        /// </summary>
        public SelectAttributesForm(string selectType)
            : this()
        {
            Text = "Select " + selectType;
            label1.Text = String.Format("Find {0} containing:", selectType.ToLower());
        }

        public string SearchText
        {
            get { return _attributeTextBox.Text; }
        }

        public bool UseWholeWord
        {
            get { return _matchWholeWordCheckBox.Checked; }
        }


        private void _findButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Return is caught before the focused control sees it and turned into a Find click;
            // returning true stops any further handling of the key.
            if (keyData == Keys.Return)
            {
                _findButton.PerformClick();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this._attributeTextBox = new System.Windows.Forms.TextBox();
            this._matchWholeWordCheckBox = new System.Windows.Forms.CheckBox();
            this._findButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(131, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Find attributes containing: ";
            // 
            // _attributeTextBox
            // 
            this._attributeTextBox.Location = new System.Drawing.Point(16, 29);
            this._attributeTextBox.Name = "_attributeTextBox";
            this._attributeTextBox.Size = new System.Drawing.Size(256, 20);
            this._attributeTextBox.TabIndex = 2;
            // 
            // _matchWholeWordCheckBox
            // 
            this._matchWholeWordCheckBox.AutoSize = true;
            this._matchWholeWordCheckBox.Location = new System.Drawing.Point(16, 55);
            this._matchWholeWordCheckBox.Name = "_matchWholeWordCheckBox";
            this._matchWholeWordCheckBox.Size = new System.Drawing.Size(113, 17);
            this._matchWholeWordCheckBox.TabIndex = 3;
            this._matchWholeWordCheckBox.Text = "&Match whole word";
            this._matchWholeWordCheckBox.UseVisualStyleBackColor = true;
            // 
            // _findButton
            // 
            this._findButton.Location = new System.Drawing.Point(16, 90);
            this._findButton.Name = "_findButton";
            this._findButton.Size = new System.Drawing.Size(75, 23);
            this._findButton.TabIndex = 4;
            this._findButton.Text = "&Find";
            this._findButton.UseVisualStyleBackColor = true;
            this._findButton.Click += new System.EventHandler(this._findButton_Click);
            // 
            // SelectAttributesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 137);
            this.Controls.Add(this._findButton);
            this.Controls.Add(this._matchWholeWordCheckBox);
            this.Controls.Add(this._attributeTextBox);
            this.Controls.Add(this.label1);
            this.Name = "SelectAttributesForm";
            this.Text = "Select Attributes";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
