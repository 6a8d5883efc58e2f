using System.Globalization;
using System.Resources;

namespace GARRALIA.DataInterchangeUI
{
    /// <summary>
    /// The code reads the images both as Properties.Resources.X and, inside this assembly's namespaces, as
    /// Resources.X, and the validation messages as Resources.Messages.X: this class serves both.
    /// </summary>
    internal class Resources : Properties.Resources
    {
        /// <summary>
        /// Strongly typed access to the validation messages in Resources/Messages.resx.
        /// </summary>
        internal class Messages
        {
            private static ResourceManager resourceMan;
            private static CultureInfo resourceCulture;

            internal static ResourceManager ResourceManager
            {
                get
                {
                    if (resourceMan == null)
                        resourceMan = new ResourceManager("GARRALIA.DataInterchangeUI.Resources.Messages", typeof(Messages).Assembly);
                    return resourceMan;
                }
            }

            internal static CultureInfo Culture { get { return resourceCulture; } set { resourceCulture = value; } }

            internal static string CheckBoxCont_InvalidAttributeMessage { get { return ResourceManager.GetString("CheckBoxCont_InvalidAttributeMessage", resourceCulture); } }
            internal static string NotExportedMessage { get { return ResourceManager.GetString("NotExportedMessage", resourceCulture); } }
            internal static string TempAttrMessage { get { return ResourceManager.GetString("TempAttrMessage", resourceCulture); } }
            internal static string TempAttrMessage3 { get { return ResourceManager.GetString("TempAttrMessage3", resourceCulture); } }
            internal static string ExternalAppCont_AppPathMessage { get { return ResourceManager.GetString("ExternalAppCont_AppPathMessage", resourceCulture); } }
            internal static string ExternalAppCont_AppPathMessage2 { get { return ResourceManager.GetString("ExternalAppCont_AppPathMessage2", resourceCulture); } }
            internal static string ExternalAppCont_InvalidAttributeMessage { get { return ResourceManager.GetString("ExternalAppCont_InvalidAttributeMessage", resourceCulture); } }
        }
    }
}
