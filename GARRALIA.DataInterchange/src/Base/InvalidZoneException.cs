/*
 * Exception type for an invalid zone; it carries the GARRALIA.Util.InternalException marker and
 * holds nothing beyond Exception's message and inner exception.
 */
using System;

namespace GARRALIA.DataInterchange.Base
{
	public class InvalidZoneException : Exception, GARRALIA.Util.InternalException
	{
		public InvalidZoneException() : base()
		{
			Exception ex = new Exception();
		}

		public InvalidZoneException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public InvalidZoneException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
