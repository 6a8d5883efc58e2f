/*
 * Builds the data for a role edit form: every user with a membership flag and every known
 * permission with a flag for whether the role holds it. With a role name, the type, members and
 * permissions are read from the user management service; without one, the form is prepared for a
 * new role with nothing ticked. The token is passed on to each service and permission lookup.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using GARRALIA.FieldServer.Web.Models.Shared;
using GARRALIA.FieldServer.Web.Services;
using GARRALIA.Util;
using System.Linq;
using GARRALIA.FieldServer.Web.Areas.Administration.Controllers;

namespace GARRALIA.FieldServer.Web.Areas.Administration.Models
{
    public class RoleViewModel
    {       
        [Display(Name = "Role Name")]
        public string RoleName { get; set; }

        [Display(Name = "Role Members")]
        public List<KeyValuePairStringBool> RoleMembers { get; set; }

        public List<KeyValuePairStringBool> Permissions { get; set; }

        [Display(Name = "Role Type")]
        public AuthenticationType RoleType { get; set; }

        public List<AuthenticationType> AvailableRoleTypes { get; set; }

        /// <summary>
        /// Sets only the role type, leaving RoleMembers, Permissions and AvailableRoleTypes null.
        /// </summary>
        public RoleViewModel()
        {
            RoleType = AuthenticationType.MidaLia;
        }

        /// <summary>
        /// Every user starts with Value false, and pairIsWindows is true only for the Windows type,
        /// so with RoleType set to MidaLia just above it is false on every pair.
        /// </summary>
        public RoleViewModel(IUserManagementService service, string token)
        {
            RoleType = AuthenticationType.MidaLia;
            RoleMembers = new List<KeyValuePairStringBool>();
     
            var users = service.GetUsers(token);
            foreach (var user in users)
                RoleMembers.Add(new KeyValuePairStringBool {Key = user, Value = false, pairIsWindows = RoleType == AuthenticationType.Windows});

            Permissions = new List<KeyValuePairStringBool>();
            Permissions.AddRange(PermissionController.GetKnownPermissionNames(token).
                Select(f => new KeyValuePairStringBool { Key = f.Key, pairIsWindows = RoleType == AuthenticationType.Windows}));
        }

        public RoleViewModel(IUserManagementService service, string token, string roleName)
        {
            RoleName = roleName;
            RoleType = service.GetRoleType(roleName);

            RoleMembers = new List<KeyValuePairStringBool>();

            var users = service.GetUsers(token);
            var roleUsers = service.GetRoleUsers(token, roleName);
            bool isWindows = RoleType == AuthenticationType.Windows;
            foreach (var user in users)
                RoleMembers.Add(new KeyValuePairStringBool { Key = user, Value = roleUsers.Contains(user, System.StringComparer.CurrentCultureIgnoreCase) , pairIsWindows = isWindows});

            Permissions = new List<KeyValuePairStringBool>();
            Permissions.AddRange(PermissionController.GetKnownPermissionNames(token).Select(f => new KeyValuePairStringBool() {Key = f.Key}));

            // Each permission the role holds ticks the first known permission whose key matches
            // ignoring case; names with no known entry are skipped.
            foreach (var permission in service.GetPermissionsForRole(token, roleName))
            {
                var pair = Permissions.Where(p => p.Key.Equals(permission, System.StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                if (pair != null)
                    pair.Value = true;
            }
        }
    }
}
