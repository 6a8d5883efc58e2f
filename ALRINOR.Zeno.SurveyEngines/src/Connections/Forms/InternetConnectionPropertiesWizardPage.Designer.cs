namespace ALRINOR.Zeno.Connections.Forms
{
    internal partial class InternetConnectionPropertiesWizardPage
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InternetConnectionPropertiesWizardPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.tpxStation = new ALRINOR.Zeno.UIControls.TransparentPictureBox();
            this.rbtActiveConn = new System.Windows.Forms.RadioButton();
            this.cmbStations = new System.Windows.Forms.ComboBox();
            this.tbxPassword = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.lblPassword = new System.Windows.Forms.Label();
            this.tbxUserId = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.lblUserId = new System.Windows.Forms.Label();
            this.chbUseAuthentication = new System.Windows.Forms.CheckBox();
            this.lblStation = new System.Windows.Forms.Label();
            this.rbtDialup = new System.Windows.Forms.RadioButton();
            this.rbtGprs = new System.Windows.Forms.RadioButton();
            this.tbxApn = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlPage
            //
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.tpxStation);
            this.pnlPage.Controls.Add(this.rbtActiveConn);
            this.pnlPage.Controls.Add(this.cmbStations);
            this.pnlPage.Controls.Add(this.tbxPassword);
            this.pnlPage.Controls.Add(this.lblPassword);
            this.pnlPage.Controls.Add(this.tbxUserId);
            this.pnlPage.Controls.Add(this.lblUserId);
            this.pnlPage.Controls.Add(this.chbUseAuthentication);
            this.pnlPage.Controls.Add(this.lblStation);
            this.pnlPage.Controls.Add(this.rbtDialup);
            this.pnlPage.Controls.Add(this.rbtGprs);
            this.pnlPage.Controls.Add(this.tbxApn);
            this.pnlPage.Name = "pnlPage";
            this.pnlPage.ParentChanged += new System.EventHandler(this.pnlPage_ParentChanged);
            //
            // tpxStation
            //
            resources.ApplyResources(this.tpxStation, "tpxStation");
            this.tpxStation.Name = "tpxStation";
            this.tpxStation.Click += new System.EventHandler(this.tpxStation_Click);
            //
            // rbtActiveConn
            //
            resources.ApplyResources(this.rbtActiveConn, "rbtActiveConn");
            this.rbtActiveConn.Name = "rbtActiveConn";
            this.rbtActiveConn.CheckedChanged += new System.EventHandler(this.rbtActiveConn_CheckedChanged);
            //
            // cmbStations
            //
            resources.ApplyResources(this.cmbStations, "cmbStations");
            this.cmbStations.Name = "cmbStations";
            this.cmbStations.SelectedIndexChanged += new System.EventHandler(this.cmbStations_SelectedIndexChanged);
            //
            // tbxPassword
            //
            resources.ApplyResources(this.tbxPassword, "tbxPassword");
            this.tbxPassword.Name = "tbxPassword";
            this.tbxPassword.TextChanged += new System.EventHandler(this.tbxPassword_TextChanged);
            //
            // lblPassword
            //
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            //
            // tbxUserId
            //
            resources.ApplyResources(this.tbxUserId, "tbxUserId");
            this.tbxUserId.Name = "tbxUserId";
            this.tbxUserId.TextChanged += new System.EventHandler(this.tbxUserId_TextChanged);
            //
            // lblUserId
            //
            resources.ApplyResources(this.lblUserId, "lblUserId");
            this.lblUserId.Name = "lblUserId";
            //
            // chbUseAuthentication
            //
            resources.ApplyResources(this.chbUseAuthentication, "chbUseAuthentication");
            this.chbUseAuthentication.Name = "chbUseAuthentication";
            this.chbUseAuthentication.CheckStateChanged += new System.EventHandler(this.chbUseAuthentication_CheckStateChanged);
            //
            // lblStation
            //
            resources.ApplyResources(this.lblStation, "lblStation");
            this.lblStation.Name = "lblStation";
            //
            // rbtDialup
            //
            resources.ApplyResources(this.rbtDialup, "rbtDialup");
            this.rbtDialup.Name = "rbtDialup";
            this.rbtDialup.CheckedChanged += new System.EventHandler(this.rbtDialup_CheckedChanged);
            //
            // rbtGprs
            //
            resources.ApplyResources(this.rbtGprs, "rbtGprs");
            this.rbtGprs.Checked = true;
            this.rbtGprs.Name = "rbtGprs";
            this.rbtGprs.CheckedChanged += new System.EventHandler(this.rbtGprs_CheckedChanged);
            //
            // tbxApn
            //
            resources.ApplyResources(this.tbxApn, "tbxApn");
            this.tbxApn.Name = "tbxApn";
            this.tbxApn.TextChanged += new System.EventHandler(this.tbxApn_TextChanged);
            //
            // InternetConnectionPropertiesWizardPage
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "InternetConnectionPropertiesWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        System.ComponentModel.IContainer components = null;
        ALRINOR.Zeno.UIControls.PanelEx pnlPage;
        System.Windows.Forms.RadioButton rbtDialup;
        System.Windows.Forms.RadioButton rbtGprs;
        System.Windows.Forms.Label lblStation;
        ALRINOR.Zeno.UIControls.TextBoxEx tbxPassword;
        System.Windows.Forms.Label lblPassword;
        ALRINOR.Zeno.UIControls.TextBoxEx tbxUserId;
        System.Windows.Forms.Label lblUserId;
        System.Windows.Forms.CheckBox chbUseAuthentication;
        System.Windows.Forms.ComboBox cmbStations;
        ALRINOR.Zeno.UIControls.TextBoxEx tbxApn;
        System.Windows.Forms.RadioButton rbtActiveConn;
        ALRINOR.Zeno.UIControls.TransparentPictureBox tpxStation;
    }
}
