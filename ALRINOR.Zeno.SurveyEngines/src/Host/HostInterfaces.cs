// The field application's survey-engine SDK interfaces: the host (not in the repo) hands these in and calls
// the engine through them. Declared as this part implements and uses them.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ALRINOR.Zeno.GNSS;
using ALRINOR.Zeno.SpatialReferences;

namespace ALRINOR.Zeno
{
    /// <summary>
    /// ComVisible, so the host can call the engine through COM.
    /// </summary>
    [ComVisible(true)]
    public interface ISurveyEngine
    {
        ISurveyDevice Device { get; set; }
        void Startup();
        void Shutdown();
    }

    [ComVisible(true)]
    public interface ISurveyEngine2
    {
    }

    [ComVisible(true)]
    public interface ISurveyEngineUI
    {
        ISpatialReference SpatialReference { get; set; }
        IDatumTransformation DatumTransformation { get; set; }
        /// <summary>
        /// A Windows locale identifier.
        /// </summary>
        int LCID { get; set; }
        ISurveyStatusbar Statusbar { get; }
        void ShowAboutDialog(IntPtr hwnd);
        void ShowSettingsDialog(IntPtr hwnd);
    }

    [ComVisible(true)]
    public interface ISurveyEngineSettings
    {
        /// <summary>
        /// Settings are set and read by numeric ID with an untyped value, so each caller must know
        /// which type belongs to each ID.
        /// </summary>
        void Set(Int32 nID, object objData);
        void Get(Int32 nID, out object objData);
    }

    [ComVisible(true)]
    public interface IGNSSSurveyEngine
    {
        double AntennaHeight { get; set; }
        IGNSSAntenna RoverAntenna { get; set; }
        IGNSSAntenna ReferenceAntenna { get; set; }
        bool SearchAntenna();
        void Reset();
    }

    [ComVisible(true)]
    public interface IGNSSRealtimeCorrections
    {
        void Connect();
        void Disconnect();
        bool IsConnected();
    }

    [ComVisible(true)]
    public interface IGNSSRealtimeEngine
    {
    }

    /// <summary>
    /// Undocked is 0 and the other styles follow as 1 to 5; COM clients see these numbers.
    /// </summary>
    [ComVisible(true)]
    public enum DockingStyle
    {
        Undocked = 0,
        Top,
        Bottom,
        Left,
        Right,
        Fill
    }

    [ComVisible(true)]
    public interface ISurveyStatusbar
    {
        string Caption { get; set; }
        /// <summary>
        /// The native handle the host passes on or places with SetParentWindow and SetPosition.
        /// </summary>
        IntPtr WindowHandle { get; }
        DockingStyle DockingStyle { get; set; }
        void Show();
        void Hide();
        bool IsVisible();
        void SetParentWindow(IntPtr hwndParent);
        void SetPosition(int x, int y, int cx, int cy);
        /// <summary>
        /// Out parameters return the whole rectangle in a single COM call.
        /// </summary>
        void GetPosition(out int x, out int y, out int cx, out int cy);
        void Refresh();
    }

    [ComVisible(true)]
    public interface ISurveyStatusbar2 : ISurveyStatusbar
    {
    }

    /// <summary>
    /// IDispatch-only, the form late-bound COM clients use to receive events.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ISurveyStatusbarEvents
    {
        void OnStatusbarClosed();
    }

    /// <summary>
    /// A control shown in the status bar; follows the current survey device.
    /// </summary>
    internal interface ISurveyStatusbarControl
    {
        /// <summary>
        /// Setting Device lets a control refresh itself for the new device; RealtimeSourceControl,
        /// for example, redraws its picture from the engine's connection state.
        /// </summary>
        ISurveyDevice Device { get; set; }
    }

    internal interface ISurveyDeviceDriverFactory
    {
        ISurveyDeviceDriver GetDriverByID(Guid ID);
        /// <summary>
        /// Returns the drivers of one type, for example when a list of drivers to choose from is
        /// built.
        /// </summary>
        IList<ISurveyDeviceDriver> GetDrivers(SurveyDeviceDriverType eType);
    }

    [ComVisible(true)]
    public interface IReleaseInfo
    {
        string Version { get; }
        DateTime ReleaseDate { get; }
    }

    [ComVisible(true)]
    public interface ILicenseInfo
    {
        ProductType ProductType { get; }
        LicenseType LicenseType { get; }
        DateTime ExpiryDate { get; }
        /// <summary>
        /// The expiry date alone doesn't decide validity for the caller; IsValid gives the answer.
        /// </summary>
        bool IsValid();
    }

    [ComVisible(true)]
    public interface ILicenseManager
    {
        ILicenseInfo QueryLicenseInfo(ProductType eProduct);
    }
}
