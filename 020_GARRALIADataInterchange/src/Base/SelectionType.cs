namespace GARRALIA.DataInterchange.Base
{
    /// <summary>
    /// IntersectsLayer needs a crop layer; None transfers no rows.
    /// </summary>
    public enum SelectionType
    {
        All = 0,
        Selected = 1,
        IntersectsAoi = 2,
        None = 3,
        IntersectsLayer = 4
    }
}
