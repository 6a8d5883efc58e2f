// Stand-in for Camera_NET, which is not served; only the members this project calls. There is no
// DirectShow here, so no camera is found and none opens: CameraCreated stays false.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using DirectShowLib;

namespace Camera_NET
{
    public class Resolution
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class ResolutionList : List<Resolution> { }

    public static class Camera
    {
        /// <summary>The capture resolutions of the camera; null when it cannot be opened.</summary>
        public static ResolutionList GetResolutionList(IMoniker moniker)
        {
            return null;
        }
    }

    /// <summary>Lists the video input devices.</summary>
    public class CameraChoice : IDisposable
    {
        public List<DsDevice> Devices { get; } = new List<DsDevice>();

        public void UpdateDeviceList()
        {
            Devices.Clear();
        }

        public void Dispose()
        {
            Devices.Clear();
        }
    }

    /// <summary>Preview of one camera; SnapshotSourceImage takes a frame at the source resolution.</summary>
    public class CameraControl : UserControl
    {
        public bool CameraCreated { get; private set; }

        public Resolution Resolution { get; private set; }

        public bool MixerEnabled { get; set; }

        /// <summary>Opens the camera at the given resolution (null: its default).</summary>
        public void SetCamera(IMoniker moniker, Resolution resolution)
        {
            throw new NotSupportedException("No DirectShow camera on this machine.");
        }

        public void CloseCamera()
        {
            CameraCreated = false;
            Resolution = null;
        }

        public Bitmap SnapshotSourceImage()
        {
            return null;
        }
    }
}
