// Stand-in for the outside "Encryption" library, which is not served; only the members this project calls.
using System;
using System.IO;
using System.Security.Cryptography;

namespace Encryption
{
    /// <summary>
    /// Symmetric encryption over the framework's providers. The key bytes are hashed down to the
    /// provider's key size, so every character of a passphrase counts.
    /// </summary>
    public class Symmetric
    {
        public enum Provider
        {
            DES
        }

        static readonly byte[] DefaultIV = { 0x47, 0x41, 0x52, 0x52, 0x41, 0x4C, 0x49, 0x41 };

        readonly SymmetricAlgorithm _algorithm;

        public Symmetric(Provider provider, bool useDefaultInitializationVector)
        {
            _algorithm = DES.Create();
            if (useDefaultInitializationVector)
                _algorithm.IV = DefaultIV;
        }

        public Data Encrypt(Data data, Data key)
        {
            return Transform(data, key, true);
        }

        /// <summary>
        /// Data encrypted under another key fails the padding check and throws
        /// CryptographicException.
        /// </summary>
        public Data Decrypt(Data encryptedData, Data key)
        {
            return Transform(encryptedData, key, false);
        }

        Data Transform(Data data, Data key, bool encrypt)
        {
            byte[] hash;
            using (var sha = SHA256.Create())
                hash = sha.ComputeHash(key.Bytes);
            var keyBytes = new byte[_algorithm.KeySize / 8];
            Array.Copy(hash, keyBytes, keyBytes.Length);

            using (ICryptoTransform transform = encrypt
                ? _algorithm.CreateEncryptor(keyBytes, _algorithm.IV)
                : _algorithm.CreateDecryptor(keyBytes, _algorithm.IV))
            using (var output = new MemoryStream())
            {
                using (var crypto = new CryptoStream(output, transform, CryptoStreamMode.Write))
                    crypto.Write(data.Bytes, 0, data.Bytes.Length);
                return new Data(output.ToArray());
            }
        }
    }
}
