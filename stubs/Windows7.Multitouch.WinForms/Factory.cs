// Stand-in for Windows7.Multitouch.WinForms, which is not served; only the members this project calls.
using System.Windows.Forms;

namespace Windows7.Multitouch.WinForms
{
    public static class Factory
    {
        /// <summary>A gesture handler for the control's window.</summary>
        public static GestureHandler CreateGestureHandler(Control control)
        {
            return new GestureHandler();
        }
    }
}
