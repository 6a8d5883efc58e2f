/*
 * Wizard page that collects a mountpoint ID and writes it to the internet connection of a realtime
 * profile's device. Only the inner panel is hosted by the wizard: WindowHandle and Parent both
 * refer to pnlPage, not the form. Typing updates the stored mountpoint, SetObjects must run before
 * Deactivate so the connection is known, and Deactivate with Next checks the value and copies it
 * to the connection.
 */
#region Using directives

using System;
using System.Windows.Forms;
using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.SurveyEngines;

#endregion

namespace ALRINOR.Zeno.Wizards.Internet
{
    internal partial class EnterMountpointWizardPage : Form, IWizardPage
    {

        #region Private Member Definitions

        private string m_strMountPt;
        private object[]  m_arrObjects;
        /// <summary>
        /// Set by SetObjects; written to only when leaving with Next.
        /// </summary>
        private InternetConnection m_internetConnection;

        #endregion

        #region Ctor

        public EnterMountpointWizardPage()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns or sets the mountpoint id entered by the user
        /// </summary>
        public string Mountpoint
        {
            get
            {
                return m_strMountPt;
            }
            set
            {
                // Only the field changes; the text box is not updated, so a value set here is kept
                // until the user types.
                m_strMountPt = value;
            }
        }

        #endregion

        #region Event Handlers

        private void tbxMountPt_TextChanged(object sender, EventArgs e)
        {
            // Keeps the field in step with every keystroke, so Deactivate sees the latest text.
            m_strMountPt = tbxMountPt.Text;
        }

        #endregion

        #region IWizardPage interface

        public IWizard Wizard
        {
            get
            {
                // The page has no nested wizard, matching HasWizard.
                return null;
            }
        }

        public IntPtr WindowHandle
        {
            get
            {
                return pnlPage.Handle;
            }
        }

        /// <summary>
        /// Sets the parent
        /// </summary>
        public Control Parent
        {
            set
            {
                pnlPage.Parent = value;
            }
        }

        public bool HasWizard()
        {
            return false;
        }


        /// <summary>
        /// Sets the objects the pages are supposed to work on
        /// </summary>
        public void SetObjects(object[] arrObject)
        {
            m_arrObjects = arrObject;

            // If several profiles are passed, the last one's connection is kept; a source
            // connection of another type makes the cast throw InvalidCastException.
            foreach (object obj in m_arrObjects)
            {
                if (obj is IRealtimeProfile)
                {
                    IRealtimeDevice device = ((IRealtimeProfile)obj).Device;
                    m_internetConnection = (InternetConnection)device.SourceConnection;
                }
            }
        }


        /// <summary>
        /// Called the Page gets activated
        /// </summary>
        public void Activate()
        {
        }


        /// <summary>
        /// Called when the page gets deactivated
        /// </summary>
        public bool Deactivate(PageNavigationType eType)
        {
            // Only Next is validated and stored; any other navigation returns true with no checks.
            if (eType == PageNavigationType.Next)
            {
                if (String.IsNullOrEmpty(m_strMountPt))
                {
                    MessageBox.Show(Resource.MsgEnterMountpoint, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1);

                    // Returning false keeps the wizard on this page after the warning.
                    return false;
                }
                else
                {
                    try
                    {
                        m_internetConnection.MountpointID = m_strMountPt;
                    }
                    catch (Exception)
                    {
                        // ignore to allow roll back of the connection object (internet) using the transaction
                    }
                }
            }

            // if nothing to store, next is ok
            return true;
        }
        #endregion
    }
}
