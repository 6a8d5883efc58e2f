/*
 * Wizard page that reports whether a Bluetooth connection succeeded and, on leaving, enables a
 * Bluetooth service on the chosen device. SetObjects scans the objects handed to the page for a
 * realtime profile and a Bluetooth device. A radio profile makes HasWizard true and makes Wizard
 * build a nested wizard with one RTK radio data format page, which receives the same objects.
 * WindowHandle and Parent expose the inner panel rather than the form, so the host places only
 * pnlPage.
 */
using System;
using System.Windows.Forms;
using ALRINOR.Zeno.UIControls;
using Resource = ALRINOR.Zeno.SurveyEngines.Resource;
using InTheHand.Net.Sockets;

namespace ALRINOR.Zeno.Wizards.Bluetooth
{
    internal class BTResultWizardPage : Form, IWizardPage
    {
        bool m_bSuccess = false;
        bool m_bRadioProfile = false;
        object[] m_arrObjects;
        BluetoothDeviceInfo m_btDevInfo;

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private PanelEx pnlPage;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblMsg1;
        private System.Windows.Forms.Label lblMsg2;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BTResultWizardPage));
            this.pnlPage = new PanelEx();
            this.lblMsg2 = new System.Windows.Forms.Label();
            this.lblMsg1 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.lblMsg2);
            this.pnlPage.Controls.Add(this.lblMsg1);
            this.pnlPage.Controls.Add(this.lblTitle);
            this.pnlPage.Name = "pnlPage";
            // 
            // lblMsg2
            // 
            resources.ApplyResources(this.lblMsg2, "lblMsg2");
            this.lblMsg2.Name = "lblMsg2";
            // 
            // lblMsg1
            // 
            resources.ApplyResources(this.lblMsg1, "lblMsg1");
            this.lblMsg1.Name = "lblMsg1";
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // BTResultWizardPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "BTResultWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Initialize a new instance of BTResultWizardPage class.
        /// </summary>
        public BTResultWizardPage()
        {
            InitializeComponent();
        }

        #region Properties
        /// <summary>Indicate the connection is successful or not. Default value is false.</summary>
        public bool ConnectionSuccess
        {
            get { return m_bSuccess; }
            // Success hides both message labels; failure shows them under the failure title.
            set
            {
                m_bSuccess = value;
                if (m_bSuccess)
                {
                    lblTitle.Text = Resource.BTConnectionSuccess;
                    lblMsg1.Visible = false;
                    lblMsg2.Visible = false;
                }
                else
                {
                    lblTitle.Text = Resource.BTConnectionFailed;
                    lblMsg1.Visible = true;
                    lblMsg2.Visible = true;
                }
            }
        }
        public IWizard Wizard
        {
            // Builds a new wizard on every read; returns null unless a radio profile was found.
            get
            {
                IWizard wiz = null;
                if (m_bRadioProfile)
                {
                    IWizardPage[] pages = {new RTKCorrection.RTKDataFormatRadioWizardPage()};
                    wiz = new ALRINOR.Zeno.Wizard("", pages, m_arrObjects);
                }
                return wiz;
            }
        }

        #endregion

        #region Methods To Implement Interface

        public System.IntPtr WindowHandle
        {
            get { return pnlPage.Handle; }
        }

        public Control Parent
        {
            set { pnlPage.Parent = value; }
        }

        public bool HasWizard()
        {
            return m_bRadioProfile;
        }

        public void SetObjects(object[] arrObject)
        {
            m_arrObjects = arrObject;
            // arrObject must not be null. A later Bluetooth device overwrites the earlier device
            // info, and once the radio flag is set, nothing here clears it.
            foreach(object o in m_arrObjects)
            {
                if(o is GNSS.Realtime.IRealtimeProfile)
                {
                    GNSS.Realtime.IRealtimeProfile profile = (GNSS.Realtime.IRealtimeProfile)o;
                    if (profile.Type == GNSS.Realtime.RealtimeProfileType.RadioProfile)
                        m_bRadioProfile = true;
                }
                else if (o is Connections.Bluetooth.BluetoothDevice)
                {
                    m_btDevInfo = ((Connections.Bluetooth.BluetoothDevice)o).DeviceInfo;
                }
            }
        }

        /// <summary>
        /// Nothing to prepare here; the result text is set through ConnectionSuccess.
        /// </summary>
        public void Activate()
        {
        }

        /// <summary>
        /// Enables the serial port service for a radio profile and dial-up networking otherwise,
        /// whatever the navigation type. Failures are ignored and the method always returns true,
        /// so this page never blocks navigation.
        /// </summary>
        public bool Deactivate(PageNavigationType eType)
        {
            try
            {
                if (m_btDevInfo != null)
                {
                    Guid serviceGuid = m_bRadioProfile ?
                        Connections.Bluetooth.BluetoothServices.SerialPort :
                        Connections.Bluetooth.BluetoothServices.DialupNetworking;
                    m_btDevInfo.SetServiceState(serviceGuid, true);
                }
            }
            catch
            {
            }
            return true;
        }
        #endregion
    }
}
