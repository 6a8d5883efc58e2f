namespace GARRALIA.PostProcessing.Automation
{
    /// <summary>Whether BaseStationSettings' names are the only stations allowed, or the ones left out.</summary>
    public enum ListType
    {
        Include,
        Exclude
    }
}
