/*
 * Loads, saves and prunes project records, each kept as a Project.xml file in its own subfolder of
 * a cache directory. Files are parsed with external resolution turned off, and the root Project
 * element goes to Load, which sets properties one attribute at a time and rebuilds the merge and
 * post-processing results from child elements. GetXmlDocument writes the same attributes back out.
 * A project counts as old once it is merged, post-processed where needed, and merged more than the
 * given days ago. Old projects are deleted through a ProjectController.
 */
using System;
using System.CodeDom;
using System.ComponentModel;
using System.Xml;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.IO;
using GARRALIA.Util;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using System.Linq;
using System.Threading;


namespace GARRALIA.Project {

	[DataContract]
	public class ProjectModel: ProjectModelLite {

		/// <summary>
		/// Uses the configured cache directory. A negative day count, the default, turns the age
		/// filter off.
		/// </summary>
		public static IEnumerable<ProjectModel> LoadCache(int numDaysSinceCompleted = -1) {
			return LoadCache(Configuration.Instance.ProjectCacheDirectory, numDaysSinceCompleted);
		}

		/// <summary>
		/// Counts subfolders that hold a Project.xml without parsing them. Unlike LoadCache, it
		/// does not check that the folder exists first, and Directory.GetDirectories throws
		/// DirectoryNotFoundException for a missing one.
		/// </summary>
		public static int GetCount(string cacheDirectory) {
			var projectDirectories = Directory.GetDirectories(cacheDirectory);
			var count = projectDirectories.Where(dir =>  {
				var projectFilePath = Path.Combine(dir, "Project.xml");
				if (!File.Exists(projectFilePath))
					return false;
				return true;
			}).Count();
			return count;
		}

		/// <summary>
		/// Only the folder listing happens now. Each file is read and parsed as the result is
		/// enumerated, and again on every new enumeration. No empty-ID check or age filter is
		/// applied, and an exception from FromXml surfaces at enumeration time.
		/// </summary>
		public static IEnumerable<ProjectModel> LoadCacheDeferred(string cacheDirectory) {
			var projectDirectories = Directory.GetDirectories(cacheDirectory);
			var projectFilePaths = projectDirectories.Where(dir => {
				var projectFilePath = Path.Combine(dir, "Project.xml");
				if (!File.Exists(projectFilePath))
					return false;
				return true;
			});
			var xmlFilePaths = projectFilePaths.Select(dir => { var projectFilePath = Path.Combine(dir, "Project.xml"); return projectFilePath; });
			var xmlDocuments = xmlFilePaths.Select(xmlFilePath => {
				try {
					var xmlDocument = new XmlDocument();
					// A null resolver stops the loader from fetching external DTDs or entities
					// that the file refers to.
					xmlDocument.XmlResolver = null;
					xmlDocument.Load(xmlFilePath);
					return xmlDocument;
				} catch (Exception) {
					// A file that fails to load yields null, and that entry is skipped before
					// FromXml is called.
					return null;
				}

			});
			var projectsEnumerable = xmlDocuments.Where(doc => doc != null).Select(doc => { return FromXml(doc); });
			return projectsEnumerable;
		}

		/// <summary>
		/// Reads every project into a list right away. A missing folder gives an empty list, and
		/// unreadable files are skipped. Any other exception is logged and rethrown to the caller.
		/// </summary>
		public static IEnumerable<ProjectModel> LoadCache(string cacheDirectory, int numDaysSinceCompleted = -1, bool lightweight = false) {
			try {
				var startTime = DateTime.Now;
				var projects = new List<ProjectModel>();
				if (!Directory.Exists(cacheDirectory)) {
					return projects;
				}
				var projectDirectories = Directory.GetDirectories(cacheDirectory);
				if (projectDirectories != null) {
					foreach (var projectDir in projectDirectories) {
						var doc = new XmlDocument();
						doc.XmlResolver = null;
						var path = Path.Combine(projectDir, "Project.xml");
						if (!File.Exists(path))
							continue;
						try {
							doc.Load(path);
						} catch {
							continue;
						}
						var project = FromXml(doc);
						// The results are parsed and then dropped here. LightWeight must be set
						// after FromXml, because FromXml resets it to false.
						if (lightweight) {
							project.MergeResult = null;
							project.PostProcessingResult = null;
							project.LightWeight = true;
						}
						// Projects whose ID is Guid.Empty are dropped. With numDaysSinceCompleted
						// at 30, a complete project merged 40 days ago is old and left out, while
						// -1 keeps it.
						if (project.ID != Guid.Empty)
							if (numDaysSinceCompleted < 0 || !IsOld(project, numDaysSinceCompleted))
								projects.Add(project);
					}
				}
				var endTime = DateTime.Now;
				var timeSpan = endTime - startTime;
				// The scanned figure counts every subfolder, including those with no Project.xml.
				Logger.LogEvent(String.Format("Scanned all projects in cache: Total Time elapsed - {0}. Total projects scanned: {1}. Total loaded into memory: {2}. Project cache directory: {3}", timeSpan.ToString(), projectDirectories.Length, projects.Count, cacheDirectory));
				return projects;
			} catch (Exception ex) {
				Logger.LogError("Error scanning projects into cache", ex);
				throw;
			}
		}

