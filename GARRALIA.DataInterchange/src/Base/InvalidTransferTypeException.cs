/*
 * Exception type for an invalid transfer type; it carries the GARRALIA.Util.InternalException
 * marker and has only the three standard Exception constructors.
 */
using System;

namespace GARRALIA.DataInterchange.Base
{
	public class InvalidTransferTypeException : Exception, GARRALIA.Util.InternalException
	{
		public InvalidTransferTypeException() : base()
		{
			Exception ex = new Exception();
		}

		public InvalidTransferTypeException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public InvalidTransferTypeException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
