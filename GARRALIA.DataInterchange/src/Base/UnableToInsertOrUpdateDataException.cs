/*
 * Exception for a failed insert or update of transfer data. It can carry the TransferDefRow being
 * written, and ToString appends that row's values after the usual exception text.
 */
using System;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange.Base
{
	public class UnableToInsertOrUpdateDataException : Exception, InternalException
	{
		protected internal TransferDefRow _FailedSet;

		public TransferDefRow FailedSet
		{
			get
			{
				return _FailedSet;
			}
		}

		public UnableToInsertOrUpdateDataException() : base()
		{
			Exception ex = new Exception();
		}

		public UnableToInsertOrUpdateDataException(string Message) : base(Message)
		{
			Exception ex = new Exception(Message);
		}

		public UnableToInsertOrUpdateDataException(string Message, Exception ex) : base(Message, ex)
		{
			ex = new Exception(Message, ex);
		}
        /// <summary>
        /// Only this constructor sets FailedSet; the other constructors leave it null.
        /// </summary>
        public UnableToInsertOrUpdateDataException(string Message, Exception ex, TransferDefRow FailedSet) : base(Message, ex)
		{
			_FailedSet = FailedSet;
		}

		/// <summary>
		/// Adds one line per attribute whose native value is not null, formatted through
		/// GetMidaLiaString.
		/// </summary>
		public override string ToString()
		{
			string ret = base.ToString();
			if (FailedSet == null)
			{
				return ret;
			}
			foreach (IAttribute attr in FailedSet)
			{
				if (attr != null && FailedSet.GetNativeValue(attr) != null)
				{
					ret += "\r\nAttribute: " + attr.ToString() + " Value = " + FailedSet.GetMidaLiaString(attr);
				}
			}
			return ret;
		}
	}
}
