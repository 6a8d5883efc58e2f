/*
 * Defines the enums that IInputFormDlg takes for its capability argument and its GPS and DGPS
 * notifications. Each is matched by a TypeIdentifier scope GUID and name.
 */
namespace FenraVio
{
    using GalsaTor;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The positive values are single bits from 1 to 0x20, so they combine with bitwise OR; -1 sets
    /// every bit and -33 is ~0x20, every bit but ADVANCED_MODE. Without a Flags attribute, ToString
    /// of a mix such as 3 gives the number. The values match GalsaTor.FORM_CAPABILITIES one for
    /// one, so a cast between them keeps each bit.
    /// </summary>
    [TypeIdentifier("6debee84-f2e7-4ef0-b8fe-06e0675d1cd8", "FenraVio.CDF_FORM_CAPABILITIES")]
    public enum CDF_FORM_CAPABILITIES
    {
        CDF_ADVANCED_MODE = 0x20,
        CDF_ALL_FORM_CAPABILITIES = -1,
        CDF_ALL_FORM_CAPABILITIES_EXCEPT_ADVANCED_MODE = -33,
        CDF_NO_SPATIAL_OR_OFFSET_CAPABILITIES = 0,
        CDF_OFFSET_CREATE = 8,
        CDF_OFFSET_MEASUREMENT = 0x10,
        CDF_SPATIAL_SUMMARY_CREATE = 4,
        CDF_SUMMARY_DATAFORM_GOTO = 1,
        CDF_SUMMARY_DATAFORM_SPATIAL_EDIT = 2
    }

    /// <summary>
    /// Members are listed out of order but cover 0 through 12 with no gap, so NUM_CDF_DGPS_SOURCES,
    /// 13, equals the count of the others and can size a per-source array.
    /// </summary>
    [TypeIdentifier("6debee84-f2e7-4ef0-b8fe-06e0675d1cd8", "FenraVio.CDF_DGPS_SOURCE")]
    public enum CDF_DGPS_SOURCE
    {
        CDF_DGPS_BEACON = 1,
        CDF_DGPS_DIRECT_DIAL = 8,
        CDF_DGPS_EXTERNAL = 3,
        CDF_DGPS_INTERNET = 9,
        CDF_DGPS_ALRINOR_SOURCE = 11,
        CDF_DGPS_NONE = 0,
        CDF_DGPS_RECEIVER_PORT = 6,
        CDF_DGPS_RTCM_SOURCE = 10,
        CDF_DGPS_SATELLITE = 2,
        CDF_DGPS_SBAS = 5,
        CDF_DGPS_SERIAL_PORT = 7,
        CDF_DGPS_TRIMBLE_CMR = 12,
        CDF_DGPS_WAAS = 4,
        NUM_CDF_DGPS_SOURCES = 13
    }

    [TypeIdentifier("6debee84-f2e7-4ef0-b8fe-06e0675d1cd8", "FenraVio.CDF_DGPS_STATUS")]
    public enum CDF_DGPS_STATUS
    {
        CDF_DGPS_NO_RECEIVER = 0,
        CDF_DGPS_NOT_OPERATING = 2,
        CDF_DGPS_OPERATING = 1,
        NUM_CDF_DGPS_STATUSES = 3
    }

    /// <summary>
    /// Values run 0 to 5 in declaration order, and the NUM_ member, 6, is one past the last, the
    /// same pattern CDF_DGPS_STATUS follows with 3.
    /// </summary>
    [TypeIdentifier("6debee84-f2e7-4ef0-b8fe-06e0675d1cd8", "FenraVio.CDF_GPS_SIGNAL_STATUS")]
    public enum CDF_GPS_SIGNAL_STATUS
    {
        CDF_GPS_SIGNAL_DISCONNECTED = 0,
        CDF_GPS_SIGNAL_CONNECTING = 1,
        CDF_GPS_SIGNAL_SEARCHING = 2,
        CDF_GPS_SIGNAL_HIGH_DOP = 3,
        CDF_GPS_SIGNAL_HIGH_ERROR = 4,
        CDF_GPS_SIGNAL_READY = 5,
        CDF_NUM_GPS_SIGNAL_STATUSES = 6,
    }
}
