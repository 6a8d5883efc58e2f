/*
 * Collects GeoDb names and values used across the library: the reserved $$ attribute names, the
 * summary-attribute limit, and a date-time value kept as two ints, gregorianDay and milliseconds.
 * GeoDbDateTime moves between its public fields, an 8-byte native GeoDBDatetime and an 8-byte
 * array.
 */
using System;
using System.Configuration.Install;
using System.Data;
using System.Data.OleDb;
using System.Management;

namespace GARRALIA.GeoDb
{
	#region class GeoDbReservedAttributes
	public class GeoDbReservedAttributes
	{
		public static string FLAGS_ATTRIBUTE = "$$FLAGS";
		public static string RECORD_ID_ATTRIBUTE = "$$REC_ID";
	}
	#endregion
	
	#region class GeoDbConstants
	public class GeoDbConstants
	{
		#region Data
		/// <summary>
		/// The maximum number of summary attributes in a primitive table.
		/// </summary>
		public static int MAX_SUMMARY_ATTRIBUTES = 4;
		#endregion
	}
	#endregion
	
	#region class GeoDbDateTime
	public partial class GeoDbDateTime
	{
		public int gregorianDay;
		public int milliseconds;
		
		#region Constructor/Destructor
		public GeoDbDateTime()
		{
			gregorianDay = 0;
			milliseconds = 0;
		}
		#endregion
			
		#region Properties
		/// <summary>
		/// Writes gregorianDay into the first four bytes and milliseconds into the next four of the
		/// caller's struct, then returns that same pointer.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName()]
		public unsafe GeoDBDatetime* get_GeoDbStruct(GeoDBDatetime* h)
		{
			*(int*)h = gregorianDay;
			*(int*)((byte*)h + 4) = milliseconds;
			return h;
		}
		
		public byte[] bytes
		{
			get
			{
				// gregorianDay fills bytes 0–3 and milliseconds bytes 4–7, each in the machine's
				// byte order, matching what the setter reads back.
				byte[] result = new byte[8];
				Array.Copy(BitConverter.GetBytes(gregorianDay), 0, result, 0, 4);
				Array.Copy(BitConverter.GetBytes(milliseconds), 0, result, 4, 4);
				return result;
			}
			set
			{
				// Any length other than 8 is refused before either field changes.
				if( value.Length != 8 )
					throw new ArgumentException("Invalid byte length");
				gregorianDay = BitConverter.ToInt32(value, 0);
				milliseconds = BitConverter.ToInt32(value, 4);
			}
		}
		#endregion
	}
	
	#endregion
}
