/*
 * Exception type for a merge table list that is out of date; it carries the
 * GARRALIA.Util.InternalException marker and has the three standard Exception constructors.
 */
using System;

namespace GARRALIA.DataInterchange.Base
{
	public class MergeTableListOutOfDateException : Exception, GARRALIA.Util.InternalException
	{
		public MergeTableListOutOfDateException() : base()
		{
			Exception ex = new Exception();
		}

		public MergeTableListOutOfDateException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public MergeTableListOutOfDateException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
	}
}
