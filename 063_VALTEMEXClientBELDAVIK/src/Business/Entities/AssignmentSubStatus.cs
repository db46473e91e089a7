/*
 * Code and Description pair for an assignment sub-status. Nothing links it to a parent status
 * here, and Validate accepts any values, including null strings.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class AssignmentSubStatus : EntityBase<IAssignmentSubStatus>, IAssignmentSubStatus
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true,
            };
        }
#region IAssignmentSubStatus Members

        public string Code { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
