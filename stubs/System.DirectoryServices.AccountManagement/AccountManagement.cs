// Stand-in for System.DirectoryServices.AccountManagement, which is not in Mono; only the members
// this project calls. No domain controller and no Windows account store exist here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security.Principal;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType { Machine = 0, Domain = 1, ApplicationDirectory = 2 }

    public class PrincipalServerDownException : Exception
    {
        public PrincipalServerDownException(string message) : base(message) { }
    }

    public class PrincipalOperationException : Exception
    {
        public PrincipalOperationException(string message) : base(message) { }
    }

    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType)
        {
            if (contextType != ContextType.Machine)
                throw new PrincipalServerDownException("The server could not be contacted: there is no Windows domain on this machine.");
            ContextType = contextType;
        }

        public ContextType ContextType { get; private set; }

        public string ConnectedServer { get { return Environment.MachineName; } }

        /// <summary>The machine store holds no Windows accounts here: every check fails.</summary>
        public bool ValidateCredentials(string userName, string password) { return false; }

        public void Dispose() { }
    }

    public abstract class Principal
    {
        public string EmailAddress { get; set; }

        public SecurityIdentifier Sid { get; protected set; }

        /// <summary>
        /// This always returns false here. The real method checks whether this principal belongs to
        /// the group.
        /// </summary>
        public bool IsMemberOf(GroupPrincipal group) { return false; }
    }

    public class UserPrincipal : Principal
    {
        public static UserPrincipal FindByIdentity(PrincipalContext context, string identityValue) { return null; }

        /// <summary>No Windows account is logged on here.</summary>
        public static UserPrincipal Current { get { throw new PrincipalOperationException("There is no Windows account store on this machine."); } }
    }

    public class GroupPrincipal : Principal
    {
        public static GroupPrincipal FindByIdentity(PrincipalContext context, string identityValue) { return null; }

        public Collection<Principal> Members { get; } = new Collection<Principal>();

        /// <summary>
        /// The recursive flag is ignored, and the group's own Members list comes back. The real
        /// GetMembers(true) also returns the members of nested groups.
        /// </summary>
        public IEnumerable<Principal> GetMembers(bool recursive) { return Members; }

        public void Save() { throw new PrincipalOperationException("There is no Windows account store on this machine."); }
    }
}
