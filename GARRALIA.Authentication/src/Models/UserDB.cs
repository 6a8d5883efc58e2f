/*
 * Stored form of a user, keyed by UserName, with flags as "Y"/"N" strings and the authentication
 * type as an enum name that AuthObjectConverter parses back. Roles starts as an empty list and
 * forms the other side of Role.Users.
 */
using System.Collections.Generic;
using GARRALIA.Util;

namespace GARRALIA.Authentication.Models
{
    public class UserDB
    {
        public UserDB()
        {
            Roles = new List<Role>();
        }
        public string UserName { get; set; }
        public string DisplayName { get; set; }
        public string PasswordHash { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Y or N
        /// </summary>
        public string Active { get; set; }
        /// <summary>
        /// Y or N
        /// </summary>
        public string Locked { get; set; }
        public string AuthenticationType { get; set; }
        public virtual ICollection<Role> Roles { get; set; }
    }
}
