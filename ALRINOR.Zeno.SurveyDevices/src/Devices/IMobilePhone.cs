/*
 * Defines dial-up protocol codes and the settings of a phone used as a data link: AT commands,
 * serial settings, device type, and SIM PIN and PUK.
 */
using System;
using ALRINOR.Zeno.Ports;
using ALRINOR.Zeno.GNSS.Realtime;

namespace ALRINOR.Zeno.Devices
{
    enum DialUpProtocol
    {
        Analog	= 0,
        ISDN110	= 1,
        ISDN120	= 2,
    // names the survey engine (015) uses
    ANALOG = Analog,
    /// <summary>
    /// Several names share one value, so a switch over this enum may list only one name per value.
    /// </summary>
    Analogue = Analog,
    PSTN = Analog,
    ISDN_110 = ISDN110,
    V110 = ISDN110,
    ISDN_120 = ISDN120,
    V120 = ISDN120,
    /// <summary>
    /// GSM and CDMA take new values 3 and 4.
    /// </summary>
    GSM = 3,
    CDMA = 4
  }

    internal interface IMobilePhone
    {
        Guid ID { get; }

        bool CanDelete { get; set; }

        bool IsReadOnly { get; set; }

		ATCommands Commands { get; set; }

		ISerialPort CommunicationSettings { get; set; }

		RealtimeDeviceType DeviceType { get; set; }

        string PIN { get; set; }

        string PUK { get; set; }
    }
}
