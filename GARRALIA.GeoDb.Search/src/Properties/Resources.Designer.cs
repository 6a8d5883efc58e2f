// Strongly typed access to Resources.resx: the strings SearchHelper reads (the designer file was
// not among the given files).
namespace GARRALIA.GeoDb.Search.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("GARRALIA.GeoDb.Search.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>Looks up a localized string similar to Distance:.</summary>
        internal static string Distance
        {
            get { return ResourceManager.GetString("Distance", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to ft.</summary>
        internal static string FeetAbbreviation
        {
            get { return ResourceManager.GetString("FeetAbbreviation", resourceCulture); }
        }
    }
}
