/*
 * Holds one user's form data for user management. The service-based constructor lists every
 * supported additional info field with its default, lists every role unchecked and flagged when it
 * is a Windows role, and records the provider's authentication type. GetFromService then loads a
 * named user's info values, role membership and locally granted permissions. Validate checks the
 * username, the password and required fields through a user management client that it opens and
 * closes itself.
 */
using static GARRALIA.FieldServer.Web.Extensions;
using GARRALIA.FieldServer.Web.Models.Shared;
using GARRALIA.Project;
using GARRALIA.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;

namespace GARRALIA.FieldServer.Web.Models
{
    using ValidationResult = System.ComponentModel.DataAnnotations.ValidationResult;
    public class UserViewModel : IValidatableObject
    {

        #region Construction

        public UserViewModel() 
        {
        }

        public UserViewModel(IUserManagementService service, string adminToken)
        {
            // One entry is made per supported field, each starting at that field's default value.
            var info = service.GetSupportedAdditionalUserInfo(adminToken);
            AdditionalUserInfo = new List<CustomParameterModel>();
            foreach (var i in info)
            {
                AdditionalUserInfo.Add(new CustomParameterModel { Parameter = i, Value = i.DefaultValue });
            }
            var authType = service.GetProviderName();
            // Picks the enum member whose name equals the provider name ignoring case, so provider
            // Windows or windows both give AuthenticationType.Windows. With no match,
            // FirstOrDefault leaves the enum's zero value.
            AuthType = Enum.GetValues(typeof(AuthenticationType)).Cast<AuthenticationType>().FirstOrDefault(a => Enum.GetName(typeof(AuthenticationType), a).Equals(authType, StringComparison.CurrentCultureIgnoreCase));
            var roles = service.GetRoles(adminToken);
            // Every role starts unchecked, and GetRoleType is called once per role to set the
            // Windows flag.
            Roles = roles.Select(r =>
              new KeyValuePairStringBool
              {
                  Key = r,
                  Value = false,
                  pairIsWindows = service.GetRoleType(r) == AuthenticationType.Windows
              }).ToList();
        }

        public static UserViewModel GetFromService(IUserManagementService service, string adminToken, string username, bool includeUserRoleInfo = true)
        {
            // The constructor already builds the roles, which are replaced below, and the
            // additional info entries that the user's values then fill.
            var model = new UserViewModel(service, adminToken);
            model.Username = username;
            service.GetSupportedAdditionalUserInfo(adminToken);
            var userInfo = service.GetUserInfo(adminToken, username);
            //load up additional user info
            foreach(var info in userInfo)
            {
                // Keys match parameter names ignoring case through ToLower, and user values with
                // no supported parameter are dropped.
                var infoParam = model.AdditionalUserInfo.Where(i => i.Parameter.ParameterName.ToLower()==info.Key.ToLower()).FirstOrDefault();
                if(infoParam!=null)
                {
                    infoParam.Value = info.Value;
                }
                
            }

            //set the user roles correctly
            List<string> userRoles = new List<string>();
            var roles = service.GetRoles(adminToken);
            // Assigning a new list stores it through the Roles setter, so the AddRange and Add
            // calls below land in the stored list.
            model.Roles = new List<KeyValuePairStringBool>();

            if(includeUserRoleInfo) {
                
                    userRoles = service.GetUserRoles(adminToken, username).ToList();
                
                // A role is checked when the user's roles contain it ignoring case; for user role
                // admins and role Admins, Value is true.
                model.Roles.AddRange(roles.Select(f => new KeyValuePairStringBool { Key = f, Value = userRoles.Contains(f, StringComparer.CurrentCultureIgnoreCase), pairIsWindows = service.GetRoleType(f) == AuthenticationType.Windows }));
                //get all effective permissions for the current user
                model.EffectivePermissions = service.GetAllPermissionsForUser(adminToken, username);
                model.Permissions = new List<KeyValuePairStringBool>();
                // A known permission is checked only when an effective permission of the same
                // name, ignoring case, has Local source. Permissions from any other source leave
                // it unchecked.
                model.Permissions.AddRange(GARRALIA.FieldServer.Web.Areas.Administration.Controllers.PermissionController.GetKnownPermissionNames(adminToken).Select(f => new KeyValuePairStringBool
                {
                    Key = f.Key,
                    Value = model.EffectivePermissions.Where(p => p.PermissionName.Equals(f.Key, StringComparison.CurrentCultureIgnoreCase) && p.Source == PermissionSourceType.Local).Count() > 0
                }));
            }
            else
            {
                // Without role info the list holds one placeholder entry, and Permissions and
                // EffectivePermissions stay null.
                model.Roles.Add(new KeyValuePairStringBool { Key = "Select user to view role information", Value = true });
            }

            return model;
        }

