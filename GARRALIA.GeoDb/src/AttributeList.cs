/*
 * Wraps a native CAttributeList pointer and hands out Attribute wrappers for its entries, looked
 * up by name, by position or as the primary key. Each lookup builds a new Attribute over the
 * native entry, so two lookups of one entry give distinct wrappers over the same native data.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Data.OleDb;
using System.Management;

namespace GARRALIA.GeoDb
{
	#region class AttributeList
	public partial class AttributeList
	{
		#region Data
		internal unsafe CAttributeList* _attributeList;
		#endregion
		#region Constructor/Destructor
		public unsafe AttributeList(CAttributeList* attributeList)
		{
			_attributeList = attributeList;
		}
		#endregion
		
		#region Properties
		public unsafe int RecordLength
		{
			get
			{
				return _attributeList->GetRecordLength(false);
			}
		}
		
		public unsafe int NumAttributes
		{
			get
			{
				return _attributeList->GetNumAttributes(false);
			}
		}
		
		public unsafe Attribute this[string name]
		{
			get
			{
				// Find gives a negative index when no attribute has the name; that case throws
				// KeyNotFoundException before any native lookup.
				int index = Find(name);
				if( index < 0 )
					throw new KeyNotFoundException("Key not found.");
				return new Attribute(_attributeList->GetAttribute(index));
			}
		}
		
		public unsafe Attribute this[int index]
		{
			get
			{
				if( index > _attributeList->GetNumAttributes(false) - 1 )
					throw new IndexOutOfRangeException("The given index was out of range.");
				return new Attribute(_attributeList->GetAttribute(index));
			}
		}
		
		public unsafe Attribute PrimaryKey
		{
			get
			{
				int index = _attributeList->GetPrimaryKey();
				// A negative native index means the list has no primary key, reported as null.
				if( index < 0 )
					return null;
				return new Attribute(_attributeList->GetAttribute(index));
			}
		}
		#endregion
	}
	#endregion
}
