// What tlbimp writes for the field application's ZenreRel, DravoNia and SDTVIEWMENULib type libraries besides
// the embedded copies in ZenreRel/ and DravoNia/: the coclass interfaces (X for XClass : IX, X) and event
// interfaces that ucMidaLia and frmFileOptions use. Where no copy holds an IID the Guid is a placeholder;
// only the members called here are declared.
namespace ZenreRel
{
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    [ComImport, Guid("759cecee-6d61-4c28-93d8-bacb5b5e0eae")]
    public interface Options : IOptions { }

    [ComImport, Guid("f6751a20-60fc-4f52-b3ce-21c0a32b587d")]
    public interface SystemOptions : ISystemOptions { }

    [ComImport, Guid("72576291-56ac-4013-b7c2-93f0e0f4e8da")]
    public interface EditingOptions : IEditingOptions { }

    [ComImport, Guid("8958EF20-A46F-4698-8F42-BFB4D559BC15"), TypeLibType(4160)]
    public interface IPersistence { }

    [ComImport, Guid("8958EF20-A46F-4698-8F42-BFB4D559BC15")]
    public interface Persistence : IPersistence { }

    [ComImport, Guid("4FF82FE7-3E1B-4A08-B73C-00F2F3B595F1"), TypeLibType(4160)]
    public interface IAbout
    {
        void ShowDialog([In, MarshalAs(UnmanagedType.Interface)] Persistence pipersistence);
    }

    /// <summary>
    /// The native About server is absent: creating an About gives the managed stand-in below.
    /// </summary>
    [ComImport, Guid("4FF82FE7-3E1B-4A08-B73C-00F2F3B595F1"), CoClass(typeof(AboutStandIn))]
    public interface About : IAbout { }

    /// <summary>
    /// Stand-in for the field application's native About box, which is not installed here: it shows
    /// the program's name and version.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AboutStandIn : About
    {
        public void ShowDialog(Persistence pipersistence)
        {
            MessageBox.Show(Application.ProductName + " " + Application.ProductVersion, "About");
        }
    }
}

namespace DravoNia
{
    using System.Runtime.InteropServices;

    [ComImport, Guid("098DE644-9DDE-478E-9DEA-BEB16C2A9ABB"), TypeLibType(4160)]
    public interface IFeatureToolbar { }

    [ComVisible(false)]
    public interface _IFeatureToolbarEvents_Event
    {
        event _IFeatureToolbarEvents_EnableGestureHandlingEventHandler EnableGestureHandling;
    }

    [ComImport, Guid("098DE644-9DDE-478E-9DEA-BEB16C2A9ABB")]
    public interface FeatureToolbar : IFeatureToolbar, _IFeatureToolbarEvents_Event { }
}

namespace SDTVIEWMENULib
{
    using System.Runtime.InteropServices;

    [ComImport, Guid("57DC87E1-08D6-45C2-B77C-1BCC84C8D21C"), TypeLibType(4160)]
    public interface IZoomToolbar
    {
        bool ShowDragZoom { get; [param: In] set; }
    }

    [ComImport, Guid("57DC87E1-08D6-45C2-B77C-1BCC84C8D21C")]
    public interface ZoomToolbar : IZoomToolbar { }
}
