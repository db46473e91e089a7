/*
 * Internal Code and Description lookup for contract coverage. Validate always succeeds, so callers
 * get no signal when Code or Description is null or blank.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class ContractCoverage : EntityBase<IContractCoverage>, IContractCoverage
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true,
            };
        }

        #region IContractCoverage Members

        public string Code { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
