/*
 * Start pages for the setup wizard's Show: CorrectionType is 0 and CorrectOutput is 4, so 1
 * through 3 have no name.
 */
namespace PFOCorrectControllerLib
{
    public enum pfoCorrectSetupWizardPage
    {
        pfoCorrectSetupWizardPage_CorrectionType,
        pfoCorrectSetupWizardPage_CorrectOutput = 4
    }
}
