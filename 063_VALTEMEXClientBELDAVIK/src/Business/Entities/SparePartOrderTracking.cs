using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Diagnostics.CodeAnalysis;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Single tracking number for an order detail, referenced through the detail's id.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SparePartOrderTracking : EntityBase<ISparePartOrderTracking>, ISparePartOrderTracking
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
            // Has no rules, so an empty tracking number is accepted.
            return new ValidationResult() { IsValid = true };
        }
        #endregion

        #region Properties

        /// <summary>
        /// Distinct values are joined into SparePartsOrder.TrackingNumbers.
        /// </summary>
        public string TrackingNumber { get; set; }


        /// <summary>
        /// A long id referring to the detail, not an object reference to it.
        /// </summary>
        public long OrderDetailsId { get; set; }

        #endregion
    }
}
