/*
 * Exception type for a table not found in a database; it carries the
 * GARRALIA.Util.InternalException marker and stores only Exception's message and inner exception.
 */
using System;

namespace GARRALIA.DataInterchange.Base
{
	public class TableNotFoundInDatabaseException : Exception, GARRALIA.Util.InternalException
	{
		public TableNotFoundInDatabaseException() : base()
		{
			Exception ex = new Exception();
		}

		public TableNotFoundInDatabaseException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public TableNotFoundInDatabaseException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
