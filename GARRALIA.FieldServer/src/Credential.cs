#region Using Directives

using System.Runtime.Serialization;

#endregion

namespace GARRALIA.FieldServer
{
    /// <summary>
    /// Data structure representing login credentials for a user.
    /// </summary>
    [DataContract]
    public class Credential
    {
        #region Public Constructors

        /// <summary>
        /// Empty Credential constructor.
        /// </summary>
        public Credential()
        {
            // Defaults match the username and password constructor, so a credential built empty
            // and filled in later behaves the same.
            LogonType = LogonType.Normal;
            Type = CredentialType.UsernameAndPassword;
        }

        /// <summary>
        /// Credential constructor, providing username and password
        /// with default logon type (Normal).
        /// </summary>
        /// <param name="username">Username property provided to constructor.</param>
        /// <param name="password">Password property provided to constructor.</param>
        public Credential(string username, string password)
        {
            // The values are stored as given, with no null or empty check. Validation, if any,
            // happens wherever the credential is used.
            Username = username;
            Password = password;
            LogonType = LogonType.Normal;
            Type = CredentialType.UsernameAndPassword;
        }

        /// <summary>
        /// Credential constructor providing username, password, and logon type.
        /// </summary>
        /// <param name="username">Username property provided to constructor.</param>
        /// <param name="password">Password property provided to constructor.</param>
        /// <param name="type">LogonType property provided to constructor.</param>
        public Credential(string username, string password, LogonType type)
        {
            Username = username;
            Password = password;
            LogonType = type;
            // Every constructor fixes Type to username and password. Another credential type can
            // only be set through the property afterwards.
            Type = CredentialType.UsernameAndPassword;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Username to sign in as. Used with CredentialType username and password.
        /// </summary>
        [DataMember]
        public string Username { get; set; }

        /// <summary>
        /// Password to sign in with. Used with CredentialType username and password.
        /// </summary>
        [DataMember]
        public string Password { get; set; }

        /// <summary>
        /// The interpretation of credential fields such as username and password.
        /// </summary>
        [DataMember]
        public CredentialType Type { get; set; }

        /// <summary>
        /// The type of account to sign in as; normal user account,
        /// or special Administrator account.
        /// Used when CredentialType is set to username and password.
        /// </summary>
        [DataMember]
        public LogonType LogonType { get; set; }

        #endregion
    }
}
