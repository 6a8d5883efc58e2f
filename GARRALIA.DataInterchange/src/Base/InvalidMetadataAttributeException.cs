/*
 * Exception type for an invalid metadata attribute; it adds no fields and carries the
 * GARRALIA.Util.InternalException marker interface alongside the standard message and
 * inner-exception constructors.
 */
using System;

namespace GARRALIA.DataInterchange.Base
{
	public class InvalidMetadataAttributeException : Exception, GARRALIA.Util.InternalException
	{
		public InvalidMetadataAttributeException() : base()
		{
			Exception ex = new Exception();
		}

		public InvalidMetadataAttributeException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public InvalidMetadataAttributeException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
