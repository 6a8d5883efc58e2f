/*
 * Carries a serializable summary of a project for the REST area: its identity, stage flags, the
 * time of each stage and its requested area of interest. It is filled either property by property
 * or by calling CopyPropertiesTo on a full or lite project model.
 */
using GARRALIA.Util;
using System;
using System.Runtime.Serialization;

namespace GARRALIA.FieldServer.Web.Areas.Rest_v1.Models
{
  /// <summary>
  /// Under DataContract serialization only members marked DataMember are written, so a new property
  /// needs the attribute to appear in output.
  /// </summary>
  [DataContract]
  public class ProjectSummary
  {
    [DataMember]
    public Guid ID { get; set; }
    [DataMember]
    public String Name { get; set; }
    [DataMember]
    public String CPName { get; set; }
    [DataMember]
    public String DisplayName { get; set; }
    [DataMember]
    public String Comment { get; set; }
    [DataMember]
    public Boolean IsExported { get; set; }
    [DataMember]
    public Boolean IsDownloaded { get; set; }
    [DataMember]
    public Boolean IsRetrieved { get; set; }
    [DataMember]
    public Boolean IsMerged { get; set; }
    [DataMember]
    public Boolean IsPostProcessed { get; set; }
    [DataMember]
    public Boolean IsPostProcessable { get; set; }
    /// <summary>
    /// The stage times are non-nullable, so a value left unset reads as DateTime.MinValue.
    /// </summary>
    [DataMember]
    public DateTime ExportedDateTime { get; set; }
    [DataMember]
    public DateTime DownloadedDateTime { get; set; }
    [DataMember]
    public DateTime RetrievedDateTime { get; set; }
    [DataMember]
    public DateTime MergedDateTime { get; set; }
    [DataMember]
    public DateTime PostProcessedDateTime { get; set; }
    [DataMember]
    public String User { get; set; }
    [DataMember]
    public String Organization { get; set; }
    [DataMember]
    public String Ctdf { get; set; }

    /// <summary>
    /// The requested area of interest for this project.
    /// </summary>
    [DataMember]
    public Envelope RequestedAoi { get; set; }

    /// <summary>
    /// Leaves all properties at their defaults: null strings and envelope, false flags and
    /// DateTime.MinValue times.
    /// </summary>
    public ProjectSummary() { }

    public ProjectSummary(Project.ProjectModel model) {

      model.CopyPropertiesTo(this);

    }


    public ProjectSummary(Project.ProjectModelLite model) {
      model.CopyPropertiesTo(this);
    }

  }

}
