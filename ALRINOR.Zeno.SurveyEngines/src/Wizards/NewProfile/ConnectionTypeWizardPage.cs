/*
 * Lets the user choose how the survey device reaches its correction source: Bluetooth, a COM-port
 * cable or an internal GSM modem. From that choice it picks the wizard pages that follow, as one
 * step of the new-profile wizard. The hosting wizard first passes shared objects to SetObjects,
 * which finds the realtime profile and the shared NewProfileWizard.Settings, adapts the radio
 * buttons to the source connection type and preselects a device connection type. The radio-button
 * handlers then write the user's choice into those settings. Reading Wizard attaches a matching
 * device connection to the profile and builds the next wizard, and Deactivate marks the device as
 * internal GSM when that option is chosen.
 */
using System;
using System.Reflection;
using log4net;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using ALRINOR.Zeno.Wizards.RadioWizard;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Wizards.Bluetooth;
using ALRINOR.Zeno.Wizards.DialUp;
using ALRINOR.Zeno.Wizards.ComPort;
using ALRINOR.Zeno.Wizards.Internet;
using ALRINOR.Zeno.SurveyEngines;

namespace ALRINOR.Zeno.Wizards.NewProfile
{
	/// <summary>
	/// Shown by moving its pnlPage into the wizard host rather than as a form of its own;
	/// WindowHandle and Parent both work through that panel.
	/// </summary>
	internal class ConnectionTypeWizardPage : FormEx, IWizardPage
	{
        /// <summary>
        /// Logger used for exceptions caught in SetObjects.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Private Constant Fields
        #endregion

        #region Private Fields

        private System.ComponentModel.IContainer components;

        // UI Controls
		private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
		private System.Windows.Forms.RadioButton rbtCable;
		private System.Windows.Forms.RadioButton rbtWireless;
        /// <summary>
        /// Shared objects received in SetObjects; passed unchanged to every sub-wizard this page
        /// builds.
        /// </summary>
        private object[] m_arrObjects = null;
        /// <summary>
        /// Null until SetObjects finds a profile in the shared objects; SetConnectionProperties and
        /// Deactivate dereference it.
        /// </summary>
        private IRealtimeProfile m_rtProfile = null;
        /// <summary>
        /// Connection built by the latest SetConnectionProperties call; Wizard reads it back to ask
        /// the internal GSM modem whether a PIN is needed.
        /// </summary>
        private IRealtimeDeviceConnection m_deviceConn = null;
        private System.Windows.Forms.RadioButton rbtInternalGSM;
        private System.Windows.Forms.Label lblTitle;
        /// <summary>
        /// Starts as a private instance so the constructor's default radio selection has somewhere
        /// to write; SetObjects replaces it with the shared settings object, so later choices reach
        /// the other pages.
        /// </summary>
        private NewProfileWizard.Settings m_settings = new NewProfileWizard.Settings();
        private System.Windows.Forms.Label lblUmts;
        private System.Windows.Forms.CheckBox chbUmts;
        #endregion
        /// <summary>
		///  Ctor
		/// </summary>
		public ConnectionTypeWizardPage()
		{
            // Controls must exist before the default below; checking rbtWireless fires its
            // handler, which writes BluetoothConnection into the private settings instance.
            InitializeComponent();
            //defaulting to wireless
            rbtWireless.Checked = true;
		}

