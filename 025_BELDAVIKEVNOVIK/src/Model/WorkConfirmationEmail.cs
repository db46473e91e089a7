using System.Collections.Generic;
using System.Linq;

namespace BELDAVIK.EVNOVIK.Model
{
    public class WorkConfirmationEmail
    {
        /// <summary>
        /// Leaves every property null, including Attachments.
        /// </summary>
        public WorkConfirmationEmail()
        {
        }

        /// <summary>
        /// Attachments is copied into a new list, so later changes to the source sequence do not
        /// show here. A null sequence throws.
        /// </summary>
        public WorkConfirmationEmail(string contactEmail, IEnumerable<Attachment> attachments)
        {
            To = contactEmail;
            Attachments = attachments.ToList();
        }

        public IList<Attachment> Attachments { get; set; }

        public string To { get; set; }

        public string Bcc { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }
    }
}