		/// <summary>
		/// A MergedDateTime of MinValue is treated as never merged. When the project is not
		/// post-processable, its post-processing state is ignored. With numDays 7 and a merge eight
		/// days ago, MergedDateTime plus 7 is earlier than now, so the result is true. Reading
		/// IsPostProcessable may create a ProjectController on first use.
		/// </summary>
		public static bool IsOld(ProjectModel project, int numDays) {
			return (project.IsPostProcessable ? project.IsPostProcessed : true) && project.IsMerged && project.MergedDateTime != DateTime.MinValue && project.MergedDateTime.AddDays(numDays) < DateTime.Now; 
		}

		/// <summary>
		/// Applies the same test as IsOld to every project in the configured cache directory,
		/// loading each one fully.
		/// </summary>
		static List<ProjectModel> FindOldProjects(int numDays) {
			var oldProjects = new List<ProjectModel>();
			foreach (var project in LoadCache()) {
				// If completed and not update for a given number of days, delete it
				if ((project.IsPostProcessable ? project.IsPostProcessed : true) && project.IsMerged && project.MergedDateTime != DateTime.MinValue) {
					if (project.MergedDateTime.AddDays(numDays) < DateTime.Now) {
						oldProjects.Add(project);
					}
				}
			}
			return oldProjects;
		}

		public static int NumOldProjects(int numDays) {
			return FindOldProjects(numDays).Count;
		}

		/// <summary>
		/// Builds the log text before anything is deleted, while the projects are still whole. An
		/// exception from Delete is not caught, so it stops the remaining deletions and skips the
		/// log.
		/// </summary>
		public static void CleanupOldProjects(int numDays) {

			var deleteString = "Cleaning up old projects:\r\n";
			deleteString += "Project:\tExportedDT:\r\n";
			var oldProjects = FindOldProjects(numDays);
			foreach (var project in oldProjects) {
				// ExportedDateTime is formatted with the current culture.
				deleteString += String.Format("{0}\t{1}\r\n", project.Name, project.ExportedDateTime.ToString());
			}
			foreach (var project in oldProjects) {
				new ProjectController(project).Delete();
			}
			try {
				// The log is written only when something was removed, and any failure while
				// logging is swallowed.
				if (oldProjects.Count > 0)
					Logger.LogEvent(deleteString);
			} catch { }
		}

		public static void CleanupOldProjectsAsync(int numDays) {
			// Returns at once. The day count is boxed into the work item's state and unboxed in
			// the overload below.
			ThreadPool.QueueUserWorkItem(new WaitCallback(CleanupOldProjectsAsync), numDays);
		}
		static void CleanupOldProjectsAsync(Object numDays) {
			CleanupOldProjects((int)numDays);
		}

		/// <summary>
		/// While this is null, each read falls back to the configuration. The value is static, so
		/// setting it affects every ProjectModel in the process, including the controller that
		/// IsPostProcessable creates.
		/// </summary>
		static string _projectModelCacheDirectory;
		public static string ProjectModelCacheDirectory {
			get {
				if (_projectModelCacheDirectory == null)
					return Configuration.Instance.ProjectCacheDirectory;
				return _projectModelCacheDirectory;
			}
			set { _projectModelCacheDirectory = value; }
		}
		public const string ATTACHMENT_SUFFIX = " (Attachments)";

