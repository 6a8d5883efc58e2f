using System;
using System.Collections.Generic;
using System.Linq;
using GARRALIA.Ioc;

namespace GARRALIA.FieldServer.Service {
  /// <summary>
  /// Stores a user and a permission as a single object.
  /// </summary>
  public class PermissionCacheEntry {

    /// <summary>
    /// Matching against cache entries is an exact, case-sensitive string comparison on User and
    /// PermissionName.
    /// </summary>
    public string User { get; set; }
    public string PermissionName { get; set; }
    public bool UserHasPermission { get; set; }
    
  }

  /// <summary>
  /// Every time a user checks if they have a specific permission, this cache holds on to the result.
  /// This speeds up the service.
  /// </summary>
  public class PermissionCacheManager {

    // Holds on to a list of users and permissions that they have checked for
    private HashSet<PermissionCacheEntry> _permissionCache;
    private object _permissionCacheLock = new object();

    public PermissionCacheManager() {
      _permissionCache = new HashSet<PermissionCacheEntry>();
    }

    /// <summary>
    /// Clear the cache of all permissions, so that they are looked up again.
    /// </summary>
    public void ClearPermissionCache() {

      try {

        lock(_permissionCacheLock) {
          _permissionCache.Clear();
        }

      } catch(Exception) {

        // If there is an error locking the resource, recreate it
        _permissionCache = new HashSet<PermissionCacheEntry>();
      }
    }

    // The last time that permissions were cached
    private DateTime _lastGroupMembershipRefreshTime = DateTime.MinValue;

    /// <summary>
    /// Get the value that this user has for this permission. If there is no value recorded yet,
    /// return null. This will cause the function to go find the value for this user and permission.
    /// </summary>
    /// <param name="username">The user name.</param>
    /// <param name="permission">The permission.</param>
    /// <returns>The value, or null if there isn't one yet.</returns>
    public bool? GetCachedPermissionValue(string username, string permission) {

      // Clear the cache once the group membership refresh period has passed
      IInternalFieldServerService fieldServerService =
              Ioc.Factory.GetOrCreate<IInternalFieldServerService>();
      // The window length is read from the service on every lookup, so a changed setting takes
      // effect at the next call. Because the last refresh time starts at DateTime.MinValue, the
      // first call always clears the cache and starts the timer.
      if(DateTime.Now.Subtract(_lastGroupMembershipRefreshTime) >=
              TimeSpan.FromMinutes(fieldServerService.GetAutoRefreshGroupMembershipMinutes())) {
        lock(_permissionCacheLock) {
          _permissionCache.Clear();
        }
        // This timestamp is written outside the lock, so two callers that both see an expired
        // window can each clear the cache.
        _lastGroupMembershipRefreshTime = DateTime.Now;
      }

      // Return the permission, if it is in our list
      lock(_permissionCacheLock) {

        // Look the value up in the cache of permissions
        PermissionCacheEntry permissionCacheEntry =
          _permissionCache.FirstOrDefault(it => (it.User == username && it.PermissionName == permission));
        // A null result means the pair has never been checked. It does not mean the permission is
        // denied, and the caller must look the value up.
        if(permissionCacheEntry == null) {
          return null;
        }
        return permissionCacheEntry.UserHasPermission;
      }
    }

    /// <summary>
    /// Adds a user and permission pair to the permissions cache.
    /// </summary>
    /// <param name="username">The user name.</param>
    /// <param name="permission">The permission.</param>
    /// <param name="userHasPermission">Whether or not the user has the permission.</param>
    public void AddPermissionToCache(
            string username, string permission, bool userHasPermission) {
      PermissionCacheEntry permissionCacheEntry = new PermissionCacheEntry() {
        User = username,
        PermissionName = permission,
        UserHasPermission = userHasPermission
      };

      lock(_permissionCacheLock) {
        // Remove it if we've read it before
        if(GetCachedPermissionValue(username, permission).HasValue) {
          // Only one entry may exist per user and permission pair. The entry class does not
          // override equality, so HashSet.Add alone would not replace an older entry.
          _permissionCache.RemoveWhere(
            it => (it.User == username && it.PermissionName == permission));
        }

        // Add it to the cache
        _permissionCache.Add(permissionCacheEntry);
      }
    }

  }
}