        /// <summary>
        /// Builds a new device connection for the selected DeviceConnectionType and attaches it to
        /// the profile's device. A COM-port connection starts with an empty port name, and an
        /// internal GSM connection takes UseUMTS from chbUmts. For any other type, m_deviceConn
        /// keeps what it held before and that is attached. Needs m_rtProfile and its Device from
        /// SetObjects.
        /// </summary>
        private void SetConnectionProperties()
        {
            if (m_settings.DeviceConnectionType == RealtimeDeviceConnectionType.BluetoothConnection)
            {
                m_deviceConn = new BluetoothConnection();
            }
            else if (m_settings.DeviceConnectionType == RealtimeDeviceConnectionType.ComPortConnection)
            {
                var comPort = new ALRINOR.Zeno.Ports.ComPortConnection();
                comPort.PortName = "";
                m_deviceConn = comPort;
            }
            else if (m_settings.DeviceConnectionType == RealtimeDeviceConnectionType.INTERNAL_GSMConnection)
            {
                var internalGsm = new InternalGSMConnection();
                internalGsm.UseUMTS = this.chbUmts.Checked;
                m_deviceConn = internalGsm;
            }
            
            m_rtProfile.Device.DeviceConnection = m_deviceConn;
           
            // To make sure that UMTS modem is connected to the mobile phone
            if(m_settings.DeviceConnectionType == RealtimeDeviceConnectionType.INTERNAL_GSMConnection)
            {
                // Wizard calls this method on every read, so with internal GSM selected the
                // profile is activated again each time, before the modem is queried for a PIN.
                m_rtProfile.Activate();
            }
        }

