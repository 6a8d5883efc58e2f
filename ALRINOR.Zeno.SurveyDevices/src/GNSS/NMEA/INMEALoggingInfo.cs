/*
 * Exposes, over COM, the logging rate and logging state of one NMEA message type.
 */
using System;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.GNSS.NMEA
{
    [Guid("B00C6CDB-E7C4-4e87-91D9-5711B161FCA4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface INMEALoggingInfo
    {
        double LoggingRate
        {
            get;
        }

        NMEAMessageType MessageType
        {
            get;
        }

        bool IsLogging();
    }
}
