namespace ALRINOR.Zeno.Devices
{
    /// <summary>
    /// Explicit values; keep them stable if they are persisted.
    /// </summary>
    internal enum InternetConnectionType
    {
        DialUp			= 0,
        AccessPointName	= 1,
        Active			= 2
    }
}
