using System;
using Microsoft.Win32.SafeHandles;

namespace GARRALIA.Util.Zip
{
    /// <summary>
    /// Implicit structure representing a datetime element in a zip file
    /// </summary>
    internal struct ZipDateTimeInfo
    {
        public uint Seconds;
        public uint Minutes;
        public uint Hours;

        public uint Day;
        public uint Month;
        public uint Year;

        /// <summary>
        /// Implicit conversion from DateTime to the zip time structure
        /// </summary>
        /// <param name="date">the date and time to convert</param>
        public static implicit operator ZipDateTimeInfo(DateTime date)
        {
            // Implicit, so a DateTime can be assigned directly; no range check is made.
            ZipDateTimeInfo z;
            z.Seconds = (uint)date.Second;
            z.Minutes = (uint)date.Minute;
            z.Hours = (uint)date.Hour;
            z.Day = (uint)date.Day;
            // Month is stored zero-based, so March (3) becomes 2. Year keeps the calendar year
            // with no offset.
            z.Month = (uint)date.Month - 1;
            z.Year = (uint)date.Year;
            return z;
        }
    }
}
