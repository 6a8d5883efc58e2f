/*
 * Checks that the encryption helpers turn a connection string into ciphertext and back unchanged,
 * and that the DES-based symmetric cipher refuses a wrong passphrase.
 */
using System;
using System.Security.Cryptography;
using Encryption;
using Xunit;

namespace GARRALIA.Tests.Util
{
    public class EncryptionTests
    {
        const string ConnectionString = "Server=db;Database=field;User Id=sa;Password=s3cr3t;";

        [Fact]
        public void ConnectionString_RoundTrips()
        {
            string encrypted = BasicEncryptionHelper.EncryptString(ConnectionString);

            // The password text from the constant must not appear in the output, so the result is
            // not the plaintext passed through.
            Assert.DoesNotContain("s3cr3t", encrypted);
            Assert.Equal(ConnectionString, BasicEncryptionHelper.DecryptString(encrypted));
        }

        [Fact]
        public void Decrypt_WithWrongKey_Fails()
        {
            var sym = new Symmetric(Symmetric.Provider.DES, true);
            Data encrypted = sym.Encrypt(new Data(ConnectionString), new Data("right passphrase"));

            // A separate Symmetric instance decrypts bytes decoded from the ciphertext's Base64
            // form, and a wrong passphrase must throw CryptographicException rather than return
            // garbled text.
            Assert.Throws<CryptographicException>(() =>
                new Symmetric(Symmetric.Provider.DES, true).Decrypt(new Data(Convert.FromBase64String(encrypted.Base64)), new Data("wrong passphrase")));
        }
    }
}
