/*
 * Describes a static map service with its address parts, selection state, credentials and
 * thumbnail, serialized by data contract and XML. As in GeometryService, the password persists
 * only as EncryptedServicePwd, and ServicePwd converts it on each access.
 */
using GARRALIA.Util;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GARRALIA.FieldServer.MapViewer
{
    [DataContract]
    public class StaticMap
    {
        #region Public Properties

        [DataMember]
        public virtual System.Guid Id { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual string Url { get; set; }

        [DataMember]
        public virtual string ServiceInstance { get; set; }

        [DataMember]
        public virtual string ServiceName { get; set; }

        /// <summary>
        /// Backing field for IsSelected; new maps start unselected.
        /// </summary>
        private bool _isSelected = false;

        [DataMember]
        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
            }
        }

        [DataMember]
        public virtual string Status { get; set; }

        #endregion

        #region Security Properties 

        /// <summary>
        /// Username used to access ESRI Web Services
        /// </summary>
        [DataMember]
        public virtual string ServiceUser { get; set; }

        /// <summary>
        /// The persisted password; ServicePwd carries IgnoreDataMember and XmlIgnore.
        /// </summary>
        [DataMember]
        public virtual string EncryptedServicePwd { get; set; }

        /// <summary>
        /// Password used to access ESRI Web Services
        /// </summary>
        [IgnoreDataMember]
        [XmlIgnore]
        public virtual string ServicePwd
        {
            get
            {
                // Decrypts on each read; nothing is cached.
                return Encryption.BasicEncryptionHelper.DecryptString(EncryptedServicePwd);
            }
            set
            {
                EncryptedServicePwd = Encryption.BasicEncryptionHelper.EncryptString(value);
            }
        }

        /// <summary>
        /// Whether Windows Integrated Authentication should be used when accessing the services.
        /// </summary>
        [DataMember]
        public virtual bool IsWindowsAuthSecured { get; set; }

        #endregion

        [DataMember]
        public string ThumbnailURL { get; set; }
    }

}
