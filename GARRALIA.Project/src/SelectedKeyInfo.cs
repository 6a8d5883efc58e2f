/*
 * Holds an internal table name, its OID column name and selected key values.
 */
using System;

namespace GARRALIA.Project
{
  public class SelectedKeyInfo
  {
    public SelectedKeyInfo()
    {
    }

    public String UniqueInternalTableName { get; set; }
    public String OIDColumnName { get; set; }
    public int[] Keys { get; set; }
  }
}
