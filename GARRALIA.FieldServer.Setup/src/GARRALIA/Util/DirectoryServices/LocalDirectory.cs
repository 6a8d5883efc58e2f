using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.DirectoryServices;
using System.Runtime.InteropServices;

namespace GARRALIA.Util.DirectoryServices
{
    /// <summary>
    /// Uses the WinNT provider against the local machine. Most write operations need local admin
    /// rights; see AmLocalAdmin.
    /// </summary>
    internal static class LocalDirectory
    {
		/// <summary>
		/// Determines whether the current logged-in user is a local administrator
		/// </summary>
		public static bool AmLocalAdmin
		{
			get
			{
				WindowsIdentity identity = WindowsIdentity.GetCurrent();
				WindowsPrincipal principal = new WindowsPrincipal( identity );
				return principal.IsInRole( WindowsBuiltInRole.Administrator );
			}
		}
		
		/// <summary>
		/// Opens the local machine's directory services
		/// </summary>
		private static DirectoryEntry OpenLocalDirectory()
		{
			System.DirectoryServices.DirectoryEntry mach = new DirectoryEntry("WinNT://" +	Environment.MachineName + ",Computer" );
			return mach;
		}
		
		/// <summary>
		/// Returns the users of a local group. 
		/// </summary>
		/// <return>returns a List of string</return>
		/// <param name="localGroupName">
		/// local windows groupname, note: localGroupName is not case sensitive
		/// </param>
		public static List<string> UsersInGroup( string localGroupName )
		{
			List<string> users = new List<string>();
			DirectoryEntry mach = OpenLocalDirectory();
			DirectoryEntry group = mach.Children.Find( localGroupName,"group" );
			if ( group != null )
			{
                //invoke members returns a list of group members (sids)
                object members = group.Invoke( "Members",null );
                foreach ( object member in ( System.Collections.IEnumerable )members )
                {
					// create a directory entry from member
                    DirectoryEntry mbr = new DirectoryEntry( member );
                    string groupMemberPath = mbr.Path.Substring( mbr.Path.LastIndexOf( '/', mbr.Path.LastIndexOf( '/' ) - 1 ) + 1 ).Replace( '/', '\\' ).ToUpper();
                    users.Add( groupMemberPath );
                }
            }
			return users;
		}
		
		/// <summary>
		/// Returns whether the specified user is a member of the specified group
		/// </summary>
		public static bool UserIsInGroup( string localOrDomainUsername, string groupName )
		{
			// The username is upper-cased to match the upper-cased list, and it must be given as
			// "DOMAIN\name". A bare name never matches.
			return UsersInGroup( groupName ).Contains( localOrDomainUsername.ToUpper() );
		}
		
		/// <summary>
		/// Creates a local group
		/// </summary>
		/// <param name="localGroupName">the name of the local group to create</param>
		/// <param name="description">optional description of this group</param>
		public static void CreateGroup( string localGroupName, string description )
		{
			DirectoryEntry mach = OpenLocalDirectory();
			DirectoryEntry group = mach.Children.Add( localGroupName, "group" );
			group.InvokeSet( "Description", new object[] { description } );
			group.CommitChanges();
		}
		
		/// <summary>
		/// Creates a user on the local machine
		/// </summary>
		/// <param name="localUserName">The username for the new user</param>
		/// <param name="password">the password of the new user</param>
		/// <param name="description">the description of the user</param>
		public static void CreateUser( string localUserName, string password, string description )
		{
			DirectoryEntry mach = OpenLocalDirectory();
			
			DirectoryEntry user = mach.Children.Add(localUserName, "user");
			user.Invoke( "SetPassword", new object[] { password } );
			user.InvokeSet( "Description", new object[] { description } );
			user.CommitChanges();
		}
		