		public static ProjectModel Open(string path) {
			var doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(path);
			return FromXml(doc);
		}

		public static ProjectModel Open(Guid projectId) {
			return Open(projectId, Configuration.Instance.ProjectCacheDirectory);
		}
		public static ProjectModel Open(Guid projectId, string cachePath) {
			// The project folder is named by the Guid's default hyphenated form and holds
			// Project.xml; a project that isn't cached gives null, as the callers test.
			var path = Path.Combine(cachePath, projectId.ToString(), "Project.xml");
			return File.Exists(path) ? Open(path) : null;
		}

		/// <summary>
		/// The document's root must be a Project element. LightWeight is reset afterwards because
		/// Load does not read it.
		/// </summary>
		public static ProjectModel FromXml(XmlDocument xmlDoc) {
			var project = new ProjectModel();
			project.Load(xmlDoc.SelectSingleNode("Project") as XmlElement);
			project.LightWeight = false;
			return project;
		}
		/// <summary>
		/// The stream is read but not closed here.
		/// </summary>
		public static ProjectModel FromXml(Stream xmlFileStream) {
			var xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(xmlFileStream);
			return FromXml(xmlDoc);
		}

		public static readonly string ProjectNamingRule = "Project names must be more than 2 characters, begin with a letter, and can only contain letters, numbers, or the following symbols: _, @, #, $.";
		/// <summary>
		/// The pattern requires one letter followed by two or more letters, digits, spaces,
		/// underscores, $, @ or #, so at least three characters. "Ab_" passes, while "A1" and "1ab"
		/// fail.
		/// </summary>
		public static readonly Regex ProjectNameRegex = new Regex(@"^[a-zA-Z]{1}[a-zA-Z0-9_ \$\@\#]{2,}$");
		public static bool IsValidGeoDbProjectName(string projectName) {
			var isValid = ProjectNameRegex.IsMatch(projectName);
			return isValid;
		}


		/// <summary>
		/// Held apart from CPName so the getter can fall back to Name and GetXmlDocument can write
		/// the raw value.
		/// </summary>
		private string _cpName;

		public ProjectModel() {
			ID = Guid.NewGuid();
		}
		public ProjectModel(string cpName)
		{
			ID = Guid.NewGuid();
			// The value is trimmed here and trimmed again by the setter, so " Site A " becomes
			// "Site A".
			CPName = cpName.Trim();
		}
		public ProjectModel(string cpName, string setProjectModelCacheDirectory) : this(cpName) {
			// This sets the static directory for all instances, not just this one.
			ProjectModelCacheDirectory = setProjectModelCacheDirectory;
		}

		[DataMember]
		public bool LightWeight { get; set; }

		[DataMember]
		public override Guid ID { get; set; }

		// Meta
		[DataMember]
		public string Name { get; set; }

		[DisplayName("Name on Mobile")]
		[DataMember]
		public override string CPName {
			get {
				// An empty value reads back as Name, which may itself be null.
				if (this._cpName == null || this._cpName.Length == 0)
					return this.Name;
				return this._cpName;
			}
			set {
				// A blank value stores Name as it stands at this moment, and later changes to Name
				// are not followed. During Load this depends on the Name attribute coming first,
				// which matches the order GetXmlDocument writes them in.
				if (value == null || value.Trim().Length == 0) {
					this._cpName = Name;
				} else {
					this._cpName = value.Trim();
				}
			}
		}
		[DataMember]
		[DisplayName("Version Name")]
		public string VersionName { get; set; }

		[DisplayName("Display Name")]
		public string DisplayName {
			get {
				// Reads the raw field, so there is no fallback to Name. For example, CPName "Site
				// A" with Ctdf "Roads" gives "Site A (Roads)", and with no CPName the result is
				// just "Roads".
				if (this._cpName != null && this._cpName.Length > 0)
					return _cpName + " (" + this.Ctdf + ")";
				return this.Ctdf;
			}
			set { throw new NotSupportedException(); }
		}

		[DataMember]
		[DisplayName("Project Comments")]
		public override string Comment {get;set;}

		[DataMember]
		[DisplayName("Exported?")]
		public bool IsExported { get; set; }

		[DataMember]
		[DisplayName("Downloaded?")]
		public bool IsDownloaded { get; set; }

