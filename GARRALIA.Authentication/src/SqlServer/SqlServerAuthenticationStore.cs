// The object layer of the SqlServerAuthenticationStore entity model (SqlServerAuthenticationStore.csdl/.ssdl/.msl),
// in the form the .NET 4 entity designer gives: an ObjectContext with attribute-mapped EntityObject classes.
using System;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Data.Metadata.Edm;

[assembly: EdmSchema]
[assembly: EdmRelationship("SqlServerAuthenticationStore", "UserRole", "User", RelationshipMultiplicity.Many, typeof(GARRALIA.Authentication.SqlServer.User), "Role", RelationshipMultiplicity.Many, typeof(GARRALIA.Authentication.SqlServer.Role))]
[assembly: EdmRelationship("SqlServerAuthenticationStore", "UserLoginRequest", "User", RelationshipMultiplicity.One, typeof(GARRALIA.Authentication.SqlServer.User), "LoginRequest", RelationshipMultiplicity.Many, typeof(GARRALIA.Authentication.SqlServer.LoginRequest))]

namespace GARRALIA.Authentication.SqlServer
{
    /// <summary>
    /// Context over the three entity sets; the base constructor's second argument is the default
    /// container name, which lets the set names passed to CreateObjectSet ("Users", "Roles",
    /// "LoginRequests") resolve against the model.
    /// </summary>
    public class SqlServerAuthenticationStoreContainer : ObjectContext
    {
        public SqlServerAuthenticationStoreContainer(string connectionString)
            : base(connectionString, "SqlServerAuthenticationStoreContainer")
        {
            // With lazy loading on, reading a navigation property such as User.Roles on a tracked
            // entity queries the related rows the first time it is read, but only while this
            // context is open.
            ContextOptions.LazyLoadingEnabled = true;
        }

        /// <summary>
        /// Each set is created on its first read and kept in its field, so later reads return the
        /// same ObjectSet.
        /// </summary>
        private ObjectSet<User> _users;
        public ObjectSet<User> Users { get { return _users ?? (_users = CreateObjectSet<User>("Users")); } }

        private ObjectSet<Role> _roles;
        public ObjectSet<Role> Roles { get { return _roles ?? (_roles = CreateObjectSet<Role>("Roles")); } }

        private ObjectSet<LoginRequest> _loginRequests;
        public ObjectSet<LoginRequest> LoginRequests { get { return _loginRequests ?? (_loginRequests = CreateObjectSet<LoginRequest>("LoginRequests")); } }
    }

    /// <summary>
    /// The namespace and name here bind the class to the User type of the conceptual model; the
    /// assembly-level EdmSchema and EdmRelationship attributes make the attribute mapping apply.
    /// </summary>
    [EdmEntityType(NamespaceName = "SqlServerAuthenticationStore", Name = "User")]
    [Serializable]
    public class User : EntityObject
    {
        private int _id;
        private string _login, _passwordHash, _displayName, _email;
        private bool _active, _locked;

        /// <summary>
        /// Each setter calls ReportPropertyChanging before the assignment and ReportPropertyChanged
        /// after it, so the change tracker records the old value and marks the property modified;
        /// without both calls SaveChanges would not write the new value.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        public int Id { get { return _id; } set { ReportPropertyChanging("Id"); _id = value; ReportPropertyChanged("Id"); } }

        /// <summary>
        /// IsNullable = false only describes the model; the setter itself accepts null.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)]
        public string Login { get { return _login; } set { ReportPropertyChanging("Login"); _login = value; ReportPropertyChanged("Login"); } }

        /// <summary>
        /// Nullable, so a user row may carry no stored hash.
        /// </summary>
        [EdmScalarProperty(IsNullable = true)]
        public string PasswordHash { get { return _passwordHash; } set { ReportPropertyChanging("PasswordHash"); _passwordHash = value; ReportPropertyChanged("PasswordHash"); } }

        [EdmScalarProperty(IsNullable = true)]
        public string DisplayName { get { return _displayName; } set { ReportPropertyChanging("DisplayName"); _displayName = value; ReportPropertyChanged("DisplayName"); } }

