/*
 * Gathers a user's choices for an export: an AOI envelope, username, comments, export type,
 * selected keys per table and filter key/value pairs. ExportType starts as Standard.
 * AddSystemValues appends the system-provided filter values under the keys that
 * RequiredSelectionCriteria defines.
 */
using System;
using System.Collections.Generic;
using GARRALIA.Util;

namespace GARRALIA.Project
{
  public class SelectionCriteria
  {
    private TransferDefExportType _exportType = TransferDefExportType.Standard;
    public String ExportedProjectName { get; set; }

    public SelectionCriteria()
    {
    }
    public Envelope LlWgs84Aoi { get; set; }
    public String Username { get; set; }
    public String ProjectComments { get; set; }

    public TransferDefExportType ExportType
    {
      get { return _exportType; }
      set
      {
        _exportType = value;
      }
    }

    public List<SelectedKeyInfo> SelectedKeys { get; set; }
    public List<StringKeyValuePair> FilterValues { get; set; }

    /// <summary>
    /// FilterValues must already be set, because the constructor leaves it null. Each call appends,
    /// so calling twice duplicates the keys. The bounds use the current culture's number format,
    /// and a missing AOI gives "0" for all four bounds.
    /// </summary>
    public void AddSystemValues(String solutionName)
    {
      FilterValues.Add(new StringKeyValuePair(RequiredSelectionCriteria.USERNAME, Username));
      FilterValues.Add(new StringKeyValuePair(RequiredSelectionCriteria.CSN_NAME, solutionName));
      if (LlWgs84Aoi != null)
      {
        FilterValues.Add(new StringKeyValuePair(RequiredSelectionCriteria.XMAX, LlWgs84Aoi.XMax.ToString()));
        FilterValues.Add(new StringKeyValuePair(RequiredSelectionCriteria.YMAX, LlWgs84Aoi.YMax.ToString()));
        FilterValues.Add(new StringKeyValuePair(RequiredSelectionCriteria.XMIN, LlWgs84Aoi.XMin.ToString()));
        FilterValues.Add(new StringKeyValuePair(RequiredSelectionCriteria.YMIN, LlWgs84Aoi.YMin.ToString()));
      }
      else
      {
        FilterValues.Add(new StringKeyValuePair(RequiredSelectionCriteria.XMAX, "0"));
        FilterValues.Add(new StringKeyValuePair(RequiredSelectionCriteria.YMAX, "0"));
        FilterValues.Add(new StringKeyValuePair(RequiredSelectionCriteria.XMIN, "0"));
        FilterValues.Add(new StringKeyValuePair(RequiredSelectionCriteria.YMIN, "0"));
      }
    }
  }
}
