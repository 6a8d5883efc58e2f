/*
 * Exception type for an unsupported datum; it carries the GARRALIA.Util.InternalException marker
 * and has only the standard message and inner-exception constructors.
 */
using System;

namespace GARRALIA.DataInterchange.Base
{
	public class UnsupportedDatumException : Exception, GARRALIA.Util.InternalException
	{
		public UnsupportedDatumException() : base()
		{
			Exception ex = new Exception();
		}

		public UnsupportedDatumException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public UnsupportedDatumException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
