using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Diagnostics.CodeAnalysis;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Status of a parts order, held as a code and a description.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class SparePartOrderStatus : EntityBase<ISparePartOrderStatus>, ISparePartOrderStatus
    {
        #region IValidate Methods

        /// <summary>
        /// Validates the data in the entity.
        /// </summary>
        /// <returns>
        /// A validation result that is always valid.
        /// </returns>
        public override ValidationResult Validate()
        {
            // Has no rules, so any code is accepted.
            return new ValidationResult() { IsValid = true };
        }
        #endregion


        /// <summary>
        /// SparePartsOrder.HasSendError compares this code against the exact string "E".
        /// </summary>
        public string Code { get; set; }

        public string Description { get; set; }        

    }
}
