/*
 * Lets the user turn authentication on or off and enter a user ID and password for the
 * InternetConnection that is the source connection of a realtime profile's device. SetObjects
 * finds that connection and fills the controls from it. From then on, every checkbox and text
 * change is written straight back to the same object, with no separate apply step. Deactivate
 * checks those stored values before allowing Next, and the page is shown by hosting pnlPage
 * elsewhere through WindowHandle and Parent.
 */
using System;
using System.Windows.Forms;
using ALRINOR.Zeno.GNSS.Realtime;

namespace ALRINOR.Zeno.Wizards.Internet
{
    internal partial class InternetConnectionSettingsWizardPage : Form, IWizardPage
    {
        /// <summary>
        /// Kept so the Wizard property can pass the same objects to the follow-up wizard.
        /// </summary>
        private object[] m_arrObjects;
        private InternetConnection m_InternetConnection;

        public InternetConnectionSettingsWizardPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting Checked raises CheckStateChanged only when the state changes, and filling the
        /// text boxes raises TextChanged, which writes the same values back. Credentials are loaded
        /// only when authentication is on, and any exception is ignored.
        /// </summary>
        private void SetUIProperties()
        {
            try
            {
                if (m_InternetConnection != null)
                {
                    chbUserId.Checked = m_InternetConnection.UseAuthentication;
                    if (m_InternetConnection.UseAuthentication)
                    {
                        tbxUserId.Text = m_InternetConnection.UserID;
                        tbxPassword.Text = m_InternetConnection.Password;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Needs a connection from SetObjects and has no try/catch. Clearing the boxes fires
        /// TextChanged, so unchecking also empties UserID and Password on the connection itself.
        /// </summary>
        private void chbUserId_CheckStateChanged(object sender, EventArgs e)
        {
            if (chbUserId.Checked)
            {
                lblUserId.Visible = true;
                lblPassword.Visible = true;
                tbxUserId.Visible = true;
                tbxPassword.Visible = true;
                m_InternetConnection.UseAuthentication = true;
                return;
            }
            tbxUserId.Text = "";
            tbxPassword.Text = "";
            lblUserId.Visible = false;
            lblPassword.Visible = false;
            tbxUserId.Visible = false;
            tbxPassword.Visible = false;
            m_InternetConnection.UseAuthentication = false;
        }

        private void tbxUserId_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs on each keystroke, storing the whole text; exceptions are ignored.
                m_InternetConnection.UserID = tbxUserId.Text;
            }
            catch
            {
            }
        }

        private void tbxPassword_TextChanged(object sender, EventArgs e)
        {
            try
            {
                m_InternetConnection.Password = tbxPassword.Text;
            }
            catch
            {
            }
        }

        public IWizard Wizard
        {
            get
            {
                // Each read builds a new InternetWizard.
                InternetWizard wizard = new InternetWizard();
                wizard.SetObjects(m_arrObjects);
                return wizard;
            }
        }

        public IntPtr WindowHandle
        {
            get { return pnlPage.Handle; }
        }

        public new Control Parent
        {
            // Hides Form.Parent; only the panel is moved into the host.
            set { pnlPage.Parent = value; }
        }

        public void Activate()
        {
        }

        public bool HasWizard()
        {
            return true;
        }

        public void SetObjects(object[] arrObject)
        {
            m_arrObjects = arrObject;
            IRealtimeProfile profile;
            IRealtimeDevice device;
            foreach (object obj in m_arrObjects)
            {
                if (obj is IRealtimeProfile)
                {
                    profile = (IRealtimeProfile)obj;
                    device = profile.Device;
                    // If several profiles are present, the last one wins; the cast requires the
                    // source connection to be an InternetConnection.
                    m_InternetConnection = (InternetConnection)device.SourceConnection;
                    SetUIProperties();
                }
            }
        }

        public bool Deactivate(PageNavigationType eType)
        {
            // Only Next with authentication on is checked, and it reads the connection rather than
            // the boxes; Back always passes.
            if (eType == PageNavigationType.Next && chbUserId.Checked)
            {
                if (string.IsNullOrEmpty(m_InternetConnection.UserID))
                {
                    MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgEnterUserId, ALRINOR.Zeno.SurveyEngines.Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return false;
                }
                if (string.IsNullOrEmpty(m_InternetConnection.Password))
                {
                    MessageBox.Show(ALRINOR.Zeno.SurveyEngines.Resource.MsgEnterPassword, ALRINOR.Zeno.SurveyEngines.Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }
            return true;
        }
    }
}
