// Added: the ServiceController extensions the WCF configuration task calls (GetServiceStartMode,
// ChangeStartMode); they ask the Windows service control manager, which is absent under Mono.
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace GARRALIA.Util.Services
{
    internal static class ServiceControllerExtensions
    {
        /// <summary>
        /// This value is passed for service type and error control so that the call changes only
        /// the start type. The null strings and the zero tag pointer likewise leave those settings
        /// as they are.
        /// </summary>
        private const uint SERVICE_NO_CHANGE = 0xFFFFFFFF;

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool ChangeServiceConfig(SafeHandle hService, uint serviceType, uint startType, uint errorControl,
            string binaryPathName, string loadOrderGroup, System.IntPtr tagId, string dependencies, string serviceStartName, string password, string displayName);

        public static ServiceStartMode GetServiceStartMode(this ServiceController service)
        {
            // StartType reads the configured start mode from the service control manager, not the
            // running state.
            return service.StartType;
        }

        public static void ChangeStartMode(this ServiceController service, ServiceStartMode mode)
        {
            // The cast works because ServiceStartMode values equal the Win32 start types; for
            // example Manual is 3 and Disabled is 4. SetLastError on the import is what lets the
            // failure code be read right after the call.
            if (!ChangeServiceConfig(service.ServiceHandle, SERVICE_NO_CHANGE, (uint)mode, SERVICE_NO_CHANGE, null, null, System.IntPtr.Zero, null, null, null, null))
                throw new Win32Exception(Marshal.GetLastWin32Error());
        }
    }
}
