/*
 * Internal entity describing a service sub-type. It holds a code and description, an integer
 * Order, and flags for break-fix enablement, hourly billing and whether it can be added to
 * post-paid. Validation always succeeds.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{

    internal class ServiceSubType : EntityBase<IServiceSubType>, IServiceSubType
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public bool BreakFixEnabled { get; set; }
        public int Order { get; set; }
        public bool Hourly { get; set; }
        public bool CanBeAddedToPostPaid { get; set; }
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
