/*
 * Lookup entry for an assignment status: a code and its description, both plain auto-properties.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class AssignmentStatus : EntityBase<IAssignmentStatus>, IAssignmentStatus
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Validation always succeeds, even when Code or Description is null or empty.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IAssignmentStatus Members

        /// <inheritdoc/>
        public string Code { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        #endregion IAssignmentStatus Members
    }
}
