/*
 * Domain view of a user with bool flags and an enum, converted to and from UserDB by
 * AuthObjectConverter.
 */
using GARRALIA.Util;

namespace GARRALIA.Authentication.Models
{
    public class User
    {
        public string UserName { get; set; }
        public string DisplayName { get; set; }
        public string PasswordHash { get; set; }
        public string Email { get; set; }
        public bool Active { get; set; }
        public bool Locked { get; set; }
        public AuthenticationType AuthenticationType { get; set; }
    }
}
