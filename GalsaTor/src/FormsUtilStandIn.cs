// Stand-in for the native GalsaTor FormsUtil server (CLSID CD55246A-B603-407F-8D0C-4681BBC102DF),
// which is not installed on these machines: `new FormsUtil()` creates this managed object instead
// of activating the COM class. Only the members of IFormsUtil.
namespace GalsaTor
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Both calls act on the field application's native map window (handles passed in). Without
    /// that map there is nothing to select or centre, so the stand-in leaves the view as it is.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class FormsUtilStandIn : FormsUtil
    {
        public void SelectAndCenterFeature(int oh_hwndMap, int oh_hMap, int oh_pllpointTopLeft, float fltZoom, int oh_ptableOrig, int lRecordOrig, int oh_ptable, int lRecord)
        {
        }

        public void CenterLLP(int oh_hwndMap, int oh_hMap, int oh_pllpointTopLeft, float fltZoom, int oh_pllp)
        {
        }
    }
}
