/*
 * First page of internet profile setup, letting the user choose between GPRS/CDMA and dial-up.
 * Each radio change replaces the profile device's SourceConnection with a new connection of the
 * chosen kind. The replacement happens only when the current connection is not already of that
 * kind, so existing settings survive. HasWizard is true, and the Wizard property builds the
 * follow-up wizard from the connection type and the device type, passing the stored objects on.
 */
using System;
using System.Windows.Forms;

using System.Resources;

using ALRINOR.Zeno.UIControls;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Wizards.DialUp;
using ALRINOR.Zeno.Devices;

namespace ALRINOR.Zeno.Wizards.Internet
{
    internal partial class InternetConnectionTypeWizardPage : Form, IWizardPage
    {
        #region Fields

        private Object[] m_arrObjects = null;
        private IRealtimeDevice m_rtDevice = null;

        #endregion Fields

        #region Constructors

        public InternetConnectionTypeWizardPage()
        {
            InitializeComponent();

            // This raises CheckedChanged, but no device is known yet, so SetConnectionType does
            // nothing until SetObjects runs.
            rbtGprsCdma.Checked = true;
        }

        #endregion Constructors

        #region Methods

        private void SetConnectionType()
        {
            if (m_rtDevice != null)
            {
                if (rbtGprsCdma.Checked)
                {
                    // An existing APN connection is kept rather than replaced, preserving its
                    // access point name.
                    if (m_rtDevice.SourceConnection as InternetConnectionAPN == null)
                    {
                        m_rtDevice.SourceConnection = new InternetConnectionAPN();
                    }
                }
                else if (rbtDialUp.Checked)
                {
                    if (m_rtDevice.SourceConnection as InternetConnectionDialUp == null)
                    {
                        m_rtDevice.SourceConnection = new InternetConnectionDialUp();
                    }
                }
            }
        }

        private void rbtGprsCdma_CheckedChanged(object sender, EventArgs e)
        {
            // Switching buttons fires both handlers, once for the unchecked button and once for
            // the checked one; the type checks make the repeat call harmless.
            SetConnectionType();
        }

        private void rbtDialUp_CheckedChanged(object sender, EventArgs e)
        {
            SetConnectionType();
        }

        public IWizard Wizard
        {
            get
            {
                // SetObjects must have run first, because m_rtDevice is dereferenced below.
                IWizard wizard = null;

                if (m_rtDevice.SourceConnection as InternetConnectionAPN != null)
                {
                    IMobilePhone mobilePhone = m_rtDevice as IMobilePhone;
                    IWizardPage[] pages = null;

                    // Phones get the APN page followed by the settings page; an internal GSM
                    // device gets only the settings page.
                    if (mobilePhone.DeviceType == RealtimeDeviceType.MobilePhone ||
                        mobilePhone.DeviceType == RealtimeDeviceType.BluetoothMobilePhone)
                    {
                        pages = new IWizardPage[]
                        {
                            new ApnInfoWizardPage(),
                            new InternetConnectionSettingsWizardPage()
                        };
                    }
                    else if (mobilePhone.DeviceType == RealtimeDeviceType.InternalGSMDevice)
                    {
                        pages = new IWizardPage[]
                        {
                            new InternetConnectionSettingsWizardPage()
                        };
                    }
                    // Any other device type leaves pages null, giving a wizard whose Count is
                    // zero.
                    wizard = new Wizard("", pages, m_arrObjects);
                 
                }
                else
                {
                    // DialUpWizard sets no objects itself, so they are passed on right after
                    // construction.
                    wizard = new DialUpWizard(RealtimeSourceConnectionType.DialUp);
                    (wizard as DialUpWizard).SetObjects(m_arrObjects);
                }

                return wizard;
            }
        }

        #endregion Methods

        #region IWizardPage Members

        public IntPtr WindowHandle
        {
            get
            {
                return pnlPage.Handle;
            }
        }

        public bool HasWizard()
        {
            return true;
        }

        public void SetObjects(object[] arrObject)
        {
            this.m_arrObjects = arrObject;

            // Takes the device of the first profile; without one, m_rtDevice keeps its previous
            // value.
            foreach (Object oj in this.m_arrObjects)
            {
                if (oj as IRealtimeProfile != null)
                {
                    this.m_rtDevice = (oj as IRealtimeProfile).Device;
                    break;
                }
            }

            // Makes the device's connection match whichever radio button is currently checked.
            SetConnectionType();
        }

        public System.Windows.Forms.Control Parent
        {
            set
            {
                pnlPage.Parent = value;
            }
        }

        public void Activate()
        {
            
        }

        public bool Deactivate(PageNavigationType eType)
        {
            // This page has nothing to validate, so navigation in any direction is allowed.
            return true;
        }
        #endregion
    }
}
