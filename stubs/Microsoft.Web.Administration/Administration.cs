// Stand-in for Microsoft.Web.Administration, which is not served; only the members this project calls.
// IIS is a host these machines lack: a ServerManager starts with no sites and no application pools,
// and what is added to it lives in memory only.
using System;
using System.Collections.Generic;

namespace Microsoft.Web.Administration
{
    public enum ObjectState { Starting = 0, Started = 1, Stopping = 2, Stopped = 3, Unknown = 4 }

    public enum ProcessModelIdentityType { LocalSystem = 0, LocalService = 1, NetworkService = 2, SpecificUser = 3, ApplicationPoolIdentity = 4 }

    public class ServerManager : IDisposable
    {
        private readonly Configuration _appHost = new Configuration();

        public SiteCollection Sites { get; } = new SiteCollection();
        public ApplicationPoolCollection ApplicationPools { get; } = new ApplicationPoolCollection();

        public Configuration GetApplicationHostConfiguration() { return _appHost; }
        /// <summary>
        /// Does nothing in this stub, unlike the IIS ServerManager, which writes pending changes to
        /// the IIS configuration files, so nothing set here reaches a later ServerManager.
        /// </summary>
        public void CommitChanges() { }
        public void Dispose() { }
    }

    public class Site
    {
        public string Name { get; set; }
        public ApplicationCollection Applications { get; } = new ApplicationCollection();
    }

    public class SiteCollection : List<Site>
    {
        public Site this[string name] { get { return Find(s => s.Name == name); } }
    }

    public class Application
    {
        public string Path { get; set; }
        public string ApplicationPoolName { get; set; }
        public List<VirtualDirectory> VirtualDirectories { get; } = new List<VirtualDirectory>();
    }

    public class ApplicationCollection : List<Application>
    {
        public Application this[string path] { get { return Find(a => string.Equals(a.Path, path, StringComparison.OrdinalIgnoreCase)); } }

        public Application Add(string path, string physicalPath)
        {
            var app = new Application { Path = path };
            app.VirtualDirectories.Add(new VirtualDirectory { Path = "/", PhysicalPath = physicalPath });
            Add(app);
            return app;
        }
    }

    public class VirtualDirectory
    {
        public string Path { get; set; }
        public string PhysicalPath { get; set; }
    }

    public class ApplicationPool
    {
        public string Name { get; set; }
        public string ManagedRuntimeVersion { get; set; }
        public bool Enable32BitAppOnWin64 { get; set; }
        public ObjectState State { get; private set; } = ObjectState.Stopped;
        public ApplicationPoolProcessModel ProcessModel { get; } = new ApplicationPoolProcessModel();

        /// <summary>
        /// Only sets State to Started and returns it, unlike IIS, where Start asks the Windows
        /// Process Activation Service to start the pool and can fail or report Starting.
        /// </summary>
        public ObjectState Start() { return State = ObjectState.Started; }
    }

    public class ApplicationPoolProcessModel
    {
        public ProcessModelIdentityType IdentityType { get; set; } = ProcessModelIdentityType.ApplicationPoolIdentity;
        public string UserName { get; set; }
        public TimeSpan IdleTimeout { get; set; } = TimeSpan.FromMinutes(20);
    }

    public class ApplicationPoolCollection : List<ApplicationPool>
    {
        public ApplicationPool this[string name] { get { return Find(p => p.Name == name); } }

        public ApplicationPool Add(string name)
        {
            var pool = new ApplicationPool { Name = name };
            Add(pool);
            return pool;
        }
    }

    public class Configuration
    {
        private readonly Dictionary<string, ConfigurationSection> _sections = new Dictionary<string, ConfigurationSection>(StringComparer.OrdinalIgnoreCase);

        public ConfigurationSection GetSection(string sectionPath, string locationPath)
        {
            ConfigurationSection section;
            if (!_sections.TryGetValue(locationPath + "|" + sectionPath, out section))
                _sections[locationPath + "|" + sectionPath] = section = new ConfigurationSection();
            return section;
        }
    }

    /// <summary>A configuration section's attributes; an attribute never set reads as null.</summary>
    public class ConfigurationSection
    {
        private readonly Dictionary<string, object> _attributes = new Dictionary<string, object>();

        public object this[string attributeName]
        {
            get { object v; return _attributes.TryGetValue(attributeName, out v) ? v : null; }
            set { _attributes[attributeName] = value; }
        }
    }
}
