/*
 * Holds the settings for one realtime correction server (name, address, credentials, port, an
 * NTRIP flag and a mountpoint), with XML element names attached to its fields. Each property
 * setter stores the value and stamps the modification time from the local clock, so
 * ModificationDate follows the last change made through the properties. Identity is the ID
 * assigned at construction. Equality and hashing both use only that ID, and a clone keeps it, so a
 * copy compares equal to its source.
 */
using System;
using System.Xml.Serialization;

namespace ALRINOR.Zeno.GNSS.Realtime
{
    [Serializable]
    [XmlType(TypeName = "RealtimeDataServer", Namespace = "ALRINOR.Devices.GNSS.Realtime")]
    internal class RealtimeDataServer : ICloneable
    {
        #region Private Variables
        /// <summary>
        /// A new GUID for each constructed instance. No property can change it, because ID has no
        /// setter.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ID")]
        private Guid m_ID = Guid.NewGuid();

        [XmlElement(ElementName = "Name")]
        private string m_strName = null;

        [XmlElement(ElementName = "Address")]
        private string m_strAddress = null;

        [XmlElement(ElementName = "UserID")]
        private string m_strUserID = null;

        [XmlElement(ElementName = "Password")]
        private string m_strPassword = null;

        [XmlElement(ElementName = "PortNumber")]
        private int m_nPortNumber = 0;

        [XmlElement(ElementName = "UseNTRIP")]
        private bool m_bUseNtrip = false;

        [XmlElement(ElementName = "MountpointID")]
        private string m_strMountpointId = null;

        /// <summary>
        /// Starts at the creation time, so an instance whose setters were never called reports when
        /// it was made.
        /// </summary>
        [XmlElement(ElementName = "ModificationDate")]
        protected DateTime m_dtModificationDate = DateTime.Now;
        #endregion Private Members

        #region Public Properties
        public RealtimeDataServer()
        {

        }

        public Guid ID
        {
            get { return m_ID; }
        }

        public string Name
        {
            get { return m_strName; }
            set
            {
                m_strName = value;
                // The time is stamped on every assignment, even when the new value equals the old
                // one.
                m_dtModificationDate = DateTime.Now;
            }
        }

        public string Address
        {
            get { return m_strAddress; }
            set
            {
                m_strAddress = value;
                m_dtModificationDate = DateTime.Now;
            }
        }

        public string UserID
        {
            get { return m_strUserID; }
            set
            {
                m_strUserID = value;
                m_dtModificationDate = DateTime.Now;
            }
        }

        public string Password
        {
            get { return m_strPassword; }
            set
            {
                m_strPassword = value;
                m_dtModificationDate = DateTime.Now;
            }
        }

        public int PortNumber
        {
            get { return m_nPortNumber; }
            set
            {
                m_nPortNumber = value;
                m_dtModificationDate = DateTime.Now;
            }
        }

        public bool UseNTRIP
        {
            get { return m_bUseNtrip; }
            set
            {
                m_bUseNtrip = value;
                m_dtModificationDate = DateTime.Now;
            }
        }

        public string MountpointID
        {
            get { return m_strMountpointId; }
            set
            {
                m_strMountpointId = value;
                m_dtModificationDate = DateTime.Now;
            }
        }

        public DateTime ModificationDate
        {
            get { return m_dtModificationDate; }
        }
        #endregion Public Members

        #region Other Members
        /// <summary>
        /// Returns null while no name has been set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            RealtimeDataServer casted = obj as RealtimeDataServer;
            if (casted == null)
                return false;

            // Two instances with different names but the same ID are equal. CompareTo returns 0
            // only when the GUIDs match.
            return ID.CompareTo(casted.ID) == 0;
        }

        public override int GetHashCode()
        {
            return m_ID.GetHashCode();
        }

        /// <summary>
        /// MemberwiseClone copies every field, including m_ID and the modification time, so the
        /// clone is equal to the original under Equals.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
        #endregion
    }
}
