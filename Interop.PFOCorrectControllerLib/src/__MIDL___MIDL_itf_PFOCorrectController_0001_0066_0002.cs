/*
 * Enum with the same members as pfoCorrectSetupWizardResult, numbered 0, 1 and 2 in order.
 */
namespace PFOCorrectControllerLib
{
    public enum __MIDL___MIDL_itf_PFOCorrectController_0001_0066_0002
    {
        pfoCorrectSetupWizardResult_Cancel,
        pfoCorrectSetupWizardResult_Back,
        pfoCorrectSetupWizardResult_Next
    }
}
