/*
 * Lookup entry that classifies attachments by Code, Source and Description. It is public, unlike
 * the attachment itself, and Validate always reports it valid without checking any of the three
 * strings.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class AssignmentAttachmentType : EntityBase<IAssignmentAttachmentType>, IAssignmentAttachmentType
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true,
            };
        }

        #region IAssignmentAttachmentType Members

        public string Code { get; set; }

        public string Source { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
