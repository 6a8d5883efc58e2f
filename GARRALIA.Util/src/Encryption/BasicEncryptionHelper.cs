/*
 * Converts strings to Base64 ciphertext and back with DES through the Symmetric and Data types.
 * Both methods build the key from the same constant, so DecryptString reverses EncryptString
 * output.
 */
using System;
using Encryption;

namespace Encryption
{
    public static class BasicEncryptionHelper
    {
        private const string BASIC_ENCRYPTION_KEY = "ENCRYPTION-KEY-PLACEHOLDER";

        public static string DecryptString(string encryptedString)
        {
            // Null or empty input returns an empty string without touching the cipher.
            if (string.IsNullOrEmpty(encryptedString))
            {
                return string.Empty;
            }

            Symmetric Symmetric = new Symmetric(Symmetric.Provider.DES, true);
            // Input must be valid Base64, or Convert.FromBase64String throws FormatException.
            Data encryptedData = new Data(Convert.FromBase64String(encryptedString));
            Encryption.Data key = new Data(BASIC_ENCRYPTION_KEY);
            Encryption.Data decrypted = Symmetric.Decrypt(encryptedData, key);

            return decrypted.Text;
        }

        public static string EncryptString(string plainString)
        {
            if (string.IsNullOrEmpty(plainString))
            {
                return string.Empty;
            }

            Symmetric Symmetric = new Symmetric(Symmetric.Provider.DES, true);
            Encryption.Data unencryptedData = new Data(plainString);
            Encryption.Data key = new Data(BASIC_ENCRYPTION_KEY);
            Encryption.Data encrypted = Symmetric.Encrypt(unencryptedData, key);
            // Base64 output is what DecryptString expects to decode.
            return encrypted.Base64;
        }
    }
}
