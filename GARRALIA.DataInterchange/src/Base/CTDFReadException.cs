/*
 * Exception type for a failure while reading CTDF data; it adds no members of its own and carries
 * the GARRALIA.Util.InternalException marker.
 */
using System;

namespace GARRALIA.DataInterchange.Base
{
	public class CTDFReadException : Exception, GARRALIA.Util.InternalException
	{
		public CTDFReadException() : base()
		{
			Exception ex = new Exception();
		}

		public CTDFReadException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public CTDFReadException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
