using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using GARRALIA.Util;
using GARRALIA.Project;
using GARRALIA.Util.Async;
using System.Windows.Forms;
using System.Diagnostics;

namespace GARRALIA.FieldCast
{
	/// <summary>
	/// Base for every stored device. A device is identified by its Guid, which also names its
	/// config file, and its DeviceType chooses the IDeviceInfo used for paths and size limits.
	/// </summary>
	public abstract class Device : ProjectTargetBase
	{
		public enum CleanRegistryFlags : uint
		{
			None				= 0x00000000,
			ProjectExtents	= 0x00000001,
			DontShow			= 0x00000010,
			FileDialogs		= 0x00000020,
			GPS				= 0x00000040,
			Navigation		= 0x00000080,
			Offset			= 0x00000100,
			Options			= 0x00000200,
			Persistence		= 0x00000400,
			Units			= 0x00000800,
			UserID			= 0x00001000,
			All				= 0xFFFFFFFF
		}

		/// <summary>
		/// This is the interface for RapiDevice and others to access all of the attributes
		/// that are required for a device to maintain its "identity." I.e. mostly its
		/// project file specifications.
		/// </summary>
		internal IDeviceInfo _deviceInfo;
		/// <summary>
		/// Initializers give a new device a WindowsMobile6 type and the name "Unknown", but they do
		/// not create _deviceInfo. That only happens when the DeviceType setter runs, so it stays
		/// null until then.
		/// </summary>
		protected internal DeviceType _deviceType = DeviceType.WindowsMobile6;
		protected internal string _deviceName = "Unknown";
		protected internal string _licenseSN = null;
		protected string _applicationDataLocation;
		protected string _projectFilesLocation;
		protected string _imageFilesLocation;
		protected string _programFilesLocation;
		protected string _startProgramsLocation;
		protected string _startMenuLocation;
		protected internal Guid _deviceID = Guid.Empty;

		public Guid DeviceID
		{
			get { return _deviceID; }
			set { _deviceID = value; }
		}

		/// <summary>
		/// The setter throws FormatException when the text is not a Guid.
		/// </summary>
		public string DeviceIDString
		{
			get { return _deviceID.ToString(); }
			set { _deviceID = new Guid(value); }
		}

		public DeviceType DeviceType
		{
			get { return _deviceType; }
			// Setting the type always builds a fresh IDeviceInfo. Members that read _deviceInfo
			// depend on this setter having run at least once.
			set
			{
				_deviceType = value;
				// Going to the trouble to uniquely define each little identifer on all device types
				// was sort of foolish.  So now I just use an interface to access most of the attributes
				// for the several different devices.
				_deviceInfo = DeviceInfo.CreateDeviceInfo(_deviceType);
			}
		}
		
		public IDeviceInfo Info
		{
			get { return _deviceInfo; }
		}

		/// <summary>
		/// As an avenue to unify our "general" configuration serialization and deserialization (see Load and Save)
		/// we're converting all of Devices config options into textual representations.  This is used by the DeviceDialog
		/// when saving the configuration.
		/// </summary>
		public virtual string DeviceTypeString
		{
			get { return _deviceType.ToString(); }
			// The match is exact and case-sensitive against the enum member names. Unlike Load,
			// which falls back to Unknown, an unmatched name throws here.
			set
			{
				// Let's use reflection to find the enum.
				foreach (DeviceType type in Enum.GetValues(typeof(DeviceType)))
				{
					if (Enum.GetName(typeof(DeviceType), type) == value)
					{
						this.DeviceType = type;
						return;
					}
				}
				throw new InvalidOperationException("Unknown device type: " + value);
			}
		}

		/// <summary>
		/// Plain concatenation with no separators added. Each part must already carry its own
		/// slashes, e.g. location + @"\DatasetsV2\Projects\" + "Roads" + ".txt".
		/// </summary>
		public string ProjectRegFileName(string _projectName)
		{
			return (_applicationDataLocation + _deviceInfo.DirectoryProjectRegistration + _projectName + ".txt").Replace('\\', Path.DirectorySeparatorChar);
		}

