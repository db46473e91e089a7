/*
 * Lookup entry for a break-fix cause: a code and description held as plain auto-properties.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class BreakFixCause : EntityBase<IBreakFixCause>, IBreakFixCause
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Validation always passes, even when Code or Description is null.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IBreakFixCause Members

        /// <inheritdoc/>
        public string Code { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        #endregion IBreakFixCause Members
    }
}
