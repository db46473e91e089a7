/*
 * Sends one plain mail message; whenever the EmailOverride app setting is non-empty, it replaces
 * the recipient.
 */
using System.Configuration;
using System.Net.Mail;

namespace VALTEMEX.Core
{
    public class EmailUtilities
    {
        const string EmailOverrideKey = "EmailOverride";

        public static void SendEmail(string subject, string body, string fromAddress, string toAddress)
        {
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings[EmailOverrideKey]))
            {
                toAddress = ConfigurationManager.AppSettings[EmailOverrideKey];
            }

            var mailMessage = new MailMessage(fromAddress, toAddress)
            {
                Body = body,
                Subject = subject
            };

            // The parameterless SmtpClient takes its host and port from application configuration,
            // and Send throws if delivery fails.
            var smtpClient = new SmtpClient();
            smtpClient.Send(mailMessage);
        }
    }
}
