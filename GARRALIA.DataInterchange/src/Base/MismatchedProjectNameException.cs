/*
 * Exception type for a project name mismatch, marked with GARRALIA.Util.InternalException. It also
 * exposes a public TableList field, a list of exceptions, which every constructor leaves null.
 */
using System;
using System.Collections.Generic;

namespace GARRALIA.DataInterchange.Base
{
	public class MismatchedProjectNameException : Exception, GARRALIA.Util.InternalException
	{
		public List<Exception> TableList;

		public MismatchedProjectNameException() : base()
		{
			Exception ex = new Exception();
		}

		public MismatchedProjectNameException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

        public MismatchedProjectNameException(string Message, Exception ex)
            : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
