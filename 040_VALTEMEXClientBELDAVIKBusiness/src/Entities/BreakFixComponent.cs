/*
 * Lookup entry for a break-fix component: a code with its description, stored as plain
 * auto-properties.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class BreakFixComponent : EntityBase<IBreakFixComponent>, IBreakFixComponent
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Every instance is valid, whatever Code and Description hold.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IBreakFixComponent Members

        /// <inheritdoc/>
        public string Code { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        #endregion IBreakFixComponent Members
    }
}
