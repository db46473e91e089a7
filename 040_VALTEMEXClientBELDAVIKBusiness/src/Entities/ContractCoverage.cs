/*
 * Lookup entry for a contract coverage: a code and its description, both plain auto-properties.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class ContractCoverage : EntityBase<IContractCoverage>, IContractCoverage
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Validation never fails, whatever Code and Description hold.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IContractCoverage Members

        /// <inheritdoc/>
        public string Code { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        #endregion IContractCoverage Members
    }
}
