// Stand-in for Windows7.Multitouch, which is not served; only the members this project calls. Gestures
// come from Windows' WM_GESTURE messages; there are none here, so a handler never raises its events.
using System;
using System.Drawing;

namespace Windows7.Multitouch
{
    public class GestureEventArgs : EventArgs
    {
        public bool IsBegin { get; set; }
        public Point Location { get; set; }
        public Point Center { get; set; }
        public double ZoomFactor { get; set; }
        /// <summary>The previous event of the same gesture.</summary>
        public GestureEventArgs LastEvent { get; set; }
    }

    public class GestureHandler
    {
        public event EventHandler<GestureEventArgs> Pan;
        public event EventHandler<GestureEventArgs> Zoom;
        public event EventHandler<GestureEventArgs> TwoFingerTap;
    }
}
