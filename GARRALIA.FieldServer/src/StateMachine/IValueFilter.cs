namespace GARRALIA.FieldServer.StateMachine
{
	/// <summary>
	/// Filters are matched to data by ColumnName alone.
	/// </summary>
	public interface IValueFilter
	{
		/// <summary>
		/// Name of the column the filter applies to
		/// </summary>
		string ColumnName { get; set; }

	}
}
