/*
 * Wizard page that reports the result of unlocking the SIM in the internal GSM modem. Callers set
 * PIN, PUK and UnlockSIMCard before SetObjects, because SetObjects starts authentication once it
 * finds a realtime profile. SetPINAuthentication switches the modem on and submits the codes. It
 * maps the returned SIM status to a short status string and to a longer message with navigation
 * hints, shown in lblMsg1. On Next, Deactivate saves an accepted PIN to the current user's
 * registry, or loads a saved PIN into the phone. Deactivate returns true on every path, so
 * navigation is never blocked.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.SurveyDevices;
using ALRINOR.Zeno.Devices;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Realtime;
using Microsoft.Win32;
using Resource = ALRINOR.Zeno.SurveyEngines.Resource;

namespace ALRINOR.Zeno.Wizards.NewProfile
{
	/// <summary>
	/// Summary description for PinPukResultWizardPage.
	/// </summary>
    internal class PinPukResultWizardPage : Form, IWizardPage
    {
        #region member variables

        private string m_strPIN;
        private string m_strPUK;
        /// <summary>
        /// When true, the codes are sent as a PUK unlock instead of a plain PIN entry.
        /// </summary>
        private bool m_bUnlockSIM = false;

        /// <summary>
        /// Short result text without the Back/Next hints, exposed through SIMStatusMessage.
        /// </summary>
        private string m_strStatusMsg;
        private object[] m_arrObjects;
        /// <summary>
        /// Set by an "as" cast from the profile's device, so it stays null if that device is not an
        /// IMobilePhone.
        /// </summary>
        private IMobilePhone m_mobilePhone = null;
        private IRealtimeDevice m_rtDevice = null;
        private IRealtimeProfile m_rtProfile = null;
        private InternalGSMConnection m_internalGSMConn = null;
        /// <summary>
        /// Last authentication result; set to Ready when the modem needs no PIN.
        /// </summary>
        private InternalGSMConnection.SIMAuthenticationStatus m_eSIMStatus;
       
        private static log4net.ILog log = 
            log4net.LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        #region design-time controls

        private System.ComponentModel.IContainer components;
        private ALRINOR.Zeno.UIControls.PanelEx pnlPage;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblMsg1;

        #endregion

        #region constructor()

        public PinPukResultWizardPage()
        {
            InitializeComponent();
        }

        #endregion

        #region properties

        public bool UnlockSIMCard
        {
            get { return m_bUnlockSIM; }
            set  { m_bUnlockSIM = value; }
        }

        public string PIN
        {
            get { return m_strPIN; }
            set { m_strPIN = value; }
        }

        public string PUK
        {
            get { return m_strPUK; }
            set { m_strPUK = value; }
        }

        public InternalGSMConnection.SIMAuthenticationStatus SIMStatus
        {
            get { return m_eSIMStatus; }
        }

        public string SIMStatusMessage
        {
            get { return m_strStatusMsg; }
        }

        #endregion

        #region methods
       
        public void SetPINAuthentication()
        {
            try
            {
                // Reset first so a result from an earlier attempt is not reported if this attempt
                // fails early.
                m_strStatusMsg = "";
                string strMsg = "";
                string strLineFeed = "\r\n";
                m_eSIMStatus = InternalGSMConnection.SIMAuthenticationStatus.Unknown;

                // Without a connection the status stays Unknown and the label keeps its previous
                // text.
                if (m_internalGSMConn != null)
                {
                    m_internalGSMConn.SwitchONModem();
                    // Waits up to 20000 ms (20 s) for the modem switch signal; SetPIN runs whether
                    // the wait is signalled or times out.
                    m_internalGSMConn.WaitHandleSwitchModemONOFF.WaitOne(
                        20000, false);

                    // UnlockSIMCard tells SetPIN whether to use the PUK path.
                    m_eSIMStatus = m_internalGSMConn.SetPIN(PIN, PUK, UnlockSIMCard);
                    if(m_eSIMStatus == InternalGSMConnection.SIMAuthenticationStatus.NoSIM)
                    {
                        m_strStatusMsg = Resource.SimNotFound;
                        // The message is joined into the format string and {0} is replaced by
                        // "\r\n", so "A{0}{0}B" becomes "A", a blank line, then "B".
                        strMsg = string.Format(m_strStatusMsg + "{0}{0}" +
                            Resource.NextContinueAnyway, strLineFeed);
                    }
                    else if(m_eSIMStatus == InternalGSMConnection.SIMAuthenticationStatus.Ready)
                    {
                        // no further authentication needed
                        m_strStatusMsg = string.Format(
                            Resource.PINAuthenticationSuccess + "{0}" +
                            Resource.SIMReady, strLineFeed);

                        strMsg = string.Format(m_strStatusMsg + "{0}{0}" +
                            Resource.NextContinue, strLineFeed);
                    }
                    else
                    {
                        // A status matching no case in the switch for the chosen path leaves
                        // strMsg empty, so the label is cleared.
                        if (UnlockSIMCard == false)
                        {
                            // Authentication using PIN
                            switch(m_eSIMStatus)
                            {
                                case InternalGSMConnection.SIMAuthenticationStatus.PINSuccess:
                                    m_strStatusMsg = Resource.PINAuthenticationSuccess;
                                    strMsg = string.Format(m_strStatusMsg + "{0}{0}" +
                                        Resource.NextContinue, strLineFeed);
                                    break;
                                case InternalGSMConnection.SIMAuthenticationStatus.PINFailed:
                                    m_strStatusMsg = Resource.PINWrong;
                                    strMsg = string.Format(m_strStatusMsg + "{0}{0}" + Resource.BackRetryPIN +
                                        "{0}{0}" + Resource.NextContinueAnyway, strLineFeed);
                                    break;
                                case InternalGSMConnection.SIMAuthenticationStatus.SIMLocked:
                                    m_strStatusMsg = Resource.PUKRequired;
                                    strMsg = string.Format(m_strStatusMsg + "{0}{0}" +
                                        Resource.BackUnlockSIM + "{0}{0}" +
                                        Resource.NextContinueAnyway, strLineFeed);
                                    break;
                            }
                        }
                        else
                        {
                            // Authentication using PUK
                            switch (m_eSIMStatus)
                            {
                                case InternalGSMConnection.SIMAuthenticationStatus.PUKSuccess:
                                    m_strStatusMsg = Resource.PUKSuccess;
                                    strMsg = string.Format(m_strStatusMsg + "{0}{0}" +
                                        Resource.NextContinue, strLineFeed);
                                    break;
                                case InternalGSMConnection.SIMAuthenticationStatus.PUKFailed:
                                    m_strStatusMsg = Resource.PUKFailed;
                                    strMsg = string.Format(m_strStatusMsg + "{0}{0}" + Resource.BackRetryPUK +
                                        "{0}{0}" + Resource.NextContinueAnyway, strLineFeed);
                                    break;
                            }
                        }

                        // Checked after either switch, so this message applies to both the PIN and
                        // the PUK path.
                        if (m_eSIMStatus == InternalGSMConnection.SIMAuthenticationStatus.PINPUKFailed)
                        {
                            m_strStatusMsg = Resource.PINAuthenticationFailed;
                            strMsg = string.Format(m_strStatusMsg + "{0}{0}" + Resource.BackTryAgain +
                                        "{0}{0}" + Resource.NextContinueAnyway, strLineFeed);
                        }
                    }
                    // The label is updated only when a connection exists.
                    lblMsg1.Text = strMsg;
                     
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region IWizardPage Members

        public IWizard Wizard
        {
            // The page has no nested wizard, which HasWizard also reports.
            get { return null; }
        }

        public IntPtr WindowHandle
        {
            // The host works with the panel, not the form; the form only holds the panel.
            get { return (IntPtr)pnlPage.Handle; }
        }

        public System.Windows.Forms.Control  Parent
        {
            // Moves the panel into the host's control, taking it out of this form.
            set { pnlPage.Parent = value; }
        }

        public bool HasWizard()
        {
            return false;
        }

        public void SetObjects(object[] arrObject)
        {
            m_arrObjects = arrObject;

            // Saved so the finally block can restore it after the wait cursor.
            Cursor cursorTemp = Cursor.Current;

            try
            {
                // hourglass, etc...
                Cursor.Current = Cursors.WaitCursor;

                // Only IRealtimeProfile entries are used; if there are several, each one runs
                // authentication again and the last result stays.
                foreach(object obj in m_arrObjects)
                {
                    if(obj is IRealtimeProfile)
                    {
                        m_rtProfile = (IRealtimeProfile)obj;
                        m_rtDevice = m_rtProfile.Device;
                        m_mobilePhone = m_rtDevice as IMobilePhone;

                        // put in local members
                        m_internalGSMConn = (m_rtDevice.DeviceConnection as InternalGSMConnection);

                        // No PIN needed: the status is marked Ready and SetPIN is not called, so
                        // the modem is not switched on here.
                        if(m_internalGSMConn.IsPINRequired() == false)
                        {
                            m_eSIMStatus = InternalGSMConnection.SIMAuthenticationStatus.Ready;
                            this.lblMsg1.Text = string.Format(
                                Resource.PINIgnored + "{0}{0}" +
                                Resource.NextContinue, "\r\n");
                        }
                        else
                        {
                            SetPINAuthentication();
                        }
                    }
                }
            }
            catch 
            {
            }
            finally
            {
                // put the cursor back
                Cursor.Current = cursorTemp;
            }
        }

        public void Activate()
        {
            // nothing to do
        }

        public bool Deactivate(PageNavigationType eType)
        {
            // Back and other navigation types skip storing and loading.
            if (eType == PageNavigationType.Next)
            {
                try
                {
                    // Ready does not count here; only an actual PIN or PUK success does.
                    bool bIsSIMReady = 
                        (m_eSIMStatus == InternalGSMConnection.SIMAuthenticationStatus.PINSuccess ||
                        m_eSIMStatus == InternalGSMConnection.SIMAuthenticationStatus.PUKSuccess);

                    // We inititalize only when the SIM is ready from PIN or PUK
                    // or initializing from non-SIM algorithm
                    if (bIsSIMReady == false && m_internalGSMConn.IsPINRequired() == false)
                    {
                        // Nothing needs storing or loading when no PIN is required and none was
                        // accepted.
                        return true;
                    }

                    // The phone gets the accepted codes, and only the PIN goes into the registry
                    // for later runs.
                    if(bIsSIMReady == true)
                    {
                        // store the PIN inside the registry
                        m_mobilePhone.PIN = PIN;
                        m_mobilePhone.PUK = PUK;

                        // CreateSubKey opens the key or creates it under HKEY_CURRENT_USER.
                        RegistryKey pin = Registry.CurrentUser.
                            CreateSubKey(AppUtilities.SIMPinRegistryPath);

                        try
                        {
                            if (pin != null && m_mobilePhone != null)
                            {
                                pin.SetValue(AppUtilities.SIMPinRegistryValueName,
                                    m_mobilePhone.PIN);

                                pin.Close();
                            }
                        }
                        finally
                        {
                            if (pin != null)
                                pin.Dispose();
                        }
                    }
                    else
                    {
                        // PIN required but not accepted: the phone gets the PIN saved by an
                        // earlier successful run instead.
                        RegistryKey pin = Registry.CurrentUser.
                            CreateSubKey(AppUtilities.SIMPinRegistryPath);

                        try
                        {
                            if (pin != null && m_mobilePhone != null)
                            {
                                object strPIN = pin.GetValue(
                                    AppUtilities.SIMPinRegistryValueName);
                                pin.Close();

                                m_mobilePhone.PIN = strPIN.ToString();
                            }
                        }
                        finally
                        {
                            if (pin != null)
                                pin.Dispose();
                        }
                    }
                }
                catch (Exception exp)
                {
                    // Errors are logged only; the method still returns true below.
                    AppUtilities.LogError(log, exp);
                }
            }

            // Every navigation type is allowed, whatever the SIM result.
            return true;
        }
        #endregion

        #region Windows Form Designer generated code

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PinPukResultWizardPage));
            this.pnlPage = new ALRINOR.Zeno.UIControls.PanelEx();
            this.lblMsg1 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            resources.ApplyResources(this.pnlPage, "pnlPage");
            this.pnlPage.Controls.Add(this.lblMsg1);
            this.pnlPage.Controls.Add(this.lblTitle);
            this.pnlPage.Name = "pnlPage";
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
            // PinPukResultWizardPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PinPukResultWizardPage";
            this.pnlPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
