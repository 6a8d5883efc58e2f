/*
 * Keeps a list of base station names for post-processing automation and stores it as XML in the
 * application settings folder using XmlSerializer. LoadFromFile either deserializes the file or,
 * when no file exists, builds an empty instance. In both cases it attaches the given
 * BaseProviderManager to the nested list, which needs the manager to look names up. ListType makes
 * the list an include or an exclude filter, and IsValidBaseStation applies that filter. Save does
 * nothing for a read-only file, writes the file when names exist and deletes it when the list is
 * empty.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections;
using GARRALIA.Util;
using System.Diagnostics;
using DiffCorr;

namespace GARRALIA.PostProcessing.Automation
{
    public class BaseStationSettings
    {
        /// <summary>
        /// The list keeps a back reference to this object so that IsValidBaseStation can read
        /// ListType.
        /// </summary>
        BaseStationList _baseStations;
        /// <summary>
        /// Also exposed through the public ReadOnly property, so XmlSerializer writes it to the
        /// file; LoadFromFile then overwrites it from the file's attribute.
        /// </summary>
        internal bool _readOnly = false;
        /// <summary>
        /// Defaults to Exclude: unless the file says otherwise, listed names are rejected rather
        /// than required.
        /// </summary>
        ListType _listType = ListType.Exclude;

        /// <summary>
        /// XmlSerializer uses this constructor, so the list it builds has no manager until
        /// LoadFromFile attaches one.
        /// </summary>
        public BaseStationSettings()
        {
            _baseStations = new BaseStationList(this);
        }

        /// <summary>
        /// Used when no file exists, so the empty list is bound to the manager from the start.
        /// </summary>
        private BaseStationSettings(BaseProviderManager bpm)
        {
            _baseStations = new BaseStationList(this, bpm);
        }

        public static string FileName
        {
            get
            {
                return Path.Combine(Configuration.Instance.AppSettings, "PostProcessingStations.xml");
            }
        }

        public static BaseStationSettings Load(BaseProviderManager manager)
        {
            return LoadFromFile(manager, FileName);
        }

        public static BaseStationSettings LoadFromFile(BaseProviderManager manager, string path)
        {
            BaseStationSettings settings = null;

            // A missing file is not an error: an empty Exclude list is returned, and it accepts
            // every name that passes the offline-marker check.
            if (!File.Exists(path))
            {
                settings = new BaseStationSettings(manager);
                Logger.LogEvent(
                    "No Base Station Settings file on path: \"" + path + "\"",
                    Logger.EventID.PPAutomationSettings, Logger.Category.Configuration);
            }
            else
            {
                try
                {
                    // XmlSerializer fills the get-only BaseStations collection by calling its Add
                    // method for each stored name.
                    XmlSerializer serializer = new XmlSerializer(typeof(BaseStationSettings));
                    using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read))
                    {
                        settings = (BaseStationSettings)serializer.Deserialize(fs);
                        // Deserialization goes through the parameterless constructor, so the
                        // manager must be attached here before IsValidBaseStation can query it.
                        settings._baseStations._manager = manager;
                        // The file's read-only attribute decides _readOnly and replaces any
                        // ReadOnly value that was read from the XML.
                        FileAttributes fa = File.GetAttributes(path);
                        if ((fa & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            settings._readOnly = true;
                        }
                        else
                        {
                            settings._readOnly = false;
                        }
                        Logger.LogEvent(
                            "Base Station Settings read from path: \"" + path + "\"",
                            Logger.EventID.PPAutomationSettings, Logger.Category.Configuration);
                    }
                }
                catch (Exception e)
                {
                    // On any failure the error is logged and settings stays null, so callers of
                    // Load must handle a null result.
                    Logger.LogEvent(
                        "Error reading Base Staion Settings file on path: \"" + path + "\", " + e.Message,
                        EventLogEntryType.Error, Logger.EventID.PPAutomationSettings, Logger.Category.Configuration);
                }
            }

            return settings;
        }

        public void Save()
        {
            Save(FileName);
        }

        public void Save(string path)
        {
            if (_readOnly)
            {
                Logger.LogEvent(
                    "Base Station Settings could not be written to path: \"" + path + "\", Read-Only",
                    EventLogEntryType.Warning, Logger.EventID.PPAutomationSettings, Logger.Category.Configuration);
                return;
            }

            // With one or more names the whole file is rewritten. With none, an existing file is
            // deleted instead of being saved empty. With none and no file, nothing happens.
            if (BaseStations.Count > 0)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(BaseStationSettings));
                using (FileStream fs = File.Create(path))
                {
                    serializer.Serialize(fs, this);
                }
                Logger.LogEvent(
                    "Base Station Settings written to path: \"" + path + "\"",
                    Logger.EventID.PPAutomationSettings, Logger.Category.Configuration);
            }
            else if (BaseStations.Count == 0 && File.Exists(path))
            {
                File.Delete(path);
                Logger.LogEvent(
                    "Base Station Settings deleted from path: \"" + path + "\", no entries.",
                    Logger.EventID.PPAutomationSettings, Logger.Category.Configuration);
            }
        }

        /// <summary>
        /// Stored as an attribute of the root element, next to the list of names.
        /// </summary>
        [XmlAttribute("ListType")]
        public ListType ListType { get { return _listType; } set { _listType = value; } }

        public bool ReadOnly { get { return _readOnly; } set { _readOnly = value; } }

        public BaseStationList BaseStations { get { return _baseStations; } }

        public class BaseStationList : IEnumerable<string>
        {
            BaseStationSettings _parent;
            /// <summary>
            /// Names are keys compared case-insensitively under the current culture, so Contains
            /// ignores case and enumeration comes out sorted.
            /// </summary>
            readonly SortedList<string, object> _internalList =
                new SortedList<string, object>(StringComparer.CurrentCultureIgnoreCase);
            internal BaseProviderManager _manager = null;

            internal BaseStationList(BaseStationSettings parent)
            { _parent = parent; }

            internal BaseStationList(BaseStationSettings parent, BaseProviderManager manager)
                : this(parent) { _manager = manager; }

            public BaseProviderManager BaseProviderManager { get { return _manager; } }

            /// <summary>
            /// Names containing "(offline)" or "OLD)" are always rejected. An empty list accepts
            /// every other name without asking the manager. Otherwise the manager's provider set
            /// must know the name; it then passes if it is absent from the list in Exclude mode, or
            /// present in Include mode. Example: list {A} in Include mode gives true for a known A
            /// and false for a known B.
            /// </summary>
            public bool IsValidBaseStation(string name)
            {
                if (name.Contains("(offline)") || name.Contains("OLD)")) { return false; }
                if (Count > 0)
                {
                    if (((IBaseProviderManager)_manager).BaseProviderSet.FindByName(name) != null)
                    {
                        if (_parent.ListType != ListType.Include)
                        { return !Contains(name); }
                        else
                        { return Contains(name); }
                    }
                    else { return false; }
                }
                else { return true; }
            }

            /// <summary>
            /// SortedList.Add throws on an existing key, so adding a name that differs only by case
            /// also throws.
            /// </summary>
            public void Add(string item) { _internalList.Add(item, null); }
            public void Clear() { _internalList.Clear(); }
            public bool Contains(string item) { return _internalList.Keys.Contains(item); }
            public void CopyTo(string[] array, int arrayIndex)
            { _internalList.Keys.CopyTo(array, arrayIndex); }
            public int Count { get { return _internalList.Count; } }
            public bool Remove(string item) { return _internalList.Remove(item); }
            /// <summary>
            /// Yields the names in sorted order.
            /// </summary>
            public IEnumerator<string> GetEnumerator() { return _internalList.Keys.GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return _internalList.GetEnumerator(); }
        }
    }
}
