/*
 * Holds one permission's name, the users and roles that hold it, and single role or user names
 * entered to grant it.
 */
using System.Collections.Generic;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Web.Areas.Administration.Models
{
    public class PermissionViewModel
    {
        public StringKeyValuePair PermissionName { get; set; }
        public string roleToAdd { get; set; }
        public string userToAdd { get; set; }
        public ICollection<string> GrantedToUsers { get; set; }
        public ICollection<string> GrantedToRoles { get; set; }

        public PermissionViewModel()
        {
            GrantedToUsers = new HashSet<string>();
            GrantedToRoles = new HashSet<string>();
        }

        /// <summary>
        /// Chaining to this() creates empty sets that are then replaced by the caller's
        /// collections, so passing null leaves that list null rather than empty.
        /// </summary>
        public PermissionViewModel(StringKeyValuePair name, ICollection<string> usersWithPermission, ICollection<string> rolesWithPermission) : this()
        {
            PermissionName = name;
            GrantedToUsers = usersWithPermission;
            GrantedToRoles = rolesWithPermission;
        }
    }
}
