/*
 * Exception type for a database found to contain no tables; beyond Exception's message and inner
 * exception it only adds the GARRALIA.Util InternalException marker interface.
 */
using System;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange.Base
{
	public class DatabaseContainsNoTablesException : Exception, InternalException
	{
		public DatabaseContainsNoTablesException() : base()
		{
			Exception ex = new Exception();
		}

		public DatabaseContainsNoTablesException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public DatabaseContainsNoTablesException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
