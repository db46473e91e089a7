/*
 * Code and Description lookup for the repair performed in a break-fix. Apart from the always-valid
 * Validate override, it is a pair of plain auto-properties with no defaults.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class BreakFixRepair : EntityBase<IBreakFixRepair>, IBreakFixRepair
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true,
            };
        }

        #region IBreakFixRepair Members

        public string Code { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
