#region Using Directives

using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using BELDAVIK.EVNOVIK.Model;
using VALTEMEX.Core.ServiceAssignmentSerialization;

#endregion

namespace BELDAVIK.EVNOVIK.Mapping
{
    public static class EmailMappingExtensions
    {
        /// <summary>
        /// Uses the static Mapper, so EmailMappingProfile must be registered before this is called.
        /// </summary>
        public static WorkConfirmationEmail ToWorkConfirmationEmail(this CSAeMailRequest emailRequest, IEnumerable<Attachment> csaAttachments)
        {
            var email = Mapper.Map<CSAeMailRequest, WorkConfirmationEmail>(emailRequest);
            // Keeps only attachments whose SystemName equals a requested file's SystemName; one
            // matching twice is added twice, and an unmatched name adds nothing.
            email.Attachments = csaAttachments.Join(emailRequest.FilesToAttach, a => a.SystemName, file => file.SystemName, (a, file) => a).ToList(); 
            return email;
        }
    }
}
