/*
 * Lookup entry for the priority of a contract change request: a code and description stored as
 * plain auto-properties.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents a priority for contract change requests in the system.
    /// </summary>
    public class ContractChangePriority : EntityBase<IContractChangePriority>, IContractChangePriority
    {
        #region IValidate Members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Returns valid for every instance, so a priority missing its Code or Description is
            // not rejected.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate Members

        #region IContractChangePriority Members

        /// <inheritdoc/>
        public string Code { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        #endregion IContractChangePriority members
    }
}
