/*
 * Sends one separate message to each address through an SmtpClient built with its default
 * settings, and can register itself with the Factory as the IMailSender implementation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

namespace GARRALIA.Util
{
    public class MailSender : IMailSender
    {
        public static void Register()
        {
            // Throws InvalidOperationException when an IMailSender is already registered.
            GARRALIA.Ioc.Factory.Register<IMailSender, MailSender>();
        }

        public void SendMail(IEnumerable<string> to, string from, string subject, string message)
        {
            var mailClient = new SmtpClient();
            var messages = to.Select(it => new MailMessage(from, it, subject, message));
            foreach (var mailMessage in messages)
            {
                try
                {
                    mailClient.Send(mailMessage);
                }
                catch (Exception e)
                {
                    // A failed send is logged with the subject, recipient and body, and the loop
                    // goes on to the remaining recipients without rethrowing.
                    Logger.LogError(
                        "Failed sending message to: <subject>\r\n"
                        + subject + "\r\n<To>"
                        + mailMessage.To+"\r\n<message>" + mailMessage.Body,
                        e);
                }
            }
        }
    }
}
