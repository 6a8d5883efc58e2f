namespace ALRINOR.Zeno.Wizards.RadioWizard
{
    internal partial class RadioChannelSelectionWizardPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RadioChannelSelectionWizardPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.tbxFrequency = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.tbxDevice = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.lblFreq = new System.Windows.Forms.Label();
            this.tbxChannel = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.lblChannel = new System.Windows.Forms.Label();
            this.lblRadioType = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlPage
            //
            this.pnlPage.Controls.Add(this.tbxFrequency);
            this.pnlPage.Controls.Add(this.tbxDevice);
            this.pnlPage.Controls.Add(this.lblFreq);
            this.pnlPage.Controls.Add(this.tbxChannel);
            this.pnlPage.Controls.Add(this.lblChannel);
            this.pnlPage.Controls.Add(this.lblRadioType);
            this.pnlPage.Controls.Add(this.lblTitle);
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Name = "pnlPage";
            //
            // tbxFrequency
            //
            resources.ApplyResources(this.tbxFrequency, "tbxFrequency");
            this.tbxFrequency.Name = "tbxFrequency";
            this.tbxFrequency.ReadOnly = true;
            //
            // tbxDevice
            //
            resources.ApplyResources(this.tbxDevice, "tbxDevice");
            this.tbxDevice.Name = "tbxDevice";
            this.tbxDevice.ReadOnly = true;
            //
            // lblFreq
            //
            resources.ApplyResources(this.lblFreq, "lblFreq");
            this.lblFreq.Name = "lblFreq";
            //
            // tbxChannel
            //
            resources.ApplyResources(this.tbxChannel, "tbxChannel");
            this.tbxChannel.Name = "tbxChannel";
            this.tbxChannel.LostFocus += new System.EventHandler(this.tbxChannel_LostFocus);
            //
            // lblChannel
            //
            resources.ApplyResources(this.lblChannel, "lblChannel");
            this.lblChannel.Name = "lblChannel";
            //
            // lblRadioType
            //
            resources.ApplyResources(this.lblRadioType, "lblRadioType");
            this.lblRadioType.Name = "lblRadioType";
            //
            // lblTitle
            //
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            //
            // RadioChannelSelectionWizardPage
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RadioChannelSelectionWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        ALRINOR.Zeno.UIControls.PanelEx pnlPage;
        System.ComponentModel.IContainer components = null;
        ALRINOR.Zeno.UIControls.TextBoxEx tbxDevice;
        ALRINOR.Zeno.UIControls.TextBoxEx tbxFrequency;
        System.Windows.Forms.Label lblFreq;
        ALRINOR.Zeno.UIControls.TextBoxEx tbxChannel;
        System.Windows.Forms.Label lblChannel;
        System.Windows.Forms.Label lblRadioType;
        System.Windows.Forms.Label lblTitle;
    }
}
