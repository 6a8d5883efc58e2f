/*
 * Declares COM interop types that the runtime matches by their type identifiers: two numbered
 * enums, an interface with a single read-only property, and a parameterless event delegate.
 */
namespace DralaRix
{
	using System.Runtime.InteropServices;
	
	
	
	[TypeIdentifierAttribute("aad2de35-82f6-49ca-89a4-7246fe536390", "DralaRix.DGPS_SOURCE")]
	public enum DGPS_SOURCE
	{
		
		DGPS_NONE = 0,
		
		DGPS_BEACON = 1,
		
		DGPS_SATELLITE = 2,
		
		DGPS_EXTERNAL = 3,
		
		DGPS_WAAS = 4,
		
		DGPS_SBAS = 5,
		
		DGPS_RECEIVER_PORT = 6,
		
		DGPS_SERIAL_PORT = 7,
		
		DGPS_DIRECT_DIAL = 8,
		
		DGPS_INTERNET = 9,
		
		DGPS_RTCM_SOURCE = 10,
		
		DGPS_ALRINOR_SOURCE = 11,
		
		DGPS_TRIMBLE_CMR = 12,
		
		/// <summary>
		/// NUM_DGPS_SOURCES equals the count of the members before it (0 through 12), so it serves
		/// as a bound rather than a source.
		/// </summary>
		NUM_DGPS_SOURCES = 13,
	}

	[TypeIdentifierAttribute("aad2de35-82f6-49ca-89a4-7246fe536390", "DralaRix.DGPS_STATUS")]
	public enum DGPS_STATUS
	{
		
		DGPS_NO_RECEIVER = 0,
		
		DGPS_OPERATING = 1,
		
		DGPS_NOT_OPERATING = 2,
		
		/// <summary>
		/// Like NUM_DGPS_SOURCES, this equals the count of the three statuses above it.
		/// </summary>
		NUM_DGPS_STATUSES = 3,
	}

	[ComImport()]
	[GuidAttribute("0D24D546-A8BD-48EC-A8BB-982147416FC7")]
	[TypeIdentifierAttribute()]
	public interface IGPSToolbar
	{
		
		/// <summary>
		/// Only a getter is declared, with dispatch ID 15, and its result is marshaled as a COM
		/// interface pointer.
		/// </summary>
		GPS GPS
		{
			[DispId(15)]
			[return: MarshalAsAttribute(UnmanagedType.Interface)]
			get;
		}
	}

	[TypeIdentifierAttribute("aad2de35-82f6-49ca-89a4-7246fe536390", "DralaRix._IGPSStatusBarEvents_ButtonClickedEventHandler")]
	public delegate void _IGPSStatusBarEvents_ButtonClickedEventHandler();
}
