using System;

namespace GARRALIA.DataInterchange.Base
{
	/// <summary>
	/// Raised when a named attribute is absent from its table. Marked with the InternalException
	/// interface.
	/// </summary>
	public class AttributeNotFoundInTableException : Exception, GARRALIA.Util.InternalException
	{
		public AttributeNotFoundInTableException() : base()
		{
			Exception ex = new Exception();
		}

		public AttributeNotFoundInTableException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public AttributeNotFoundInTableException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
