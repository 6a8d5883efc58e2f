namespace GARRALIA.DataInterchange
{
    /// <summary>
    /// Differs from the regular VersionedDatabase in that Esri databases can be edited in non-versioned mode prior to the end of a session.
    /// </summary>
    /// <remarks>
    /// To remain consistent in the way Versioned Esri databases are handled as versioned is called in the tool, the UseNonVersionedEditingMode property must be set (to true) 
    /// prior to setting the ExportVersion or MergeVersion properties or prior to calling SwitchVersion.  Setting the UseNonVersionedEditingMode property is generally considered
    /// a lazy operation, so setting it will not actually have an impact until the next switch version operation is performed.
    /// </remarks>
    public interface IEsriVersionedDatabase : IVersionedDatabase
    {
        /// <summary>
        /// Check SupportsNonVersionedEditing before setting UseNonVersionedEditingMode. The mode
        /// has no effect until the next version switch, so set it before ExportVersion,
        /// MergeVersion or SwitchVersion.
        /// </summary>
        bool SupportsNonVersionedEditing { get; }
        bool UseNonVersionedEditingMode { get; set; }
    }
}
