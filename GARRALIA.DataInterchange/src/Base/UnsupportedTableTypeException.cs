/*
 * Exception type for an unsupported table type; it carries the InternalException marker from
 * GARRALIA.Util and keeps only a message and inner exception.
 */
using System;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange.Base
{
	public class UnsupportedTableTypeException : Exception, InternalException
	{
		public UnsupportedTableTypeException() : base()
		{
			Exception ex = new Exception();
		}

		public UnsupportedTableTypeException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public UnsupportedTableTypeException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
