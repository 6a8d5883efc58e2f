namespace GARRALIA.DataInterchange.Base
{
    /// <summary>
    /// IntersectsLayer needs a crop layer; None transfers no rows. WhereClause: the rows are
    /// picked by the table's where clause (their keys are not record IDs).
    /// </summary>
    public enum SelectionType
    {
        All = 0,
        Selected = 1,
        IntersectsAoi = 2,
        None = 3,
        IntersectsLayer = 4,
        WhereClause = 5
    }
}
