using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.SurveyEngines;

namespace ALRINOR.Zeno.Wizards.NewProfile
{
    /// <summary>
    /// Wizard for a new realtime profile: starts with the profile page; the pages share the choices
    /// made so far through a Settings object handed in with the other objects.
    /// </summary>
    internal class NewProfileWizard : Wizard
    {
        /// <summary>The choices the pages make: where corrections come from and how the device is reached.</summary>
        internal class Settings
        {
            public RealtimeSourceConnectionType SourceConnectionType { get; set; }
            public RealtimeDeviceConnectionType DeviceConnectionType { get; set; }
        }

        private readonly Settings m_settings = new Settings();

        public NewProfileWizard()
        {
            this.Title = Resource.NewProfileWizardTitle;
            this.Pages = new IWizardPage[] { new NewProfileWizardPage() };
        }

        public override void SetObjects(object[] arrObject)
        {
            object[] arrAll = new object[arrObject.Length + 1];
            arrObject.CopyTo(arrAll, 0);
            arrAll[arrObject.Length] = m_settings;
            base.SetObjects(arrAll);
        }
    }
}
