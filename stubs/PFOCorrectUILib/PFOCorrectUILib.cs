// Stand-in for PFOCorrectUILib (the correction engine's base-provider dialogs), which is not served;
// only the members 040 calls. No dialog is drawn: the group dialog returns the group that was
// preselected (as if the user pressed OK without a change) and the selection dialog returns no
// choice, which 040 reads as "no provider selected".
using DiffCorr;

namespace PFOCorrectUILib
{
    public enum tgaCorrectDistanceUnits
    {
        tgaCorrectDistanceUnitsMeters
    }

    public interface IBaseProviderGroupDialog
    {
        BaseProviderGroupArray BaseProviderGroups { set; }
        BaseProviderSet BaseProviderSet { set; }
        void SetCarrierType(tgaBaseCarrierType carrierType);
        void SetDistanceUnits(tgaCorrectDistanceUnits units);
        void SetPosition(double latitude, double longitude);
        void SetSelectedBaseProviderGroup(BaseProviderGroup group);
        BaseProviderGroup Show(int hwndParent);
    }

    public class BaseProviderGroupDialog : IBaseProviderGroupDialog
    {
        private BaseProviderGroup m_selected;
        public BaseProviderGroupArray BaseProviderGroups { set { } }
        public BaseProviderSet BaseProviderSet { set { } }
        public void SetCarrierType(tgaBaseCarrierType carrierType) { }
        public void SetDistanceUnits(tgaCorrectDistanceUnits units) { }
        public void SetPosition(double latitude, double longitude) { }
        public void SetSelectedBaseProviderGroup(BaseProviderGroup group) { m_selected = group; }
        public BaseProviderGroup Show(int hwndParent) { return m_selected; }
    }

    public class BaseProviderSelectionDialog
    {
        public BaseProviderSet BaseProviderSet { get; set; }
        public void SetDistanceUnits(tgaCorrectDistanceUnits units) { }
        public void SetPosition(double latitude, double longitude) { }
        public void SetProcessingMethod(tgaCorrectProcessingMethod method) { }
        public BaseProviderSet Show(int hwndParent, bool multipleSelection) { return null; }
    }
}
