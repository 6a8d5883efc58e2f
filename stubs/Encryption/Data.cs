// Stand-in for the outside "Encryption" library, which is not served; only the members this project calls.
using System;
using System.Text;

namespace Encryption
{
    /// <summary>
    /// Bytes to encrypt, decrypt or use as a key; text is read and written as UTF-8.
    /// </summary>
    public class Data
    {
        public Data(byte[] bytes)
        {
            Bytes = bytes;
        }

        public Data(string text)
        {
            Bytes = Encoding.UTF8.GetBytes(text);
        }

        public byte[] Bytes { get; private set; }

        public string Text
        {
            get { return Encoding.UTF8.GetString(Bytes); }
        }

        public string Base64
        {
            get { return Convert.ToBase64String(Bytes); }
        }
    }
}
