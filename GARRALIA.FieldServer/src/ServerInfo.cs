using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GARRALIA.FieldServer
{
    /// <summary>
    /// Provides information about this server's unique identity and current status of the service
    /// </summary>
    [DataContract]
    public class ServerInfo
    {
        /// <summary>
        /// A friendly name for the FieldServer, e.g. "DEV", "QA" or "PROD"
        /// </summary>
        [DataMember]
        public string FriendlyName { get; set; }

        /// <summary>
        /// Version identifier for MidaLia used when
        /// checking for application upgrades
        /// </summary>
        [DataMember]
        public string MidaLiaVersion { get; set; }

        /// <summary>
        /// Indicates whether the license for 'PocketField Server Edition is valid 
        /// and messages about whether it is about to expire.
        /// </summary>
        [DataMember]
        public LicenseStatus LicenseStatus { get; set; }

        /// <summary>
        /// Is there initialization running?
        /// </summary>
        [DataMember]
        public bool ServiceIsInitializing { get; set; }

        /// <summary>
        /// Description of the current operation, shown to the user with a spinner
        /// </summary>
        [DataMember]
        public string CurrentOperation { get; set; }

        /// <summary>
        /// Any errors that were encountered during startup of the FieldServer.
        /// </summary>
        [DataMember]
        public List<string> StartupErrors { get; set; }
    }
}
