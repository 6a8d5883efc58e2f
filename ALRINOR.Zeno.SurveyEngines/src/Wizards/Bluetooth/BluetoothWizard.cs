/*
 * Root wizard for creating a profile, which starts at the Bluetooth device list page.
 */
using System;
using System.Windows.Forms;
using Resource = ALRINOR.Zeno.SurveyEngines.Resource;

namespace ALRINOR.Zeno.Wizards.Bluetooth
{
    using Connections.Bluetooth;

    internal class BluetoothWizard : Wizard
    {
        /// <summary>
        /// Create an instance of BluetoothWizard class.
        /// </summary>
        public BluetoothWizard()
        {
            Title = Resource.NewProfileWizardTitle;

            // If constructing the BluetoothClient throws, the exception is swallowed and Pages is
            // left unassigned; the client is only created and disposed, never used.
            try
            {
                using(BluetoothClient btClient = new BluetoothClient())
                {
                   
                    BTDevicesWizardPage page = new BTDevicesWizardPage();
                    IWizardPage[] pages = {page};
                    Pages = pages;
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
