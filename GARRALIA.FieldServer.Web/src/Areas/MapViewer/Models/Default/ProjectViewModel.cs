/*
 * Carries the fields shown for one project, grouped by stage: export, download, upload, merge and
 * post-processing. Each stage has counts, timestamps, status or message text and logs. Every
 * property is a plain settable value with no logic. The Display attributes supply the label text
 * that MVC display and label helpers print for each field.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GARRALIA.FieldServer.Web.Areas.MapViewer.Models.Default
{
    public class ProjectViewModel 
    {
        public ProjectViewModel() { }

        /// <summary>
        /// The Display Name is the caption that DisplayNameFor and LabelFor render, so changing it
        /// changes what users read, not the property name used in binding.
        /// </summary>
        [Display(Name="Project Id")]
        public Guid ProjectId { get; set; }

        [Display(Name = "Name")]
        public string ProjectName { get; set; }

        [Display(Name = "Downloaded Name")]
        public string DownloadedName { get; set; }

        [Display(Name = "User")]
        public string UserName { get; set; }

        [Display(Name = "Status")]
        public string Status { get; set; }

        [Display(Name = "# Features")]
        public int NumberOfRecords { get; set; }

        /// <summary>
        /// The DateTime fields are not nullable, so a stage that never happened still holds
        /// DateTime.MinValue unless the caller sets it, and views must treat that value as unset.
        /// </summary>
        [Display(Name = "Date/Time Exported")]
        public DateTime ExportedOn { get; set; }

        [Display(Name = "Date/Time Downloaded")]
        public DateTime DownloadedOn { get; set; }

        [Display(Name = "Date/Time Uploaded")]
        public DateTime UploadedOn { get; set; }

        [Display(Name = "Comment")]
        public string Comment { get; set; }
        
        [Display(Name = "# Features Merged")]
        public int NumberOfFeaturesMerged { get; set; }
                
        [Display(Name = "Date/Time Merged")]
        public DateTime MergedOn { get; set; }

        [Display(Name = "Merge Message")]
        public string MergeMessage { get; set; }

        /// <summary>
        /// Two separate flags: one records that post-processing finished, the other whether it is
        /// allowed at all; neither is derived from the other here.
        /// </summary>
        [Display(Name = "Project Post-Processed?")]
        public bool IsPostProcessingComplete { get; set; }
        
        [Display(Name = "Can be Post-Processed?")]
        public bool IsPostProcessingEnabled { get; set; }

        [Display(Name = "Post-Processed Status")]
        public string PostProcessingStatus { get; set; }

        [Display(Name = "Date/Time Post-Processed")]
        public DateTime PostProcessedOn { get; set; }

        /// <summary>
        /// This count is uint while the other feature counts are int, so it can never be negative,
        /// and mixing it with them in arithmetic needs a cast.
        /// </summary>
        [Display(Name = "# Features Processed")]
        public uint NumberOfFeaturesProcessed { get; set; }

        [Display(Name = "Post-Processing Message")]
        public string PostProcessingMessage { get; set; }

        [Display(Name = "Post-Processing Merge Message")]
        public string PostProcessingMergeMessage { get; set; }

        [Display(Name = "Merge Log")]
        public string MergeLog { get; set; }

        [Display(Name = "Merge Error Data")]
        public string MergeErrorData { get; set; }

        [Display(Name = "Post-Processing Log")]
        public string PostProcessingLog { get; set; }

        [Display(Name = "Post-Processing Merge Log")]
        public string PostProcessingMergeLog { get; set; }

        [Display(Name = "Post-Processing Merge Error Data")]
        public string PostProcessingMergeErrorData { get; set; }
    }
}
