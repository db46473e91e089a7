/*
 * Lookup entry for an attachment type with a code, a source and a description, stored as plain
 * auto-properties with no logic.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents the assignment attachment types in the system.
    /// </summary>
    public class AssignmentAttachmentType : EntityBase<IAssignmentAttachmentType>, IAssignmentAttachmentType
    {
        #region IEntity<IAssignmentAttachmentType> Members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Every instance is reported valid. This check does not require Code to be set or
            // unique.
            return new ValidationResult { IsValid = true };
        }

        /// <inheritdoc/>
        public string Code { get; set; }

        /// <inheritdoc/>
        public string Source { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        #endregion IEntity<IAssignmentAttachmentType> Members
    }
}