        [EdmScalarProperty(IsNullable = true)]
        public string Email { get { return _email; } set { ReportPropertyChanging("Email"); _email = value; ReportPropertyChanged("Email"); } }

        [EdmScalarProperty(IsNullable = false)]
        public bool Active { get { return _active; } set { ReportPropertyChanging("Active"); _active = value; ReportPropertyChanged("Active"); } }

        [EdmScalarProperty(IsNullable = false)]
        public bool Locked { get { return _locked; } set { ReportPropertyChanging("Locked"); _locked = value; ReportPropertyChanged("Locked"); } }

        /// <summary>
        /// Many-to-many through UserRole; the relationship name is namespace-qualified and "Role"
        /// picks the far end, and the collection returned is the one the RelationshipManager keeps
        /// for this entity, so adding or removing items changes the links that SaveChanges writes.
        /// </summary>
        [EdmRelationshipNavigationProperty("SqlServerAuthenticationStore", "UserRole", "Role")]
        public EntityCollection<Role> Roles { get { return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Role>("SqlServerAuthenticationStore.UserRole", "Role"); } }

        /// <summary>
        /// The UserLoginRequest association gives one user many login requests, each belonging to
        /// exactly one user.
        /// </summary>
        [EdmRelationshipNavigationProperty("SqlServerAuthenticationStore", "UserLoginRequest", "LoginRequest")]
        public EntityCollection<LoginRequest> LoginRequests { get { return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<LoginRequest>("SqlServerAuthenticationStore.UserLoginRequest", "LoginRequest"); } }
    }

    [EdmEntityType(NamespaceName = "SqlServerAuthenticationStore", Name = "Role")]
    [Serializable]
    public class Role : EntityObject
    {
        private int _id;
        private string _roleName;

        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        public int Id { get { return _id; } set { ReportPropertyChanging("Id"); _id = value; ReportPropertyChanged("Id"); } }

        [EdmScalarProperty(IsNullable = false)]
        public string RoleName { get { return _roleName; } set { ReportPropertyChanging("RoleName"); _roleName = value; ReportPropertyChanged("RoleName"); } }

        /// <summary>
        /// Same UserRole association as User.Roles, here reading the "User" end.
        /// </summary>
        [EdmRelationshipNavigationProperty("SqlServerAuthenticationStore", "UserRole", "User")]
        public EntityCollection<User> Users { get { return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<User>("SqlServerAuthenticationStore.UserRole", "User"); } }
    }

    /// <summary>
    /// One recorded login attempt: whether it succeeded, when, and for which user.
    /// </summary>
    [EdmEntityType(NamespaceName = "SqlServerAuthenticationStore", Name = "LoginRequest")]
    [Serializable]
    public class LoginRequest : EntityObject
    {
        private int _id;
        private bool _successful;
        private DateTime _timestamp;

        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        public int Id { get { return _id; } set { ReportPropertyChanging("Id"); _id = value; ReportPropertyChanged("Id"); } }

        [EdmScalarProperty(IsNullable = false)]
        public bool Successful { get { return _successful; } set { ReportPropertyChanging("Successful"); _successful = value; ReportPropertyChanged("Successful"); } }

        /// <summary>
        /// DateTime is a value type, so an unset timestamp is DateTime.MinValue rather than null.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)]
        public DateTime Timestamp { get { return _timestamp; } set { ReportPropertyChanging("Timestamp"); _timestamp = value; ReportPropertyChanged("Timestamp"); } }

        [EdmRelationshipNavigationProperty("SqlServerAuthenticationStore", "UserLoginRequest", "User")]
        public User User
        {
            // Reads the single user at the "User" end; with the container's lazy loading an
            // unloaded reference may be queried here.
            get { return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("SqlServerAuthenticationStore.UserLoginRequest", "User").Value; }
            // Setting Value replaces this request's link to its user; because that end's
            // multiplicity is One, a request saved with no user breaks the association.
            set { ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("SqlServerAuthenticationStore.UserLoginRequest", "User").Value = value; }
        }
    }
}
