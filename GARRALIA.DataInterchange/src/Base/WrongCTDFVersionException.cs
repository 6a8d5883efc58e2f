/*
 * Exception type for a CTDF of the wrong version; it carries the GARRALIA.Util.InternalException
 * marker and has the three standard Exception constructors.
 */
using System;

namespace GARRALIA.DataInterchange.Base
{
	public class WrongCTDFVersionException : Exception, GARRALIA.Util.InternalException
	{
		public WrongCTDFVersionException() : base()
		{
			Exception ex = new Exception();
		}

		public WrongCTDFVersionException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public WrongCTDFVersionException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
