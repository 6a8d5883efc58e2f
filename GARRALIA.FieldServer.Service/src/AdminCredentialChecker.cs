/*
 * Decides whether a caller's credentials belong to the server admin Windows group. Integrated
 * credentials use the Windows identity in the current WCF service security context. Other
 * credential types log on with username and password to get an identity. Both paths end in the
 * same role check, and errors are logged and turned into false rather than thrown.
 */
using System;
using System.ServiceModel;
using System.Security.Principal;
using GARRALIA.Util;
using static GARRALIA.Util.Configuration;

namespace GARRALIA.FieldServer.Service
{
    internal static class AdminCredentialChecker
    {
        public static string ADMIN_GROUP = OEM.ShortName + "ServerAdmins";

        public static bool ValidateMidaLiaServerAdminCredentials(Credential adminCredentials)
        {
            switch (adminCredentials.Type)
            {
                case CredentialType.Integrated:
                    var contex = ServiceSecurityContext.Current;

                    // Unauthenticated or anonymous callers are rejected before any group lookup is
                    // made.
                    if (!contex.WindowsIdentity.IsAuthenticated || contex.WindowsIdentity.IsAnonymous)
                    {
                        return false;
                    }

                    return UserIsMidaLiaServerAdmin(contex.WindowsIdentity);

                default:
                    // Any exception from the logon is logged and reported as a failed check, so
                    // callers only ever get true or false.
                    try
                    {
                        var identity = Win32.GetWindowsIdentity(adminCredentials.Username, adminCredentials.Password);
                        return UserIsMidaLiaServerAdmin(identity);
                    }
                    catch (Exception e)
                    {
                        Logger.LogError("Admin logon failure", e);
                        return false;
                    }
            }
        }

        public static bool UserIsMidaLiaServerAdmin(WindowsIdentity identity)
        {
            try
            {
                // The group name is matched against the identity's Windows group memberships.
                return new WindowsPrincipal(identity).IsInRole(ADMIN_GROUP);
            }
            catch (Exception e)
            {
                Logger.LogError("Error checking role membership", e);
                return false;
            }
        }
    }
}
