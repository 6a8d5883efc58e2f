/*
 * Wraps a native CAttribute pointer and exposes its type, default value, key flags, offset and
 * names as read-only properties. Every getter calls into the native object on each access, so
 * nothing is cached. String getters copy the native null-terminated characters into a new managed
 * string each time. The class frees nothing, so the native attribute must stay alive as long as
 * any wrapper uses it.
 */
using System;
using System.Configuration.Install;
using System.Data.OleDb;
using System.Management;

namespace GARRALIA.GeoDb
{
	#region class Attribute
	public class Attribute
	{
		#region Data
		internal unsafe CAttribute* _attribute;
		#endregion
		#region Constructor/Destructor
		public unsafe Attribute(CAttribute* attribute)
		{
			_attribute = attribute;
		}
		#endregion
		
		#region Properties
		public unsafe GeoDbAttributeType Type
		{
			get
			{
				return (GeoDbAttributeType)_attribute->GetAttributeType();
			}
		}
		
		public unsafe string TypeName
		{
			get
			{
				return new string(_attribute->GetTypeName());
			}
		}
		
		public unsafe bool EnableDefaultValue
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				// The native call reports whether the default is disabled, so the result is
				// inverted: true means a default value applies.
				return !_attribute->IsDefaultValueDisabled();
			}
		}
		
		public unsafe string DefaultValue
		{
			get
			{
				return new string(_attribute->GetDefaultValue());
			}
		}
		
		public unsafe bool IsKey
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return _attribute->IsKey();
			}
		}
		
		public unsafe bool IsPrimaryKey
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return _attribute->IsPrimaryKey();
			}
		}
		
		public unsafe GeoDbKeyType KeyType
		{
			get
			{
				return (GeoDbKeyType)_attribute->GetKeyType();
			}
		}
		
		public unsafe int Offset
		{
			get
			{
				return _attribute->GetOffset();
			}
		}
		
		public unsafe string Name
		{
			get
			{
				return new string(_attribute->GetName());
			}
		}
		
		public unsafe string FriendlyName
		{
			get
			{
				return new string(_attribute->GetFriendlyName());
			}
		}
		#endregion
	}
	#endregion
}