        /// <summary>
        /// Radio buttons raise CheckedChanged both when checked and when unchecked; only the check
        /// records a type, so the button losing the selection leaves the settings alone. Exceptions
        /// are ignored.
        /// </summary>
        private void rbtWireless_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
            if (rbtWireless.Checked)
                    m_settings.DeviceConnectionType = RealtimeDeviceConnectionType.BluetoothConnection;
            }
            catch (Exception)
            {
                // Do nothing
            }
        }

        /// <summary>
        /// Records ComPortConnection only when this button becomes checked; the uncheck event
        /// changes nothing.
        /// </summary>
        private void rbtCable_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
            if (rbtCable.Checked)
                    m_settings.DeviceConnectionType = RealtimeDeviceConnectionType.ComPortConnection;
            }
            catch (Exception)
            {
                // Do nothing
            }
        }

        private void rbtInternalGSM_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // visible stays false, so each change of this button hides chbUmts and lblUmts;
                // the checkbox keeps its value, which SetConnectionProperties still copies into
                // UseUMTS.
                bool visible = false;
                if (rbtInternalGSM.Checked)
                {
                    m_settings.DeviceConnectionType = RealtimeDeviceConnectionType.INTERNAL_GSMConnection;
                }
                chbUmts.Visible = visible;
                lblUmts.Visible = visible;
            }
            catch (Exception)
            {
                // Do nothing
            }
        }

        #region IWizardPage Implementation

        /// <summary>
        /// Each read calls SetConnectionProperties first, replacing the profile's device
        /// connection. The wizard returned depends on the pair of source and device connection
        /// types. It is null when no branch matches or when the internal GSM branch throws before
        /// assigning. Every wizard built here receives m_arrObjects, either through its constructor
        /// or through SetObjects.
        /// </summary>
        public IWizard Wizard
        {
            get
            {
                SetConnectionProperties();
                IWizard wizard = null;

                // No need to check for Radio because there is a 1 to 1 relationship between
                // the source connection type and the communication type.
                // communication type = port selection
                // source connection type = receiver type
                if (m_settings.SourceConnectionType != RealtimeSourceConnectionType.Radio)
                {
                    // Only communication ports can be displayed
                    if (m_settings.DeviceConnectionType == RealtimeDeviceConnectionType.ComPortConnection)
                    {
                        string title = "";

                        wizard = new Wizard(title, new IWizardPage[] { new ComPortSettingsWizardPage() }
                                                , m_arrObjects);
                    }

                    else if (m_settings.DeviceConnectionType == RealtimeDeviceConnectionType.BluetoothConnection)
                    {
                        if (m_settings.SourceConnectionType == RealtimeSourceConnectionType.DialUpInternet)
                        {
                            var bluetooth = new BluetoothWizard();
                            var dialup = new DialUpWizard(RealtimeSourceConnectionType.DialUpInternet);

                            // Bluetooth pages come first, then the dial-up pages; for example 3
                            // Bluetooth pages and 2 dial-up pages give a 5-slot array, with the
                            // dial-up pages at indices 3 and 4.
                            int btSize = bluetooth.Pages.Length;
                            int dialupSize = dialup.Pages.Length;
                            IWizardPage[] arrPages = new IWizardPage[btSize + dialupSize];

                            bluetooth.Pages.CopyTo(arrPages, 0);
                            dialup.Pages.CopyTo(arrPages, btSize);

                            wizard = new Wizard("", arrPages, m_arrObjects);
                        }
                        else if (m_settings.SourceConnectionType == RealtimeSourceConnectionType.Internet)
                        {
                            var bluetoothWizard = new BluetoothWizard();
                            var internetWizard = new MobileNetworkTypeWizardPage();


                            int btSize = bluetoothWizard.Pages.Length;
                            // One extra slot holds the mobile network page after the Bluetooth
                            // pages, at index btSize.
                            IWizardPage[] arrPages = new IWizardPage[btSize + 1];

                            bluetoothWizard.Pages.CopyTo(arrPages, 0);
                            arrPages[btSize] = internetWizard;

                            wizard = new Wizard("", arrPages, m_arrObjects);
                        }
                    }
                    // All Internal - GSM Wireless connections
                    else if (m_settings.DeviceConnectionType == RealtimeDeviceConnectionType.INTERNAL_GSMConnection)
                    {
                        // Saved so the finally block restores the caller's cursor even if the
                        // modem query throws.
                        Cursor cur = Cursor.Current;
                        try
                        {
                            Cursor.Current = Cursors.WaitCursor;


                            // SetConnectionProperties has just built an InternalGSMConnection for
                            // this device type, so this cast yields that object.
                            var intGsmConn = m_deviceConn as InternalGSMConnection;
                            
                            // Internet connection
                            if (m_settings.SourceConnectionType == RealtimeSourceConnectionType.Internet)
                            {
                                // no need to search for modem in this case as the connection styles are the same
                                // Only internet connection here so select this wizard
                                IWizardPage[] arrPages = null;

                                arrPages = new IWizardPage[] { new MobileNetworkTypeWizardPage() };
                                wizard = new Wizard("", arrPages, m_arrObjects);
                            }

                            // DialUp connection
                            else if (m_settings.SourceConnectionType == RealtimeSourceConnectionType.DialUpInternet)
                            {
                                // Check whether PIN needs to be entered.
                                if (intGsmConn.IsPINRequired())
                                {
                                    // no need to include title for external modems
                                    string title = "";
                                    // A required PIN leads only to the PIN/PUK page; otherwise the
                                    // whole dial-up wizard follows.
                                    wizard = new Wizard(title, new IWizardPage[] { new PinPukCodesWizardPage() }
                                        , m_arrObjects);
                                }
                                else
                                {
                                    // DialUpWizard is built without the objects array, so it
                                    // receives them through SetObjects afterwards.
                                    wizard = new DialUpWizard(RealtimeSourceConnectionType.DialUpInternet);
                                    wizard.SetObjects(m_arrObjects);
                                }
                            }
                        }
                        catch { }
                        finally
                        {
                            // Runs after the empty catch as well, which leaves wizard at whatever
                            // value it had reached.
                            Cursor.Current = cur;
                        }
                    }
                }

                // the case where wizards aren't needed as the user merely needs to 
                // select between wireless and cable options
                else
                {
                    IWizardPage[] arrPages = null;

                    // Under a radio source only cable and Bluetooth can be chosen, because
                    // SetObjects hides and disables internal GSM in that case.
                    if (m_settings.DeviceConnectionType == RealtimeDeviceConnectionType.ComPortConnection)
                    {
                        ComPortSettingsWizardPage comPortPage = new ComPortSettingsWizardPage();
                        arrPages = new IWizardPage[] { comPortPage };
                        wizard = new Wizard("", arrPages, m_arrObjects);
                    }
                    else if (m_settings.DeviceConnectionType == RealtimeDeviceConnectionType.BluetoothConnection)
                    {
                        wizard = new BluetoothWizard();
                        wizard.SetObjects(m_arrObjects);
                    }
                }
                

                return wizard;
            }
		}

		/// <summary>
		/// The wizard host works with the panel's handle, not the form's.
		/// </summary>
		public IntPtr WindowHandle
		{
			get
			{
				return pnlPage.Handle;
			}
		}

		public System.Windows.Forms.Control Parent
		{
			set
			{
				// Moving pnlPage into the host control is how this page is displayed.
				pnlPage.Parent = value;
			}
		}

        public void Activate()
        {            
        }
        /// <summary>
        /// Always true: Wizard always builds a follow-on wizard object here, even if it may come
        /// back null.
        /// </summary>
        public bool HasWizard()
        {
            return true;
        }

		/// <summary>
		/// Called by the host with the shared objects before the page is used. If the array holds
		/// more than one profile or settings object, the last one of each kind wins. The method
		/// then sets up the controls by source type and checks the radio button for the chosen
		/// device type. That check fires the button's handler, which writes the same type back.
		/// Exceptions are logged, and the cursor is restored afterwards.
		/// </summary>
		public void SetObjects(object[] arrObject)
        {
            m_arrObjects = arrObject;
            Cursor cur = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                
                foreach (object obj in m_arrObjects)
                {
                    if (obj is IRealtimeProfile)
                    {
                        this.m_rtProfile = (IRealtimeProfile)obj;

                    }
                    // if settings object is passed then profile
                    // has already been created.
                    if (obj is NewProfileWizard.Settings)
                    {
                        m_settings = (NewProfileWizard.Settings)obj;
                        
                    }
                }
                if (m_settings != null)
                {
                    switch (m_settings.SourceConnectionType)
                    {
                        case RealtimeSourceConnectionType.Internet:
                        case RealtimeSourceConnectionType.DialUpInternet:
                            lblTitle.Text = Resource.TitleMobilePhoneConnected;

                            rbtWireless.Text = Resource.ExternalModemBluetooth;
                            // Internet and dial-up sources offer Bluetooth to an external modem or
                            // the internal GSM modem; the cable option is hidden.
                            rbtCable.Visible = false;
                            rbtInternalGSM.Visible = true;

                            // Both branches overwrite the device type, so a type chosen on an
                            // earlier visit to this page is replaced each time SetObjects runs.
                            if (InternalGSMConnection.IsModemInstalled)
                            {
                                // if there is GSM Modem installed then enable the radio button 
                                // with name Internal-GSM Modem and also preselect it
                                rbtInternalGSM.Enabled = true;
                                // Preselect the option
                                m_settings.DeviceConnectionType = RealtimeDeviceConnectionType.INTERNAL_GSMConnection;
                            }
                            else
                            {
                                // else do not enable it because there isn't avalaible module
                                rbtInternalGSM.Enabled = false;
                                // If the button was checked, unchecking it fires
                                // rbtInternalGSM_CheckedChanged, which hides the UMTS controls but
                                // records no type.
                                rbtInternalGSM.Checked = false;
                                m_settings.DeviceConnectionType = RealtimeDeviceConnectionType.BluetoothConnection;
                            }

                            break;

                        case RealtimeSourceConnectionType.Radio:
                            lblTitle.Text = Resource.TitleRadioConnected;

                            rbtWireless.Text = Resource.WirelessBluetooth;
                            rbtCable.Visible = true;
                            rbtInternalGSM.Enabled = false;
                            rbtInternalGSM.Visible = false; 
                            // With rbtInternalGSM hidden, rbtCable moves up into its vertical
                            // slot, keeping its X, so no gap is left.
                            rbtCable.Location = new Point(rbtCable.Location.X, rbtInternalGSM.Location.Y);
                            m_settings.DeviceConnectionType = RealtimeDeviceConnectionType.BluetoothConnection;
                            break;
                    }

                    // Check the appropriate radio buttons
                    switch ( m_settings.DeviceConnectionType )
                    {
                        case RealtimeDeviceConnectionType.BluetoothConnection:
                            rbtWireless.Checked = true;
                            break;
                        case RealtimeDeviceConnectionType.ComPortConnection:
                            rbtCable.Checked = true;
                            break;
                        case RealtimeDeviceConnectionType.INTERNAL_GSMConnection:
                            rbtInternalGSM.Checked = true;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                ALRINOR.Zeno.GNSS.AppUtilities.LogError(log, e);
            }
            finally
            {
                Cursor.Current = cur;
            }
        }

		/// <summary>
		/// Never blocks navigation. On Next, for an Internet or dial-up source with internal GSM
		/// checked, it sets the profile's device type to INTERNAL_GSM. The cast expects a
		/// MobilePhone device, which NewProfileWizardPage.Deactivate creates for those source
		/// types.
		/// </summary>
		public bool Deactivate(PageNavigationType eType)
		{
            if (eType == PageNavigationType.Next)
            {
                if (m_settings.SourceConnectionType == RealtimeSourceConnectionType.Internet
                    || m_settings.SourceConnectionType == RealtimeSourceConnectionType.DialUpInternet)
                {
                    if (rbtInternalGSM.Checked)
                    {
                        ((ALRINOR.Zeno.GNSS.Realtime.MobilePhone)m_rtProfile.Device).DeviceType =
                                                RealtimeDeviceType.INTERNAL_GSM;
                    }
                }
            }
            return true;
		}
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Releases designer components only on explicit disposal, then lets the base form release
        /// its own resources.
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


        #region InitialiseComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionTypeWizardPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.lblUmts = new System.Windows.Forms.Label();
            this.chbUmts = new System.Windows.Forms.CheckBox();
            this.rbtInternalGSM = new System.Windows.Forms.RadioButton();
            this.rbtCable = new System.Windows.Forms.RadioButton();
            this.rbtWireless = new System.Windows.Forms.RadioButton();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.lblUmts);
            this.pnlPage.Controls.Add(this.chbUmts);
            this.pnlPage.Controls.Add(this.rbtInternalGSM);
            this.pnlPage.Controls.Add(this.rbtCable);
            this.pnlPage.Controls.Add(this.rbtWireless);
            this.pnlPage.Controls.Add(this.lblTitle);
            this.pnlPage.Name = "pnlPage";
            // 
            // lblUmts
            // 
            resources.ApplyResources(this.lblUmts, "lblUmts");
            this.lblUmts.Name = "lblUmts";
            // 
            // chbUmts
            // 
            this.chbUmts.Checked = true;
            this.chbUmts.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chbUmts, "chbUmts");
            this.chbUmts.Name = "chbUmts";
            // 
            // rbtInternalGSM
            // 
            resources.ApplyResources(this.rbtInternalGSM, "rbtInternalGSM");
            this.rbtInternalGSM.Name = "rbtInternalGSM";
            this.rbtInternalGSM.CheckedChanged += new System.EventHandler(this.rbtInternalGSM_CheckedChanged);
            // 
            // rbtCable
            // 
            resources.ApplyResources(this.rbtCable, "rbtCable");
            this.rbtCable.Name = "rbtCable";
            this.rbtCable.CheckedChanged += new System.EventHandler(this.rbtCable_CheckedChanged);
            // 
            // rbtWireless
            // 
            resources.ApplyResources(this.rbtWireless, "rbtWireless");
            this.rbtWireless.Name = "rbtWireless";
            this.rbtWireless.CheckedChanged += new System.EventHandler(this.rbtWireless_CheckedChanged);
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // ConnectionTypeWizardPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ConnectionTypeWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

    }
}
