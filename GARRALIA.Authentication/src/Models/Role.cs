/*
 * Role entity, many-to-many with UserDB; the constructor starts Users empty so members can be
 * added without a null check.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using GARRALIA.Util;

namespace GARRALIA.Authentication.Models
{
    public class Role
    {
        public Role()
        {
            Users = new List<UserDB>();
        }
        public string Name { get; set; }
        public virtual ICollection<UserDB> Users { get; set; }
        public string AuthenticationType { get; set; }
    }
}
