/*
 * Encrypts the connection strings of a .csn document in memory, element by element, then loads
 * that document and checks that the load decrypts them. The per-element loop sets the
 * EncryptConnectionString attribute to True on each string it encrypts. The load step uses the
 * update-connection-string callback to capture the string it is handed and then cancels, so the
 * decrypted value can be compared with the original.
 */
using System.IO;
using System.Xml;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using Xunit;

namespace GARRALIA.Tests.DataInterchange
{
    public class ConnectionStringEncryptionTests
    {
        /// <summary>
        /// The password s3cr3t in this string is what the later DoesNotContain assertion looks for
        /// in the encrypted attribute.
        /// </summary>
        const string Plain = "Data Source=127.0.0.1,1;Initial Catalog=water;User Id=field;Password=s3cr3t;Connect Timeout=2";

        /// <summary>
        /// Studio's /encryptConnectionStrings step on each Database element of a .csn (encrypt
        /// unless the element says EncryptConnectionString="False"); loading the .csn decrypts the
        /// string again. No SQL Server runs here, so the load asks the callback for a new
        /// connection string, handing it the decrypted one.
        /// </summary>
        [Fact]
        public void CsnConnectionStrings_EncryptAndDecrypt()
        {
            Field.Configure();
            var csn = new XmlDocument();
            csn.LoadXml("<TransferDefinition Version=\"3.2.0.1\" ProjectName=\"Field\">" +
                "<Database Name=\"Maps\" ConnectionString=\"Path=" + Path.GetTempPath() + "\" EncryptConnectionString=\"False\" Architecture=\"XML\" Provider=\"Default\" />" +
                "<Database Name=\"Water\" ConnectionString=\"" + Plain + "\" Architecture=\"AdoDotNet\" Provider=\"SQLServer\" /></TransferDefinition>");

            foreach (XmlElement el in csn.DocumentElement.SelectNodes("Database"))
            {
                // A missing attribute means encrypt, so Water is encrypted and Maps (False) stays
                // plain. bool.Parse accepts "True" or "False" in any letter case and throws on any
                // other text.
                bool encrypt = !el.HasAttribute("EncryptConnectionString") || bool.Parse(el.GetAttribute("EncryptConnectionString"));
                if (encrypt)
                {
                    el.SetAttribute("ConnectionString", Database.EncryptConnectionString(el.GetAttribute("ConnectionString")));
                    // Marks the element as encrypted; the assertion below expects the literal
                    // "True".
                    el.SetAttribute("EncryptConnectionString", bool.TrueString);
                }
            }

            var water = (XmlElement)csn.SelectSingleNode("//Database[@Name='Water']");
            Assert.Equal("True", water.GetAttribute("EncryptConnectionString"));
            Assert.DoesNotContain("s3cr3t", water.GetAttribute("ConnectionString"));
            Assert.Equal("Path=" + Path.GetTempPath(), csn.SelectSingleNode("//Database[@Name='Maps']/@ConnectionString").Value);

            string handedBack = null;
            string errors;
            // The callback sets cancel to true, so the load stops with
            // CouldNotOpenConnectionException after the callback has seen the string.
            Assert.Throws<CouldNotOpenConnectionException>(() => new StandaloneTransferDef(csn,
                delegate (IConnectionStringInfo info, string dbName, DatabaseClass dbClass, string provider, ref string connectionString, out bool cancel)
                {
                    handedBack = connectionString;
                    cancel = true;
                }, out errors));
            // An exact match with Plain shows that decryption returned every character, the
            // password included.
            Assert.Equal(Plain, handedBack);
        }
    }
}
