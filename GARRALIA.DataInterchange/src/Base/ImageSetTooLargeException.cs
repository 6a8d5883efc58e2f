/*
 * Exception type for an image set judged too large; it carries the GARRALIA.Util.InternalException
 * marker and stores nothing beyond Exception's message and inner exception.
 */
using System;

namespace GARRALIA.DataInterchange.Base
{
	public class ImageSetTooLargeException : Exception, GARRALIA.Util.InternalException
	{
		public ImageSetTooLargeException() : base()
		{
			Exception ex = new Exception();
		}

		public ImageSetTooLargeException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public ImageSetTooLargeException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
