using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents a type of contract change request in the system.
    /// </summary>
    public class ContractChangeType : EntityBase<IContractChangeType>, IContractChangeType
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Always valid: contract change type codes and descriptions are accepted without any
            // check.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IContractChangeType Members

        /// <inheritdoc/>
        public string Code { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        #endregion IContractChangeType Members
    }
}
