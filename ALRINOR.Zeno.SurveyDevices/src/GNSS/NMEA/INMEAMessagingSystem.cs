/*
 * Controls NMEA output either for all types at once or for one message type, with a rate and
 * logging info for each type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.GNSS.NMEA
{
    [Guid("DB82F138-1F61-44d4-B381-35F1110FC1D0")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface INMEAMessagingSystem
    {
        INMEALoggingPort[] LoggingPorts { get; set; }
        bool IsLogging();
        bool IsLogging(NMEAMessageType MsgType);
        void StopLogging();
        void StopLogging(NMEAMessageType MsgType);
        void StartLogging();
        void StartLogging(NMEAMessageType MsgType);
        void SetLoggingRate(NMEAMessageType MsgType, double Rate);
        INMEALoggingInfo GetLoggingInfo(NMEAMessageType MsgType);

		/// <summary>
		/// This overload is hidden from COM, so COM clients query one type at a time through the
		/// other overload.
		/// </summary>
		[ComVisible(false)]
        IEnumerable<INMEALoggingInfo> GetLoggingInfo();
    }
}
