/*
 * Value returned by the setup wizard's Show: Cancel is 0, Back is 1 and Next is 2.
 */
namespace PFOCorrectControllerLib
{
    public enum pfoCorrectSetupWizardResult
    {
        pfoCorrectSetupWizardResult_Cancel,
        pfoCorrectSetupWizardResult_Back,
        pfoCorrectSetupWizardResult_Next
    }
}
