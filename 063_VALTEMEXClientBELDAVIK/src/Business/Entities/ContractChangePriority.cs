/*
 * Code and Description lookup for the priority of a contract change. Its only behaviour is a
 * Validate override that returns valid for every instance, empty strings included.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class ContractChangePriority : EntityBase<IContractChangePriority>, IContractChangePriority
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true,
            };
        }

        #region IContractChangePriority Members

        public string Code { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
