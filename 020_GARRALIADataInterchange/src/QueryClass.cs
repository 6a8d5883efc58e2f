namespace GARRALIA.DataInterchange
{
    /// <summary>
    /// Standard or logical query kind.
    /// </summary>
    public enum QueryClass
    {
        Standard,
        Logical
    }
}
