/*
 * Controls the local Windows service named by SERVICE_NAME and reports its health to the web front
 * end. The start, stop, restart and status methods first check that the caller's Windows identity
 * is in the ADMIN_GROUP role, then act through ServiceController. Server information comes from a
 * ClientFactory client and is cached in static fields for 30 seconds under _serviceCheckLock. The
 * start, stop and restart methods clear the cache timestamp after they finish, so the next read
 * queries the service again.
 */
using GARRALIA.Util;
using System;
using System.Security.Principal;
using System.ServiceProcess;
using GARRALIA.FieldServer;
using System.ServiceModel;
using System.Web;

namespace GARRALIA.FieldServer.Web.Classes
{
    public class ServiceAdmin
    {
        public const string ADMIN_GROUP = "MidaLiaServerAdmins";
        private const string SERVICE_NAME = "MidaLiaServer";
        /// <summary>
        /// MinValue marks the cache as stale: MinValue plus 30 seconds is earlier than any current
        /// time, so the next GetServerInfo call queries the service.
        /// </summary>
        private static DateTime _lastCheckTime = DateTime.MinValue;
        /// <summary>
        /// Holds null when the last query failed or none has run; ServiceResponding and
        /// HasValidLicense read it through GetServerInfo.
        /// </summary>
        private static ServerInfo _lastServerinfoResult;
        private static readonly object _serviceCheckLock = new object();

        public static bool ValidateAdminCredentials(Credential credential)
        {
            try
            {
                switch (credential.Type)
                {
                    case CredentialType.Integrated:
                        // Uses the identity the web request already authenticated; if it is not a
                        // WindowsIdentity the cast throws, the catch runs and the result is false.
                        return ServiceAdmin.IsAdmin((WindowsIdentity)HttpContext.Current.User.Identity);
                    case CredentialType.Stored:
                    default:
                        // Stored and any unlisted type log on with the supplied user name and
                        // password to build an identity.
                        return ServiceAdmin.IsAdmin(Util.Win32.GetWindowsIdentity(credential.Username, credential.Password));
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a rejected logon, is logged and counts as not an admin.
                Logger.LogError("Admin logon failure", ex);
                return false;
            }
        }

        public static bool IsAdmin(WindowsIdentity identity)
        {
            return new WindowsPrincipal(identity).IsInRole(ADMIN_GROUP);
        }

        public static void StartService(WindowsIdentity identity)
        {
            if (!IsAdmin(identity))
                throw new UnauthorizedAccessException();

            var svc = new ServiceController(SERVICE_NAME);
            var timeout = TimeSpan.FromMilliseconds(60000);

            svc.Start();
            // If Running is not reached within 60 seconds WaitForStatus throws, and the cache
            // reset below does not run.
            svc.WaitForStatus(ServiceControllerStatus.Running, timeout);
            lock (_serviceCheckLock)
            {
                // Makes the next GetServerInfo query the service instead of returning a result
                // from before the change.
                _lastCheckTime = DateTime.MinValue;
            }
        }

        public static void StopService(WindowsIdentity identity)
        {
            if (!IsAdmin(identity))
                throw new UnauthorizedAccessException();

            var svc = new ServiceController(SERVICE_NAME);
            var timeout = TimeSpan.FromMilliseconds(60000);

            svc.Stop();
            svc.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            lock (_serviceCheckLock)
            {
                _lastCheckTime = DateTime.MinValue;
            }
        }

        public static void RestartService(WindowsIdentity identity)
        {
            if (!IsAdmin(identity))
                throw new UnauthorizedAccessException();

            var svc = new ServiceController(SERVICE_NAME);
            var timeout = TimeSpan.FromMilliseconds(60000);

            // The service has to reach Stopped before Start is called, because Start throws while
            // the service is still stopping.
            svc.Stop();
            svc.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            svc.Start();
            svc.WaitForStatus(ServiceControllerStatus.Running, timeout);
            lock (_serviceCheckLock)
            {
                _lastCheckTime = DateTime.MinValue;
            }
        }

        public static ServiceControllerStatus ServiceStatus(WindowsIdentity identity)
        {
            if (!IsAdmin(identity))
                throw new UnauthorizedAccessException();

            var svc = new ServiceController(SERVICE_NAME);
            return svc.Status;
        }

        public static void ForceServerStatusRecheck()
        {
            _lastCheckTime = DateTime.MinValue;
        }

        public static ServerInfo GetServerInfo()
        {
            try
            {
                lock (_serviceCheckLock)
                {
                    // Queries at most once per 30 seconds: after a check at time t, a call at t+20
                    // s returns the cached result and a call at t+31 s queries again.
                    if (_lastCheckTime.AddSeconds(30) < DateTime.Now)
                    {
                        // The result is cleared and the timestamp set before the call, so a failed
                        // query leaves null cached and is not retried for 30 seconds.
                        _lastServerinfoResult = null;
                        _lastCheckTime = DateTime.Now;
                        var svc = ClientFactory.GetFieldServerClient();

                        try
                        {
                            _lastServerinfoResult = svc.GetServerInfo();
                        }
                        finally
                        {
                            ClientFactory.CloseClient(svc);
                        }
                    }
                }
            }
            catch { }

            // Exceptions from creating the client or from the call are swallowed, and the cached
            // value, which may be null, is returned.
            return _lastServerinfoResult;
        }

        public static bool ServiceResponding()
        {
            // Reads the cached info, so a service stopped outside this class can still count as
            // responding for up to 30 seconds.
            return (GetServerInfo() != null);
        }

        public static bool ServiceIsInitializing()
        {
            // Queries the state machine client directly, with no caching; any failure returns
            // false, so an unreachable service reads as not initializing.
            IStateMachineService fsSvc = null;
            try
            {
                fsSvc = ClientFactory.GetStateMachineClient();

                var info = fsSvc.GetServerInfo();
                var stateMachineSaysIsInitializing = info.ServiceIsInitializing;

                return stateMachineSaysIsInitializing;
            }
            catch
            {
                return false;
            }
            finally
            {
                ClientFactory.CloseClient(fsSvc);
            }
        }

        public static LicenseStatus? HasValidLicense()
        {
            // Null means the license status is unknown because no server info is available.
            if (GetServerInfo() == null)
                return null;

            return GetServerInfo().LicenseStatus;
        }
    }
}
