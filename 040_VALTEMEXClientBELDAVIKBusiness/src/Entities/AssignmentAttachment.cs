/*
 * Describes one file attached to an assignment: a reference back to the owning assignment, the
 * file's size, path, display name and system name, its attachment type and a checksum string. All
 * of them are plain auto-properties with no checks.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents an attachment of an assignment in the system.
    /// </summary>
    internal class AssignmentAttachment : EntityBase<IAssignmentAttachment>, IAssignmentAttachment
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Returns valid for every instance, so a null Assignment, an empty FilePath or a
            // missing checksum is not caught here.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IEntity<IAssignmentAttachment> Members

        /// <inheritdoc/>
        public IAssignment Assignment { get; set; }

        /// <inheritdoc/>
        public double FileSize { get; set; }

        /// <inheritdoc/>
        public string FilePath { get; set; }

        /// <inheritdoc/>
        public string Name { get; set; }

        /// <inheritdoc/>
        public string SystemName { get; set; }

        /// <inheritdoc/>
        public IAssignmentAttachmentType AssignmentAttachmentType { get; set; }

        /// <inheritdoc/>
        public string CheckSumValue { get; set; }

        #endregion IEntity<IAssignmentAttachment> Members
    }
}
