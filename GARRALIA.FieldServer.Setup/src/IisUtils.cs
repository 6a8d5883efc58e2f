/*
 * Detects the installed IIS version from the registry and answers setup questions about the local
 * web server: which sites exist, which virtual directories point at a physical folder, which
 * application pool serves an application and which account that pool runs as. Each query branches
 * on IisVersion.Major, mostly using the IIS helper for major version 6 and ServerManager for 7 and
 * 8. Any other version yields null, an empty list or false. Assigning IisVersion overrides
 * detection, and IisConfigUpdated lets code that changes IIS settings notify listeners.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Security.Principal;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Linq;
using Microsoft.Web.Administration;
using GARRALIA.Util;
using GARRALIA.Util.Services;
using GARRALIA.Util.DirectoryServices;
using static GARRALIA.Util.DirectoryServices.IIS;

namespace GARRALIA.FieldServer.Setup
{
    public static class IisUtils
    {
        #region Events

        /// <summary>
        /// Static event, so it has no sender; RaiseIisConfigUpdated passes null and empty
        /// EventArgs.
        /// </summary>
        public static event EventHandler IisConfigUpdated;
        public static void RaiseIisConfigUpdated()
        {
            // Skips raising when nobody has subscribed, since invoking a null delegate would
            // throw.
            if (IisConfigUpdated != null)
            {
                IisConfigUpdated(null, new EventArgs());
            }
        }

        #endregion

        #region Iis

        private static Version _iisVersion;

        /// <summary>
        /// Reads MajorVersion and MinorVersion under HKLM\Software\Microsoft\InetStp. If the key or
        /// either value is missing, it returns 0.0, which every switch below treats as unsupported.
        /// A value assigned through the setter is returned instead of the registry reading.
        /// </summary>
        public static Version IisVersion
        {
            get
            {
                if (_iisVersion != null)
                {
                    return _iisVersion;
                }
                using (var reg = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\InetStp", false))
                {
                    if (reg != null)
                    {
                        // -1 is the default passed to GetValue, marking an absent value.
                        var major = (int)reg.GetValue("MajorVersion", -1);
                        var minor = (int)reg.GetValue("MinorVersion", -1);
                        if (major != -1 && minor != -1)
                        {
                            return new Version(major, minor);
                        }
                    }

                    return new Version(0, 0);
                }
            }
            set { _iisVersion = value; }
        }

        /// <summary>
        /// Site names for the local server; null rather than empty for any major version other than
        /// 6, 7 or 8.
        /// </summary>
        public static IEnumerable<string> Websites
        {
            get
            {
                switch (IisVersion.Major)
                {
                    case 6:
                        return IIS.Local.Websites;

                    case 7:
                    case 8:
                        var mgr = new ServerManager();
                        // Select is deferred, so the site names are read from this ServerManager
                        // when the caller iterates.
                        return mgr.Sites.Select(s => s.Name);

                    default:
                        return null;
                }
            }
        }
        
        /// <summary>
        /// Pairs a site name with a virtual path inside it; ToString gives for example "Default Web
        /// Site:/FieldServer".
        /// </summary>
        public class VirtualDirectoryInfo
        {
            public string Website { get; set; }
            public string Path { get; set; }

            public override string ToString()
            {
                return this.Website + ":" + this.Path;
            }
        }

        /// <summary>
        /// Both the argument and each configured physical path are environment-expanded, made
        /// absolute and lower-cased before a plain string comparison, so different casing or an
        /// unexpanded variable still matches. Unsupported versions return an empty list, never
        /// null.
        /// </summary>
        public static IEnumerable<VirtualDirectoryInfo> GetVirtualDirectoriesForPhysicalPath(string path)
        {
            path = Path.GetFullPath(Environment.ExpandEnvironmentVariables(path)).ToLower();
            var dirs = new List<VirtualDirectoryInfo>();

            switch (IisVersion.Major)
            {
                case 6:
                    // For IIS 6 the helper does the physical-path lookup per site ID, and each
                    // returned path is tagged with its site name.
                    foreach (var site in IIS.Local.Websites)
                        dirs.AddRange(IIS.Local.GetVirtualDirectoriesForPhysicalPath(IIS.Local.GetSiteID(site), path).Select(f => new VirtualDirectoryInfo { Website = site, Path = f }));
                    break;

                case 7:
                case 8:
                    var mgr = new ServerManager();

                    foreach (var site in mgr.Sites)
                    {
                        foreach (var app in site.Applications)
                        {
                            foreach (var vd in app.VirtualDirectories)
                            {
                                // Configured physical paths may contain environment variables, so
                                // they are normalised the same way as the argument.
                                var vdPath = Path.GetFullPath(Environment.ExpandEnvironmentVariables(vd.PhysicalPath)).ToLower();
                                if (path == vdPath)
                                {
                                    // Application path plus directory path without its trailing
                                    // slash: application "/FieldServer" with root directory "/"
                                    // gives "/FieldServer".
                                    dirs.Add(new VirtualDirectoryInfo { Website = site.Name, Path = app.Path + vd.Path.TrimEnd('/') });
                                    // Leaves only this application's directory loop, so each
                                    // application contributes at most one match while other
                                    // applications and sites are still scanned.
                                    break;
                                }
                            }
                        }
                    }
                    break;
            }

            return dirs;
        }

        /// <summary>
        /// Finds the site by name, then the application whose path matches ignoring case, then the
        /// pool object named by that application; null when the site, application or pool is not
        /// found.
        /// </summary>
        public static ApplicationPool GetApplicationPoolForVirtualDirectory(string website, string path)
        {
            switch (IisVersion.Major)
            {
                case 6:
                case 7:
                case 8:
                {
                    var mgr = new ServerManager();
                    var site = mgr.Sites[website];

                    if (site == null)
                    {
                        return null;
                    }

                    var app = site.Applications.Where(a => a.Path.Equals(path, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                    if (app == null)
                    {
                        return null;
                    }

                    var appPoolName = app.ApplicationPoolName;
                    var appPool = mgr.ApplicationPools.FirstOrDefault(app2 => app2.Name == appPoolName);
                    return appPool;
                }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns only the pool name. For IIS 7 and 8 the path must equal an application path
        /// exactly, ignoring case, so a directory nested inside an application does not match.
        /// </summary>
        public static string GetAppPoolName(string website, string path)
        {
            switch (IisVersion.Major)
            {
                case 6:
                    return IIS.Local.GetVDirAppPool(IIS.Local.GetSiteID(website), path);
                case 7:
                case 8:
                    {
                        var mgr = new ServerManager();
                        var site = mgr.Sites[website];

                        if (site == null)
                        {
                            return null;
                        }

                        var app = site.Applications.Where(a => a.Path.Equals(path, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                        if (app == null)
                        {
                            return null;
                        }

                        return app.ApplicationPoolName;
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Built-in identities are translated from well-known SIDs to NTAccount names, so the
        /// result is the machine's localised account name rather than a fixed string.
        /// </summary>
        public static string GetUserForApplicationPool(string appPoolName)
        {
            switch (IisVersion.Major)
            {
                case 6:
                    return IIS.Local.GetAppPoolIdentity(appPoolName);
                case 7:
                case 8:
                    using (var mgr = new ServerManager())
                    {
                        var pool = mgr.ApplicationPools[appPoolName];
                        switch (pool.ProcessModel.IdentityType)
                        {
                            case ProcessModelIdentityType.NetworkService:
                                return new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null).Translate(typeof(NTAccount)).Value;
                            case ProcessModelIdentityType.LocalService:
                                return new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null).Translate(typeof(NTAccount)).Value;
                            case ProcessModelIdentityType.LocalSystem:
                                return new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null).Translate(typeof(NTAccount)).Value;
                            case ProcessModelIdentityType.ApplicationPoolIdentity:
                                // Application pool identity maps to the virtual account named
                                // after the pool, for example IIS APPPOOL\FieldServer.
                                return "IIS APPPOOL\\" + pool.Name;
                            case ProcessModelIdentityType.SpecificUser:
                            // Every other identity type returns the configured UserName.
                            default:
                                return pool.ProcessModel.UserName;
                        }
                    }
            }

            // Reached for any major version other than 6, 7 or 8.
            return null;
        }

        /// <summary>
        /// True only for NetworkService, LocalService and LocalSystem; application pool identity, a
        /// specific user, a missing pool and unsupported versions all give false.
        /// </summary>
        public static bool AppPoolUserIsBuiltIn(string appPoolName)
        {
            switch (IisVersion.Major)
            {
                case 6:
                case 7:
                case 8:
                    using (var mgr = new ServerManager())
                    {
                        var pool = mgr.ApplicationPools[appPoolName];
                        if (pool == null)
                        {
                            return false;
                        }

                        switch (pool.ProcessModel.IdentityType)
                        {
                            case ProcessModelIdentityType.NetworkService:
                            case ProcessModelIdentityType.LocalService:
                            case ProcessModelIdentityType.LocalSystem:
                                return true;
                            case ProcessModelIdentityType.SpecificUser:
                            default:
                                return false;
                        }
                    }
            }

            return false;
        }

        /// <summary>
        /// The web site folder is a sibling of the configured bin folder; GetFullPath resolves the
        /// "..", so bin folder C:\App\bin gives C:\App\FieldServer.Web.
        /// </summary>
        public static string FieldServerWebPhysicalPath
        {
            get
            { 
                return Path.GetFullPath(Path.Combine(Util.Configuration.Instance.BinFolder, @"..\FieldServer.Web")); 
            }
        }

        #endregion
    }
}
