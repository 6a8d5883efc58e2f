/*
 * Downloads a URL with the process's default credentials and returns the body decoded as UTF-8,
 * whatever charset the server states. A positive timeout puts a TimeoutTimer around only the wait
 * for the response; when it fires it aborts the request and GetResponse throws a WebException.
 * Reading the body afterwards has no such limit.
 */
using System;
using System.Net;
using System.IO;
using System.Text;

namespace GARRALIA.FieldServer.Web.Classes
{
    public class WebFetch
    {
        public static string GetWebRequest(string url, int timeOutSeconds = 0)
        {
            StringBuilder text = new StringBuilder();
            byte[] buf = new byte[8192];

            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
            req.UseDefaultCredentials = true;

            HttpWebResponse resp = null;

            // Zero or negative skips the timer, leaving the request's own Timeout in force.
            if (timeOutSeconds > 0)
            {
                using (new TimeoutTimer(TimeSpan.FromSeconds(timeOutSeconds), req))
                {
                    resp = (HttpWebResponse)req.GetResponse();
                }
            }
            else
            {
                resp = (HttpWebResponse)req.GetResponse();
            }

            if (resp == null)
                return string.Empty;

            Stream respStream = resp.GetResponseStream();

            string tempString = null;
            int count = 0;
            Decoder decoder = Encoding.UTF8.GetDecoder();
            // Sized for the worst case: for 8192 bytes UTF-8 allows 8193 chars, room for a
            // character carried over from the previous chunk.
            char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buf.Length)];

            do
            {
                count = respStream.Read(buf, 0, buf.Length);
                if (count != 0)
                {
                    // Each chunk is decoded as UTF-8; the decoder carries split characters over to the next chunk.
                    tempString = new string(chars, 0, decoder.GetChars(buf, 0, count, chars, 0));
                    text.Append(tempString);
                }
            }
            while (count > 0);

            resp.Close();

            return text.ToString();
        }
    }
}
