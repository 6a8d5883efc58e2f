// Stand-in for OpenNETCF.Desktop.Communication (the ActiveSync / RAPI wrapper), which is not served; only the
// members this project calls. These machines have no ActiveSync link, so the "device" is a folder here, named
// by the environment variable RAPI_DEVICE_FOLDER, else by appSettings "RapiDeviceFolder", else <temp>/RapiDevice.
// The device counts as attached while that folder exists (status events are raised when a read of DevicePresent
// finds that changed). Inside it:
//   Files/       the device file system: "\Windows\GARRALIA.config" is Files/Windows/GARRALIA.config; "\" and "/"
//                both separate, and names match without regard to case, as on Windows CE.
//   Registry/    the CE registry: one folder per key (HKEY_CURRENT_USER/Software/...), its values in Values.xml.
//   Device.ini   optional "name=value" lines: OSVersion=5.2 (what GetDeviceVersion reports), StorageBytes=<size
//                of the device store; a copy that would overflow it fails as on a full device>, and system folders
//                such as ProgramFilesDirectory=\Programme for a localized device.
//   Processes.log  programs started on the device (they are recorded, not run).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace OpenNETCF.Desktop.Communication
{
    public delegate void RAPIConnectedHandler();
    public delegate void RAPIDisconnectedHandler();

    [Flags]
    public enum RAPIFileAttributes
    {
        ReadOnly = 0x1,
        Hidden = 0x2,
        System = 0x4,
        Directory = 0x10,
        Archive = 0x20,
        Normal = 0x80
    }

    /// <summary>CSIDL values of the device's special folders.</summary>
    public enum SystemFolders
    {
        Programs = 2,
        StartMenu = 11,
        FontsDirectory = 20,
        ProgramFilesDirectory = 38
    }

    public struct OSVERSIONINFO
    {
        public int dwOSVersionInfoSize;
        public int dwMajorVersion;
        public int dwMinorVersion;
        public int dwBuildNumber;
        public int dwPlatformId;
    }

    public class RAPIException : Exception
    {
        public RAPIException(string message) : base(message) { }
    }

    public class FileInformation
    {
        public string FileName { get; set; }
        public RAPIFileAttributes FileAttributes { get; set; }
    }

    public class FileList : List<FileInformation>
    {
    }

    internal static class DeviceFolder
    {
        public static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("RAPI_DEVICE_FOLDER");
                if (string.IsNullOrEmpty(root))
                    root = System.Configuration.ConfigurationManager.AppSettings["RapiDeviceFolder"];
                return string.IsNullOrEmpty(root) ? Path.Combine(Path.GetTempPath(), "RapiDevice") : root;
            }
        }

        /// <summary>Maps a device path into a subfolder of Root; each name matches an existing entry without case.</summary>
        public static string Map(string area, string devicePath)
        {
            string path = Path.Combine(Root, area);
            foreach (string name in devicePath.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string next = Path.Combine(path, name);
                if (!File.Exists(next) && !Directory.Exists(next) && Directory.Exists(path))
                    next = Directory.GetFileSystemEntries(path).FirstOrDefault(e => string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase)) ?? next;
                path = next;
            }
            return path;
        }

        public static string Setting(string name, string fallback)
        {
            string ini = Path.Combine(Root, "Device.ini");
            if (File.Exists(ini))
            {
                foreach (string line in File.ReadAllLines(ini))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0 && line.Substring(0, eq).Trim().Equals(name, StringComparison.OrdinalIgnoreCase))
                        return line.Substring(eq + 1).Trim();
                }
            }
            return fallback;
        }
    }

    public class RAPI
    {
        private bool _connected;
        private string _seenDevice;

        public event RAPIConnectedHandler RAPIConnected;
        public event RAPIDisconnectedHandler RAPIDisconnected;
        public event RAPIConnectedHandler RAPIDeviceStatusChanged;

        /// <summary>
        /// Read afresh each time. When the answer differs from the last one (folder made, removed or
        /// another one named) the session ends and the status events are raised, as ActiveSync does.
        /// </summary>
        public bool DevicePresent
        {
            get
            {
                string device = Directory.Exists(DeviceFolder.Root) ? DeviceFolder.Root : null;
                if (device != _seenDevice)
                {
                    bool wasPresent = _seenDevice != null;
                    _seenDevice = device;
                    _connected = false;
                    if (wasPresent && RAPIDisconnected != null)
                        RAPIDisconnected();
                    if (device != null && RAPIConnected != null)
                        RAPIConnected();
                    if (RAPIDeviceStatusChanged != null)
                        RAPIDeviceStatusChanged();
                }
                return device != null;
            }
        }

        public bool Connected
        {
            get { return DevicePresent && _connected; }
        }

        /// <summary>Opens the session; a fresh device gets its system folders, as a real one has them.</summary>
        public void Connect()
        {
            if (!DevicePresent)
                throw new RAPIException("No device is attached (" + DeviceFolder.Root + " does not exist).");
            _connected = true;
            foreach (SystemFolders folder in Enum.GetValues(typeof(SystemFolders)))
                Directory.CreateDirectory(Local(GetDeviceSystemFolderPath(folder)));
        }

        public void Disconnect()
        {
            _connected = false;
        }

        private string Local(string devicePath)
        {
            if (!Connected)
                throw new RAPIException("RAPI is not connected.");
            return DeviceFolder.Map("Files", devicePath);
        }

        public bool DeviceFileExists(string remoteFileName)
        {
            string path = Local(remoteFileName);
            return File.Exists(path) || Directory.Exists(path);
        }

        /// <summary>A missing path gives -1 (0xFFFFFFFF), as CeGetFileAttributes does.</summary>
        public RAPIFileAttributes GetDeviceFileAttributes(string remoteFileName)
        {
            string path = Local(remoteFileName);
            if (Directory.Exists(path))
                return RAPIFileAttributes.Directory;
            if (!File.Exists(path))
                return (RAPIFileAttributes)(-1);
            // Reports only Directory, Archive and ReadOnly, so Hidden and System on the local file
            // never come through, unlike CeGetFileAttributes, which returns the file's actual
            // attributes.
            return (File.GetAttributes(path) & FileAttributes.ReadOnly) != 0 ? RAPIFileAttributes.ReadOnly | RAPIFileAttributes.Archive : RAPIFileAttributes.Archive;
        }

        public void SetDeviceFileAttributes(string remoteFileName, RAPIFileAttributes attributes)
        {
            string path = Local(remoteFileName);
            if (!File.Exists(path))
                throw new RAPIException("Cannot set attributes of " + remoteFileName);
            FileAttributes current = File.GetAttributes(path);
            // Only the ReadOnly bit is applied: every other flag in attributes is ignored and a
            // directory throws, unlike CeSetFileAttributes, which also sets hidden and system
            // flags and works on folders.
            File.SetAttributes(path, (attributes & RAPIFileAttributes.ReadOnly) != 0 ? current | FileAttributes.ReadOnly : current & ~FileAttributes.ReadOnly);
        }

        public void CreateDeviceDirectory(string pathName)
        {
            Directory.CreateDirectory(Local(pathName));
        }

        public void RemoveDeviceDirectory(string pathName)
        {
            string path = Local(pathName);
            if (!Directory.Exists(path) || Directory.EnumerateFileSystemEntries(path).Any())
                throw new RAPIException("Cannot remove directory " + pathName);
            Directory.Delete(path);
        }

        public void DeleteDeviceFile(string fileName)
        {
            string path = Local(fileName);
            if (!File.Exists(path) || (File.GetAttributes(path) & FileAttributes.ReadOnly) != 0)
                throw new RAPIException("Cannot delete " + fileName);
            File.Delete(path);
        }

        public void CopyFileToDevice(string localFileName, string remoteFileName)
        {
            CopyFileToDevice(localFileName, remoteFileName, false);
        }

        public void CopyFileToDevice(string localFileName, string remoteFileName, bool overwrite)
        {
            string path = Local(remoteFileName);
            if (!File.Exists(localFileName))
                throw new FileNotFoundException("Could not find local file " + localFileName, localFileName);
            if (!Directory.Exists(Path.GetDirectoryName(path)) || (File.Exists(path) && !overwrite))
                throw new RAPIException("Could not create remote file " + remoteFileName);
            long storage = long.Parse(DeviceFolder.Setting("StorageBytes", "-1"), CultureInfo.InvariantCulture);
            if (storage >= 0)
            {
                long used = Directory.GetFiles(DeviceFolder.Map("Files", ""), "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length);
                if (used + new FileInfo(localFileName).Length > storage)
                    throw new RAPIException("Not enough storage on the device for " + remoteFileName);
            }
            File.Copy(localFileName, path, true);
        }

        public void CopyFileFromDevice(string localFileName, string remoteFileName)
        {
            CopyFileFromDevice(localFileName, remoteFileName, false);
        }

        public void CopyFileFromDevice(string localFileName, string remoteFileName, bool overwrite)
        {
            string path = Local(remoteFileName);
            if (!File.Exists(path))
                throw new RAPIException("Could not open remote file " + remoteFileName);
            File.Copy(path, localFileName, overwrite);
        }

        /// <summary>Lists one folder; the last part of the name is a pattern. A missing folder gives null.</summary>
        public FileList EnumFiles(string fileName)
        {
            int cut = fileName.LastIndexOfAny(new[] { '\\', '/' });
            string folder = Local(cut < 0 ? "" : fileName.Substring(0, cut));
            Regex pattern = new Regex("^" + Regex.Escape(fileName.Substring(cut + 1)).Replace(@"\*\.\*", @"\*").Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
            if (!Directory.Exists(folder))
                return null;
            FileList list = new FileList();
            foreach (string entry in Directory.GetFileSystemEntries(folder))
            {
                string name = Path.GetFileName(entry);
                if (pattern.IsMatch(name))
                    list.Add(new FileInformation { FileName = name, FileAttributes = GetDeviceFileAttributes(fileName.Substring(0, cut + 1) + name) });
            }
            return list;
        }

        /// <summary>Writes a CE shortcut file ("length#target").</summary>
        public void CreateDeviceShortcut(string shortcutFileName, string target)
        {
            File.WriteAllText(Local(shortcutFileName), target.Length + "#" + target);
        }

        public void CreateProcess(string applicationName, string commandLine)
        {
            if (!File.Exists(Local(applicationName)))
                throw new RAPIException("Could not start " + applicationName);
            File.AppendAllText(Path.Combine(DeviceFolder.Root, "Processes.log"), applicationName + " " + commandLine + Environment.NewLine);
        }

        public string GetDeviceSystemFolderPath(SystemFolders folder)
        {
            if (!Connected)
                throw new RAPIException("RAPI is not connected.");
            switch (folder)
            {
                case SystemFolders.Programs:
                    return DeviceFolder.Setting("Programs", @"\Windows\Start Menu\Programs");
                case SystemFolders.StartMenu:
                    return DeviceFolder.Setting("StartMenu", @"\Windows\Start Menu");
                case SystemFolders.FontsDirectory:
                    return DeviceFolder.Setting("FontsDirectory", @"\Windows\Fonts");
                default:
                    return DeviceFolder.Setting("ProgramFilesDirectory", @"\Program Files");
            }
        }

        public void GetDeviceVersion(ref OSVERSIONINFO versionInfo)
        {
            if (!Connected)
                throw new RAPIException("RAPI is not connected.");
            // dwOSVersionInfoSize is left as the caller set it, and dwPlatformId is fixed at 3
            // (VER_PLATFORM_WIN32_CE), where the library fills the struct from the device through
            // CeGetVersionEx.
            string[] parts = DeviceFolder.Setting("OSVersion", "5.2").Split('.');
            versionInfo.dwMajorVersion = int.Parse(parts[0], CultureInfo.InvariantCulture);
            versionInfo.dwMinorVersion = parts.Length > 1 ? int.Parse(parts[1], CultureInfo.InvariantCulture) : 0;
            versionInfo.dwBuildNumber = parts.Length > 2 ? int.Parse(parts[2], CultureInfo.InvariantCulture) : 0;
            versionInfo.dwPlatformId = 3;
        }
    }

    public static class CERegistry
    {
        public static CERegistryKey CurrentUser
        {
            get { return new CERegistryKey("HKEY_CURRENT_USER"); }
        }

        public static CERegistryKey LocalMachine
        {
            get { return new CERegistryKey("HKEY_LOCAL_MACHINE"); }
        }
    }

    public sealed class CERegistryKey
    {
        private readonly string _name;

        internal CERegistryKey(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        private string Folder
        {
            get
            {
                // Only the device folder is checked, so keys open and change without Connect,
                // unlike real RAPI, where every registry call needs an initialized connection.
                if (!Directory.Exists(DeviceFolder.Root))
                    throw new RAPIException("No device is attached.");
                return DeviceFolder.Map("Registry", _name);
            }
        }

        private string ValuesFile
        {
            get { return Path.Combine(Folder, "Values.xml"); }
        }

        private CERegistryKey SubKey(string name)
        {
            return new CERegistryKey(_name + "\\" + name.Trim('\\'));
        }

        public CERegistryKey OpenSubKey(string name)
        {
            return OpenSubKey(name, false);
        }

        public CERegistryKey OpenSubKey(string name, bool writable)
        {
            CERegistryKey key = SubKey(name);
            return Directory.Exists(key.Folder) ? key : null;
        }

        public CERegistryKey CreateSubKey(string name)
        {
            CERegistryKey key = SubKey(name);
            Directory.CreateDirectory(key.Folder);
            return key;
        }

        public void DeleteSubKeyTree(string name)
        {
            CERegistryKey key = OpenSubKey(name);
            if (key == null)
                throw new ArgumentException("Subkey does not exist: " + name);
            Directory.Delete(key.Folder, true);
        }

        private XElement LoadValues()
        {
            return File.Exists(ValuesFile) ? XElement.Load(ValuesFile) : new XElement("Values");
        }

        private static XElement Find(XElement values, string name)
        {
            return values.Elements("Value").FirstOrDefault(v => string.Equals((string)v.Attribute("Name"), name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Gives the value with the type it was set with (string, int or uint).</summary>
        public object GetValue(string name, object defaultValue)
        {
            XElement value = Find(LoadValues(), name);
            if (value == null)
                return defaultValue;
            switch ((string)value.Attribute("Type"))
            {
                case "Int32":
                    return int.Parse(value.Value, CultureInfo.InvariantCulture);
                case "UInt32":
                    return uint.Parse(value.Value, CultureInfo.InvariantCulture);
                default:
                    return value.Value;
            }
        }

        public void SetValue(string name, object value)
        {
            XElement values = LoadValues();
            XElement old = Find(values, name);
            if (old != null)
                old.Remove();
            // Any value but int or uint is stored as its invariant string, so a byte[] or string[]
            // comes back from GetValue as text, unlike the CE registry, which keeps binary and
            // multi-string values as such.
            string type = value is int || value is uint ? value.GetType().Name : "String";
            values.Add(new XElement("Value", new XAttribute("Name", name), new XAttribute("Type", type), Convert.ToString(value, CultureInfo.InvariantCulture)));
            values.Save(ValuesFile);
        }

        public void DeleteValue(string name, bool throwOnMissingValue)
        {
            XElement values = LoadValues();
            XElement old = Find(values, name);
            if (old == null)
            {
                if (throwOnMissingValue)
                    throw new ArgumentException("Value does not exist: " + name);
                return;
            }
            old.Remove();
            values.Save(ValuesFile);
        }

        /// <summary>
        /// Empty: keys here hold no handle, unlike the library, whose Close releases the open
        /// device registry key.
        /// </summary>
        public void Close()
        {
        }
    }
}
