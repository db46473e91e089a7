using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Diagnostics.CodeAnalysis;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Describes where ordered parts are shipped to, held as a code and a description.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ShipToType : EntityBase<IShipToType>, IShipToType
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
            // Has no rules, so an empty code is accepted.
            return new ValidationResult() { IsValid = true };
        }
        #endregion

        public string Code { get; set; }

        public string Description { get; set; }

    }
}
