/*
 * Code and Description lookup naming the component involved in a break-fix. It holds no logic, and
 * its Validate returns valid for every instance, even one with both strings null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class BreakFixComponent : EntityBase<IBreakFixComponent>, IBreakFixComponent
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true,
            };
        }

        #region IBreakFixComponent Members

        public string Code { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
