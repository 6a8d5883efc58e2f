/*
 * Carries a PropertyDef and its value between a wrapper and its get and set hooks; Value is
 * writable so a handler can supply the value.
 */
using System;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyWrappers
{
	internal class PropertyDefEventArgs : EventArgs
	{
		private PropertyDef property;
		
		private object val;
		public PropertyDefEventArgs(PropertyDef property, object val) : base()
		{
			this.property = property;
			this.val = val;
		}
		public PropertyDef Property
		{
			get
			{
				return property;
			}
		}
		public object Value
		{
			get
			{
				return val;
			}
			set
			{
				val = value;
			}
		}
	}
}
