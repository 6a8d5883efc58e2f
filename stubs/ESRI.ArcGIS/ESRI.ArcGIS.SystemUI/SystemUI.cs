// Stand-in for ArcObjects' ESRI.ArcGIS.SystemUI, which is not served; only the members this project calls.
// ArcGIS is a host these machines lack; these are the interfaces through which a host asks a command or a
// toolbar definition for its parts.
namespace ESRI.ArcGIS.SystemUI
{
    public interface ICommand
    {
        int Bitmap { get; }
        string Caption { get; }
        string Category { get; }
        bool Checked { get; }
        bool Enabled { get; }
        int HelpContextID { get; }
        string HelpFile { get; }
        string Message { get; }
        string Name { get; }
        string Tooltip { get; }
        void OnClick();
        void OnCreate(object hook);
    }

    public interface IItemDef
    {
        string ID { get; set; }
        bool Group { get; set; }
        int SubType { get; set; }
    }

    public interface IToolBarDef
    {
        string Caption { get; }
        string Name { get; }
        int ItemCount { get; }
        void GetItemInfo(int pos, IItemDef itemDef);
    }
}
