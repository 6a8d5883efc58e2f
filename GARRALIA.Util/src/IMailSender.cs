/*
 * Sends one message with a subject and body to several recipients.
 */
using System.Collections.Generic;

namespace GARRALIA.Util
{
    public interface IMailSender
    {
        void SendMail(IEnumerable<string> to, string from, string subject, string message);
    }
}
