/*
 * Describes one file attached to an assignment: a back reference to the owning IAssignment, its
 * size, path, display and system names, and its attachment type. Validation always succeeds, so a
 * missing Assignment or FilePath is not caught here.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class AssignmentAttachment : EntityBase<IAssignmentAttachment>, IAssignmentAttachment
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true,
            };
        }
        #region IAssignmentAttachment Members

        public IAssignment Assignment { get; set; }

        public double FileSize { get; set; }

        public string FilePath { get; set; }
        
        public string Name { get; set; }

        public string SystemName { get; set; }

        public IAssignmentAttachmentType AssignmentAttachmentType { get; set; }

        #endregion
    }
}
