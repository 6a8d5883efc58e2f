// Stand-in for ArcObjects' .NET support classes (ESRI.ArcGIS.ADF: BaseClasses and CATIDs), which are not served;
// only the members this project calls. ArcGIS is a host these machines lack: there is no component category
// to register a command in, so registration writes nothing.
using System;
using System.Drawing;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.ADF.BaseClasses
{
    /// <summary>A command whose parts are set in fields by the derived class.</summary>
    public abstract class BaseCommand : ICommand
    {
        protected Bitmap m_bitmap;
        protected string m_caption = "";
        protected string m_category = "";
        protected bool m_checked;
        protected bool m_enabled = true;
        protected string m_helpFile = "";
        protected int m_helpID;
        protected string m_message = "";
        protected string m_name = "";
        protected string m_toolTip = "";
        IntPtr _hBitmap;

        public virtual int Bitmap
        {
            get
            {
                if (m_bitmap != null && _hBitmap == IntPtr.Zero) _hBitmap = m_bitmap.GetHbitmap();
                return _hBitmap.ToInt32();
            }
        }
        public virtual string Caption { get { return m_caption; } }
        public virtual string Category { get { return m_category; } }
        public virtual bool Checked { get { return m_checked; } }
        public virtual bool Enabled { get { return m_enabled; } }
        public virtual int HelpContextID { get { return m_helpID; } }
        public virtual string HelpFile { get { return m_helpFile; } }
        public virtual string Message { get { return m_message; } }
        public virtual string Name { get { return m_name; } }
        public virtual string Tooltip { get { return m_toolTip; } }
        public virtual void OnClick() { }
        public abstract void OnCreate(object hook);
    }
}

namespace ESRI.ArcGIS.ADF.CATIDs
{
    /// <summary>Registers a class in a host's component category (the ArcGIS component category registrar).</summary>
    public abstract class ComponentCategory
    {
        internal static void Register(string category, string regKey) { }
        internal static void Unregister(string category, string regKey) { }
    }

    public sealed class MxExtension
    {
        public static void Register(string regKey) { ComponentCategory.Register("{B56A7C45-83D4-11D2-A2E9-080009B6F22B}", regKey); }
        public static void Unregister(string regKey) { ComponentCategory.Unregister("{B56A7C45-83D4-11D2-A2E9-080009B6F22B}", regKey); }
    }

    public sealed class MxCommands
    {
        public static void Register(string regKey) { ComponentCategory.Register("{B56A7C42-83D4-11D2-A2E9-080009B6F22B}", regKey); }
        public static void Unregister(string regKey) { ComponentCategory.Unregister("{B56A7C42-83D4-11D2-A2E9-080009B6F22B}", regKey); }
    }

    public sealed class MxCommandBars
    {
        public static void Register(string regKey) { ComponentCategory.Register("{B56A7C4A-83D4-11D2-A2E9-080009B6F22B}", regKey); }
        public static void Unregister(string regKey) { ComponentCategory.Unregister("{B56A7C4A-83D4-11D2-A2E9-080009B6F22B}", regKey); }
    }

    public sealed class GxCommands
    {
        public static void Register(string regKey) { ComponentCategory.Register("{56C205F9-E53A-11D1-9496-080009EEBECB}", regKey); }
        public static void Unregister(string regKey) { ComponentCategory.Unregister("{56C205F9-E53A-11D1-9496-080009EEBECB}", regKey); }
    }
}
