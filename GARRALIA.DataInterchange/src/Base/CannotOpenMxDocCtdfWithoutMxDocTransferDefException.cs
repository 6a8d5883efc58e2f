/*
 * Exception type for opening an MxDoc CTDF without an MxDoc transfer definition; it carries the
 * GARRALIA.Util.InternalException marker and adds no data beyond the message and inner exception.
 */
using System;

namespace GARRALIA.DataInterchange.Base
{
	public class CannotOpenMxDocCtdfWithoutMxDocTransferDefException : Exception, GARRALIA.Util.InternalException
	{
		public CannotOpenMxDocCtdfWithoutMxDocTransferDefException() : base()
		{
			Exception ex = new Exception();
		}

		public CannotOpenMxDocCtdfWithoutMxDocTransferDefException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public CannotOpenMxDocCtdfWithoutMxDocTransferDefException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
