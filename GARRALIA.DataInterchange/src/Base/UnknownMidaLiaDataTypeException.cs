using System;

namespace GARRALIA.DataInterchange.Base
{
	/// <summary>
	/// Raised for an unknown MidaLia data type. Marked with the InternalException interface.
	/// </summary>
	public class UnknownMidaLiaDataTypeException : Exception, GARRALIA.Util.InternalException
	{
		public UnknownMidaLiaDataTypeException() : base()
		{
			Exception ex = new Exception();
		}

		public UnknownMidaLiaDataTypeException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public UnknownMidaLiaDataTypeException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
