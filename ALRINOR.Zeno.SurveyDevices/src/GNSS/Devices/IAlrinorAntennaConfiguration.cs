/*
 * Defines a COM-visible antenna configuration type and the interface that reports it and applies
 * it, with two key values passed in.
 */
using System;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno.GNSS.Devices
{
    [Guid("AC448BD4-D517-4FD9-A46F-876E01F7BB6C")]
    [ComVisible(true)]
    public enum AlrinorAntennaConfigType
    {   
        // Note: do not change the value of enum members!
        Unknown = 0,
        /// <summary>
        /// Internal and HiPer_II below reuse 100 and 101, so they are the same values as GPSOnly
        /// and GPSAndGlonass.
        /// </summary>
        GPSOnly = 100,
        GPSAndGlonass = 101,
    // names the survey engine (015) uses
    Internal = 100,
    /// <summary>
    /// Shares value 101 with GPSAndGlonass, so both names compare equal.
    /// </summary>
    HiPer_II = 101
  }

    [Guid("3B2CC6FF-F8AC-43D2-9400-2800A6A423C2")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IAlrinorAntennaConfiguration
    {
        bool CanConfigureAntennaType { get; }

        AlrinorAntennaConfigType AlrinorAntennaConfiguration { get; }

        void ConfigureAlrinorAntenna(AlrinorAntennaConfigType eType, uint ulKey1, uint ulKey2);
    }
}
