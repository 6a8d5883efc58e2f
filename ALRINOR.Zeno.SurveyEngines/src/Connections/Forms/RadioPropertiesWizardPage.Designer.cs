namespace ALRINOR.Zeno.Connections.Forms
{
    internal partial class RadioPropertiesWizardPage
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RadioPropertiesWizardPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.cbxUseBaseStationID = new System.Windows.Forms.CheckBox();
            this.tbxBaseStationID = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.lblBaseStationID = new System.Windows.Forms.Label();
            this.tpxDevice = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.cmbRefAntenna = new System.Windows.Forms.ComboBox();
            this.tpxConn = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.lblRefAntenna = new System.Windows.Forms.Label();
            this.cmbDevice = new System.Windows.Forms.ComboBox();
            this.lblDevice = new System.Windows.Forms.Label();
            this.cmbRtkDataFormat = new System.Windows.Forms.ComboBox();
            this.lblRtkDataFormat = new System.Windows.Forms.Label();
            this.cmbConnection = new System.Windows.Forms.ComboBox();
            this.lblConnection = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.cbxUseBaseStationID);
            this.pnlPage.Controls.Add(this.tbxBaseStationID);
            this.pnlPage.Controls.Add(this.lblBaseStationID);
            this.pnlPage.Controls.Add(this.tpxDevice);
            this.pnlPage.Controls.Add(this.cmbRefAntenna);
            this.pnlPage.Controls.Add(this.tpxConn);
            this.pnlPage.Controls.Add(this.lblRefAntenna);
            this.pnlPage.Controls.Add(this.cmbDevice);
            this.pnlPage.Controls.Add(this.lblDevice);
            this.pnlPage.Controls.Add(this.cmbRtkDataFormat);
            this.pnlPage.Controls.Add(this.lblRtkDataFormat);
            this.pnlPage.Controls.Add(this.cmbConnection);
            this.pnlPage.Controls.Add(this.lblConnection);
            this.pnlPage.Name = "pnlPage";
            this.pnlPage.ParentChanged += new System.EventHandler(this.pnlPage_ParentChanged);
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
            // tpxDevice
            // 
            resources.ApplyResources(this.tpxDevice, "tpxDevice");
            this.tpxDevice.Name = "tpxDevice";
            this.tpxDevice.Click += new System.EventHandler(this.tpxDevice_Click);
            // 
            // cmbRefAntenna
            // 
            resources.ApplyResources(this.cmbRefAntenna, "cmbRefAntenna");
            this.cmbRefAntenna.Name = "cmbRefAntenna";
            this.cmbRefAntenna.SelectedIndexChanged += new System.EventHandler(this.cmbRefAntenna_SelectedIndexChanged);
            // 
            // tpxConn
            // 
            resources.ApplyResources(this.tpxConn, "tpxConn");
            this.tpxConn.Name = "tpxConn";
            this.tpxConn.Click += new System.EventHandler(this.tpxConn_Click);
            // 
            // lblRefAntenna
            // 
            resources.ApplyResources(this.lblRefAntenna, "lblRefAntenna");
            this.lblRefAntenna.Name = "lblRefAntenna";
            // 
            // cmbDevice
            // 
            resources.ApplyResources(this.cmbDevice, "cmbDevice");
            this.cmbDevice.Name = "cmbDevice";
            this.cmbDevice.SelectedIndexChanged += new System.EventHandler(this.cmbDevice_SelectedIndexChanged);
            // 
            // lblDevice
            // 
            resources.ApplyResources(this.lblDevice, "lblDevice");
            this.lblDevice.Name = "lblDevice";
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
            // cmbConnection
            // 
            resources.ApplyResources(this.cmbConnection, "cmbConnection");
            this.cmbConnection.Name = "cmbConnection";
            this.cmbConnection.SelectedIndexChanged += new System.EventHandler(this.cmbConnection_SelectedIndexChanged);
            // 
            // lblConnection
            // 
            resources.ApplyResources(this.lblConnection, "lblConnection");
            this.lblConnection.Name = "lblConnection";
            // 
            // RadioPropertiesWizardPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RadioPropertiesWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
        private System.Windows.Forms.Label lblConnection;
        private System.Windows.Forms.ComboBox cmbConnection;
        private System.Windows.Forms.ComboBox cmbRtkDataFormat;
        private System.Windows.Forms.Label lblRtkDataFormat;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxConn;
        private System.Windows.Forms.ComboBox cmbDevice;
        private System.Windows.Forms.Label lblDevice;
        private System.Windows.Forms.ComboBox cmbRefAntenna;
        private System.Windows.Forms.Label lblRefAntenna;
        private ALRINOR.Zeno.UIControls.TransparentPictureBox tpxDevice;
        private System.Windows.Forms.Label lblBaseStationID;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxBaseStationID;
        private System.Windows.Forms.CheckBox cbxUseBaseStationID;
    }
}
