/*
 * A wizard page that collects a Bluetooth passkey and pairs the chosen device with it when the
 * user moves forward. SetObjects has to run before Deactivate, since it picks the BluetoothDevice
 * and the realtime profile type out of the objects shared along the wizard. On Next, Deactivate
 * pairs the device; for the DiffGpsSerialPort26 profile it also adds the device to the GNSS paired
 * devices manager and saves it. The Wizard property then builds the result page, handing it the
 * pairing outcome and the same shared objects.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using ALRINOR.Zeno.Connections.Bluetooth;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Realtime;
using log4net;

namespace ALRINOR.Zeno.Wizards.Bluetooth
{
	/// <summary>
    /// Summary description for BTPasskeyWizardPage.
	/// </summary>
	internal class BTPasskeyWizardPage : System.Windows.Forms.Form, IWizardPage
	{
        #region static fields
        [System.Xml.Serialization.XmlIgnore]
        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region private members

        /// <summary>
        /// Outcome of the last pairing attempt. It is false until Next is taken, and it is set back
        /// to false if pairing throws.
        /// </summary>
        private bool m_bConnected;
        private string m_strPasskey = String.Empty;
        /// <summary>
        /// The objects received from the wizard, passed on unchanged to the result wizard.
        /// </summary>
        private object[] m_arrObjects;
        private BluetoothDevice m_btDevice;
        private RealtimeProfileType m_eRealtimeProfileType;
        private System.Windows.Forms.Label lblPasskey;
        private ALRINOR.Zeno.UIControls.TextBoxEx tbxPasskey;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblPasskeyTitle;
        private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
        private System.ComponentModel.IContainer components;
        #endregion
        
        #region constructors
        public BTPasskeyWizardPage()
		{
			InitializeComponent();
		}
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BTPasskeyWizardPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.lblPasskeyTitle = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.tbxPasskey = new ALRINOR.Zeno.UIControls.TextBoxEx();
            this.lblPasskey = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.lblPasskeyTitle);
            this.pnlPage.Controls.Add(this.lblTitle);
            this.pnlPage.Controls.Add(this.tbxPasskey);
            this.pnlPage.Controls.Add(this.lblPasskey);
            this.pnlPage.Name = "pnlPage";
            // 
            // lblPasskeyTitle
            // 
            resources.ApplyResources(this.lblPasskeyTitle, "lblPasskeyTitle");
            this.lblPasskeyTitle.Name = "lblPasskeyTitle";
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // tbxPasskey
            // 
            resources.ApplyResources(this.tbxPasskey, "tbxPasskey");
            this.tbxPasskey.Name = "tbxPasskey";
            this.tbxPasskey.TextChanged += new System.EventHandler(this.tbxPasskey_TextChanged);
            // 
            // lblPasskey
            // 
            resources.ApplyResources(this.lblPasskey, "lblPasskey");
            this.lblPasskey.Name = "lblPasskey";
            // 
            // BTPasskeyWizardPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "BTPasskeyWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
        #region IWizardPage Members
		private void tbxPasskey_TextChanged(object sender, System.EventArgs e)
		{
			// The passkey is copied on every edit, and Deactivate pairs with this copy. A box that
			// is never edited therefore pairs with an empty string.
			m_strPasskey = tbxPasskey.Text;
		}	
        public IWizard Wizard
        {
            get
            {
                // A new result page is built on each read, so it shows m_bConnected as it is at
                // that moment. Reading this before Deactivate reports a failed connection.
                BTResultWizardPage btResultWizardPage = new BTResultWizardPage();
                btResultWizardPage.ConnectionSuccess = m_bConnected;
                IWizardPage[] arrPages = new IWizardPage[] { btResultWizardPage };
                return new Wizard(String.Empty, arrPages, m_arrObjects);
            }
        }

        public IntPtr WindowHandle
        {
            get
            {
                // The wizard hosts the inner panel, not the form itself, so both the handle and
                // Parent refer to pnlPage.
                return pnlPage.Handle;
            }
        }

        public System.Windows.Forms.Control Parent
        {
            set
            {
                pnlPage.Parent = value;
            }
        }

        public bool HasWizard()
        {
            return true;
        }

        public void SetObjects(object[] arrObject)
        {
            // loop through received objects
            m_arrObjects = arrObject;

            // The early exit is checked only after a non-device object, once a device is known and
            // the profile type is no longer Undefined. Otherwise, a later object of the same kind
            // replaces an earlier one.
            foreach (Object obj in m_arrObjects)
            {
                if (obj is BluetoothDevice)
                {
                    m_btDevice = (BluetoothDevice)obj;
                }
                else
                {
                    if (obj is IRealtimeProfile)
                    {
                        IRealtimeProfile rtProfile = (IRealtimeProfile)obj;
                        m_eRealtimeProfileType = rtProfile.Type;
                    }

                    if ((m_btDevice != null) && (m_eRealtimeProfileType != RealtimeProfileType.Undefined))
                    {
                        break;
                    }
                }
            }
        }

        public void Activate()
        {
        }

        public bool Deactivate(PageNavigationType eType)
        {
            if (eType == PageNavigationType.Next)
            {
                Cursor cursorCurrent = Cursor.Current;
                
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // If no device was set, this call fails, and the catch marks the page as not
                    // connected.
                    m_bConnected = m_btDevice.PairDevice(m_strPasskey);
                    log.Debug("Bluetooth Device paired: " + m_bConnected.ToString());

                    if ((m_bConnected == true) && (m_eRealtimeProfileType == RealtimeProfileType.DiffGpsSerialPort26))
                    {
                        // In case of success we refresh the devices list in GNSS
                        GNSSMeasurementEngine.PairedBluetoothDevicesManager.AddSerialPortDevice(m_btDevice);
                        GNSSMeasurementEngine.PairedBluetoothDevicesManager.Save();
                    }
                }
                catch (Exception e)
                {
                    m_bConnected = false;
                    AppUtilities.LogError(log, e);
                }
                finally
                {
                    // The previous cursor comes back whether pairing succeeds or throws.
                    Cursor.Current = cursorCurrent;
                }
            }
            // Navigation is never blocked here. A failed pairing is shown by the result page
            // instead of keeping the user on this page.
            return true;
        }
        #endregion
	}
}
