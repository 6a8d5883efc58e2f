/*
 * Holds real-time data server definitions in a list keyed by Guid, with a dirty flag that is set
 * when Clear, AddServer, RemoveServer or UpdateServer changes the list and cleared by Load and
 * Save. Load replaces the list with the contents of an XML file in SettingsPath, and Save writes
 * it back there. SettingsPath has to be set before Load or Save; the parameterless constructor
 * leaves it null.
 */
using System;
using System.Collections.Generic;
using System.Xml; //reading XML
using System.IO;

using ALRINOR.Zeno.Utilities;
using ALRINOR.Zeno.GNSS.Realtime;

namespace ALRINOR.Zeno.GNSS.Realtime
{
    /// <summary>
    /// This class maintains the GNSS real time data servers.
    /// </summary>
    
    class RealtimeDataServerManager
    {
        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public RealtimeDataServerManager()
        {
            // Cached for building FilePath.
            m_strDirSep = Path.DirectorySeparatorChar.ToString();
            m_slstServer = new SortedList<Guid, RealtimeDataServer>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public RealtimeDataServerManager(string strPath)
        {
            m_strDirSep = Path.DirectorySeparatorChar.ToString();
            m_slstServer = new SortedList<Guid, RealtimeDataServer>();
            this.SettingsPath = strPath;
        }

        #endregion

        public Int32 Count
        {
            get
            {
                return m_slstServer.Count;
            }
        }

        /// <summary>
        /// Position follows the Guid key order, not insertion order; an index outside 0..Count-1
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public RealtimeDataServer this[Int32 pos]
        {
            get
            {
                return m_slstServer.Values[pos];
            }
        }

        //Settings Path
        public String SettingsPath
        {
            get
            {
                return m_strSettingsPath;
            }

            set
            {
                // An empty string is rejected too, with ArgumentNullException.
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentNullException();
                m_strSettingsPath = value;
            }
        }

        /* methods */
        
        public void Clear()
        {
            // Marks the list as changed even when it was already empty.
            m_bDirty = true;
            m_slstServer.Clear();
        }

        public Boolean IsDirty()
        {
            return m_bDirty;
        }

        public RealtimeDataServer QueryServer(Guid ID)
        {
            if (!m_slstServer.ContainsKey(ID))
                return null;
            return m_slstServer[ID];
        }

        public void AddServer( RealtimeDataServer Server )
        {
            // A server whose ID is already present is ignored silently and does not set the dirty
            // flag.
            if (!m_slstServer.ContainsKey(Server.ID))
            {
                m_bDirty = true;
                m_slstServer.Add(Server.ID, Server);

            }
        }

        public void RemoveServer(Guid ID)
        {
            if (m_slstServer.ContainsKey(ID))
            {
                m_bDirty = true;
                m_slstServer.Remove(ID);
            }   
        }

        /// <summary>
        /// An unknown ID is ignored; the new server is stored under ID even if its own ID is
        /// different.
        /// </summary>
        public void UpdateServer(Guid ID, RealtimeDataServer NewServer)
        {
            if( m_slstServer.ContainsKey(ID) )
            {
                m_bDirty = true;
                m_slstServer[ID] = NewServer;
            }
        }

        /// <summary>
        /// Exact, case-sensitive name comparison over all servers; an empty list counts as unique.
        /// </summary>
        public Boolean IsServerNameUnique(String strServerName)
        {
            foreach (KeyValuePair<Guid, RealtimeDataServer> Element in m_slstServer)
            {
                if (Element.Value.Name == strServerName)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Load server definition from file
        /// </summary>
        public void Load()
        {
            // Cleared first, so a missing file leaves an empty list. If opening or parsing the
            // file throws, the list stays empty and the dirty flag is unchanged.
            m_slstServer.Clear();

            String strFile = FilePath;

            //See, if there is a input file
            if (File.Exists(strFile))
            {
                using (FileStream fstrm = File.Open(strFile, FileMode.Open, FileAccess.Read))
                {
                    using (XmlFormatter formatter = new XmlFormatter(XmlFormatter.CreateReader(fstrm)))
                    {
                        Type[] Types = 
                        {
                            typeof(SortedList<Guid, RealtimeDataServer>),
                            typeof(KeyValuePair<Guid,RealtimeDataServer>) ,
                            typeof(RealtimeDataServer) 
                        };

                        SortedList<Guid,RealtimeDataServer> slstServer = (SortedList<Guid, RealtimeDataServer>)formatter.Deserialize("ServerDefinitions", Types);
                        // A null result keeps the freshly cleared list.
                        if (slstServer != null)
                            m_slstServer = slstServer;
                    }
                }
            }

            m_bDirty = false;
        }

        /// <summary>
        /// Store server definitions to file
        /// </summary>
        public void Save()
        {
            String strFile = FilePath;

                // FileMode.Create replaces any existing file.
                using (FileStream fstrm = File.Open(strFile, FileMode.Create, FileAccess.Write))
                {
                    using (XmlFormatter formatter = new XmlFormatter(XmlFormatter.CreateWriter(fstrm)))
                    {
                        System.Xml.XmlWriter xmlWriter = formatter.Writer;

                        // The list is written inside a Root element under the name
                        // ServerDefinitions, the same name Load deserializes.
                        xmlWriter.WriteStartElement("Root");
                        formatter.Serialize("ServerDefinitions", m_slstServer);
                        xmlWriter.WriteEndElement();

                        xmlWriter.Flush();
                    }
                }
            // Reached only when the write succeeds, so a failed save leaves the list marked dirty.
            m_bDirty = false;
        }

        //Private Implementation
        private Boolean m_bDirty;

        private SortedList<Guid, RealtimeDataServer> m_slstServer;

        private String m_strSettingsPath;

        private String m_strDirSep; //Directory separator

        //the name for the config in the applications setting folder
        private const String c_strFile = "ServerDefinitions.xml";

        private String FilePath
        {
            get
            {
                // Produces settings path, separator, ".", separator and file name: "C:\Settings"
                // gives "C:\Settings\.\ServerDefinitions.xml", where "." refers to the same
                // directory.
                return String.Format("{0}{1}.{1}{2}",
                    m_strSettingsPath,
                    m_strDirSep, //= Dir sep
                    c_strFile);
            }
        }
    }
}
