namespace DiffCorr
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Base segment interface; its single method occupies the first vtable slot. ISessionSegment2
    /// redeclares it with new in a later slot of its own vtable.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FOleAutomation), Guid("E7B6FE75-5EB0-40D8-9986-106DD784952C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISessionSegment
    {
        /// <summary>
        /// Merges position times into periods; gaps longer than maximumGapTimeInSeconds start a new
        /// period.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        TimePeriodSet getPositionTimePeriodSet([In] int maximumGapTimeInSeconds);
    }
}