		/// <summary>
		/// Adds a user to a local group
		/// </summary>
		/// <param name="localOrDomainUsername">The username of the user to add to the group</param>
		/// <param name="localGroupName">The local group to which to add the user</param>
		public static void AddUserToGroup( string localOrDomainUsername, string localGroupName )
		{
			// WinNT ADsPaths separate domain and user with a slash, so "CORP\jdoe" becomes
			// "CORP/jdoe".
			localOrDomainUsername = localOrDomainUsername.Replace( "\\", "/" );	// replace backslash with slash
			DirectoryEntry mach = OpenLocalDirectory();
			DirectoryEntry group = mach.Children.Find( localGroupName, "group" );
			
			// A name with no domain, or with this machine as its domain, is looked up as a local
			// account. Any other name is added by a domain ADsPath built from the name.
			if ( localOrDomainUsername.StartsWith( Environment.MachineName, StringComparison.CurrentCultureIgnoreCase )
				|| !localOrDomainUsername.Contains( "/" ) )
			{
				if ( localOrDomainUsername.Contains( "/" ) )
				{
					// The machine prefix is dropped because Children.Find takes only the bare
					// local account name.
					localOrDomainUsername = localOrDomainUsername.Substring( localOrDomainUsername.IndexOf( '/' ) + 1 );
				}
				DirectoryEntry user = mach.Children.Find( localOrDomainUsername, "user" );
				group.Invoke( "Add", new object[] { user.Path } );
			}
			else
			{
				group.Invoke( "Add", new object[] { "WinNT://" + localOrDomainUsername + ",user" } );
			}
			
			group.CommitChanges();
		}

		/// <summary>
		/// Sets the specified user's password on the local machine
		/// </summary>
		/// <param name="localUserName">Username of the user whose password should be changed.</param>
		/// <param name="password">The new password for the user.</param>
		public static void SetUserPassword( string localUserName, string password )
		{
			DirectoryEntry mach = OpenLocalDirectory();
			DirectoryEntry user = mach.Children.Find( localUserName );
			if ( user == null )
				throw new Exception( "User: " + localUserName + " not found" );

			try
			{
				user.Invoke( "SetPassword", new object[] { password } );
				user.CommitChanges();
			}
			catch ( Exception ex )
			{
				// This HRESULT is the one the code treats as a password-policy failure. Every
				// other error is rethrown.
				if ( ex.InnerException is COMException && ( ( COMException )ex.InnerException ).ErrorCode == -2147022651 )
					throw new Exception( "Unable to set password for user: " + localUserName + ".  Password does not meet complexity requirements" );
				else
					throw ex;
			}
		}

		/// <summary>
		/// Sets the specified user's password to not expire.
		/// </summary>
		/// <param name="localUserName">The username of the desired user.</param>
		public static void SetUserPasswordNeverExpires( string localUserName )
		{
			DirectoryEntry mach = OpenLocalDirectory();
			DirectoryEntry user = mach.Children.Find( localUserName );
			if ( user == null )
				throw new Exception( "User: " + localUserName + " not found" );

			// The flag is ORed in so the account's other UserFlags bits are kept.
			ADS_USER_FLAG_ENUM flags = ( ADS_USER_FLAG_ENUM )( user.Properties[ "UserFlags" ].Value );
			flags |= ADS_USER_FLAG_ENUM.ADS_UF_DONT_EXPIRE_PASSWD;
			user.Properties[ "UserFlags" ].Value = flags;
			user.CommitChanges();
		}
		
		/// <summary>
		/// Checks whether the specified username resides on this machine
		/// </summary>
		public static bool UserExists( string localUserName )
		{
			DirectoryEntry mach = OpenLocalDirectory();
			try
			{
				// Find throws instead of returning null when the name is missing, so the result is
				// decided by the exception code.
				mach.Children.Find( localUserName, "user" );
			}
			catch( COMException ex )
			{
				if( ex.ErrorCode == -2147022675 )	// The user name could not be found
					return false;
				else
					throw ex;
			}
			return true;
		}
		
		/// <summary>
		/// Determines whether the specified group exists on this machine
		/// </summary>
		public static bool GroupExists( string localGroupName )
		{
			var mach = OpenLocalDirectory();
			try
			{
				mach.Children.Find( localGroupName, "group" );
			}
			catch( COMException ex )
			{
				if( ex.ErrorCode == -2147022676 )	// The group name could not be found
					return false;
				else
					throw ex;
			}
			return true;
		}
    }
}
