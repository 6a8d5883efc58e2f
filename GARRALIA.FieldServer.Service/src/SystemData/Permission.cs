/*
 * Row of the permissions table, identified by all three properties together.
 */
using System;

namespace GARRALIA.FieldServer.Service.SystemData {
  public class Permission {

    public string Type { get; set; }
    public string EntityName { get; set; }
    public string PermissionName { get; set; }

  }
}
