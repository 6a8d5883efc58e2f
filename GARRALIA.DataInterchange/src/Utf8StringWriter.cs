/*
 * Reports UTF-8, so an XML declaration written through it says utf-8 and not UTF-16.
 */
using System.Text;
using System.IO;

namespace GARRALIA.DataInterchange
{
    public class Utf8StringWriter: StringWriter
    {
        public override System.Text.Encoding Encoding
        {
            get
            {
                return System.Text.Encoding.UTF8;
            }
        }
    }
}
