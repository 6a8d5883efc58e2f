namespace GARRALIA.Project
{
  /// <summary>
  /// Enumeration values for geodatabase project folders.
  /// </summary>
  public enum GeoDbProjectDirectory
  {
    /// <summary>
    /// Directory for data exports.
    /// </summary>
    Export,

    /// <summary>
    /// Directory for data retrieved from collectors.
    /// </summary>
    Retrieve,

    /// <summary>
    /// Directory for data that has been post-processed.
    /// </summary>
    PostProcess
  }
}
