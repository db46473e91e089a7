/*
 * Defines a business entity that holds a code and a description. It is exposed through its
 * contract interface and built on the shared entity base.
 */
#region Bussines Contracts
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
#endregion
#region Business Core
using VALTEMEX.Business.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// AccountingIndicator
    /// </summary>
    internal class AccountingIndicator : EntityBase<IAccountingIndicator>, IAccountingIndicator
    {
        /// <summary>
        /// Accepts every instance, including ones whose Code or Description is empty or null.
        /// </summary>
        public override ValidationResult Validate()
        {
            return new ValidationResult {IsValid = true};
        }

        public string Code { get; set; }

        public string Description { get; set; }
    }
}