		[DataMember]
		[DisplayName("Retrieved?")]
		public bool IsRetrieved { get; set; }

		[DataMember]
		[DisplayName("Merged?")]
		public override bool IsMerged { get; set; }

		[DataMember]
		[DisplayName("Post-Processed?")]
		public override bool IsPostProcessed { get { return m_bIsPostProcessed; } set { m_bIsPostProcessed = value; } }
		private bool m_bIsPostProcessed;

		public PostProcessingType PostProcessingType {
			get {
				// Reading IsPostProcessable here fills m_postprocessingtype as a side effect of
				// its first computation.
				if(!m_bIsPostProcessableIsInitialized) {
					var isPostProcessable = this.IsPostProcessable;
				}
				return m_postprocessingtype;
			}
		}
		[DataMember]
		[DisplayName("Post-Processable?")]
		public override bool IsPostProcessable {
			get {
				// The first read asks a ProjectController and caches both the flag and the type.
				if (m_bIsPostProcessableIsInitialized)
					return m_bIsPostProcessable;
				var ctrl = new ProjectController(this, ProjectModelCacheDirectory);
				m_bIsPostProcessable = ctrl.IsPostProcessable;
				m_bIsPostProcessableIsInitialized = true;
				m_postprocessingtype = ctrl.PPType;
				return m_bIsPostProcessable; 
			}
			// The setter stores the value but does not mark it as computed. A later read that has
			// not yet been cached still asks the controller and overwrites the stored value.
			set { m_bIsPostProcessable = value; }
		}
		private bool m_bIsPostProcessable;
		private bool m_bIsPostProcessableIsInitialized;
		private PostProcessingType m_postprocessingtype;

		[DataMember]
		public bool HasFonts { get; set; }

		[DataMember]
		[DisplayName("Exported Date/Time")]
		public override DateTime ExportedDateTime { get; set; }

		[DataMember]
		[DisplayName("Downloaded Date/Time")]
		public DateTime DownloadedDateTime { get; set; }

		[DataMember]
		[DisplayName("Retrieved Date/Time")]
		public DateTime RetrievedDateTime { get; set; }

		[DataMember]
		[DisplayName("Merged Date/Time")]
		public override DateTime MergedDateTime { get; set; }

		[DataMember]
		[DisplayName("Post-Processed Date/Time")]
		public override DateTime PostProcessedDateTime { get; set; }

		[DataMember]
		[DisplayName("Downloaded Device ID")]
		public Guid DownloadedDeviceID { get; set; }

		[DataMember]
		[DisplayName("Remote?")]
		public bool IsRemote { get; set; }

		// More metadata 
		[DataMember]
		public override string User { get; set; }
		[DataMember]
		public string Organization { get; set; }
		[DataMember]
		[DisplayName("Solution Name")]
		public override string Ctdf { get; set; }
		[DataMember]
		[DisplayName("Requested AOI")]
		public Envelope RequestedAoi { get; set; }

		[DataMember]
		[DisplayName("Merge Result")]
		public MergeResult MergeResult { get; set; }
		public override string MergeMessage {
			get {
				// Both levels may be null, so the message falls back to an empty string.
				if (this.MergeResult != null) {
					if (this.MergeResult.Message != null)
						return this.MergeResult.Message;
				}
				return String.Empty;
			}
		}
		public override int NumRecordsMerged {
			get {
				if (this.MergeResult != null) {
					return this.MergeResult.NumRecordsMerged;
				}
				return 0;
			}
		}
		public override int MergeErrorCount {
			get {
				if (this.MergeResult != null) {
					// Records that did not merge, for example 120 records with 115 merged gives 5.
					return (this.MergeResult.NumRecords - this.MergeResult.NumRecordsMerged);
				}
				return 0;
			}
		}
		public override string PostProcessMessage {
			get {
				if (this.PostProcessingResult != null) {
					if (this.PostProcessingResult.Message != null)
						return this.PostProcessingResult.Message;
				}
				return String.Empty;
			}
		}
		public override string PostProcessMergeMessage {
			get {
				if (this.PostProcessingResult != null) {
					if (this.PostProcessingResult.MergeResult != null)
						if (this.PostProcessingResult.MergeResult.Message != null)
							return this.PostProcessingResult.MergeResult.Message;
				}
				return String.Empty;
			}
		}
		public override int PostProcessNumRecordsMerged {
			get {
				if (this.PostProcessingResult != null) {
					if (this.PostProcessingResult.MergeResult != null) {
						return this.PostProcessingResult.MergeResult.NumRecordsMerged;
					}
				}
				return 0;
			}
		}
		public override int PostProcessMergeErrorCount {
			get {
				if (this.PostProcessingResult != null) {
					if (this.PostProcessingResult.MergeResult != null) {
						// Counts the post-processing merge's records that did not merge, in the
						// same way as MergeErrorCount.
						return (this.PostProcessingResult.MergeResult.NumRecords - this.PostProcessingResult.MergeResult.NumRecordsMerged);
					}
				}
				return 0;
			}
		}

