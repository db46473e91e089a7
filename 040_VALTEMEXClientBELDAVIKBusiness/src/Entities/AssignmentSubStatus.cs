/*
 * Lookup entry for an assignment sub-status: a code with its description, both held as plain
 * auto-properties.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents the assignment sub statuses in the system.
    /// </summary>
    internal class AssignmentSubStatus : EntityBase<IAssignmentSubStatus>, IAssignmentSubStatus
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Always valid. A sub-status with a null or blank Code passes unchanged.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IAssignmentSubStatus Members

        /// <inheritdoc/>
        public string Code { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        #endregion IAssignmentSubStatus Members
    }
}
