/*
 * Sets the base contract for parsed sentences: the raw text, a validity check and the sentence
 * type.
 */
namespace ALRINOR.Zeno.GNSS.NMEA
{
    internal interface INMEAMessage
    {
        string Message
        {
            get;
        }

        bool IsValid(string strMsg);

		NMEAMessageType MessageType
        {
            get;
        }
    }
}
