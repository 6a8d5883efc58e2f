/*
 * Holds two static strings: _safe_true copies the nested struct's dummy_string and _safe_false is
 * null.
 */
using System.Configuration.Install;
using System.Data.OleDb;
using System.Management;

namespace msclr
{
	internal struct _detail_class
	{
		public struct dummy_struct
		{
			public static readonly string dummy_string = "";
		}
		
		public static string _safe_true = dummy_struct.dummy_string;
		
		public static string _safe_false = null;
	}
}
