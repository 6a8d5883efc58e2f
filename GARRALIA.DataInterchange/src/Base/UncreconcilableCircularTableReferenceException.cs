/*
 * Exception type for an Uncreconcilable circular reference between tables; it carries the
 * GARRALIA.Util.InternalException marker and keeps only the message and inner exception.
 */
using System;

namespace GARRALIA.DataInterchange.Base
{
	public class UncreconcilableCircularTableReferenceException : Exception, GARRALIA.Util.InternalException
	{
		public UncreconcilableCircularTableReferenceException() : base()
		{
			Exception ex = new Exception();
		}

		public UncreconcilableCircularTableReferenceException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public UncreconcilableCircularTableReferenceException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
