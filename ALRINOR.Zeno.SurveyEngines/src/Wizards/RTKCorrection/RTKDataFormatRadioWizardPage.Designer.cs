namespace ALRINOR.Zeno.Wizards.RTKCorrection
{
    partial class RTKDataFormatRadioWizardPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RTKDataFormatRadioWizardPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.cbxUseBaseStationID = new System.Windows.Forms.CheckBox();
            this.tbxBaseStationID = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.lblBaseStationID = new System.Windows.Forms.Label();
            this.cmbRefAntenna = new System.Windows.Forms.ComboBox();
            this.lblRefAntenna = new System.Windows.Forms.Label();
            this.cmbRtkDataFormat = new System.Windows.Forms.ComboBox();
            this.lblRtkDataFormat = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.cbxUseBaseStationID);
            this.pnlPage.Controls.Add(this.tbxBaseStationID);
            this.pnlPage.Controls.Add(this.lblBaseStationID);
            this.pnlPage.Controls.Add(this.cmbRefAntenna);
            this.pnlPage.Controls.Add(this.lblRefAntenna);
            this.pnlPage.Controls.Add(this.cmbRtkDataFormat);
            this.pnlPage.Controls.Add(this.lblRtkDataFormat);
            this.pnlPage.Controls.Add(this.lblTitle);
            this.pnlPage.Name = "pnlPage";
            // 
            // cbxUseBaseStationID
            // 
            resources.ApplyResources(this.cbxUseBaseStationID, "cbxUseBaseStationID");
            this.cbxUseBaseStationID.Name = "cbxUseBaseStationID";
            this.cbxUseBaseStationID.Click += new System.EventHandler(this.cbxUseBaseStationID_Click);
            // 
            // tbxBaseStationID
            // 
            resources.ApplyResources(this.tbxBaseStationID, "tbxBaseStationID");
            this.tbxBaseStationID.Name = "tbxBaseStationID";
            this.tbxBaseStationID.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxBaseStationID_KeyDown);
            // 
            // lblBaseStationID
            // 
            resources.ApplyResources(this.lblBaseStationID, "lblBaseStationID");
            this.lblBaseStationID.Name = "lblBaseStationID";
            // 
            // cmbRefAntenna
            // 
            resources.ApplyResources(this.cmbRefAntenna, "cmbRefAntenna");
            this.cmbRefAntenna.Name = "cmbRefAntenna";
            // 
            // lblRefAntenna
            // 
            resources.ApplyResources(this.lblRefAntenna, "lblRefAntenna");
            this.lblRefAntenna.Name = "lblRefAntenna";
            // 
            // cmbRtkDataFormat
            // 
            resources.ApplyResources(this.cmbRtkDataFormat, "cmbRtkDataFormat");
            this.cmbRtkDataFormat.Name = "cmbRtkDataFormat";
            this.cmbRtkDataFormat.SelectedIndexChanged += new System.EventHandler(this.cmbRtkDataFormat_SelectedIndexChanged);
            // 
            // lblRtkDataFormat
            // 
            resources.ApplyResources(this.lblRtkDataFormat, "lblRtkDataFormat");
            this.lblRtkDataFormat.Name = "lblRtkDataFormat";
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // RTKDataFormatRadioWizardPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RTKDataFormatRadioWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblRtkDataFormat;
        private System.Windows.Forms.ComboBox cmbRtkDataFormat;
        private System.Windows.Forms.ComboBox cmbRefAntenna;
        private System.Windows.Forms.Label lblRefAntenna;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxBaseStationID;
        private System.Windows.Forms.Label lblBaseStationID;
        private System.Windows.Forms.CheckBox cbxUseBaseStationID;
    }
}
