/*
 * Turns an XML list of install steps into typed action objects used to set up a device.
 * LoadInstallActionList reads the root element's children in document order, picks an
 * XmlSerializer by element name and deserializes each node into one of the InstallAction
 * subclasses, after first queuing the removal of a start-menu shortcut. During deserialization,
 * property setters expand path attributes that begin with a %ProgramFiles%\ or %StartMenu%\ prefix
 * to RapiDevice's English folder names. The copy, delete and shortcut actions also expose
 * DeleteFileName and DeleteOnClean through IUninstallableAction.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Windows.Forms;
using GARRALIA.Util;
using GARRALIA.Project;
using System.Xml;
using System.IO;
using Microsoft.Win32;

namespace GARRALIA.FieldCast
{
	/// <summary>
	/// Most of these definitions are the basics configure the device for running
	/// GARRALIA software based on the a manufacturer specific package of libraries.
	/// </summary>
	public abstract class InstallAction
	{
		/// <summary>
		/// The values are explicit, and the registerEntry and registryEntry elements map to two
		/// separate registry members.
		/// </summary>
		public enum ActionType
		{
			CopyFile = 0,
			AddRegisterEntry = 1,
			AddRegistryEntry = 2,
			CreateShortcut = 3,
			DeleteFile = 4,
			RunProgram = 5
		}

		abstract public ActionType Action { get; }

		/// <summary>
		/// A missing list file throws FileNotFoundException before any parsing; malformed XML
		/// surfaces from XmlDocument.Load.
		/// </summary>
		public static List<InstallAction> LoadInstallActionList(string xmlDocList)
		{
			if (File.Exists(xmlDocList) == false)
			{
				throw new FileNotFoundException("Mobile file list not found. File Name: " + xmlDocList);
			}

			// One serializer is built per action type on each call and reused for every node with
			// that element name.
			XmlSerializer deleteSerializer = new XmlSerializer(typeof(DeleteFileAction));
			XmlSerializer fileSerializer = new XmlSerializer(typeof(CopyFileAction));
			XmlSerializer regSerializer = new XmlSerializer(typeof(AddRegistryEntry));
			XmlSerializer regSerializer2 = new XmlSerializer(typeof(AddRegisterEntry));
			XmlSerializer shortCutSerializer = new XmlSerializer(typeof(CreateShortcut));
			XmlSerializer execSerializer = new XmlSerializer(typeof(RunProgramAction));

			XmlDocument doc = new XmlDocument();
			doc.Load(xmlDocList);

			XmlNodeList nodeList = doc.DocumentElement.ChildNodes;
			// The list always begins with a DeleteFileAction for "\Windows\Start Menu\", plus the
			// OEM mobile name, plus ".lnk", ahead of every action read from the file, so even an
			// empty list file yields one action.
			List<InstallAction> isList = new List<InstallAction>();

			// Delete the shortcut created by FieldCast.
			isList.Add(new DeleteFileAction() { Path = "\\Windows\\Start Menu\\" + Configuration.OEM.MobileName + ".lnk" });

			foreach (XmlNode node in nodeList)
			{
				XmlSerializer ser = null;

				// Element names match case-sensitively and must agree with each class's XmlRoot;
				// unknown elements and non-element children such as comments fall to default and
				// are skipped.
				switch (node.Name)
				{
					case "deleteFile":
						ser = deleteSerializer;
						break;

					case "file":
						ser = fileSerializer;
						break;

					case "registryEntry":
						ser = regSerializer;
						break;

					case "registerEntry":
						ser = regSerializer2;
						break;

					case "shortcut":
						ser = shortCutSerializer;
						break;

					case "runProgram":
						ser = execSerializer;
						break;

					default:
						continue;
				}
				// XmlNodeReader lets the serializer read this single node in place. A value it
				// cannot convert, such as a non-boolean "register" or an unknown hive name, makes
				// Deserialize throw InvalidOperationException, which ends the whole load.
				isList.Add((InstallAction)ser.Deserialize(new XmlNodeReader(node)));
			}
			return isList;
		}
    }

    [XmlRoot("deleteFile")]
    public class DeleteFileAction : InstallAction, IUninstallableAction
    {
        private string _path;

        [XmlAttribute("path")]
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        public override ActionType Action { get { return ActionType.DeleteFile; } }

        public override string ToString()
        {
            return "Deleting " + _path;
        }

        /// <summary>
        /// Returns the path exactly as read, with no prefix expansion.
        /// </summary>
        public string DeleteFileName()
        {
            return _path;
        }

        
        /// <summary>
        /// Fixed at true, whatever the XML says.
        /// </summary>
        public bool DeleteOnClean
        {
            get { return true; }
        }

    }

    [XmlRoot("file")]
    public class CopyFileAction : InstallAction, IUninstallableAction
    {
        /// <summary>
        /// Public fields bind to attributes. An absent "register" or "optional" attribute leaves
        /// false, and an absent "targetFileName" leaves null, which ToFqName treats as unset.
        /// </summary>
        [XmlAttribute("source")]
        public string fromName;

        public string _targetDir;
        [XmlAttribute("register")]
        public bool Register;

        [XmlAttribute("optional")]
        public bool Optional;

		[XmlAttribute("targetFileName")]
		public string TargetFileName;

        [XmlAttribute("targetDir")]
        public string toDirectory
        {
            get { return _targetDir; }
            set
            {
                // A leading "%ProgramFiles%\", matched case-insensitively, is replaced by
                // RapiDevice.ENGLISH_PROGRAM_FILES: "%ProgramFiles%\GARRALIA\a.dll" becomes
                // Path.Combine(ENGLISH_PROGRAM_FILES, "GARRALIA\a.dll"), and other values are kept
                // verbatim. The setter runs only when the attribute is present; a null assigned
                // from code would throw on StartsWith.
                if (value.StartsWith(@"%ProgramFiles%\", StringComparison.OrdinalIgnoreCase))
                {
                    _targetDir = Path.Combine(RapiDevice.ENGLISH_PROGRAM_FILES, value.Substring(@"%ProgramFiles%\".Length));
                }
                else
                {
                    _targetDir = value;
                }
            }
        }

		/// <summary>
		/// Defaults to true when the XML omits "deleteOnClean".
		/// </summary>
		private bool _deleteOnClean = true;

		[XmlAttribute("deleteOnClean")]
		public bool DeleteOnClean
		{
			get => _deleteOnClean;
			set => _deleteOnClean = value;
		}

		/// <summary>
		/// The caller supplies sourceDir; any subfolders in fromName stay in the joined path.
		/// </summary>
		public string FromFqName(string sourceDir)
        {
            return Path.Combine(sourceDir, fromName);
        }

        /// <summary>
        /// With fromName "lib\a.dll", toDirectory "\Windows" and no TargetFileName, the result is
        /// "\Windows\a.dll"; setting TargetFileName to "b.dll" gives "\Windows\b.dll". An empty
        /// TargetFileName counts as unset.
        /// </summary>
        public string ToFqName()
        {
            // Optional target file name.
            if (!string.IsNullOrEmpty(TargetFileName))
            {
                return Path.Combine(toDirectory, TargetFileName);
            }

            // Default value.
            return Path.Combine(toDirectory, Path.GetFileName(fromName));
        }

        public override ActionType Action { get { return ActionType.CopyFile; } }

        public override string ToString()
        {
            return "Copying " + fromName;
        }

        /// <summary>
        /// The delete target is the copied file's destination, not its source.
        /// </summary>
        public string DeleteFileName()
        {
            return ToFqName();
        }
    }

    /// <summary>
    /// Same shape as AddRegistryEntry, but bound to the "registerEntry" element and reporting
    /// ActionType.AddRegisterEntry.
    /// </summary>
    [XmlRoot("registerEntry")]
    public class AddRegisterEntry : InstallAction
    {
        /// <summary>
        /// The hive and valueKind attributes must spell these enum member names, e.g. hive="HKCU"
        /// or valueKind="DWord".
        /// </summary>
        public enum RegistryHive
        {
            HKLM = 0,
            HKCU = 1,
            HKCR = 2,
            USER = 3
        }

        [XmlAttribute("hive")]
        public RegistryHive Hive;

        [XmlAttribute("key")]
        public string Key;

        [XmlAttribute("name")]
        public string Name;

        public string _value;

        [XmlAttribute("valueKind")]
        public RegistryValueKind ValueKind;

        public override ActionType Action { get { return ActionType.AddRegisterEntry; } }

        /// <summary>
        /// Value gets the same %ProgramFiles%\ expansion as CopyFileAction.toDirectory, so path
        /// data written to the registry uses the English folder name.
        /// </summary>
        [XmlAttribute("value")]
        public string Value
        {
            get { return _value; }
            set
            {
                if (value.StartsWith(@"%ProgramFiles%\", StringComparison.OrdinalIgnoreCase))
                {
                    _value = Path.Combine(RapiDevice.ENGLISH_PROGRAM_FILES, value.Substring(@"%ProgramFiles%\".Length));
                }
                else
                {
                    _value = value;
                }
            }
        }

        public override string ToString()
        {
            return "Adding registry entry: " + Key;
        }
    }

    /// <summary>
    /// Bound to the "registryEntry" element; apart from that and its ActionType, its members and
    /// value expansion match AddRegisterEntry.
    /// </summary>
    [XmlRoot("registryEntry")]
    public class AddRegistryEntry : InstallAction
    {
        public enum RegistryHive
        {
            HKLM = 0,
            HKCU = 1,
            HKCR = 2,
            USER = 3
        }

        [XmlAttribute("hive")]
        public RegistryHive Hive;

        [XmlAttribute("key")]
        public string Key;

        [XmlAttribute("name")]
        public string Name;

        public string _value;

        [XmlAttribute("valueKind")]
        public RegistryValueKind ValueKind;

        public override ActionType Action { get { return ActionType.AddRegistryEntry; } }

        [XmlAttribute("value")]
        public string Value
        {
            get { return _value; }
            set
            {
                if (value.StartsWith(@"%ProgramFiles%\", StringComparison.OrdinalIgnoreCase))
                {
                    _value = Path.Combine(RapiDevice.ENGLISH_PROGRAM_FILES, value.Substring(@"%ProgramFiles%\".Length));
                }
                else
                {
                    _value = value;
                }
            }
        }

        public override string ToString()
        {
            return "Adding registry entry: " + Key;
        }
    }

    [XmlRoot("shortcut")]
    public class CreateShortcut : InstallAction, IUninstallableAction
    {
        public string _path;
        public string _target;

        public override ActionType Action { get { return ActionType.CreateShortcut; } }

        [XmlAttribute("path")]
        public string Path
        {
            get { return _path; }
            set
            {
                // Only %StartMenu%\ is expanded here, to RapiDevice.ENGLISH_START_PROGRAMS; the
                // Target setter below expands %ProgramFiles%\ instead.
                if (value.StartsWith(@"%StartMenu%\", StringComparison.OrdinalIgnoreCase))
                {
                    _path = System.IO.Path.Combine(RapiDevice.ENGLISH_START_PROGRAMS, value.Substring(@"%StartMenu%\".Length));
                }
                else
                {
                    _path = value;
                }
            }
        }

        [XmlAttribute("target")]
        public string Target
        {
            get { return _target; }
            set
            {
                if (value.StartsWith(@"%ProgramFiles%\", StringComparison.OrdinalIgnoreCase))
                {
                    _target = System.IO.Path.Combine(RapiDevice.ENGLISH_PROGRAM_FILES, value.Substring(@"%ProgramFiles%\".Length));
                }
                else
                {
                    _target = value;
                }
            }
        }

        public override string ToString()
        {
            return "Adding shortcut: " + Path;
        }

        /// <summary>
        /// Removal targets the shortcut file itself, not the program it points to.
        /// </summary>
        public string DeleteFileName()
        {
            return Path;
        }

        public bool DeleteOnClean
        {
            get { return true; }
        }

        /// <summary>
        /// Swaps a leading English root for the supplied one, checking the program files root first
        /// and comparing case-insensitively. A path beginning with ENGLISH_PROGRAM_FILES has that
        /// prefix cut and the rest joined to programFiles; a path under neither root comes back
        /// unchanged.
        /// </summary>
        private string LocalizePath(string programFiles, string startMenu, string path)
        {
            if (path.StartsWith(RapiDevice.ENGLISH_PROGRAM_FILES, StringComparison.OrdinalIgnoreCase))
            {
                return System.IO.Path.Combine(programFiles, path.Substring(RapiDevice.ENGLISH_PROGRAM_FILES.Length));
            }
            if (path.StartsWith(RapiDevice.ENGLISH_START_PROGRAMS, StringComparison.OrdinalIgnoreCase))
            {
                return System.IO.Path.Combine(startMenu, path.Substring(RapiDevice.ENGLISH_START_PROGRAMS.Length));

            }
            return path;
        }
    }

    [XmlRoot("runProgram")]
    public class RunProgramAction : InstallAction
    {
        private string _executablePath;
        private string _arguments;

        [XmlAttribute("path")]
        public string ExecutablePath
        {
            get { return _executablePath; }
            set
            {
                if (value.StartsWith(@"%ProgramFiles%\", StringComparison.OrdinalIgnoreCase))
                {
                    _executablePath = System.IO.Path.Combine(RapiDevice.ENGLISH_PROGRAM_FILES, value.Substring(@"%ProgramFiles%\".Length));
                }
                else
                {
                    _executablePath = value;
                }
            }
        }
        [XmlAttribute("arguments")]
        public string Arguments
        {
            get { return _arguments; }
            set
            {
                // The prefix test looks at the start of the whole argument string, so only
                // arguments that begin with %ProgramFiles%\ are expanded; a later occurrence, such
                // as one after a switch, is left as written.
                if (value.StartsWith(@"%ProgramFiles%\", StringComparison.OrdinalIgnoreCase))
                {
                    _arguments = System.IO.Path.Combine(RapiDevice.ENGLISH_PROGRAM_FILES, value.Substring(@"%ProgramFiles%\".Length));
                }
                else
                {
                    _arguments = value;
                }
            }
        }
        public override string ToString()
        {
            return "Running " + ExecutablePath;
        }

        public override ActionType Action { get { return ActionType.RunProgram; } }

    }
}
