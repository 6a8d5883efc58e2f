using System;

namespace ALRINOR.SystemUtilities
{
	/// <summary>
	/// Exception for not defined states; to be used as last statement in if-then-else or switch statements
	/// </summary>
	public class AlrinorException : Exception
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public AlrinorException ()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public AlrinorException (string message) :
			base(message)
		{
		}

		/// <summary>
		/// Constructor 
		/// </summary>
		public AlrinorException (string message, Exception innerException) :
			base(message, innerException)
		{
		}
	}
}
