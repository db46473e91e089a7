/*
 * Code and Description lookup for the kind of assignment, referenced by Assignment.AssignmentType.
 * Validate always returns valid without inspecting either field, so null strings pass.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class AssignmentType : EntityBase<IAssignmentType>, IAssignmentType
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true,
            };
        }
        #region IAssignmentType Members

        public string Code { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
