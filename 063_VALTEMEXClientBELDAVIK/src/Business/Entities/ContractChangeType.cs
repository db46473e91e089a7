/*
 * Code and Description lookup classifying a contract change. Both strings are unchecked
 * auto-properties, and Validate returns IsValid true regardless of their content.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class ContractChangeType : EntityBase<IContractChangeType>, IContractChangeType
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true,
            };
        }

        #region IContractChangeType Members

        public string Code { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
