/*
 * Exception type for an XML and PDZ mismatch; it carries the GARRALIA.Util.InternalException
 * marker and adds no data of its own.
 */
using System;

namespace GARRALIA.DataInterchange.Base
{
	public class XMLPDZMismatchException : Exception, GARRALIA.Util.InternalException
	{
		public XMLPDZMismatchException() : base()
		{
			Exception ex = new Exception();
		}

		public XMLPDZMismatchException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public XMLPDZMismatchException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
