using System;
using GARRALIA.GeoDb;

namespace GARRALIA.DataInterchange.Base
{
	/// <summary>
	/// Represents a relationship defined by a many-to-one constraint value.
	/// The relationship has a lookup table defined by <see cref="RelatedTableDisplayAttribute"/>.  The link between the two
	/// tables is also represented by a <see cref="RelationshipInfo"/>, but it is invisible to the user.
	/// </summary>
	public class ConstraintRelationshipInfo : RelationshipInfo
	{
		/// <summary>
		/// Holds a value passed in the third parameter of <see cref="ConstraintRelationshipInfo(IAttribute, IAttribute, IAttribute)"/>.
		/// </summary>
		protected IAttribute _relatedTableDisplayAttribute;
		/// <summary>
		/// Contains the SQL query for the relationship, or <c>null</c>.
		/// </summary>
		protected string _sqlQuery;
		/// <summary>
		/// Initialize a new instance of <see cref="ConstraintRelationshipInfo"/> with three <see cref="IAttribute"/>s.
		/// </summary>
		/// <param name="attribute">The <see cref="IAttribute"/> that holds foreign key data.</param>
		/// <param name="relatedAttribute">The <see cref="IAttribute"/> that holds primary key data.</param>
		/// <param name="displayAttribute">The value to set as <see cref="RelatedTableDisplayAttribute"/>.</param>
		public ConstraintRelationshipInfo(IAttribute attribute, IAttribute relatedAttribute, IAttribute displayAttribute)
			: base(attribute, relatedAttribute)
		{
			this._relatedTableDisplayAttribute = displayAttribute;
		}
		/// <summary>
		/// Gets or sets a SQL query that should be used for building the lookup (<see cref="RelatedTableDisplayAttribute"/>).
		/// </summary>
		public virtual string Query
		{
			get
			{
				// An empty string counts the same as null, so setting "" brings back the generated
				// default query.
				if (!string.IsNullOrEmpty(this._sqlQuery))
				{
					return this._sqlQuery;
				}
				else
				{
					// When both attributes share a database, "*" stands in for the database name;
					// otherwise the related table is qualified with its database's CPName.
					if (this.SameDatabase)
						return @"SELECT * FROM [*." + this._relatedAttribute.Table.CPName + "]";
					else
						return @"SELECT * FROM [" + this._relatedAttribute.Table.Database.CPName + "." + this._relatedAttribute.Table.CPName + "]";
				}
			}
			set
			{
				this._sqlQuery = value;
			}
		}
		/// <summary>
		/// Gets the <see cref="IAttribute"/> that establishes the  lookup text for the lookup displayed in the UI, if any.
		/// </summary>
		public virtual IAttribute RelatedTableDisplayAttribute
		{
			get
			{
				return this._relatedTableDisplayAttribute;
			}
		}
		/// <summary>
		/// Gets the <see cref="RelationshipInfoType"/> indicating this is a constraint relationship.
		/// </summary>
		public override RelationshipInfoType Type
		{
			get
			{
				return RelationshipInfoType.Constraint;
			}
		}

	}
}
