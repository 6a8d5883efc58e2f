/*
 * Shows and sets the radio channel of the device in a realtime profile, then leads into an RTK
 * data format page. SetObjects takes the first IRealtimeProfile in the objects and, if its device
 * is an IRadio, fills the channel and frequency boxes from it. SetObjects must run before the
 * channel box loses focus or the page is left, because both use that profile. A channel typed by
 * the user is sent to the radio when the box loses focus, and again on Next.
 */
using System;
using System.Windows.Forms;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.Wizards.RTKCorrection;
using ALRINOR.Zeno.Devices;
using ALRINOR.Zeno.SurveyEngines;
namespace ALRINOR.Zeno.Wizards.RadioWizard
{
    internal partial class RadioChannelSelectionWizardPage : Form, IWizardPage
    {
        public IWizard Wizard
        {
            get
            {
                // A new one-page wizard is built on each read and given the same object array, so
                // the next page sees the same profile.
                IWizardPage[] pages = new IWizardPage[1];
                pages[0] = new RTKDataFormatRadioWizardPage();
                return new Wizard("", pages, m_arrObjects);
            }
        }

        public RadioChannelSelectionWizardPage()
        {
            InitializeComponent();
        }

        private int? GetChannel()
        {
            // int.Parse accepts a sign and surrounding spaces, so "12" and " -3 " give values. An
            // empty string, "12a", or a number beyond int range gives null. No range check is made
            // here.
            int? nChannel = null;
            try { nChannel = int.Parse(this.tbxChannel.Text); }
            catch { }
            return nChannel;
        }

        private void tbxChannel_LostFocus(object sender, EventArgs e)
        {
            int? nChannel = GetChannel();
            IRadio radio = m_rtProfile.Device as IRadio;
            if (radio != null && nChannel.HasValue)
            {
                // The previous cursor is restored in finally, including when a failed set returns
                // early. That early return skips the frequency refresh, so the old frequency stays
                // shown.
                Cursor cPrev = Cursor.Current;
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    radio.RadioChannel = nChannel.Value;
                }
                catch (Exception)
                {
                    MessageBox.Show(Resource.MsgChannelNotSet, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                finally
                {
                    Cursor.Current = cPrev;
                }

                // The frequency is read back from the radio after the change. NaN shows as
                // unknown; otherwise, for example, 433.5 becomes "433.5 MHz".
                double dFreq = radio.Frequency;
                this.tbxFrequency.Text = double.IsNaN(dFreq) ? Resource.TypeUnknown : dFreq.ToString() + " MHz";
            }
        }

        #region IWizardPage Members

        public System.IntPtr WindowHandle
        {
            get
            {
                return this.pnlPage.Handle;
            }
        }

        public Control Parent
        {
            set
            {
                this.pnlPage.Parent = value;
            }
        }

        public bool HasWizard()
        {
            return true;
        }

        public void SetObjects(object[] arrObject)
        {
            m_arrObjects = arrObject;
            foreach (object obj in m_arrObjects)
            {
                if (obj is IRealtimeProfile)
                {
                    m_rtProfile = (IRealtimeProfile)obj;
                    IRadio radio = m_rtProfile.Device as IRadio;
                    // A device that is not a radio stops the search and leaves both boxes as
                    // designed, though the profile is still kept.
                    if (radio == null)
                        break;
                    double dFreq = radio.Frequency;
                    this.tbxChannel.Text = radio.RadioChannel.ToString();
                    this.tbxFrequency.Text = double.IsNaN(dFreq) ? Resource.TypeUnknown : dFreq.ToString() + " MHz";
                    return;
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
                try
                {
                    int? nChannel = GetChannel();
                    // An empty or unparsable channel blocks Next; otherwise the channel is written
                    // again. A device that is not an IRadio, or a failing set, throws into the
                    // empty catch, and navigation proceeds.
                    if (!nChannel.HasValue)
                    {
                        MessageBox.Show(Resource.MsgValidChannel, Resource.CapGNSSSettings, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    ((IRadio)m_rtProfile.Device).RadioChannel = nChannel.Value;
                }
                catch (Exception)
                {
                }
            }
            return true;
        }

        private object[] m_arrObjects;
        private IRealtimeProfile m_rtProfile;
        #endregion
    }
}
