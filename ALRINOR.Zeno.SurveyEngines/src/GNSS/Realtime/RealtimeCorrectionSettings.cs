/*
 * Holds real-time correction settings: credentials, whether to send the user ID, auto-dial, RTK
 * data format, network type and reference antenna name. Each field carries an XmlElement name, and
 * the type carries an XmlType name and namespace. The properties are plain get and set with no
 * validation, and Clone returns a memberwise copy.
 */
using System;
using System.Xml.Serialization;


namespace ALRINOR.Zeno.GNSS.Realtime
{
    /// <summary>
    /// Serializable includes every field, private ones too, in runtime serialization.
    /// </summary>
    [Serializable]
    [XmlType(TypeName="RealtimeCorrectionSettings", Namespace="ALRINOR.Devices.GNSS.Realtime")]
    class RealtimeCorrectionSettings : IRealtimeCorrectionSettings, ICloneable
    {
        #region Constructor

        /// <summary>
        /// Every field starts at its default: null strings, false flags and the zero value of each
        /// enum.
        /// </summary>
        public RealtimeCorrectionSettings()
        {
        }

        #endregion

        #region Member

        /// <summary>
        /// Backs the UserID property. It may be null, because no setter checks its value.
        /// </summary>
        [XmlElement(ElementName = "UserID1")]
        private string m_strUserID1;
        /// <summary>
        /// The password is stored under the element name UserID2. Keep the names when renaming
        /// fields.
        /// </summary>
        [XmlElement(ElementName = "UserID2")]
        private string m_strPassword;
        [XmlElement(ElementName = "SendUserID")]
        private bool m_bSendUserID;
        [XmlElement(ElementName = "EnableAutoDial")]
        private bool m_bEnableAutoDial;
        [XmlElement(ElementName = "RTKDataFormat")]
        private RTKDataFormat m_eDataFormat;
        [XmlElement(ElementName = "NetworkType")]
        private RTKNetworkType m_eNetworkType;

        /// <summary>
        /// Has no access modifier, so it is private like the other fields.
        /// </summary>
        [XmlElement(ElementName = "ReferenceAntennaName")]
        string m_strRefAntennaName;

        #endregion

        #region IRealtimeCorrectionSettings members
        public RTKNetworkType NetworkType
        {
            get { return m_eNetworkType; }
            set { m_eNetworkType = value; }
        }

        public bool SendUserID
        {
            get { return m_bSendUserID; }
            set { m_bSendUserID = value; }
        }

        /// <summary>
        /// Reads and writes the field stored under the element name UserID1.
        /// </summary>
        public String UserID
        {
            get { return m_strUserID1; }
            set { m_strUserID1 = value;}
        }
        public String Password
        {
            get { return m_strPassword; }
            set { m_strPassword = value; }
        }
        public RTKDataFormat DataFormat
        {
            get { return m_eDataFormat; }
            set { m_eDataFormat = value; }
        }
        public bool EnableAutoDial
        {
            get { return m_bEnableAutoDial; }
            set { m_bEnableAutoDial = value; }
        }

        public string ReferenceAntennaName
        {
            get { return m_strRefAntennaName; }
            set { m_strRefAntennaName = value; }
        }
        #endregion

        #region ICloneable members

        /// <summary>
        /// Returns object, so callers must cast the result back to RealtimeCorrectionSettings.
        /// </summary>
        public object Clone()
        {
            // Shallow copy. Strings and bools need no deeper copy, but any reference-type member
            // added later would be shared with the original.
            return this.MemberwiseClone();
        }

        #endregion
    }
}
