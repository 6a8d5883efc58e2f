using System;
using System.Windows.Forms;
using ALRINOR.Zeno.UIControls;

namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// Summary description for AboutDialog.
    /// </summary>
    internal class AboutDialog : FormEx
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Holds the default only until the constructor overwrites it with the caller's mode,
        /// before SetUIValues reads it.
        /// </summary>
        private ProductType m_eAppMode = ProductType.ZenoField;

        #region ================================== design-time controls ========================================

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Panel pnlPage;
        private System.Windows.Forms.Label lblCCP;
        private System.Windows.Forms.Label lblValRelaseDate;
        private System.Windows.Forms.Label lblReleaseDate;
        private System.Windows.Forms.Label lblValVersion;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.TextBox tbxCopyright;
        private System.Windows.Forms.Label lblValCCP;
        private System.Windows.Forms.Button btnAntennaInfo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;

        #endregion

        #region ================================== constructor ========================================

        public AboutDialog(ProductType eAppMode)
        {
            InitializeComponent();
            // Replaces the FixedDialog border that InitializeComponent sets, so it must come after
            // that call.
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.SizeGripStyle = SizeGripStyle.Hide;

            tbxCopyright.Font = lblValVersion.Font;
            
            // Must be stored before SetUIValues, which branches on this mode.
            this.m_eAppMode = eAppMode;
            SetUIValues();
        }

        #endregion

        #region ================================== UI  ========================================

        private void SetUIValues()
        {
            try
            {
                // Only ZenoField and GNSSSettings set a title and lead text; any other mode keeps
                // the designer title, and the lines below are appended to the existing text.
                if(m_eAppMode == ProductType.ZenoField)
                {
                    this.Text = ALRINOR.Zeno.SurveyEngines.Resource.TitleAboutZenoField;
                    // The resource is a format string: "\r\n" is passed as {0}, so each {0} in it
                    // becomes a line break.
                    this.tbxCopyright.Text = string.Format( 
                        ALRINOR.Zeno.SurveyEngines.Resource.CopyRightZenoField, "\r\n");
                }
                else if(m_eAppMode == ProductType.GNSSSettings) // config manager
                {
                    this.Text = ALRINOR.Zeno.SurveyEngines.Resource.TitleAboutGnssSettingsManager; 
                    this.tbxCopyright.Text = string.Format( 
                        ALRINOR.Zeno.SurveyEngines.Resource.CopyRightGnssSettingsManager, "\r\n");
                }

                // Appended for every mode: a blank line, the open-source heading, then one line
                // per component.
                tbxCopyright.Text += string.Format("\r\n\r\n{0}\r\n{1}\r\n{2}",
                    ALRINOR.Zeno.SurveyEngines.Resource.CopyRightOpenSourceComponents,
                    ALRINOR.Zeno.SurveyEngines.Resource.OpenSourceComponentLog4Net,
                    ALRINOR.Zeno.SurveyEngines.Resource.OpenSourceComponent32Feet);

                tbxCopyright.Text += string.Format("\r\n{0}",
                    ALRINOR.Zeno.SurveyEngines.Resource.OpenSourceComponentCom0Com);

                if(m_eAppMode == ProductType.GNSSSettings) // config manager
                {
                    // The EPSG line is added only for the settings manager.
                    tbxCopyright.Text += string.Format("\r\n{0}",
                        ALRINOR.Zeno.SurveyEngines.Resource.OpenSourceComponentEPSG);
                }

                // Puts the caret at the start with nothing selected, so the text is not shown
                // highlighted.
                tbxCopyright.Select(0, 0);

                lblValVersion.Text = GNSSMeasurementEngine.Version.Version;
                lblValRelaseDate.Text = GNSSMeasurementEngine.Version.ReleaseDate.ToShortDateString();
                
                btnClose.Focus();

                ISurveyDevice device = GNSSMeasurementEngine.Device;
                // Checked once while the dialog is being built; the button does not change if the
                // device connects or disconnects later.
                this.btnAntennaInfo.Enabled = (device != null && device.IsConnected());
            }
            catch
            {
            }
        }
        #endregion

        private void AboutDialog_Paint(object sender, PaintEventArgs e)
        {

        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void btnAntennaInfo_Click(object sender, EventArgs e)
        {
            AntennaInfoDialog aInfoDialog = new AntennaInfoDialog(
                GNSSMeasurementEngine.Device);
            // Shown modeless, so the About window stays open behind it.
            aInfoDialog.Show();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Releases designer components only on explicit disposal, not when called from a
            // finalizer.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDialog));
            this.btnClose = new System.Windows.Forms.Button();
            this.pnlPage = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbxCopyright = new System.Windows.Forms.TextBox();
            this.lblValCCP = new System.Windows.Forms.Label();
            this.lblCCP = new System.Windows.Forms.Label();
            this.lblValRelaseDate = new System.Windows.Forms.Label();
            this.lblReleaseDate = new System.Windows.Forms.Label();
            this.lblValVersion = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.btnAntennaInfo = new System.Windows.Forms.Button();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.label2);
            this.pnlPage.Controls.Add(this.label1);
            this.pnlPage.Controls.Add(this.tbxCopyright);
            this.pnlPage.Controls.Add(this.lblValCCP);
            this.pnlPage.Controls.Add(this.lblCCP);
            this.pnlPage.Controls.Add(this.lblValRelaseDate);
            this.pnlPage.Controls.Add(this.lblReleaseDate);
            this.pnlPage.Controls.Add(this.lblValVersion);
            this.pnlPage.Controls.Add(this.lblVersion);
            this.pnlPage.Name = "pnlPage";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.label1.Name = "label1";
            // 
            // tbxCopyright
            // 
            resources.ApplyResources(this.tbxCopyright, "tbxCopyright");
            this.tbxCopyright.Name = "tbxCopyright";
            this.tbxCopyright.ReadOnly = true;
            // 
            // lblValCCP
            // 
            resources.ApplyResources(this.lblValCCP, "lblValCCP");
            this.lblValCCP.Name = "lblValCCP";
            // 
            // lblCCP
            // 
            resources.ApplyResources(this.lblCCP, "lblCCP");
            this.lblCCP.Name = "lblCCP";
            // 
            // lblValRelaseDate
            // 
            resources.ApplyResources(this.lblValRelaseDate, "lblValRelaseDate");
            this.lblValRelaseDate.Name = "lblValRelaseDate";
            // 
            // lblReleaseDate
            // 
            resources.ApplyResources(this.lblReleaseDate, "lblReleaseDate");
            this.lblReleaseDate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblReleaseDate.Name = "lblReleaseDate";
            // 
            // lblValVersion
            // 
            resources.ApplyResources(this.lblValVersion, "lblValVersion");
            this.lblValVersion.Name = "lblValVersion";
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.Name = "lblVersion";
            // 
            // btnAntennaInfo
            // 
            resources.ApplyResources(this.btnAntennaInfo, "btnAntennaInfo");
            this.btnAntennaInfo.Name = "btnAntennaInfo";
            this.btnAntennaInfo.Click += new System.EventHandler(this.btnAntennaInfo_Click);
            // 
            // AboutDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnAntennaInfo);
            this.Controls.Add(this.pnlPage);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutDialog";
            this.TopMost = true;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.AboutDialog_Paint);
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
