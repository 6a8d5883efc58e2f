/*
 * A wizard page that lets the user pick a radio device type from a list and writes that choice
 * into a realtime profile. SetObjects must run first: it keeps the shared objects, finds the first
 * IRealtimeProfile among them and preselects the radio type already stored on that profile's
 * connection. When the user moves Next, Deactivate gives the profile a new device of the chosen
 * type, with a RadioConnection that records the type. The Wizard property then builds the
 * follow-on wizard from the same type and passes it the same shared objects.
 */
using System;
using System.Windows.Forms;
using ALRINOR.Zeno.Forms;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Wizards.NewProfile;
using System.ComponentModel;
using ALRINOR.Zeno.UIControls;

namespace ALRINOR.Zeno.Wizards.RadioWizard
{
    internal class RadioSelectionWizardPage : Form, IWizardPage
    {
        private IContainer components;
        private PanelEx pnlPage;
        private Label lblTitle;
        private ListBox lbxRadioDevices;
        private Label lblMsg;
        /// <summary>
        /// Objects given to SetObjects; Wizard hands them on unchanged to the follow-on wizard.
        /// </summary>
        private object[] m_arrObjects;
        private IRealtimeProfile m_rtProfile;
        /// <summary>
        /// Current choice; written by a list selection change, by SetObjects from an existing
        /// profile and again by Deactivate. It holds the enum's default value until one of these
        /// sets it.
        /// </summary>
        private RadioDeviceType m_eRadioDevType;
        public RadioSelectionWizardPage()
        {
            InitializeComponent();

            try
            {
                // populate the list
                lbxRadioDevices.Items.Add(AppUtilities.GetRadioDeviceTypeListItem(RadioDeviceType.Satel));
                // Only Satel and SatelBeacon are listed, so CGR can reach this field only from an
                // existing profile's connection in SetObjects.
                lbxRadioDevices.Items.Add(AppUtilities.GetRadioDeviceTypeListItem(RadioDeviceType.SatelBeacon));

                // set default selection
                lbxRadioDevices.SelectedIndex = 0;
            }
            catch(Exception){}
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RadioSelectionWizardPage));
            this.pnlPage = new PanelEx();
            this.lblMsg = new System.Windows.Forms.Label();
            this.lbxRadioDevices = new System.Windows.Forms.ListBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            this.pnlPage.Controls.Add(this.lblMsg);
            this.pnlPage.Controls.Add(this.lbxRadioDevices);
            this.pnlPage.Controls.Add(this.lblTitle);
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Name = "pnlPage";
            // 
            // lblMsg
            // 
            resources.ApplyResources(this.lblMsg, "lblMsg");
            this.lblMsg.Name = "lblMsg";
            // 
            // lbxRadioDevices
            // 
            resources.ApplyResources(this.lbxRadioDevices, "lbxRadioDevices");
            this.lbxRadioDevices.Name = "lbxRadioDevices";
            this.lbxRadioDevices.SelectedIndexChanged += new System.EventHandler(this.lbxRadioDevices_SelectedIndexChanged);
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // RadioSelectionWizardPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RadioSelectionWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        private void lbxRadioDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // If the cast or lookup throws, for example when the selection has been cleared,
                // the previous type is kept.
                this.m_eRadioDevType = AppUtilities.GetRadioDeviceTypeEnumValue(((EnumListItem)(this.lbxRadioDevices.SelectedItem)));
            }
            catch { }
        }

        #region IWizardPage interface implementation
        public IWizard Wizard
        {
            get
            {
                IWizardPage[] pages = null;

                //If the selected radio type is either Satel or SatelBeacon go to
                //the default wizerd page for the radio devices added in the NEW PROFILE wizard. 
                if (m_eRadioDevType == RadioDeviceType.Satel || m_eRadioDevType == RadioDeviceType.SatelBeacon)
                {
                    
                    // Satel and SatelBeacon share this page. For any type other than these two or
                    // CGR, pages stays null and the wizard is built with a null page array.
                    pages = new IWizardPage[] { new ConnectionTypeWizardPage() };
                }

                //If the selected radio type is CGR go to the channel selection page
                else if (m_eRadioDevType == RadioDeviceType.CGR)
                {
                    pages = new IWizardPage[] { new RadioChannelSelectionWizardPage() };
                }
                // Each read of the property builds a new wizard with new page instances.
                return new ALRINOR.Zeno.Wizard("", pages, m_arrObjects);
            }
        }

        public IntPtr WindowHandle
        {
            // The host gets the panel's handle, not the form's, so only pnlPage is embedded.
            get { return this.pnlPage.Handle; }
        }

        public Control Parent
        {
            set { this.pnlPage.Parent = value; }
        }

        public bool HasWizard()
        {
            return true;
        }

        public void SetObjects(object[] arrObject)
        {
            this.m_arrObjects = arrObject;

            // The loop stops at the first IRealtimeProfile because of the return below. If there
            // is none, m_rtProfile keeps its earlier value.
            foreach (object obj in m_arrObjects)
            {                
                
                if (obj is IRealtimeProfile)
                {
                    this.m_rtProfile = (IRealtimeProfile)obj;

                    // give default selection for the edit case
                    if (null != this.m_rtProfile.Device && null != this.m_rtProfile.Device.SourceConnection)
                    {
                        RadioConnection rc = this.m_rtProfile.Device.SourceConnection as RadioConnection;
                        if (null != rc)
                        {
                            this.m_eRadioDevType = rc.DeviceType;
                            // This needs GetRadioDeviceTypeListItem to return an item the list box
                            // counts as equal to the one added in the constructor. Otherwise the
                            // selection is cleared and the type from the profile is kept.
                            this.lbxRadioDevices.SelectedItem = AppUtilities.GetRadioDeviceTypeListItem(rc.DeviceType);
                            if (null == this.lbxRadioDevices.SelectedItem || AppUtilities.GetRadioDeviceTypeEnumValue((EnumListItem)this.lbxRadioDevices.SelectedItem) != rc.DeviceType)
                            {
                                this.lbxRadioDevices.SelectedIndex = -1;
                            }
                        }
                    }

                    return;
                }
            }
        }

        public void Activate()
        {

        }

        public bool Deactivate(PageNavigationType eType)
        {
            // Back and any other navigation leave the profile untouched. The method always returns
            // true, so it never blocks navigation.
            if (eType == PageNavigationType.Next)
            {
                try
                {
                    // When an item is selected, the type is read again from the list here rather
                    // than trusted from the field, so a missed SelectedIndexChanged cannot leave a stale value.
                    if (null != this.lbxRadioDevices.SelectedItem)
                    {
                        this.m_eRadioDevType = AppUtilities.GetRadioDeviceTypeEnumValue(((EnumListItem)(this.lbxRadioDevices.SelectedItem)));
                    }

                    if (this.m_eRadioDevType == RadioDeviceType.Satel)
                    {
                        // Every Next replaces the profile's device with a new object, so the
                        // earlier device and its connection are dropped.
                        this.m_rtProfile.Device = new Radio();
                    }
                    else if (this.m_eRadioDevType == RadioDeviceType.SatelBeacon)
                    {
                        this.m_rtProfile.Device = new BeaconRadio();
                    }
                    else if (this.m_eRadioDevType == RadioDeviceType.CGR)
                    {
                        this.m_rtProfile.Device = new CGRRadio();
                    }

                    // For example, choosing SatelBeacon gives a BeaconRadio whose connection has
                    // DeviceType SatelBeacon. SetObjects reads that type back to preselect the
                    // list the next time.
                    RadioConnection rc = new RadioConnection();
                    rc.DeviceType = this.m_eRadioDevType;
                    // If no branch above matched, the existing device is kept and only its
                    // connection is replaced. Any exception here, such as one from a null profile
                    // or device, is caught and ignored.
                    this.m_rtProfile.Device.SourceConnection = rc;
                }
                catch { }
            }
            return true;
        }

        #endregion
    }
}