		abstract public string FullyQualifiedName { get; }
		abstract public string UserName { get; }

		public string Name
		{
			get { return _deviceName; }
			// Null or empty is logged with the caller's stack and then rejected, so a device
			// always keeps a usable name.
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					var st = new StackTrace(true);
					Logger.LogError("Attempted to set a null/empty device name.  Stack: " + st.ToString());
					throw new Exception("Device name cannot be null.");
				}
				_deviceName = value;
			}
		}

		public string LicenseSN
		{
			get { return _licenseSN; }
			// Empty text is stored as null.
			set { _licenseSN = (value == "") ? null : value; }
		}
		
		/// <summary>
		/// Same path pattern that Delete builds by hand. Keep the two in step.
		/// </summary>
		public static string ConfigFileName(Guid deviceID)
		{
			return Configuration.Instance.DeviceDirectory + deviceID + ".xml";
	}

		/// <summary>
		/// Creates the device directory on first save. Any failure comes back wrapped in one
		/// Exception with the cause as inner.
		/// </summary>
		public virtual void Save()
		{
			try
			{
				if (!Directory.Exists(Configuration.Instance.DeviceDirectory))
				{
					Directory.CreateDirectory(Configuration.Instance.DeviceDirectory);
				}
				XmlDocument document = new XmlDocument();
				document.AppendChild(Save(document));
				document.Save(ConfigFileName(_deviceID));
			}
			catch (Exception e)
			{
				throw new Exception("DeviceBase: Error saving device definition.", e);
			}
		}

		abstract public string CpeProgramFilesInstallLocation { get; }

		/// <summary>
		/// The correct answer for persistent data on mobile devices (in the case that
		/// you don't have add'l memory to install to.
		/// </summary>
		public string ApplicationDataLocation
		{
			get { return _applicationDataLocation; }
			set { _applicationDataLocation = value; }
		}

		public string ProjectFilesLocation
		{
			get { return _projectFilesLocation; }
			set { _projectFilesLocation = value; }
		}

		public string StartMenuLocation
		{
			get { return _startProgramsLocation; }
			set { _startProgramsLocation = value; }
		}

		/// <summary>
		/// Typically these are placed on a memory card.  Size may be only constraint.
		/// </summary>
		public string ImageFilesLocation
		{
			get { return _imageFilesLocation; }
			set { _imageFilesLocation = value; }
		}

		/// <summary>
		/// The comparison is strict, so a download exactly at the limit is refused. An Unknown type
		/// has a limit of 0 and never fits.
		/// </summary>
		public virtual bool CanRunProject(ProjectModel project)
		{
			var controller = new ProjectController(project);
			return
				controller.DownloadSize < _deviceInfo.MaxProjectBytes;
		}

      abstract public bool IsValidFolderPath(string path);
      abstract public bool IsCurrentlyAccessible { get; }
      abstract public bool SoftwareIsRunning { get; }
      abstract public string InstalledSoftwareVersion { get; }
      abstract public bool SoftwareInstalled { get; }
      abstract public IEnumerable<ProjectModel> GetProjects(DeviceProjectListType type);
      abstract public bool HasImageSet(string imageSetName, bool searchCdiImagesetsOnly);
      abstract public bool HasProjectDirectory(string projectName);

      private readonly AsyncMethodWrapper<VoidType, VoidType> _installSoftware;
      abstract protected VoidType InstallSoftwareImp(AsyncMethodWrapperHandle<VoidType, VoidType> h, VoidType nothing);

      /// <summary>
      /// The wrapper binds to the abstract InstallSoftwareImp, so the derived override is what
      /// actually runs.
      /// </summary>
      protected Device()
      {
         _installSoftware = new AsyncMethodWrapper<VoidType, VoidType>(InstallSoftwareImp);
      }

      public AsyncMethodWrapper<VoidType, VoidType> InstallSoftware
      {
         get { return _installSoftware; }
      }

      abstract public void InstallFont(string path);

      /// <summary>
      /// Will cleanup all aspects of this device.  Can be used like a factory reset.
      /// </summary>
      public virtual void CleanDevice()
      {
         RemoveAllProjects();
         RemoveImagery();
         RemoveSoftware();
      }

      /// <summary>
      /// Will remove all software installed with GARRALIA.  Does not give
      /// explicit control to remove only selected software.
      /// </summary>
      abstract public bool RemoveSoftware();
      abstract public bool RemoveSoftware(out string[] errorFiles);

      /// <summary>
      /// Will remove all TPC files on the device - so deleteing tpc tpj and gnd and cgf files in the existing directory that are named the same.
      /// </summary>
      abstract public void RemoveAllProjects();


      /// <summary>
      /// Removes all imagery content from the device.  Most likely includes the imageset directory,
      /// pix files, and Trimble MGE content.
      /// </summary>
      abstract public void RemoveImagery();

      /// <summary>
      /// Remove residual/cached/harmful registry settings.
      /// </summary>
      abstract public void CleanRegistry(CleanRegistryFlags options);
	  /// <summary>
	  /// Removes only the local config file, not anything on the device. File.Delete does not fail
	  /// when the file is already absent.
	  /// </summary>
	  public void Delete()
	  {
		 try { File.Delete(Configuration.Instance.DeviceDirectory + DeviceIDString + ".xml"); }
		 catch (Exception e) { throw new Exception("Error removing device.", e); }
	  }

		abstract public string LastProjectName { get; set; }

		abstract public OEMType OEMVersion { get; set; }

		abstract public bool AutoReload { get; set; }

		/// <summary>
		/// Id of the latest build (MidaLiaCE) installed there.
		/// Or 0 if GARRALIA isn't installed there.
		/// </summary>
		abstract public int InstalledBuild { get; }
 
   		/// <summary>
   		/// SetAttribute with a null value writes an empty attribute, so a missing LicenseSN comes
   		/// back through Load as "". The location attributes behave the same way.
   		/// </summary>
   		public virtual XmlElement Save(XmlDocument document)
		{
			XmlElement newNode = document.CreateElement("Device");
			newNode.SetAttribute("ID", _deviceID.ToString());
			newNode.SetAttribute("Name", _deviceName.ToString());
			newNode.SetAttribute("LicenseSN", _licenseSN);
			newNode.SetAttribute("Type", _deviceType.ToString());
			newNode.SetAttribute("ProjectFilesLocation", _projectFilesLocation);
			newNode.SetAttribute("ImageFilesLocation", _imageFilesLocation);
			return newNode;
		}

		/// <summary>
		/// Fields are set directly, except Type, which goes through the property so that
		/// _deviceInfo gets rebuilt. Names not in the switch are ignored. ID throws on a malformed
		/// Guid.
		/// </summary>
		public void Load(XmlElement savedData)
		{
			foreach (XmlAttribute xa in savedData.Attributes)
			{
				switch (xa.Name)
				{
					case "Name":
						_deviceName = xa.Value; break;
					case "LicenseSN":
						_licenseSN = xa.Value; break;
					case "Type":
						// An unparsable type is stored as Unknown rather than failing the whole
						// load.
						try { DeviceType = (DeviceType)Enum.Parse(typeof(DeviceType), xa.Value); }
						catch { DeviceType = DeviceType.Unknown; }
						break;
					case "ID":
						_deviceID = new Guid(xa.Value); break;
					case "ProjectFilesLocation":
						_projectFilesLocation = xa.Value; break;
					case "ImageFilesLocation":
						_imageFilesLocation = xa.Value; break;
					case "ClassType":
					// These attributes are accepted and ignored. Both spellings of
					// ProgramFilesLocation are listed on purpose.
					case "ApplicationDataLocation":
					case "ProgramFilesLoaction":
					case "ProgramFilesLocation":
					case "StartMenuLocation":
						break;
					default:
						break;
				}
			}
		}
	}
}
