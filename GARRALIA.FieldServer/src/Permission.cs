/*
 * Holds one permission name with its source type and entity name.
 */
namespace GARRALIA.FieldServer
{
    public class Permission
    {
        public PermissionSourceType Source { get; set; }

        public string EntityName { get; set; }

        public string PermissionName { get; set; }
    }
}
