using System;
using GARRALIA.GeoDb;

namespace GARRALIA.DataInterchange.Base
{
	/// <summary>
	/// Represents a relationship between two attributes.
	/// </summary>
	public class RelationshipInfo
	{

		/// <summary>
		/// Holds the <see cref="Attribute"/> that is part of the relationship.
		/// </summary>
		protected IAttribute _attribute;
		/// <summary>
		/// Holds the <see cref="RelatedAttribute"/> that is part of the relationship.
		/// </summary>
		protected IAttribute _relatedAttribute;
		/// <summary>
		/// Initialize a new instance of <see cref="RelationshipInfo"/> with the two related attributes.  The order determines 
		/// which is returned by <see cref="Attribute"/>.
		/// </summary>
		/// <param name="attribute">Value to use as <see cref="Attribute"/>.</param>
		/// <param name="relatedAttribute">Value to use as <see cref="RelatedAttribute"/>.</param>
		public RelationshipInfo(IAttribute attribute, IAttribute relatedAttribute)
		{
			this._attribute = attribute;
			this._relatedAttribute = relatedAttribute;
		}
		/// <summary>
		/// Gets the value passed in the first parameter to the constructor.
		/// </summary>
		public IAttribute Attribute
		{
			get
			{
				return this._attribute;
			}
		}
		/// <summary>
		/// Gets the value passed in the second parameter to the constructor.
		/// </summary>
		public IAttribute RelatedAttribute
		{
			get
			{
				return this._relatedAttribute;
			}
		}
		/// <summary>
		/// Gets whether <see cref="Attribute"/> and <see cref="RelatedAttribute"/> are in the same database.
		/// </summary>
		public bool SameDatabase
		{
			get
			{
				// This compares references to the Database objects. A null Table on either
				// attribute throws here.
				return (this._attribute.Table.Database == _relatedAttribute.Table.Database);
			}
		}
		/// <summary>
		/// Gets the type of this relationship; <see cref="RelationshipInfoType.Generic"/> for this class.
		/// </summary>
		public virtual RelationshipInfoType Type
		{
			get
			{
				return RelationshipInfoType.Generic;
			}
		}

	}
}
