/*
 * Exception type with the three usual constructors plus a serialization constructor, each passing
 * its arguments straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace GARRALIA.FieldCast
{
	public class NotEnoughMemoryOnDeviceException : Exception
	{
		public NotEnoughMemoryOnDeviceException()
		{ }

		public NotEnoughMemoryOnDeviceException(string message)
			: base(message)
		{	}

		public NotEnoughMemoryOnDeviceException(string message, Exception inner)
			: base(message, inner)
		{ }

		protected NotEnoughMemoryOnDeviceException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{	}
	}
}
