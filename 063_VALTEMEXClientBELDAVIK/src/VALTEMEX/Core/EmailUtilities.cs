using System.Configuration;
using System.Net.Mail;

namespace VALTEMEX.Core
{
    public class EmailUtilities
    {
        private const string EmailOverrideKey = "EmailOverride";

        /// <summary>
        /// Sends email
        /// </summary>
        /// <param name="subject">Subject of the email</param>
        /// <param name="body">Body of the email</param>
        /// <param name="fromAddress">From address</param>
        /// <param name="toAddress">To address</param>
        public static void SendEmail(string subject, string body, string fromAddress, string toAddress)
        {
            // A non-empty "EmailOverride" app setting replaces the recipient of every message.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings[EmailOverrideKey]))
            {
                toAddress = ConfigurationManager.AppSettings[EmailOverrideKey];
            }
            var mail = new MailMessage(fromAddress, toAddress)
            {
                Body = body,
                Subject = subject
            };
            // With no arguments, SmtpClient takes its host and port from the mailSettings
            // configuration.
            var client = new SmtpClient();
            client.Send(mail);
        }
    }
}
