using System;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace GARRALIA.Util.DirectoryServices
{
    internal class IIS
    {
		#region Static methods
		/// <summary>
		/// Gets the local IIS machine's directory services
		/// </summary>
		public static IIS Local
		{
			get { return new IIS( Environment.MachineName ); }
		}
		#endregion

		#region Private members
		DirectoryEntry _iis;
		#endregion
		
		#region Construction
		/// <summary>
		/// Constructs a new IIS object.
		/// </summary>
		/// <param name="machineName">The name of the IIS machine to manage.</param>
		public IIS( string machineName )
		{
			_iis = new DirectoryEntry( "IIS://" + machineName + "/w3svc" );
		}
		#endregion
		
		#region Properties
		/// <summary>
		/// Gets a list of web site names ( from the ServerComment metabase property ) managed by this IIS instance
		/// </summary>
		public List<string> Websites
		{
			get
			{
				List<string> sites = new List<string>();
				foreach ( DirectoryEntry e in _iis.Children )
				{
					if ( e.SchemaClassName == "IIsWebServer" )
						sites.Add( ( string )e.Properties[ "ServerComment" ].Value );
				}
				return sites;
			}
		}
		#endregion
		
		#region Public methods
		/// <summary>
		/// Gets the names of all of the virtual directories for a given site
		/// </summary>
		public IEnumerable<string> GetVirtualDirectories( int siteId )
		{
			DirectoryEntry siteRoot = new DirectoryEntry( string.Format( "IIS://{0}/W3SVC/{1}/ROOT", Environment.MachineName, siteId ) );
			var dirs = new List<string>();
			foreach ( DirectoryEntry child in siteRoot.Children )
			{
				if ( child.SchemaClassName.Equals( "IIsWebVirtualDir" ) ) dirs.Add( child.Name );
			}
			return dirs;
		}

		/// <summary>
		/// Creates an IIS app pool in IIS
		/// </summary>
		/// <param name="appPoolName">The name of the application pool to create.</param>
		public void CreateAppPool( string appPoolName )
		{
            DirectoryEntry appPools = null;
            foreach (DirectoryEntry e in _iis.Children)
            {
                if (e.Name.Equals("appPools", StringComparison.CurrentCultureIgnoreCase))
                {
                    appPools = e;
                    break;
                }
            }
            if (appPools == null) throw new Exception("Could not find app pools...");
			DirectoryEntry newpool = appPools.Children.Add( appPoolName, "IIsApplicationPool" );
			newpool.CommitChanges();
		}

		/// <summary>
		/// Checks whether the specified app pool exists in IIS
		/// </summary>
		/// <param name="appPoolName">The name of the application pool to check for.</param>
		/// <returns>A boolean indicating whether the app pool exists in IIS</returns>
		public bool ContainsAppPool( string appPoolName )
		{
			try
			{
				// The app pool's path is relative to w3svc, for example "AppPools/MyPool".
				return _iis.Children.Find( "AppPools/" + appPoolName, "IIsApplicationPool" ) != null;
			}
			catch ( DirectoryNotFoundException )
			{
				return false;
			}
		}

		/// <summary>
		/// Sets the application pool identity to be a service account
		/// </summary>
		/// <param name="appPoolName">The name of the application pool whose identity will be set.</param>
		/// <param name="userName">The name of the domain user to set as the identity.  Should include the domain name.</param>
		/// <param name="password">The password for the domain user.</param>
		public void SetAppPoolIdentity( string appPoolName, string userName, string password )
		{
			DirectoryEntry appPool = _iis.Children.Find( "AppPools/" + appPoolName, "IIsApplicationPool" );
			// Identity type 3 is the configurable-account type. The switch in GetAppPoolIdentity
			// reads it back as WAMUserName.
			appPool.InvokeSet( "AppPoolIdentityType", new object[] { 3 } );
			appPool.InvokeSet( "WAMUserName", new object[] { userName } );
			appPool.InvokeSet( "WAMUserPass", new object[] { password } );
			appPool.Invoke( "SetInfo", null );
			appPool.CommitChanges();
		}

		/// <summary>
		/// Gets the identity of the application pool
		/// </summary>
		/// <param name="appPoolName">The name of the application pool for which to get the identity</param>
		/// <returns>an identity string formatted Domain\username -or- built-in account name (ApplicationPoolIdentity, LocalSystem, LocalService, NetworkService)</returns>
		public string GetAppPoolIdentity( string appPoolName )
		{
			using ( DirectoryEntry appPool = _iis.Children.Find( "AppPools/" + appPoolName, "IIsApplicationPool" ) )
			{
				int poolIDType;
				// The value is read into a local before the switch. Every branch returns while the
				// entry is still inside the using block.
				poolIDType = ( int )appPool.InvokeGet( "AppPoolIdentityType" ); // store it... so we can close
				switch ( poolIDType )
				{
					case 0: // 0 == LocalSystem service account
						return new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.LocalSystemSid, null).Translate(typeof(System.Security.Principal.NTAccount)).Value;
					case 1: // 1 == Microsoft Search service account (LocalService)
						return new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.LocalServiceSid, null).Translate(typeof(System.Security.Principal.NTAccount)).Value;
					case 2: // 2 == NetworkService service account
						return new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.NetworkServiceSid, null).Translate(typeof(System.Security.Principal.NTAccount)).Value;
					case 4: // 4 == ApplicationPoolIdentity, the pool's own virtual account
						return "IIS APPPOOL\\" + appPoolName;
					case 3: // 3 == Configurable user account
					// Any unknown identity type also falls back to the configured user name.
					default:
						return appPool.InvokeGet("WAMUserName") as string;
				}
			}
		}

		/// <summary>
		/// Gets the IIS site ID for a website based on the website description
		/// </summary>
		/// <param name="siteName">The site name ( aka description ) to find in IIS.</param>
		/// <returns>The IIS site ID for the requested site name.</returns>
		/// <remarks>Returns -1 if an IIS site ID is not found with the specified site name.</remarks>
		public int GetSiteID( string siteName )
		{
			foreach ( DirectoryEntry e in _iis.Children )
			{
				// Site names are matched without regard to case, and the first match wins. The
				// entry's Name is the numeric site ID.
				if ( e.SchemaClassName == "IIsWebServer" && siteName.Equals( ( string )e.Properties[ "ServerComment" ].Value, StringComparison.CurrentCultureIgnoreCase ) )
					return int.Parse( e.Name );
			}
			return -1;
		}

		/// <summary>
		/// Sets the specified application pool value.
		/// </summary>
		/// <param name="appPoolName">The application pool name.</param>
		/// <param name="name">The metabase aware value name.</param>
		/// <param name="value">The value to be set.</param>
		public void SetAppPoolValue( string appPoolName, string name, object value )
		{
			var appPool = _iis.Children.Find( "AppPools/" + appPoolName, "IIsApplicationPool" );
			appPool.InvokeSet( name, new object[] { value } );
			appPool.CommitChanges();
		}

		/// <summary>
		/// Gets the physical path of the root of the specified site
		/// </summary>
		/// <param name="siteID">The IIS ID of the site.</param>
		/// <returns>The physical path of the site's root.</returns>
		public string GetSitePhysicalPath( int siteID )
		{
			DirectoryEntry site = null;
			foreach ( DirectoryEntry e in _iis.Children )
			{
				if ( e.SchemaClassName == "IIsWebServer" && e.Name == siteID.ToString() )
				{
					site = e;
					break;
				}
			}
			if ( site == null ) throw new Exception( "Site not found." );

			foreach ( DirectoryEntry child in site.Children )
			{
				if ( child.Name.Equals( "root", StringComparison.CurrentCultureIgnoreCase ) )
					return ( string )child.InvokeGet( "Path" );
			}
			throw new Exception( "Error in metabase." );
		}

		/// <summary>
		/// Checks whether the specified virtual directory exists under the ROOT of the specified site
		/// </summary>
		/// <param name="siteID">The IIS ID of the site.</param>
		/// <param name="vDirName">The name of the virtual directory to look for.</param>
		public bool VirtualDirectoryExists( int siteID, string vDirName )
		{
			DirectoryEntry vdir = new DirectoryEntry( _iis.Path + "/" + siteID + "/Root/" + vDirName );
			try
			{
				// Reading Name forces a bind. A path that does not exist throws here, and that
				// counts as "does not exist".
				if ( vdir.Name == null ) return false;
			}
			catch ( Exception )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Gets the virtual directories in a site that use a given physical directory.
		/// </summary>
		/// <param name="siteId">The IIS ID of the site to search for virtual directories.</param>
		/// <param name="physicalPath">The physical path to use as the selection filter.</param>
		/// <returns>A list of virtual directories in the site that use the given physical directory.</returns>
		public IEnumerable<string> GetVirtualDirectoriesForPhysicalPath( int siteId, string physicalPath )
		{
			// Both sides are expanded and made full lower-case paths so that "%SystemDrive%\x" and
			// "C:\X" compare equal.
			physicalPath = Path.GetFullPath( Environment.ExpandEnvironmentVariables( physicalPath ) ).ToLower();
			var sitePath = _iis.Path + "/" + siteId;
			using ( var siteRoot = new DirectoryEntry( sitePath ) )
			{
				return GetVirtualDirectories( siteRoot, physicalPath, ( sitePath + "/ROOT" ).Length );
			}
		}

		private static IEnumerable<string> GetVirtualDirectories( DirectoryEntry parentEntry, string physicalPath, int pathPrefixLength )
		{
			var vdirs = new List<string>();
			foreach ( DirectoryEntry child in parentEntry.Children )
			{
				// Only VirtualDir and WebDirectory nodes are searched into. Other node classes are
				// skipped along with their children.
				if ( child.SchemaClassName.EndsWith( "VirtualDir" ) ) // virtual directories that are explicitly defined
				{
					if ( Path.GetFullPath( Environment.ExpandEnvironmentVariables( child.Properties[ "Path" ][ 0 ] as string ) ).ToLower() == physicalPath )
						vdirs.Add( child.Path.Substring( pathPrefixLength ) );
				}
				else if ( !child.SchemaClassName.EndsWith( "WebDirectory" ) )
				{
					continue;
				}
				// continue searching for nested and implicit ("inherited") virtual directories.
				vdirs.AddRange( GetVirtualDirectories( child, physicalPath, pathPrefixLength ) );
			}
			return vdirs;
		}

		/// <summary>
		/// Creates a virtual directory under the ROOT of the specified site
		/// </summary>
		/// <param name="siteID">The site's IIS ID, found with GetSiteID( );</param>
		/// <param name="vDirName">The new virtual directory's alias</param>
		/// <param name="physicalPath">The physical path of the vdir</param>
		public void CreateVDir( int siteID, string vDirName, string physicalPath )
		{
			DirectoryEntry dir = new DirectoryEntry( _iis.Path + "/" + siteID + "/Root" );
			string schemaType = dir.SchemaClassName.ToString();
			// The child class name is made from the parent's schema class. A parent class without
			// "Service" keeps its own class name.
			if ( schemaType.EndsWith( "Server" ) || schemaType.EndsWith( "VirtualDir" ) )
			{
				DirectoryEntries entries = dir.Children;
				DirectoryEntry vdir = entries.Add( vDirName, schemaType.Replace( "Service", "VirtualDir" ) );
				vdir.Properties[ "Path" ][ 0 ] = physicalPath;
				vdir.Properties[ "AccessScript" ][ 0 ] = true;
				vdir.Properties[ "AppFriendlyName" ][ 0 ] = vDirName;
				vdir.Properties[ "AppIsolated" ][ 0 ] = "1";
				string appPath = vdir.Path;
				vdir.Properties[ "AppRoot" ][ 0 ] = "/LM" + appPath.Substring( appPath.IndexOf( "/", "IIS://".Length ) );
				vdir.CommitChanges();
			}
		}

		/// <summary>
		/// Sets the virtual path of the specified vdir
		/// </summary>
		/// <param name="siteID">the site id of the vdir's website</param>
		/// <param name="vDirName">the name of the vdir to set, use forward slash to separate vdirs</param>
		/// <param name="physicalPath">the new physical path</param>
		public void SetVDirPath( int siteID, string vDirName, string physicalPath )
		{
			DirectoryEntry vdir = new DirectoryEntry( _iis.Path + "/" + siteID + "/Root/" + vDirName );
			vdir.Properties[ "Path" ][ 0 ] = physicalPath;
			vdir.CommitChanges();
		}

		/// <summary>
		/// Assigns the specified virtual directory to the specified application pool
		/// </summary>
		/// <param name="siteID">the site id of the vdir's website</param>
		/// <param name="vDirPath">the name of the vdir to set, use forward slash to separate vdirs</param>
		/// <param name="appPoolName">the application pool to assign</param>
		public void AssignVDirToAppPool( int siteID, string vDirPath, string appPoolName )
		{
			DirectoryEntry vdir = new DirectoryEntry( _iis.Path + "/" + siteID + "/Root/" + vDirPath );
			string schemaType = vdir.SchemaClassName.ToString();
			if ( schemaType.EndsWith( "VirtualDir" ) )
			{
				// The AppCreate3 arguments are: isolation mode 0, the pool name, and true to
				// create the pool if it is missing.
				object[] args = new object[] { 0, appPoolName, true };
				vdir.Invoke( "AppCreate3", args );
				// This property change is not committed in this method.
				vdir.Properties[ "AppIsolated" ][ 0 ] = "2";
			}
		}

		/// <summary>
		/// Gets the IIS Application pool managing the vdir specified
		/// </summary>
		/// <param name="siteID">the IIS id of the site containing the vdir</param>
		/// <param name="vdirPath">the vdir to look for</param>
		/// <returns>the IIS application pool name</returns>
		/// <remarks>if the vdir is not an app, or is not assigned specifically to an app pool, this function
		/// will return nothing</remarks>
		public string GetVDirAppPool( int siteID, string vdirPath )
		{
			// Slashes at either end are trimmed so that "/app/" and "app" name the same vdir.
			DirectoryEntry vdir = new DirectoryEntry( _iis.Path + "/" + siteID + "/Root/" + vdirPath.Trim( "\\/".ToCharArray() ) );
			string schemaType = vdir.SchemaClassName.ToString();
			if ( schemaType.EndsWith( "VirtualDir" ) )
			{
				return vdir.Properties[ "AppPoolId" ].Value as string;
			}
			return null;
		}

		/// <summary>
		/// Gets the side-independent base url like http://localhost for a website
		/// </summary>
		/// <param name="siteID">the id of the website for which to get the base url</param>
		public string GetBaseUrlForWebsite( int siteID )
		{
			DirectoryEntry dir = new DirectoryEntry( _iis.Path + "/" + siteID + "/Root" );
			System.DirectoryServices.PropertyValueCollection bindings = dir.Properties[ "ServerBindings" ];

			if ( bindings.Count == 0 )
			{   // if there are no bindings on the roor vdir, get them from the website itself.
				dir = new DirectoryEntry( _iis.Path + "/" + siteID );
				bindings = dir.Properties[ "ServerBindings" ];
				if ( bindings.Count == 0 ) return "http://localhost";
			}

			string firstBinding = ( string )bindings[ 0 ]; // [ip]:[port]:[header]
			string url;
			string port = null;
			string header = null;
			string[] parts = firstBinding.Split( new char[] { ':' } );
			url = parts[ 0 ];
			// An empty or "*" IP means all addresses, so localhost stands in for it.
			if ( url == "*" || url == "" ) url = "localhost";
			if ( parts.Length > 1 ) port = parts[ 1 ];
			// Port 80 is left out of the URL because it is the http default.
			if ( port == "80" ) port = null;
			if ( parts.Length > 2 ) header = parts[ 2 ];

			string ret;
			if ( !string.IsNullOrEmpty( header ) ) ret = "http://" + header;
			else ret = "http://" + url;
			if ( !string.IsNullOrEmpty( port ) ) ret = ret + ":" + port;
			return ret;
		}

		/// <summary>
		/// Sets the specified virtual directory to enable NTLM authentication
		/// </summary>
		public void EnableNTLM( int siteID, string vDirPath )
		{
			DirectoryEntry vdir = new DirectoryEntry( _iis.Path + "/" + siteID + "/root/" + vDirPath );
			// This sets AuthFlags to NTLM only and replaces any other enabled methods.
			vdir.Properties[ "AuthFlags" ][ 0 ] = 4; // AuthNTLM
			vdir.CommitChanges();
		}

		/// <summary>
		/// Sets the specified site's properties
		/// </summary>
		/// <param name="siteID">the IIS ID of the site</param>
		/// <param name="property">the name of the site property to set</param>
		/// <param name="value">the value of the site property</param>
		public void SetSiteValue( int siteID, string property, object value )
		{
			DirectoryEntry site = new DirectoryEntry( _iis.Path + "/" + siteID );
			site.Properties[ property ][ 0 ] = value;
			site.CommitChanges();
		}
		#endregion
    }
}
