using System;
using System.Runtime.Serialization;

namespace GARRALIA.FieldServer
{
    /// <summary>
    /// Defines information about the installed PFO Services
    /// </summary>
    public class PfoInfo
    {
        /// <summary>
        /// Indicates whether the license for 'PocketField Server Edition is valid
        /// </summary>
        [DataMember]
        public bool PfoLicenseValid { get; set; }

        /// <summary>
        /// Version identifier for PocketField Office used when
        /// checking for application upgrades
        /// </summary>
        [DataMember]
        public string PfoVersion { get; set; }
    }
}
