/*
 * Groups the users, roles and license details shown together in one view; each starts as an empty
 * set or a new license model, so none is null after construction.
 */
using System.Collections.Generic;
using GARRALIA.FieldServer.Web.Models;
using MidaLia.Licensing;

namespace GARRALIA.FieldServer.Web.Areas.Administration.Models
{
    public class UserRolesPermissionsViewModel
    {
        public UserRolesPermissionsViewModel()
        {
            Users = new HashSet<UserViewModel>();
            Roles = new HashSet<RoleViewModel>();
            LicenseInfo = new LicenseInfoModel();
        }

        public LicenseInfoModel LicenseInfo { get; set; }

        public ICollection<UserViewModel> Users { get; set; }
        public ICollection<RoleViewModel> Roles { get; set; }
    }
}
