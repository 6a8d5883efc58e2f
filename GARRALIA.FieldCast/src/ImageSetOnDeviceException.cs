using System;
using System.Runtime.Serialization;

namespace GARRALIA.FieldCast
{
	/// <summary>
	/// Designed to distinguish these errors from more serious and blatant errors.
	/// </summary>
	[Serializable]
	public class ImageSetOnDeviceException : Exception
	{
		public ImageSetOnDeviceException()
		{ }

		public ImageSetOnDeviceException(string message)
			: base(message)
		{	}

		public ImageSetOnDeviceException(string message, Exception inner)
			: base(message, inner)
		{ }

		protected ImageSetOnDeviceException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{	}
	}
}
