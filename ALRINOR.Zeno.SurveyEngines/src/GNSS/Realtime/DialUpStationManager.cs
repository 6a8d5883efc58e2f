using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using System.IO;
using System.Xml;
using ALRINOR.Zeno.Utilities;

namespace ALRINOR.Zeno.GNSS.Realtime
{
    /// <summary>
    /// Holds dial-up stations keyed by Guid, kept in Guid order, and saved to an XML file under
    /// SettingsPath.
    /// </summary>
    class DialUpStationManager
    {
        private const string c_strFile = "DialUpStationDefinitions.xml";
        private bool m_bDirty = false;
        private String m_strSettingsPath;
        private string m_strDirSep;
        /// <summary>
        /// Load replaces this instance, so references held to the old list go stale. Direct edits
        /// do not set the dirty flag.
        /// </summary>
        public SortedList<Guid, DialUpStation> m_slstDialUpStations;

        /// <summary>
        /// Initializes a new instance of the DialUpStationManager class
        /// </summary>
        public DialUpStationManager()
        {
            m_strDirSep = Path.DirectorySeparatorChar.ToString();
            m_slstDialUpStations = new SortedList<Guid, DialUpStation>();
        }

        /// <summary>
        /// Construct the DialUpStationManager using the specified path.
        /// </summary>
        /// <param name="strPath">dial up settings file path.</param>
        public DialUpStationManager(string strPath)
        {
            m_strDirSep = Path.DirectorySeparatorChar.ToString();
            m_slstDialUpStations = new SortedList<Guid, DialUpStation>();
            SettingsPath = strPath;
        }

        #region public Properties
        /// <summary>
        /// Get the station count.
        /// </summary>
        public int Count
        {
            get
            {
                return m_slstDialUpStations.Count;
            }
        }

        /// <summary>
        /// Gets the station at the specified position.
        /// </summary>
        /// <param name="pos">position.</param>
        /// <returns>the corresponding station.</returns>
        public DialUpStation this[int pos]
        {
            get
            {
                // Positions follow Guid sort order, not insertion order. An index out of range
                // throws ArgumentOutOfRangeException.
                return m_slstDialUpStations.Values[pos];
            }
        }
        /// <summary>
        /// Gets or sets the settings path. Must be set before invoking Save or Load.
        /// </summary>
        public string SettingsPath
        {
            get
            {
                return m_strSettingsPath;
            }
            set
            {
                // An empty string is rejected with ArgumentNullException as well as null.
                if(string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException();
                }

                m_strSettingsPath = value;
            }
        }
        #endregion

        #region public Methods

        /// <summary>
        /// Clear all stations.
        /// </summary>
        public void Clear()
        {
            // Marks the list dirty even when it was already empty.
            m_bDirty = true;
            m_slstDialUpStations.Clear();
        }

        /// <summary>
        /// Checks whether the manager is dirty, that is, DialUpStation count has been changed.
        /// </summary>
        /// <returns>
        /// Returns true if manager is dirty, otherwise false.
        /// </returns>
        public bool IsDirty()
        {
            return m_bDirty;
        }

        /// <summary>
        /// Query a inserted dial up station using the provided id.
        /// </summary>
        /// <param name="ID">station id.</param>
        /// <returns>Returns corresponding station object.</returns>
        public DialUpStation QueryStation(Guid ID)
        {
            if (!m_slstDialUpStations.ContainsKey(ID))
            {
                return null;
            }

            return m_slstDialUpStations[ID];
        }

        /// <summary>
        /// Inserts a new <see cref="DialUpStation"/> object.
        /// </summary>
        /// <param name="Station">station object to inserted</param>
        public void AddStation(DialUpStation Station)
        {
            // A duplicate ID is ignored, leaving the list and the dirty flag unchanged. A null
            // Station throws at Station.ID.
            if (!m_slstDialUpStations.ContainsKey(Station.ID))
            {
                m_bDirty = true;
                m_slstDialUpStations.Add(Station.ID, Station);
            }
        }
        /// <summary>
        /// Remove the station using the specified id.
        /// </summary>
        /// <param name="ID">station id to removed.</param>
        public void RemoveStation(Guid ID)
        {
            if (m_slstDialUpStations.ContainsKey(ID))
            {
                m_bDirty = true;
                m_slstDialUpStations.Remove(ID);
            }
        }
        /// <summary>
        /// Updates an existing station using the specified id.
        /// </summary>
        /// <param name="ID">station id</param>
        /// <param name="NewStation">new station object.</param>
        public void UpdateStation(Guid ID, DialUpStation NewStation)
        {
            // An unknown ID is ignored. The new station's own ID is not compared with the key.
            if (m_slstDialUpStations.ContainsKey(ID))
            {
                m_bDirty = true;
                m_slstDialUpStations[ID] = NewStation;
            }
        }

        /// <summary>
        /// Linear, case-sensitive scan. An empty list always reports the name as unique.
        /// </summary>
        public bool IsStationNameUnique(string strStationName)
        {
            foreach (KeyValuePair < Guid, DialUpStation > pair in m_slstDialUpStations)
            {
                if (pair.Value.Name == strStationName)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Loads the dial up stations from a file specified with the SettingsPath.
        /// </summary>
        public void Load()
        {
            // Clearing first means a missing file or a null result leaves an empty list, and Load
            // always ends clean.
            m_slstDialUpStations.Clear();
            string filePath = FilePath;
            if (File.Exists(filePath))
            {
                using (FileStream file = File.Open(filePath, FileMode.Open, FileAccess.Read))
                {
                    using (XmlFormatter formatter = new XmlFormatter(XmlFormatter.CreateReader(file)))
                    {
                        // The closed generic types the formatter needs in order to rebuild the
                        // list.
                        Type[] types = { typeof(SortedList <Guid, DialUpStation>),
                                         typeof(KeyValuePair<Guid, DialUpStation>),
                                         typeof(DialUpStation) };
                        SortedList<Guid, DialUpStation> slstStations = (SortedList < Guid, DialUpStation > ) formatter.Deserialize("DialUpStationDefs", types);

                        if (slstStations != null)
                        {
                            m_slstDialUpStations = slstStations;
                        }
                    }
                }
            }

            m_bDirty = false;
        }
        /// <summary>
        /// Saves the dial up stations to a file specified with the SettingsPath.
        /// </summary>
        public void Save()
        {
            string filePath = FilePath;

            // FileMode.Create truncates any existing file. The dirty flag is cleared only after
            // writing completes, so an exception leaves it set.
            using (FileStream file = File.Open(filePath, FileMode.Create, FileAccess.Write))
            {
                using (XmlFormatter formatter = new XmlFormatter(XmlFormatter.CreateWriter(file)))
                {
                    XmlWriter writer = formatter.Writer;
                    writer.WriteStartElement("Root");
                    formatter.Serialize("DialUpStationDefs", m_slstDialUpStations);
                    writer.WriteEndElement();
                    writer.Flush();
                }
            }

            m_bDirty = false;
        }
        #endregion

        #region private Methods
        /// <summary>
        /// Gets the settings file path.
        /// </summary>
        private string FilePath
        {
            get
            {
                // Builds path + separator + "." + separator + file. For example, "C:\Data" gives
                // "C:\Data\.\DialUpStationDefinitions.xml", and the "." segment resolves to the
                // same folder.
                return String.Format("{0}{1}.{1}{2}",
                                m_strSettingsPath,
                                m_strDirSep,
                                c_strFile);

            }
        }

        #endregion // private Methods

    }
}
