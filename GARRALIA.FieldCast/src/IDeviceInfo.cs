/*
 * Read-only contract for per-device settings: device type, screen ratio, install actions, font and
 * source directories, registration directories, memory to reserve, a project byte cap and a build
 * number.
 */
using System.Collections.Generic;

namespace GARRALIA.FieldCast
{
    public interface IDeviceInfo
    {
        DeviceType DeviceType { get; }
        double ScreenRatio  { get; }
        List<InstallAction> InstallActions { get; }
        string FontsDirectory { get; }
        string ProgramFilesSourceDirectory { get; }
        string DirectoryProjectRegistration { get; }
        string DirectoryCdiRegistration { get; }
        string DirectoryImagesetsRegistration { get; }
        int AmountOfMemoryToReserveForProgram { get; }
        long MaxProjectBytes { get; }
        int AvailableBuildNumber { get; }
    }
}
