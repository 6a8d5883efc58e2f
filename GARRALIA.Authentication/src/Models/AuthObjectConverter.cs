/*
 * Converts between the domain models and their Entity Framework counterparts, turning booleans
 * into "Y"/"N" strings and the AuthenticationType enum into its name and back. Each overload first
 * calls CopyPropertiesTo and then assigns every mapped field explicitly, so those assignments
 * decide the final values.
 */
using System;
using GARRALIA.Util;

namespace GARRALIA.Authentication.Models
{
    internal class AuthObjectConverter
    {
        public static UserDB converter(User f)
        {
            var to = new UserDB();
            f.CopyPropertiesTo(to);
            to.UserName = f.UserName;
            to.DisplayName = f.DisplayName;
            to.PasswordHash = f.PasswordHash;
            to.Email = f.Email;
            to.Active = f.Active ? "Y" : "N";
            to.Locked = f.Locked ? "Y" : "N";
            // Enum.GetName returns null for a value that is not defined in AuthenticationType.
            to.AuthenticationType = Enum.GetName(typeof(AuthenticationType), f.AuthenticationType);
            return to;
        }
        public static User converter(UserDB f)
        {
            var to = new User();
            f.CopyPropertiesTo(to);
            to.UserName = f.UserName;
            to.DisplayName = f.DisplayName;
            to.PasswordHash = f.PasswordHash;
            to.Email = f.Email;
            // Only an exact "Y" gives true; "y", "N", null or any other string gives false.
            to.Active = f.Active == "Y"; // Enforce boolean
            to.Locked = f.Locked == "Y"; // Enforce boolean
            // Enum.Parse is case-sensitive here and throws for a null or unrecognised name.
            to.AuthenticationType = (AuthenticationType)Enum.Parse(typeof(AuthenticationType), f.AuthenticationType);
            return to;
        }
        public static LoginRequestDB converter(LoginRequest f)
        {
            var to = new LoginRequestDB();
            f.CopyPropertiesTo(to);
            to.UserName = f.UserName;
            to.RequestTimestamp = f.RequestTimestamp;
            to.Successful = f.Successful ? "Y" : "N";
            return to;
        }
        public static LoginRequest converter(LoginRequestDB f)
        {
            var to = new LoginRequest();
            f.CopyPropertiesTo(to);
            to.UserName = f.UserName;
            to.RequestTimestamp = f.RequestTimestamp;
            to.Successful = f.Successful == "Y"; // Enforce boolean
            return to;
        }
    }
}
