/*
 * Collects the filter keys a selection must supply and whether an area of interest is needed.
 * Merge folds another set into this one, and Normalize brings the list to a canonical lowercase
 * form. Normalize also removes the keys that SelectionCriteria.AddSystemValues fills in itself:
 * the four AOI bounds, username and csn_name. Any AOI bound it finds sets RequiresAoi instead of
 * staying in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARRALIA.Project.Selection;

namespace GARRALIA.Project
{
  public class RequiredSelectionCriteria
  {
    public const string XMAX = "download_area_xmax_deg";
    public const string YMAX = "download_area_ymax_deg";
    public const string XMIN = "download_area_xmin_deg";
    public const string YMIN = "download_area_ymin_deg";
    public const string USERNAME = "username";
    public const string CSN_NAME = "csn_name";
    
    public bool RequiresAoi { get; set; }
    public List<string> RequiredFilterValues { get; set; }
    public List<FilterTemplate> FilterTemplates { get; set; }

    public RequiredSelectionCriteria()
    {
      RequiredFilterValues = new List<string>();
      FilterTemplates = new List<FilterTemplate>();
    }
    /// <summary>
    /// Contains is case-sensitive and the incoming value is lowercased, so duplicates are only
    /// caught once this list is already lowercase, as after Normalize.
    /// </summary>
    public void Merge(RequiredSelectionCriteria additionalCriteria)
    {
      RequiresAoi = RequiresAoi || additionalCriteria.RequiresAoi;
      foreach (var requiredFilterValue in additionalCriteria.RequiredFilterValues)
      {
        if(!RequiredFilterValues.Contains(requiredFilterValue.ToLower()))
        {
          RequiredFilterValues.Add(requiredFilterValue.ToLower());
        }
      }
    }

    /// <summary>
    /// Example: ["Username", "Region", "DOWNLOAD_AREA_XMAX_DEG"] becomes ["region"] with
    /// RequiresAoi true. Lowercasing comes first so that the exact Contains checks on the bound
    /// keys match any casing.
    /// </summary>
    public void Normalize()
    {
      var newRequiredFilterValues = new List<string>();
      newRequiredFilterValues.AddRange(RequiredFilterValues.Select(f => f.ToLower()));
      RequiredFilterValues = newRequiredFilterValues;
      RequiresAoi = RequiresAoi || RequiredFilterValues.Contains(XMAX) || RequiredFilterValues.Contains(XMIN) || RequiredFilterValues.Contains(YMIN) || RequiredFilterValues.Contains(YMAX);

      RequiredFilterValues.RemoveAll(delegate(string f)
      {
        return String.Equals(f, XMAX, StringComparison.CurrentCultureIgnoreCase) || 
               String.Equals(f, YMAX, StringComparison.CurrentCultureIgnoreCase) || 
               String.Equals(f, XMIN, StringComparison.CurrentCultureIgnoreCase) || 
               String.Equals(f, YMIN, StringComparison.CurrentCultureIgnoreCase) ||
               String.Equals(f, USERNAME, StringComparison.CurrentCultureIgnoreCase) ||
               String.Equals(f, CSN_NAME, StringComparison.CurrentCultureIgnoreCase);
      });
    }
  }
}