		[DataMember]
		[DisplayName("Post-Processing Result")]
		public PostProcessingResult PostProcessingResult { get; set; }
		[DisplayName("Post-Processing Status")]
		public override PostProcessingStatus PostProcessingStatus {
			get {
				// A project with no result yet reports Unprocessed. The setter throws
				// NotSupportedException.
				if (this.PostProcessingResult != null)
					return PostProcessingResult.PostProcessingStatus;
				return PostProcessingStatus.Unprocessed;
			}
			set { throw new NotSupportedException(); }
		}

		[DisplayName("Project Status")]
		public override string ProjectStatus {
			get {
				// The order matters: an unmerged project reports Unmerged before
				// post-processability is checked. Reaching the IsPostProcessable check may create
				// a controller.
				if (!this.IsMerged)
					return "Unmerged";
				if (!this.IsPostProcessable)
					return "Complete";
				if (this.IsPostProcessed)
					return "Complete";
				else
					return "Post-Processable";
			}
		}

		public override string ProjectXMLString {
			get {
				// A new document is built on each read.
				return GetXmlDocument().OuterXml;
			}
		}

		/// <summary>
		/// User, Organization, CTDF and RequestedAoi are written only when set. LightWeight and
		/// IsPostProcessable are not written, so post-processability is recomputed after a reload.
		/// The two result objects write their own child elements through Save.
		/// </summary>
		public XmlDocument GetXmlDocument() {
			var doc = new XmlDocument();
			var root = doc.CreateElement("Project");
			doc.AppendChild(root);
			root.SetAttribute("ID", this.ID.ToString());
			root.SetAttribute("Name", this.Name);
			// Writes the raw field, so the fallback to Name is not persisted.
			root.SetAttribute("CPName", this._cpName);
			if (!String.IsNullOrEmpty(User)) {
				root.SetAttribute("User", User);
			}
			if (!String.IsNullOrEmpty(Organization)) {
				root.SetAttribute("Organization", Organization);
			}
			if (!String.IsNullOrEmpty(this.Ctdf))
				root.SetAttribute("CTDF", this.Ctdf);
			root.SetAttribute("Comment", this.Comment);
			root.SetAttribute("IsExported", this.IsExported.ToString());
			root.SetAttribute("IsDownloaded", this.IsDownloaded.ToString());
			root.SetAttribute("IsMerged", this.IsMerged.ToString());
			root.SetAttribute("IsRetrieved", this.IsRetrieved.ToString());
			root.SetAttribute("IsPostProcessed", this.IsPostProcessed.ToString());
			root.SetAttribute("IsRemote", this.IsRemote.ToString());
			root.SetAttribute("HasFonts", this.HasFonts.ToString());
			root.SetAttribute("ExportedDateTime", GARRALIAConvert.SystemDateTimeToMidaLiaXMLISODate(this.ExportedDateTime));
			root.SetAttribute("DownloadedDateTime", GARRALIAConvert.SystemDateTimeToMidaLiaXMLISODate(this.DownloadedDateTime));
			root.SetAttribute("MergedDateTime", GARRALIAConvert.SystemDateTimeToMidaLiaXMLISODate(this.MergedDateTime));
			root.SetAttribute("RetrievedDateTime", GARRALIAConvert.SystemDateTimeToMidaLiaXMLISODate(this.RetrievedDateTime));
			root.SetAttribute("PostProcessedDateTime", GARRALIAConvert.SystemDateTimeToMidaLiaXMLISODate(this.PostProcessedDateTime));
			root.SetAttribute("DownloadedDeviceID", this.DownloadedDeviceID.ToString());
			root.SetAttribute("VersionName", this.VersionName);
			if (this.RequestedAoi != null)
				root.SetAttribute("RequestedAoi", this.RequestedAoi.ToString());

			if (this.MergeResult != null)
				root.AppendChild(this.MergeResult.Save(doc));
			if (this.PostProcessingResult != null)
				root.AppendChild(this.PostProcessingResult.Save(doc));

			return doc;
		}
		// Read for XML persisted to *.xml file
		public void Load(XmlElement element) {
			// Attributes are matched by exact name, and unknown ones are ignored. A missing
			// attribute leaves the current value, such as the constructor's new ID.
			// Convert.ToBoolean accepts only "True" or "False" in any case, and a malformed Guid
			// throws FormatException. Each date's nullable result is unwrapped with .Value, which
			// throws InvalidOperationException if the result is null.
			foreach (XmlAttribute attribute in element.Attributes) {
				switch (attribute.Name) {
					case "ID":
						this.ID = new Guid(attribute.Value);
						break;
					case "Name":
						this.Name = attribute.Value;
						break;
					case "CPName":
						this.CPName = attribute.Value;
						break;
					case "User":
						this.User = attribute.Value;
						break;
					case "Organization":
						this.Organization = attribute.Value;
						break;
					case "CTDF":
						this.Ctdf = attribute.Value;
						break;
					case "IsExported":
						this.IsExported = Convert.ToBoolean(attribute.Value);
						break;
					case "IsDownloaded":
						this.IsDownloaded = Convert.ToBoolean(attribute.Value);
						break;
					case "IsMerged":
						this.IsMerged = Convert.ToBoolean(attribute.Value);
						break;
					case "IsRetrieved":
						this.IsRetrieved = Convert.ToBoolean(attribute.Value);
						break;
					case "IsPostProcessed":
						this.IsPostProcessed = Convert.ToBoolean(attribute.Value);
						break;
					case "IsRemote":
						this.IsRemote = Convert.ToBoolean(attribute.Value);
						break;
					case "HasFonts":
						this.HasFonts = Convert.ToBoolean(attribute.Value);
						break;
					case "ExportedDateTime":
						this.ExportedDateTime = GARRALIAConvert.MidaLiaXMLISODateToSystemDateTime(attribute.Value, true).Value;
						break;
					case "DownloadedDateTime":
						this.DownloadedDateTime = GARRALIAConvert.MidaLiaXMLISODateToSystemDateTime(attribute.Value, true).Value;
						break;
					case "MergedDateTime":
						this.MergedDateTime = GARRALIAConvert.MidaLiaXMLISODateToSystemDateTime(attribute.Value, true).Value;
						break;
					case "RetrievedDateTime":
						this.RetrievedDateTime = GARRALIAConvert.MidaLiaXMLISODateToSystemDateTime(attribute.Value, true).Value;
						break;
					case "PostProcessedDateTime":
						this.PostProcessedDateTime = GARRALIAConvert.MidaLiaXMLISODateToSystemDateTime(attribute.Value, true).Value;
						break;
					case "DownloadedDeviceID":
						this.DownloadedDeviceID = new Guid(attribute.Value);
						break;
					case "Comment":
						this.Comment = attribute.Value;
						break;
					case "VersionName":
						this.VersionName = attribute.Value;
						break;
					case "RequestedAoi":
						this.RequestedAoi = Envelope.FromString(attribute.Value);
						break;
					default:
						continue;
				}
			}
			// Only element nodes are read. If a result element appears twice, the later one
			// replaces the earlier.
			foreach (XmlNode node in element.ChildNodes) {
				switch (node.Name) {
					case "MergeResult":
						if(node is XmlElement) {
							this.MergeResult = new MergeResult();
							this.MergeResult.Load(node as XmlElement);
						}
						break;
					case "PostProcessingResult":
						if(node is XmlElement) {
							this.PostProcessingResult = new PostProcessingResult();
							this.PostProcessingResult.Load(node as XmlElement);
						}
						break;
				}
			}
		}
		public override string ToString() {
			// Shows DisplayName, so lists of projects show CPName with the solution name in
			// brackets.
			return this.DisplayName;
		}
	}
}
