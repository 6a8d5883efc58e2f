/*
 * A serializable exception whose four constructors forward unchanged to Exception; the protected
 * one rebuilds an instance from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace GARRALIA.FieldCast
{
	[Serializable]
	public class ProjectOnDeviceException : Exception
	{
		public ProjectOnDeviceException()
		{ }

		public ProjectOnDeviceException(string message)
			: base(message)
		{ }

		public ProjectOnDeviceException(string message, Exception inner)
			: base(message, inner)
		{ }

		protected ProjectOnDeviceException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
