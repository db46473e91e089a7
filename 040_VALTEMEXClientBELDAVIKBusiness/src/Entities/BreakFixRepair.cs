/*
 * Lookup entry for a break-fix repair: a code paired with a description, both plain
 * auto-properties.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class BreakFixRepair : EntityBase<IBreakFixRepair>, IBreakFixRepair
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Always valid, even for an empty or null Code.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IBreakFixRepair Members

        /// <inheritdoc/>
        public string Code { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        #endregion IBreakFixRepair Members
    }
}
