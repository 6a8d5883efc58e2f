using ALRINOR.Zeno.SurveyEngines;
using ALRINOR.Zeno.Wizards.RTKCorrection;
using ALRINOR.Zeno.Wizards.RTKServers;

namespace ALRINOR.Zeno.Wizards.Internet
{
    /// <summary>
    /// Internet (NTRIP) part of a profile: choose the data server (and mountpoint), then the data format.
    /// </summary>
    internal class InternetWizard : Wizard
    {
        public InternetWizard()
        {
            this.Title = Resource.InternetWizard;
            this.Pages = new IWizardPage[] { new RTKServersWizardPage(), new RTKDataFormatWizardPage() };
        }
    }
}
