/*
 * Declares the dual COM contract for a raw data file's facts, such as validity, position count,
 * time span and coordinates, alongside a Read method taking a native pointer and reporting
 * success.
 */
namespace TalraFen
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Encapsulates information about a raw data file.
    /// </summary>
    [Guid("8DBCAEE5-7C78-4b7a-BB70-A6D30544351B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPostProccessingFileInfo
    {
        bool ValidData { get; }
        bool HStarData { get; }
        int NumPositions { get; }
        DateTime StartTime { get; }
        DateTime StopTime { get; }
        double Latitude { get; }
        double Longitude { get; }

        bool Read(IntPtr pproject);
    }
}