        public IEnumerable<StringKeyValuePair> ExportAdditionalUserInfo()
        {
            // Deferred projection of name and value pairs, so AdditionalUserInfo must be set.
            return AdditionalUserInfo.Select(f => new StringKeyValuePair(f.Parameter.ParameterName, f.Value));
        }

        /// <summary>
        /// Refreshes each entry's parameter definition from the service's current list, matched by
        /// name ignoring case, while keeping the entered Values. Entries without a match keep their
        /// existing definition.
        /// </summary>
        public void RebuildAdditionalInfoFromService(IUserManagementService service, string adminToken)
        {
            var info = service.GetSupportedAdditionalUserInfo(adminToken);
            foreach (var i in AdditionalUserInfo)
            {
                //is there a matching supported additional user option
                var opt = info.Where(f => f.ParameterName.Equals(i.Parameter.ParameterName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                if (opt != null)
                {
                    opt.CopyPropertiesTo(i.Parameter);
                }
            }
        }

        #endregion
        #region IValidatableObject

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var errors = new List<ValidationResult>();
            // The finally block closes the client whether the checks return or throw.
            var client = ClientFactory.GetUserManagementClient();
            try
            {
                // A blank username or password skips the provider checks here.
                if (!String.IsNullOrWhiteSpace(Username))
                {
                    if (!client.IsValidUsername(this.Username))
                    {
                        errors.Add(new ValidationResult("Username is not valid for provider", new[] { "Username" }));
                    }
                }
                if(!String.IsNullOrWhiteSpace(Password))
                {
                    if (!client.PasswordMeetsComplexityRequirements(this.Password))
                    {
                        errors.Add(new ValidationResult("Password does not meet complexity requirements.", new[] { "Password" }));
                    }
                }
                if (AdditionalUserInfo != null)
                {
                    foreach (var info in AdditionalUserInfo)
                    {
                        if (info.Parameter.IsRequired)
                        {
                            if (String.IsNullOrWhiteSpace(info.Value))
                            {
                                // No member name is given, so this error is not tied to a single
                                // field.
                                errors.Add(new ValidationResult(info.Parameter.DisplayName + " is required"));
                            }
                        }
                    }
                }
                return errors;
            }
            finally
            {
                ClientFactory.CloseClient(client);
            }
        }
        #endregion
        #region Public properties
        
        [Required]
        public String Username { get; set; }

        [DataType(DataType.Password)]
        public String Password { get; set; }

        public Boolean scanEmailFromAuthProvider { get; set; }
        public List<KeyValuePairStringBool> Roles
        {
            get
            {
                // An unset list yields a new empty list on each read that is not stored, so items
                // added to it are lost; assign Roles before adding.
                if (_roles == null)
                {
                     return new List<KeyValuePairStringBool>();
                }
                else
                {
                    return _roles;
                }
            }
            set
            {
                // Null assignments become an empty list, so the getter never returns null once a
                // value has been set.
                if (value == null)
                {
                    _roles = new List<KeyValuePairStringBool>();
                }
                else
                {
                    _roles = value;
                }
            }
        }

        public List<KeyValuePairStringBool> Permissions { get; set; }
        public IEnumerable<Permission> EffectivePermissions { get; set; }
        public List<CustomParameterModel> AdditionalUserInfo { get; set; }

        private List<KeyValuePairStringBool> _roles;
        public AuthenticationType AuthType { get; set; }
        #endregion
    }
}
