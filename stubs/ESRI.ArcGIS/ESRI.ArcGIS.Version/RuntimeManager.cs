// Stand-in for ArcObjects' runtime manager (ESRI.ArcGIS.Version, namespace ESRI.ArcGIS), which is not served;
// only the members this project calls. ArcGIS (Engine, Desktop, Server) is a host these machines lack: no
// runtime is installed, so none is active, none can be bound and no licence level is granted.
namespace ESRI.ArcGIS
{
    public enum ProductCode
    {
        Engine = 0,
        Desktop = 1,
        Server = 2,
    }

    public enum LicenseLevel
    {
        Basic = 0,
        Standard = 1,
        Advanced = 2,
    }

    /// <summary>An installed ArcGIS runtime.</summary>
    public class RuntimeInfo
    {
        public ProductCode Product { get; internal set; }
        public string Version { get; internal set; }
    }

    public static class RuntimeManager
    {
        /// <summary>The runtime the process is bound to; none here.</summary>
        public static RuntimeInfo ActiveRuntime { get { return null; } }

        /// <summary>Binds to an installed runtime of the product; none is installed.</summary>
        public static bool Bind(ProductCode productCode) { return false; }

        /// <summary>Binds and checks out a licence of the level; no licence is granted.</summary>
        public static bool BindLicense(ProductCode productCode, LicenseLevel licenseLevel) { return false; }
    }
}
