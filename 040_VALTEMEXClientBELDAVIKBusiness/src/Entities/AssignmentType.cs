/*
 * Lookup entry for an assignment type: a code and description pair stored as plain
 * auto-properties.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents the assignment types in the system.
    /// </summary>
    internal class AssignmentType : EntityBase<IAssignmentType>, IAssignmentType
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Every instance is valid, so a type with no Code or Description is accepted.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IAssignmentType Members

        /// <inheritdoc/>
        public string Code { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        #endregion IAssignmentType Members
    }
}
