namespace GARRALIA.FieldCast
{
    public enum DeviceProjectListType
    {
        All,
        Local,
        Remote,
        DownloadedDateDescending,
        // Names the Studio forms list with; each means every project on the device.
        Existing = All,
        StagedProjects = All,
        Convertible = All
    }

    public enum DeviceType
    {
        WindowsMobile5,
        WindowsMobile6,
        GetacPS236,
        WindowsXP,
        Unknown
    }

    /// <summary>
    /// Internal: selects which file list to build for a device operation.
    /// </summary>
    internal enum FileListType { Install, Uninstall}
    public enum DeviceLanguage { English, German}
}
