namespace GARRALIA.DataInterchangeUI.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the images in Properties/Resources.resx (blank placeholders: the original
    /// art is not in the repo).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("GARRALIA.DataInterchangeUI.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get { return resourceCulture; } set { resourceCulture = value; } }

        internal static Bitmap Add { get { return (Bitmap)ResourceManager.GetObject("Add", resourceCulture); } }
        internal static Bitmap DataForm { get { return (Bitmap)ResourceManager.GetObject("DataForm", resourceCulture); } }
        internal static Bitmap Delete { get { return (Bitmap)ResourceManager.GetObject("Delete", resourceCulture); } }
        internal static Bitmap Library { get { return (Bitmap)ResourceManager.GetObject("Library", resourceCulture); } }
        internal static Bitmap accessDatabase { get { return (Bitmap)ResourceManager.GetObject("accessDatabase", resourceCulture); } }
        internal static Bitmap addDatabase { get { return (Bitmap)ResourceManager.GetObject("addDatabase", resourceCulture); } }
        internal static Bitmap addProfile { get { return (Bitmap)ResourceManager.GetObject("addProfile", resourceCulture); } }
        internal static Bitmap checkMark { get { return (Bitmap)ResourceManager.GetObject("checkMark", resourceCulture); } }
        internal static Bitmap copyDatabase { get { return (Bitmap)ResourceManager.GetObject("copyDatabase", resourceCulture); } }
        internal static Bitmap copyProfile { get { return (Bitmap)ResourceManager.GetObject("copyProfile", resourceCulture); } }
        internal static Bitmap database { get { return (Bitmap)ResourceManager.GetObject("database", resourceCulture); } }
        internal static Bitmap networkData { get { return (Bitmap)ResourceManager.GetObject("networkData", resourceCulture); } }
        internal static Bitmap personalGdb { get { return (Bitmap)ResourceManager.GetObject("personalGdb", resourceCulture); } }
        internal static Bitmap profile { get { return (Bitmap)ResourceManager.GetObject("profile", resourceCulture); } }
        internal static Bitmap properties { get { return (Bitmap)ResourceManager.GetObject("properties", resourceCulture); } }
        internal static Bitmap removeDatabase { get { return (Bitmap)ResourceManager.GetObject("removeDatabase", resourceCulture); } }
        internal static Bitmap removeProfile { get { return (Bitmap)ResourceManager.GetObject("removeProfile", resourceCulture); } }
        internal static Bitmap removeTable { get { return (Bitmap)ResourceManager.GetObject("removeTable", resourceCulture); } }
        internal static Bitmap scissors { get { return (Bitmap)ResourceManager.GetObject("scissors", resourceCulture); } }
        internal static Bitmap selectTables { get { return (Bitmap)ResourceManager.GetObject("selectTables", resourceCulture); } }
    }
}
