namespace GARRALIA.DataInterchange.Base
{
	/// <summary>
	/// Represents an attribute value in a database that can be serialized.
	/// This class is not intended for cases where queries need to be
	/// performed on the value it represents, since it holds no link to the actual
	/// attribute.
	/// </summary>
	public class FullyQualifiedAttributeValue
	{
		/// <summary>
		/// Hold the name of the database represented by this value.
		/// </summary>
		public string DatabaseName;
		/// <summary>
		/// Holds the name of the table represented by this value.
		/// </summary>
		public string TableName;
		/// <summary>
		/// Holds the name of the attribute represented by this value.
		/// </summary>
		public string AttributeName;
		/// <summary>
		/// Holds the value of this attribute at the time this value was saved.
		/// </summary>
		public object Value;
		/// <summary>
		/// Initializes a new instance of <see cref="FullyQualifiedAttributeValue"/> with the specifies values.
		/// </summary>
		/// <param name="databaseName">Name of the database.</param>
		/// <param name="tableName">Name of the  table.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="value">Value of the attribute.</param>
		public FullyQualifiedAttributeValue(string databaseName, string tableName, string attributeName, object value)
		{
			// No argument is checked, and Value keeps whatever object is passed in, including
			// null.
			this.DatabaseName = databaseName;
			this.TableName = tableName;
			this.AttributeName = attributeName;
			this.Value = value;
		}
		/// <summary>
		/// Initializes a new instance of <see cref="FullyQualifiedAttributeValue"/>.
		/// </summary>
		public FullyQualifiedAttributeValue() { }
	}
}
