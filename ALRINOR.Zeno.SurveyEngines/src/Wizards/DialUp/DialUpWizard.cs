/*
 * Builds a one-page profile wizard whose page depends on the stored dial-up stations. If at least
 * one station uses the requested connection type, the page lists stations; otherwise it is a
 * details page for entering one. No objects are set here, so callers pass them through SetObjects
 * afterwards.
 */
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.GNSS.Realtime;
using ALRINOR.Zeno.SurveyEngines;

namespace ALRINOR.Zeno.Wizards.DialUp
{
    internal class DialUpWizard : Wizard
    {
        public DialUpWizard(RealtimeSourceConnectionType ConnectionType)
        {
            this.Title = Resource.NewProfileWizardTitle;
            
            DialUpStationManager dialupManager = GNSSMeasurementEngine.DialUpStationManager;
            bool bShowDialupStationsWizard = false;

            if (dialupManager.Count > 0)
            {
                // Null entries are skipped, and the loop stops at the first station whose type
                // matches.
                for (int i = 0; i < dialupManager.Count; i++)
                {
                    DialUpStation station = dialupManager[i];
                    if (station != null && station.ConnectionType == ConnectionType)
                    {
                        bShowDialupStationsWizard = true;
                        break;
                    }
                }
            }

            if (bShowDialupStationsWizard)
            {
                // No objects are stored yet, so the Pages setter forwards nothing here.
                this.Pages = new IWizardPage[]
                {
                    new DialUpStationsWizardPage()
                };
            }
            else
            {
                this.Pages = new IWizardPage[]
                {
                    new DialUpStationDetailsWizardPage()
                };
            }
        }
    }
}
