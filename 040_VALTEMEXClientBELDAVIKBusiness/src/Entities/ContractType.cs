/*
 * Lookup entry for a contract type: a code with a description, held as plain auto-properties.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents a type of contract in the system.
    /// </summary>
    public class ContractType : EntityBase<IContractType>, IContractType
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Every instance is reported valid, even with a null or empty Code.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IContractType Members

        /// <inheritdoc/>
        public string Code { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        #endregion IContractType Members
    }
}
