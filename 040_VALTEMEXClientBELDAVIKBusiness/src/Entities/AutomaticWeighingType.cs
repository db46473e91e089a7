/*
 * Lookup entry for an automatic weighing type: a code and description held as plain
 * auto-properties.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class AutomaticWeighingType : EntityBase<IAutomaticWeighingType>, IAutomaticWeighingType
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Validation never fails, even when Code is null or empty.
            return new ValidationResult() { IsValid = true };
        }

        #endregion IValidate members

        #region IAutomaticWeighingType Members

        /// <inheritdoc/>
        public string Code { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        #endregion IAutomaticWeighingType Members
    }
}
