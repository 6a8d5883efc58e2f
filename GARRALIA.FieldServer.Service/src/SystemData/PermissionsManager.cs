/*
 * Stores and queries permission grants for users and roles in one Permissions table, where a Type
 * column of ROLE or USER says which kind of entity the row names. Every public method opens its
 * own context from the stored factory, connection string, schema and database type, and disposes
 * it before returning. Matching on permission and entity names ignores case by lowering both sides
 * inside the query. UserHasPermission combines direct user grants, role grants checked through an
 * authentication provider, and a catch-all override permission.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Linq;
using GARRALIA.FieldServer;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.Service.SystemData
{
    internal class PermissionsManager
    {
        /// <summary>
        /// Written to and matched against the Type column; any row whose Type is not USER_STRING is
        /// reported as Role by GetAllPermissionInfo.
        /// </summary>
        const string ROLE_STRING = "ROLE";
        const string USER_STRING = "USER";

        /// <summary>
        /// Kept only so GetDatabase can build a new connection and context for each operation.
        /// </summary>
        private DbProviderFactory _factory;
        private string _connectionString;
        private string _defaultSchemaName;
        private DatabaseType _dbType;

        public PermissionsManager(DbProviderFactory factory, string connectionString, string defaultSchema, DatabaseType dbType)
        {
            // The null initializer stops Entity Framework from creating or altering the schema
            // when PermissionsContext is first used, so the tables must already exist. It is a
            // setting for the context type, not for this instance.
            Database.SetInitializer<PermissionsContext>(new NullDatabaseInitializer<PermissionsContext>());
            _factory = factory;
            _connectionString = connectionString;
            _defaultSchemaName = defaultSchema;
            _dbType = dbType;
        }

        /// <summary>
        /// Each call returns a new context on a new connection, and the caller owns it and must
        /// dispose it; the public methods do this with using blocks.
        /// </summary>
        protected PermissionsContext GetDatabase()
        {
            var connection = _factory.CreateConnection();
            connection.ConnectionString = _connectionString;
            return PermissionsContext.GetContext(connection, _defaultSchemaName, _dbType);
        }

        public void AddPermissionToRole(string permissionName, string roleName)
        {
            using (var db = GetDatabase())
            {
                // The duplicate check lowers both sides, so "Edit" for role "Ops" matches an
                // existing "edit"/"ops" row and nothing is added.
                var existingCount = db.Permissions.Where(it => it.Type == ROLE_STRING && it.PermissionName.ToLower() == permissionName.ToLower() && it.EntityName.ToLower() == roleName.ToLower()).Count();
                if (existingCount == 0)
                {
                    var permission = new Permission()
                    {
                        Type = ROLE_STRING,
                        PermissionName = permissionName.ToLower(),
                        EntityName = roleName
                    };
                    db.Permissions.Add(permission);
                }
                // This runs even when nothing was added, in which case it writes nothing.
                db.SaveChanges();
            }
        }

        public void AddPermissionToUser(string permissionName, string userName)
        {
            using (var db = GetDatabase())
            {
                var existingCount = db.Permissions.Where(it => it.Type == USER_STRING && it.PermissionName.ToLower() == permissionName.ToLower() && it.EntityName.ToLower() == userName.ToLower()).Count();
                if (existingCount == 0)
                {
                    var permission = new Permission()
                    {
                        Type = USER_STRING,
                        PermissionName = permissionName.ToLower(),
                        EntityName = userName
                    };
                    db.Permissions.Add(permission);
                }
                db.SaveChanges();
            }
        }

        public void RemovePermissionFromRole(string permissionName, string roleName)
        {
            using (var db = GetDatabase())
            {
                // The query is deferred and is never null. Each matching row is marked deleted
                // while it is enumerated, and the single SaveChanges below deletes them all; no
                // matches means nothing is deleted.
                var recs = from it in db.Permissions
                           where it.Type == ROLE_STRING
                                && it.PermissionName.ToLower() == permissionName.ToLower()
                                && it.EntityName.ToLower() == roleName.ToLower()
                           select it;
                if (recs != null)
                {
                    foreach (var rec in recs)
                    {
                        db.Permissions.Remove(rec);
                    }
                }
                db.SaveChanges();
            }
        }

        public void RemovePermissionFromUser(string permissionName, string userName)
        {
            using (var db = GetDatabase())
            {
                var recs = from it in db.Permissions
                           where it.Type == USER_STRING
                                && it.PermissionName.ToLower() == permissionName.ToLower()
                                && it.EntityName.ToLower() == userName.ToLower()
                           select it;
                if (recs != null)
                {
                    foreach (var rec in recs)
                    {
                        db.Permissions.Remove(rec);
                    }
                }
                db.SaveChanges();
            }
        }

        public IEnumerable<string> GetUserPermissions(string username)
        {
            List<string> returnVal = new List<string>();
            using (var db = GetDatabase())
            {
                // Names come back lowercased, with one entry per matching row and no
                // de-duplication.
                System.Collections.Generic.IEnumerable<string> userPerms =
                    from it in db.Permissions
                    where it.Type == USER_STRING
                        && it.EntityName.ToLower() == username.ToLower()
                    select it.PermissionName.ToLower();
                // ToList must run inside the using block, because the deferred query needs the
                // context that is disposed right after.
                returnVal = userPerms.ToList();
            }
            return returnVal;
        }

        public IEnumerable<string> GetRolePermissions(string roleName)
        {
            List<string> returnVal = new List<string>();
            using (var db = GetDatabase())
            {
                IEnumerable<string> userPerms =
                    from it in db.Permissions
                    where it.Type == ROLE_STRING
                        && it.EntityName.ToLower() == roleName.ToLower()
                    select it.PermissionName.ToLower();
                returnVal = userPerms.ToList();
            }
            return returnVal;
        }

        public IEnumerable<string> GetKnownRoles()
        {
            List<string> returnVal = new List<string>();
            using (var db = GetDatabase())
            {
                // One entry per role grant row, so a role holding three permissions appears three
                // times.
                IEnumerable<string> roles =
                    from it in db.Permissions
                    where it.Type == ROLE_STRING
                    select it.EntityName.ToLower();
                returnVal = roles.ToList();
            }
            return returnVal;
        }

        public IEnumerable<string> GetKnownUsers()
        {
            List<string> returnVal = new List<string>();
            using (var db = GetDatabase())
            {
                // Unlike GetKnownRoles, names keep their stored casing and are not de-duplicated.
                IEnumerable<string> roles =
                    from it in db.Permissions
                    where it.Type == USER_STRING
                    select it.EntityName;
                returnVal = roles.ToList();
            }
            return returnVal;
        }

        public IEnumerable<string> GetActiveUsers()
        {
            List<string> returnVal = new List<string>();
            using (var db = GetDatabase())
            {
                // Uses the same query as GetKnownUsers, so both return the same list.
                IEnumerable<string> roles =
                    from it in db.Permissions
                    where it.Type == USER_STRING
                    select it.EntityName;
                returnVal = roles.ToList();
            }
            return returnVal;
        }

        public bool UserHasPermission(string username, GARRALIA.Authentication.IAuthenticationProvider authenticationProvider, string permissionName)
        {
            using (var db = GetDatabase())
            {
                // A direct grant to the user is checked first and ends the search without asking
                // the authentication provider.
                if (db.Permissions.Where(it => it.Type == USER_STRING
                    && it.PermissionName.ToLower() == permissionName.ToLower()
                    && it.EntityName.ToLower() == username.ToLower()).Count() > 0)
                {
                    return true;
                }
                // Only roles that hold this permission are fetched, and the provider is asked once
                // per such row until one matches. For example, if role "ops" holds "edit" and the
                // provider says bob is in "ops", UserHasPermission("bob", provider, "edit")
                // returns true here.
                var candidateRoles = from it in db.Permissions
                                     where it.Type == ROLE_STRING
                                        && it.PermissionName.ToLower() == permissionName.ToLower()
                                     select it;
                foreach (var role in candidateRoles)
                {
                    if (authenticationProvider.UserIsInRole(username, role.EntityName))
                    {
                        return true;
                    }
                }
                // The guard limits recursion to one level: the inner call passes the override name
                // itself, so it skips this block. A user holding override_has_all_permissions,
                // directly or through a role, passes every check. The outer context stays open
                // while the inner call opens its own.
                if (!permissionName.Equals("override_has_all_permissions", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (this.UserHasPermission(username, authenticationProvider, "override_has_all_permissions"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public GARRALIA.FieldServer.Permission[] GetAllPermissionInfo()
        {
            using (var db = GetDatabase())
            {
                // ToArray loads every row before the mapping runs in memory, so the cost grows
                // with the whole table. Names are returned as stored, not lowercased.
                return db.Permissions.ToArray().Select(p => new GARRALIA.FieldServer.Permission { EntityName = p.EntityName, PermissionName = p.PermissionName, Source = p.Type == USER_STRING ? PermissionSourceType.User : PermissionSourceType.Role }).ToArray();
            }
        }

        public IEnumerable<string> GetUsersWithPermission(string permissionName)
        {
            List<string> returnVal = new List<string>();
            using (var db = GetDatabase())
            {
                // Returns lowercased user names, unlike GetKnownUsers, which keeps the stored
                // casing.
                IEnumerable<string> roles =
                    from it in db.Permissions
                    where it.Type == USER_STRING
                        && it.PermissionName.ToLower() == permissionName.ToLower()
                    select it.EntityName.ToLower();
                returnVal = roles.ToList();
            }
            return returnVal;
        }

        public IEnumerable<string> GetRolesWithPermission(string permissionName)
        {
            List<string> returnVal = new List<string>();
            using (var db = GetDatabase())
            {
                IEnumerable<string> roles =
                    from it in db.Permissions
                    where it.Type == ROLE_STRING
                        && it.PermissionName.ToLower() == permissionName.ToLower()
                    select it.EntityName.ToLower();
                returnVal = roles.ToList();
            }
            return returnVal;
        }

        public string ValidateConnection()
        {
            using (var db = GetDatabase())
            {
                // Delegates the check to the context over a newly opened connection and returns
                // its message unchanged.
                return db.ValidateConnection();
            }
        }
    }
}
