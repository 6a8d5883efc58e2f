/*
 * Exception type for an unsupported projection; it carries the GARRALIA.Util.InternalException
 * marker and stores nothing beyond Exception's message and inner exception.
 */
using System;

namespace GARRALIA.DataInterchange.Base
{
	public class UnsupportedProjectionException : Exception, GARRALIA.Util.InternalException
	{
		public UnsupportedProjectionException() : base()
		{
			Exception ex = new Exception();
			
		}

		public UnsupportedProjectionException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public UnsupportedProjectionException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
