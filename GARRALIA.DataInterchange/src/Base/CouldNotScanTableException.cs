/*
 * Exception type for a table that could not be scanned; it carries the InternalException marker
 * from GARRALIA.Util and keeps only a message and inner exception.
 */
using System;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange.Base
{
	public class CouldNotScanTableException : Exception, InternalException
	{
		public CouldNotScanTableException() : base()
		{
			Exception ex = new Exception();
		}

		public CouldNotScanTableException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public CouldNotScanTableException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
