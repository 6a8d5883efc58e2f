/*
 * Describes a database connection for serialization and keeps the connection string only in
 * encrypted form. The plain ConnectionString property encrypts on set and decrypts on get through
 * BasicEncryptionHelper.
 */
using Encryption;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using GARRALIA.Util;

namespace GARRALIA.FieldServer
{
    [DataContract]
    public class DataConnection
    {
        #region Public Properties 

        //The connection string is Encrypted
        [ScriptIgnore]
        [XmlIgnore]
        public string ConnectionString
        {
            get
            {
                // Decrypts on every read, so changing EncryptedConnectionString changes what this
                // returns.
                return BasicEncryptionHelper.DecryptString(EncryptedConnectionString);
            }
            set
            {
                EncryptedConnectionString = BasicEncryptionHelper.EncryptString(value);
            }
        }

        /// <summary>
        /// The only persisted form of the connection string; it is hidden from JavaScriptSerializer
        /// but written by data-contract and XML serialization.
        /// </summary>
        [ScriptIgnore]
        [DataMember]
        public string EncryptedConnectionString { get; set; }

        [DataMember]
        public DatabaseType DatabaseType { get; set; }

        [DataMember]
        public string DefaultSchemaName { get; set; }

        [DataMember]
        public string SQLToExecuteWithConnection { get; set; }


        #endregion

        #region Constructor 

        public DataConnection()
        {
            this.ConnectionString = "";
            // Replaces the encrypted value stored by the line above with an empty string.
            this.EncryptedConnectionString = "";
            this.DatabaseType = DatabaseType.ArcGIS;
            this.DefaultSchemaName = "";
        }

        #endregion
    }
}
