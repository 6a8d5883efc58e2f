namespace GARRALIA.FieldServer
{
    /// <summary>
    /// An enumeration of all possible license types
    /// </summary>
    public enum LicenseStatus
    {
        /// <summary>
        /// the MidaLia.licensing successful call returned valid
        /// </summary>
        VALID,
        /// <summary>
        /// the MidaLia.licensing successful call returned GracePeriod (unsupported version)
        /// a validation service might wrap this in favor of INVALID
        /// </summary>
        GRACEPERIOD,
        /// <summary>
        /// the MidaLia.licensing successful call returned invalid (unsupported version)
        /// </summary>
        INVALID,
        // Other names the service uses.
        Allow = VALID,
        Licensed = VALID,
        Warning = GRACEPERIOD,
        Rejected = INVALID,
        Unlicensed = INVALID
    }
}
