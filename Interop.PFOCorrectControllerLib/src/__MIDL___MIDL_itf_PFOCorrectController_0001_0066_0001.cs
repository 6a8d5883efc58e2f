/*
 * Enum with the same member names and values as pfoCorrectSetupWizardPage, 0 and 4.
 */
namespace PFOCorrectControllerLib
{
    public enum __MIDL___MIDL_itf_PFOCorrectController_0001_0066_0001
    {
        pfoCorrectSetupWizardPage_CorrectionType,
        pfoCorrectSetupWizardPage_CorrectOutput = 4
    }
}
